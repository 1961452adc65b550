/*
 * A single entry point through which callers hand over the currently selected object.
 */
namespace Syritia.Fdt.Container
{
    public interface IFdtService
    {
        void SetSelectedObject(object selectedObject);
    }
}
