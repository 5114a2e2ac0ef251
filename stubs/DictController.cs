// Stand-in for the maker's dictation library (Zentevik.GALNENIA.SpeechExec.DictController),
// which can't be had. A dictation is an audio file with its data in "<audio file>.xml" beside
// it: <DICTATION ID="guid" STATE="n" ATTACHMENT="file name" />.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public interface IDictationProperty
    {
        string DictationId { get; }
        string DictationFileName { get; }
        string XMLFileName { get; }
        int State { get; }
        string AttachmentFileName { get; }
    }

    internal class DictationProperty : IDictationProperty
    {
        public string DictationId { get; set; }
        public string DictationFileName { get; set; }
        public string XMLFileName { get; set; }
        public int State { get; set; }
        public string AttachmentFileName { get; set; }
    }

    public class DictationController
    {
        public static DictationController I { get; } = new DictationController();

        public IDictationProperty GetDictationProperty(string xmlFileName)
        {
            var dictation = XDocument.Load(xmlFileName).Root;
            return new DictationProperty
            {
                DictationId = (string)dictation.Attribute("ID"),
                DictationFileName = xmlFileName.Substring(0, xmlFileName.Length - ".xml".Length),
                XMLFileName = xmlFileName,
                State = (int?)dictation.Attribute("STATE") ?? 0,
                AttachmentFileName = (string)dictation.Attribute("ATTACHMENT")
            };
        }

        /// <summary>
        /// The dictations of every audio file under the folder, folders in the comparer's order,
        /// leaving out those that isCurrentInCache says are current.
        /// </summary>
        public IEnumerable<IDictationProperty> GetDictationPropertiesOfAllFiles(string folderPath, IComparer<string> folderComparer, Func<SimpleFileInfo, FileInfoHashtable, bool> isCurrentInCache)
        {
            var allFileInfos = new FileInfoHashtable();
            foreach (var file in Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories))
            {
                allFileInfos[file] = new SimpleFileInfo { FullFileName = file, LastWriteTime = File.GetLastWriteTime(file) };
            }

            return allFileInfos.Values
                .Where(audio => allFileInfos.ContainsKey(audio.FullFileName + ".xml"))
                .OrderBy(audio => Path.GetDirectoryName(audio.FullFileName), folderComparer)
                .Where(audio => !isCurrentInCache(audio, allFileInfos))
                .Select(audio => GetDictationProperty(audio.FullFileName + ".xml"))
                .ToList();
        }
    }

    public static class DictationPropertyControl
    {
        /// <summary>
        /// File systems keep write times at different precisions; times within a second are equal.
        /// </summary>
        public static bool compareCacheDateTimesForEquality(DateTime first, DateTime second)
        {
            return Math.Abs((first - second).Ticks) < TimeSpan.TicksPerSecond;
        }
    }
}
