using System;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace EMS.Impl.CacheManagement
{
    /// <summary>
    /// What the cache keeps of one dictation. The XML file is found again as folder + Hierarchy +
    /// AudioFileName + ".xml".
    /// </summary>
    public class DictationCacheItem
    {
        public Guid DictationID { get; set; }
        public string AudioFileName { get; set; }
        public string Hierarchy { get; set; }
        public int State { get; set; }

        /// <summary>
        /// Write time of the XML file when it was read; null when the dictation has no XML file.
        /// </summary>
        public DateTime? LastChangedDateTimeUtc { get; set; }

        public string AttachmentFileName { get; set; }

        public void UpdateAttachmentInfo(IDictationProperty dictProp)
        {
            AttachmentFileName = dictProp.AttachmentFileName;
        }
    }

    public class DictationCacheItemWithFolder
    {
        public string FolderPath { get; set; }
        public DictationCacheItem DictationCacheItem { get; set; }
    }
}
