namespace EMS.Impl.RegionalService
{
    using System;

    using EMS.Impl.Helpers;

    using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
    using Zentevik.GALNENIA.SpeechExec.Common.IDs;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

    /// <summary>
    /// Reads path of finished folder. Returns it on request. Caches the path. Reads the path again at next request if the user logged in again.
    /// In case of the latter, it is expected to be rare.
    /// This class called User Folders Reader, because only finished folder is to be accessed, and finished folder may be configured individually per user..
    /// </summary>
    public class UserFoldersReader
    {
        /// <summary>
        /// Set only by ReadUserFolderPaths. Until then it is null, and FolderVariables returns an
        /// empty array.
        /// </summary>
        protected ReadUserFolderPathsResult LastReadUserFolderPathsResult { get; private set; }
        
        protected string _UserName;
        
        protected enWorklistUserRoleEnum _UserRole;

        protected string _SEERoot;

        protected EMSSEERootSettingsRetriever _SEERootSettingsRetriever;

        protected string _FinishedFolderPath;

        protected string _ArchiveFolderPath;

        public string UserName
        {
            get
            {
                return _UserName;
            }
        }

        /// <summary>
        /// Connects to the SEERootService to obtain the name of the estination output directory, or uses the cached value if available.
        /// </summary>
        public string FinishedFolderPath
        {
            // One ReadUserFolderPaths call fills both paths, so reading either property also
            // caches the other. Nothing here clears the cache. A fresh read needs a direct
            // ReadUserFolderPaths call.
            get
            {
                if (_FinishedFolderPath == null)
                {
                    ReadUserFolderPaths();
                }
                return _FinishedFolderPath;
            }
        }

        public string ArchiveFolderPath
        {
            get
            {
                readArchiveFolderPathIfUnSet();
                return _ArchiveFolderPath;
            }
        }

        protected void readArchiveFolderPathIfUnSet()
        {
            if (_ArchiveFolderPath == null)
            {
                ReadUserFolderPaths();
            }
        }

        /// <summary>
        /// Returns the folder variables, or an empty array if none are available
        /// </summary>
        public SystemVariable[] FolderVariables
        {
            get
            {
                if (LastReadUserFolderPathsResult != null && LastReadUserFolderPathsResult.UserFoldersItem != null)
                {
                    return LastReadUserFolderPathsResult.UserFoldersItem.FolderVariables;
                }
                return new SystemVariable[0];
            }
        }

        /// <summary>
        /// The user name must be assigned before Initialize, because the settings retriever is
        /// built with it.
        /// </summary>
        public void Initialize(string userName)
        {
            Trace.LogEnterC("", "", "Initialize");
            _UserName = userName;
            Initialize();
        }

        /// <summary>
        /// Must run before ReadUserFolderPaths or GetSpeechKitBackgroundSROutputFolderPath,
        /// otherwise _SEERootSettingsRetriever is null. Calling it again rebinds the retriever to
        /// the current _UserName.
        /// </summary>
        protected void Initialize()
        {
            Trace.LogEnterC("", "", "Initialize");
            this._SEERoot = ObjectFactory.GetInstance<ConfigurationHelper>().SEERoot;
            this._SEERootSettingsRetriever = new EMSSEERootSettingsRetriever(this._SEERoot, this._UserName);
        }

        /// <summary>
        /// Gets the path to wordflow finished folder from SEERootService, according to the grouop settings.
        /// Updatess it in this class if a non-null usernmae is provided.
        /// </summary>
        /// <returns></returns>
        public ReadUserFolderPathsResult ReadUserFolderPaths()
        {
            Trace.LogEnterC("", "", "ReadUserFolderPaths");
            string groupDefFilePath = _SEERootSettingsRetriever.GetGroupDefinitionFilePath(this._UserName, _UserRole);
            UserFoldersItem item = SEERootDirHelper.GetUserFolderPaths(this._SEERoot, groupDefFilePath, this._UserName, _UserRole);

            // SPCHSRV-30897: Ignore the case of returned paths, which could be different than the result of SHGetFolderPath,
            // but is compared with the output of SHGetFolderPath.
            _FinishedFolderPath = item.FinishedFolderPath.ToLower();
            // If either path is null, ToLower throws. When the archive path is the null one, the
            // finished path has already been replaced while LastReadUserFolderPathsResult keeps
            // its previous value.
            _ArchiveFolderPath = item.ArchiveFolderPath.ToLower();
            LastReadUserFolderPathsResult = new ReadUserFolderPathsResult()
            {
                UserName = _UserName,
                GroupDefFilePath = groupDefFilePath,
                UserFoldersItem = item
            };
            return LastReadUserFolderPathsResult;
        }

        public string GetSpeechKitBackgroundSROutputFolderPath()
        {
            Trace.LogEnterC("", "", "GetSpeechKitBackgroundSROutputFolderPath");
            return this._SEERootSettingsRetriever.GetSpeechKitBackgroundSROutputFolderPath(_UserName, _UserRole);
        }
   
    }

    /// <summary>
    /// Snapshot of one ReadUserFolderPaths call: the user name, the group definition file and the
    /// folders that were found.
    /// </summary>
    public class ReadUserFolderPathsResult
    {
        public string UserName { get; internal set; }

        public string GroupDefFilePath { get; internal set; }

        public UserFoldersItem UserFoldersItem { get; internal set; }
    }
}
