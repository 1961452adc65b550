
/*
 * Receives a tree node's parent object ID and its children's IDs.
 */
namespace Syritia.Fdt.Container
{
    public interface IDtmTreeLinkObject
    {
        void SetChildOids(int noOfChildren, ref int[] eachChild);
        void SetParentOid(int parentOid);
    }
}
