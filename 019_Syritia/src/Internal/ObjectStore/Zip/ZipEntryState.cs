/*
 * Lists the change states an archive entry can be in.
 */
namespace Syritia.Internal.ObjectStore.Zip
{
    internal enum ZipEntryState
    {
        Saved,
        Modified,
        New,
        Deleted
    }
}
