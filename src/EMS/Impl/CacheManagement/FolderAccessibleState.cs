/*
 * States of a cached folder: ready for display or being refreshed.
 */
namespace EMS.Impl.CacheManagement
{
    public enum FolderAccessibleState
    {
        ReadyForDisplay,
        BeingRefreshed
    }
}
