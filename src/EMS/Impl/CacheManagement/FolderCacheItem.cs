using System;
using System.Collections.Concurrent;

namespace EMS.Impl.CacheManagement
{
    /// <summary>
    /// The cached dictations of one folder, by dictation ID, and whether they can be shown.
    /// </summary>
    public class FolderCacheItem
    {
        public ConcurrentDictionary<Guid, DictationCacheItem> DictationCacheItems { get; set; } = new ConcurrentDictionary<Guid, DictationCacheItem>();
        public FolderAccessibleState FolderAccessibleState { get; set; }
    }
}
