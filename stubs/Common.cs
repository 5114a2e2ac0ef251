// Stand-in for the maker's common library (Zentevik.GALNENIA.SpeechExec.Common: .Enums,
// .ExtensionMethods, .Utility, .IDs, .SystemSettings.Enterprise), which can't be had. Files and
// folders are really read and written; the SEERoot settings files have one form:
// <SETTINGS><SETTING ID="..." VALUE="..." [ROLE="..."] /></SETTINGS>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using SELive.Service.Logic.Controllers;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    public enum FileExistsCheckMethod
    {
        BasedOnApplicationSettingsAndActCheck
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Common.ExtensionMethods
{
    public static class ListExtensions
    {
        public static void AddIfNotExists<T>(this List<T> list, T item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    public enum enWorklistUserRoleEnum
    {
        Author = 0,
        Transcriptionist = 1
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.Enterprise
{
    /// <summary>
    /// The system-wide settings in the SEERoot system settings file.
    /// </summary>
    public class ReadOnlyRepositorySettings
    {
        public ReadOnlyRepositorySettings(string seeRoot)
        {
            var settingsFilePath = SEERootDirHelper.GetSystemSettingsFilePath(seeRoot);
            bool.TryParse(SEERootDirHelper.GetSettingValue(settingsFilePath, "TE"), out bool te);
            TE = te;
            ADGroupNames = SEERootDirHelper.GetSettingValue(settingsFilePath, "AD_GROUP_NAMES");
        }

        public bool TE { get; private set; }

        /// <summary>Base64 of the AD group override settings as JSON.</summary>
        public string ADGroupNames { get; private set; }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    public static class StringHelper
    {
        public static bool compare(string first, string second, bool ignoreCase = false)
        {
            return string.Equals(first, second, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }
    }

    public static class EncodingHelper
    {
        public static string GetUTF8StringFromByteArray(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }

    public static class IncidentHelper
    {
        private static readonly Random _Random = new Random();

        public static string GenerateRandom8CharString()
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            lock (_Random)
            {
                return new string(Enumerable.Range(0, 8).Select(i => chars[_Random.Next(chars.Length)]).ToArray());
            }
        }
    }

    public static class DirectoryHelper
    {
        public static bool CommonFastFileExists(string path, Enums.FileExistsCheckMethod method = Enums.FileExistsCheckMethod.BasedOnApplicationSettingsAndActCheck)
        {
            return File.Exists(path);
        }

        public static IEnumerable<string> ReadLines(string path)
        {
            return File.ReadLines(path);
        }

        /// <summary>
        /// True for \\server\share[\...].
        /// </summary>
        public static bool validateUNCPath(string path)
        {
            return path != null && path.StartsWith(@"\\")
                && path.Substring(2).Split('\\').Take(2).Count(part => part.Trim().Length > 0) == 2;
        }

        public static string[] findFiles(string folderPath, string searchPattern)
        {
            return Directory.Exists(folderPath) ? Directory.GetFiles(folderPath, searchPattern) : new string[0];
        }

        public static string getFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public static bool isPathAccessible(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }
    }

    public static class FileHelper
    {
        /// <summary>
        /// Retries a read that fails on a file still held by its writer.
        /// </summary>
        public static string ReadAllTextWithRetry(string path)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return File.ReadAllText(path);
                }
                catch (IOException ex) when (attempt < 3 && !(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException))
                {
                    Thread.Sleep(100);
                }
            }
        }
    }

    public static class FileChunkHelper
    {
        /// <summary>
        /// The .info file that the regional service writes for a download.
        /// </summary>
        private class DownloadInfo
        {
            public string FilePath { get; set; }
            public string Password { get; set; }
        }

        public static void SaveDictationChunk(Stream chunkStream, string chunkFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(chunkFilePath));
            using (var file = File.Create(chunkFilePath))
            {
                chunkStream.CopyTo(file);
            }
        }

        /// <summary>
        /// Encrypts the file named by the .info JSON into encryptedFilePath and returns its length.
        /// </summary>
        public static long EncryptFileAndGetLength(string infoFileContentJson, string encryptedFilePath)
        {
            var info = JsonConvert.DeserializeObject<DownloadInfo>(infoFileContentJson);
            var encryption = new FileTransferControllerEncryption(info.Password);
            using (var source = File.OpenRead(info.FilePath))
            {
                encryption.Init(File.Create(encryptedFilePath));
                var buffer = new byte[FileTransferControllerEncryptDecryptBase.ChunkSize];
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    encryption.DoEncryptDecryptChunk(buffer.Take(read).ToArray());
                }
                encryption.EndEncryptDecryptChunk();
                encryption.DeInit();
            }
            return new FileInfo(encryptedFilePath).Length;
        }

        /// <summary>
        /// Bytes [from, to) of the file, cut at its end.
        /// </summary>
        public static byte[] GetEncryptedFileChunk(string encryptedFilePath, long from, long to)
        {
            using (var file = File.OpenRead(encryptedFilePath))
            {
                var buffer = new byte[Math.Max(0, Math.Min(to, file.Length) - from)];
                file.Position = from;
                int offset = 0, read;
                while (offset < buffer.Length && (read = file.Read(buffer, offset, buffer.Length - offset)) > 0)
                {
                    offset += read;
                }
                return buffer;
            }
        }
    }

    /// <summary>
    /// Purges old temporary files in the background in the real library; nothing to purge here.
    /// </summary>
    public static class BackgroundPurgeHelper
    {
        public static void Initialize()
        {
        }

        public static void Deinitialize()
        {
        }
    }

    /// <summary>
    /// SEERoot layout: SystemSettings.xml, UserConfiguration/&lt;user&gt;.xml and the group files.
    /// </summary>
    public static class SEERootDirHelper
    {
        public static string GetSystemSettingsFilePath(string seeRoot)
        {
            return Path.Combine(seeRoot, "SystemSettings.xml");
        }

        public static string GetUserSettingsFilePath(string seeRoot, string userName)
        {
            return Path.Combine(seeRoot, "UserConfiguration", userName + ".xml");
        }

        /// <summary>
        /// The VALUE of the first SETTING with this ID whose ROLE, where it has one, is the role
        /// asked for; null if there is none.
        /// </summary>
        public static string GetSettingValue(string settingsFilePath, string settingID, int? role = null)
        {
            return XDocument.Load(settingsFilePath).Root.Elements("SETTING")
                .Where(s => (string)s.Attribute("ID") == settingID)
                .Where(s => role == null || s.Attribute("ROLE") == null || (string)s.Attribute("ROLE") == role.ToString())
                .Select(s => (string)s.Attribute("VALUE"))
                .FirstOrDefault();
        }

        /// <summary>
        /// The folders of the user's group; FOLDER_VARIABLE settings carry a NAME beside the VALUE.
        /// </summary>
        public static UserFoldersItem GetUserFolderPaths(string seeRoot, string groupDefFilePath, string userName, enWorklistUserRoleEnum role)
        {
            return new UserFoldersItem
            {
                FinishedFolderPath = GetSettingValue(groupDefFilePath, "FINISHED_FOLDER", (int)role),
                ArchiveFolderPath = GetSettingValue(groupDefFilePath, "ARCHIVE_FOLDER", (int)role),
                FolderVariables = XDocument.Load(groupDefFilePath).Root.Elements("SETTING")
                    .Where(s => (string)s.Attribute("ID") == "FOLDER_VARIABLE")
                    .Select(s => new SystemVariable { Name = (string)s.Attribute("NAME"), Value = (string)s.Attribute("VALUE") })
                    .ToArray()
            };
        }
    }

    public class SimpleFileInfo
    {
        public string FullFileName { get; set; }
        public DateTime LastWriteTime { get; set; }
    }

    /// <summary>
    /// File infos by full path, ignoring case.
    /// </summary>
    public class FileInfoHashtable : Dictionary<string, SimpleFileInfo>
    {
        public FileInfoHashtable() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    /// <summary>
    /// Orders folder paths from last to first.
    /// </summary>
    public class FolderPathReversedComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.Compare(y, x, StringComparison.OrdinalIgnoreCase);
        }
    }
}
