using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using SpExec.WebDrive.WebRole.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EMS.Impl.Helpers
{
    public class DictationFileNameHelper
    {

        /// <summary>
        /// Matched against a lower-cased extension, so these must stay lower case and include the
        /// dot.
        /// </summary>
        public static readonly string[] MediaExtensions = new string[] { ".mp3", ".wav", ".dss", ".ds2", ".wma", ".dra", ".m4a" };

        private string _TempRootFolderPath;

        /// <summary>
        /// The temp root is fixed when the object is built. It needs a ConfigurationHelper already
        /// registered, which ServiceHelper.Start does.
        /// </summary>
        public DictationFileNameHelper()
        {
            var configurationHelper = ObjectFactory.GetInstance<ConfigurationHelper>();
            _TempRootFolderPath = configurationHelper.GetTempRootFolderPath(configurationHelper.TempRootFolderType);
        }
        /// <summary>
        /// assert function does not validate filename!
        /// it validates only file extension for being in the right format. 
        /// Returns true if it is an xml file
        /// </summary>
        /// <param name="xmlFileName"></param>
        /// <returns></returns>
        public bool IsProperlyNamedXmlFile(string xmlFileName)
        {
            Trace.LogEnter("DictationFileNameHelper", "IsProperlyNamedXmlFile");
            return xmlFileName.EndsWith(".xml", true, null);
        }

        /// <summary>
        /// assert function does not validate filename!
        /// it validates only file extension for being in the right format.
        /// </summary>
        /// <param name="audioFileName"></param>
        /// <returns></returns>
        public bool IsProperlyNamedAudioFile(string audioFileName)
        {
            Trace.LogEnter("DictationFileNameHelper", "IsProperlyNamedAudioFile");
            var fileExt = Path.GetExtension(audioFileName).ToLowerInvariant();
            return MediaExtensions.Contains(fileExt);
        }

        /// <summary>
        /// Gets EMS temporal root folder full path
        /// </summary>
        /// <returns>
        /// A System.String.
        /// </returns>
        public string GetEMSTempRootPath()
        {
            Trace.LogEnter("DictationFileNameHelper", "GetEMSTempRootPath");

            return _TempRootFolderPath;
        }

        /// <summary>
        /// The get dictation chunk file dir.
        /// </summary>
        /// <param name="fileBlobRef">
        /// The file blob reference.
        /// </param>
        /// <returns>
        /// A System.String.
        /// </returns>
        public string GetDictationChunkFileDir(string fileBlobRef)
        {
            Trace.LogEnter("DictationFileNameHelper", "GetDictationChunkFileDir");

            return CombineWithinFolder(this.GetEMSTempRootPath(), fileBlobRef);
        }

        /// <summary>
        /// Combines the two and rejects a name that would leave the folder. For example, "..\x" or
        /// an absolute path throws ArgumentException. A name that resolves to the folder itself
        /// also throws, because the root it is compared against ends with a separator.
        /// </summary>
        private static string CombineWithinFolder(string folder, string name)
        {
            var path = Path.Combine(folder, name);
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The name must refer to a location inside its folder.", "name");
            }
            return path;
        }

        /// <summary>
        /// Gets a full path for chunked upload (tmp) files.
        /// </summary>
        /// <param name="fileBlobRef">
        /// GUID of the dictation.
        /// </param>
        /// <param name="blockID">
        /// zero based index of chunk in SEInt format
        /// (for example 0000000000001).
        /// </param>
        /// <returns>
        /// The full path of chunk file
        /// </returns>
        public string GetDictationChunkFilePath(string fileBlobRef, string blockID)
        {
            Trace.LogEnter("DictationFileNameHelper", "GetDictationChunkFilePath", "fileBlobRef: {0}, blockID: {1}", new object[] { fileBlobRef, blockID});

            // Chunk files are named "<blockID>.tmp" inside the dictation's own folder.
            return CombineWithinFolder(this.GetDictationChunkFileDir(fileBlobRef), blockID + ".tmp");
        }

        /// <summary>
        /// The get dictation block list file path.
        /// </summary>
        /// <param name="fileBlobRef">
        /// The file blob reference.
        /// </param>
        /// <returns>
        /// A System.String.
        /// </returns>
        public string GetDictationBlockListFilePath(string fileBlobRef)
        {
            Trace.LogEnter("DictationFileNameHelper", "GetDictationBlockListFilePath", "fileBlobRef: {0}", new object[] { fileBlobRef});

            return CombineWithinFolder(this.GetDictationChunkFileDir(fileBlobRef), fileBlobRef + ".blocklist");
        }

        /// <summary>
        /// The GetDictationInfoFilePath.
        /// </summary>
        /// <param name="fileBlobRef">
        /// The file blob reference.
        /// </param>
        /// <returns>
        /// A System.String.
        /// </returns>
        public string GetDictationInfoFilePath(string fileBlobRef)
        {
            Trace.LogEnter("DictationFileNameHelper", "GetDictationInfoFilePath", "fileBlobRef: {0}", new object[] { fileBlobRef });

            return CombineWithinFolder(this.GetDictationChunkFileDir(fileBlobRef), fileBlobRef + ".info");
        }

        /// <summary>
        /// The GetDictationEncryptedFilePath
        /// </summary>
        /// <param name="fileBlobRef">
        /// The file blob reference.
        /// </param>
        /// <returns>File path</returns>
        public string GetDictationEncryptedFilePath(string fileBlobRef)
        {
            Trace.LogEnter("DictationFileNameHelper", "GetDictationEncryptedFilePath", "fileBlobRef: {0}", new object[] { fileBlobRef });

            return CombineWithinFolder(this.GetDictationChunkFileDir(fileBlobRef), fileBlobRef + ".encrypted");
        }

        /// <summary>
        /// The sort end upload files.
        /// </summary>
        /// <param name="changedClientFiles">
        /// The changed client files.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.List`1[T -&gt; SpExec.WebDrive.WebRole.Service.WebDriveFileClientStatusForUploadWithToken].
        /// </returns>
        public virtual List<WebDriveFileClientStatusForUploadWithToken> SortEndUploadFiles(List<WebDriveFileClientStatusForUploadWithToken> changedClientFiles)
        {
            if (changedClientFiles.Count > 1)
            {
                changedClientFiles.Sort(delegate (WebDriveFileClientStatusForUploadWithToken fileInfo1, WebDriveFileClientStatusForUploadWithToken fileInfo2)
                {
                    if (fileInfo1.CurrentFile.Name.EndsWith(".xml", true, null))
                    {
                        return fileInfo2.CurrentFile.Name.EndsWith(".xml", true, null) ? 0 : -1;
                    }
                    else if (fileInfo2.CurrentFile.Name.EndsWith(".xml", true, null))
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                });
            }

            return changedClientFiles;
        }
    }
}
