/*
 * Pairs a cached dictation entry with the server's file list and hashes.
 */
using EMS.Impl.CacheManagement;
using SpExec.WebDrive.WebRole.Service;

namespace EMS.Impl.Data
{
    public class ServerDictationInfo
    {
        public DictationCacheItem CacheItem { get; set; }
        public WebDriveFileInfoWithHash[] Files { get; set; }
    }
}
