/*
 * Loads the service's app settings once, at construction: SEERoot, communication timeout, temp
 * root folder type and custom path, and back-end server name and port, with defaults where a value
 * is missing or unparsable. SEERoot must name a reachable folder, checked by polling a
 * directory-exists call on the CoreIOOperation from ObjectFactory until it succeeds or a retry
 * duration passes. The SEERoot getter reruns that check on every read. Other methods derive a temp
 * root path from the service type, probe it by creating, writing and deleting test content, build
 * base URLs from the incoming WCF request address, and read user names and AD group settings
 * stored under SEERoot.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.IO;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.Core.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.Enterprise;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using SpExec.Enterprise.ADSync.Common;
using EMS.Impl.Data;

namespace EMS.Impl.Helpers
{
    /// <summary>
    /// ServiceHelper.Start builds one instance and registers it in ObjectFactory, and other code
    /// resolves it from there.
    /// </summary>
    public class ConfigurationHelper
    {
        /// <summary>
        /// The default folder exists call time-out.
        /// </summary>
        private static readonly TimeSpan DEFAULT_FOLDEREXISTSCALLTIMEOUT = TimeSpan.FromSeconds(4);

        /// <summary>
        /// The default folder exists retry duration.
        /// </summary>
        private static readonly TimeSpan DEFAULT_FOLDEREXISTSRETRYDURATION = TimeSpan.FromSeconds(21);

        /// <summary>
        /// The _ see root.
        /// </summary>
        private string _SEERoot = "";

        /// <summary>
        /// The m_ folder exist call time out.
        /// </summary>
        private TimeSpan m_folderExistsCallTimeOut = DEFAULT_FOLDEREXISTSCALLTIMEOUT;

        /// <summary>
        /// The m_ folder exists retry duration.
        /// </summary>
        private TimeSpan m_folderExistsRetryDuration = DEFAULT_FOLDEREXISTSRETRYDURATION;

        /// <summary>
        /// The _ communication timeout in milliseconds.
        /// </summary>
        private int _CommunicationTimeoutInMilliseconds = -1;

        /// <summary>
        /// Set from the TempRootFolderType setting and UserProfile when that value cannot be
        /// parsed.
        /// </summary>
        private TempRootFolderType _TempRootFolderType;
        /// <summary>
        /// Read only when the configured type is Custom; a read failure leaves it empty, and a
        /// missing key makes it null.
        /// </summary>
        private string _CustomTempRootFolderPath = "";

        /// <summary>
        /// The _ backend server name.
        /// </summary>
        private string _BackEndServerName = "";
        /// <summary>
        /// The _ backend server port.
        /// </summary>
        private int _BackEndServerPort = 0;

        /// <summary>
        /// Picks the subfolder name used by GetTempRootFolderPath.
        /// </summary>
        private ServiceType _ServiceType;

        /// <summary>
        /// Gets CommunicationTimeoutInMilliseconds.
        /// </summary>
        public int CommunicationTimeoutInMilliseconds
        { get { return _CommunicationTimeoutInMilliseconds; } }

        public TempRootFolderType TempRootFolderType
        { get { return _TempRootFolderType; } }

        public string CustomTempRootFolderPath
        { get { return _CustomTempRootFolderPath; } }

        /// <summary>
        /// Gets BackEndServerName.
        /// </summary>
        public string BackEndServerName { get { return _BackEndServerName; } }
        /// <summary>
        /// Gets BackEndServerPort.
        /// </summary>
        public int BackEndServerPort { get { return _BackEndServerPort; } }

        /// <summary>
        /// Gets the SEE root.
        /// </summary>
        public string SEERoot
        {
            // Every read revalidates the folder, so a root that becomes unreachable after startup
            // makes this getter throw. A single read can block for about the retry duration (21
            // seconds by default) or somewhat longer, because the last exists call starts before
            // the deadline is checked.
            get
            {
                if (!ValidateSEERoot(_SEERoot, this.m_folderExistsCallTimeOut, this.m_folderExistsRetryDuration))
                {
                    throw new ConfigurationErrorsException("Invalid SEERoot configuration!");
                }

                return _SEERoot;
            }
        }

        /// <summary>
        /// Build Configuration with default time out.
        /// </summary>
        /// <param name="serviceType">
        /// The service Type.
        /// </param>
        /// <returns>
        /// Returns object of back end service configuration.
        /// </returns>
        public static ConfigurationHelper BuildWithDefaultTimeout(ServiceType serviceType)
        {
            // Uses the 4-second per-call timeout and the 21-second retry duration.
            return new ConfigurationHelper(serviceType);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationHelper"/> class.
        /// </summary>
        public ConfigurationHelper() : this(ServiceType.MobileService)
        {
            // Chained constructors run first, so by this point the settings have already been read
            // and SEERoot validated, with MobileService as the service type.
            Trace.LogEnter("ConfigurationHelper", "ConfigurationHelper");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationHelper"/> class.
        /// </summary>
        /// <param name="serviceType">
        /// The service Type.
        /// </param>
        public ConfigurationHelper(ServiceType serviceType)
            : this(serviceType, DEFAULT_FOLDEREXISTSCALLTIMEOUT, DEFAULT_FOLDEREXISTSRETRYDURATION)
        {
            Trace.LogEnter("ConfigurationHelper", "ConfigurationHelper");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationHelper"/> class.
        /// </summary>
        /// <param name="serviceType">
        /// The service Type.
        /// </param>
        /// <param name="folderExistsCallTimeOut">
        /// The folder Exists Call Time Out.
        /// </param>
        /// <param name="folderExistsRetryDuration">
        /// The folder Exists Retry Duration.
        /// </param>
        public ConfigurationHelper(ServiceType serviceType, TimeSpan folderExistsCallTimeOut, TimeSpan folderExistsRetryDuration)
        {
            // The inner string.Format builds the template "folderExistsCallTimeOut:{0}
            // folderExistsRetryDuration:{1}", whose two placeholders match the two values in the
            // array.
            Trace.LogEnter(
                "ConfigurationHelper",
                "ConfigurationHelper",
                string.Format("{0}:{1} {2}:{3}", "folderExistsCallTimeOut", "{0}", "folderExistsRetryDuration", "{1}"),
                new object[] { folderExistsCallTimeOut, folderExistsRetryDuration });

            _ServiceType = serviceType;

            // Both timeouts must be stored before ReadAndValidateSettingsFromWebConfig runs,
            // because its SEERoot check reads these fields.
            this.m_folderExistsCallTimeOut = folderExistsCallTimeOut;
            this.m_folderExistsRetryDuration = folderExistsRetryDuration;

            // Throws ConfigurationErrorsException for a bad SEERoot, so no constructor call
            // returns an instance whose root failed validation.
            this.ReadAndValidateSettingsFromWebConfig();
        }

        /// <summary>
        /// The read and validate settings from WebConfig.
        /// </summary>
        /// <exception cref="ConfigurationErrorsException">
        /// </exception>
        private void ReadAndValidateSettingsFromWebConfig()
        {
            Trace.LogEnter("ConfigurationHelper", "ReadAndValidateSettingsFromWebConfig");

            try
            {
                // A missing key gives null, which the validation below rejects.
                _SEERoot = ConfigurationManager.AppSettings["SEERoot"];
            }
            catch (Exception ex)
            {
                Trace.LogError("Unknown error occured while reading settings from WebConfig!", ex);
                throw;
            }

            // When the folder is unreachable, construction blocks here for roughly the retry
            // duration before throwing.
            if (!this.ValidateSEERoot(_SEERoot, this.m_folderExistsCallTimeOut, this.m_folderExistsRetryDuration))
            {
                throw new ConfigurationErrorsException("Invalid SEERoot configuration!");
            }

            try
            {
                // TryParse fails on a missing or non-numeric value and then writes 0 into the
                // field, which this fallback overwrites with the default.
                if (!int.TryParse(ConfigurationManager.AppSettings["CommunicationTimeoutInMilliseconds"], out _CommunicationTimeoutInMilliseconds))
                    _CommunicationTimeoutInMilliseconds = TaskTimeoutProvider.DEFAULT_TASK_TIMEOUT_IN_MILISECONDS;
            }
            catch (Exception ex)
            {
                Trace.LogError("Unknown error occured while reading settings from WebConfig!", ex);
                _CommunicationTimeoutInMilliseconds = TaskTimeoutProvider.DEFAULT_TASK_TIMEOUT_IN_MILISECONDS;
                throw;
            }
            // Any value below 100 ms, including zero and negatives, is replaced by the default;
            // for example, a setting of 50 ends up as DEFAULT_TASK_TIMEOUT_IN_MILISECONDS.
            if (_CommunicationTimeoutInMilliseconds < 100)
            {
                Trace.LogError("Unable to read 'CommunicationTimeoutInMiliseconds' from the WebConfig, using default values for communication timeout");
                _CommunicationTimeoutInMilliseconds = TaskTimeoutProvider.DEFAULT_TASK_TIMEOUT_IN_MILISECONDS;
            }

            //temp root folder
            try
            {
                // Enum.TryParse here is case-sensitive and also accepts numeric strings. An
                // undefined number such as "7" parses, and it later reaches the UserProfile
                // default branch of GetTempRootFolderPath. A missing key gives UserProfile
                // directly.
                if (!Enum.TryParse<TempRootFolderType>(ConfigurationManager.AppSettings["TempRootFolderType"], out _TempRootFolderType))
                    _TempRootFolderType = TempRootFolderType.UserProfile;
            }
            catch (Exception ex)
            {
                Trace.LogError("Unknown error occured while reading settings from WebConfig!", ex);
                _TempRootFolderType = TempRootFolderType.UserProfile;
                throw;
            }

            // Other types leave the custom path empty, so a later GetTempRootFolderPath(Custom)
            // call returns an empty string.
            if (_TempRootFolderType == TempRootFolderType.Custom)
            {
                try
                {
                    _CustomTempRootFolderPath = ConfigurationManager.AppSettings["CustomTempRootFolderPath"];
                }
                catch (Exception ex)
                {
                    // Only logged, not rethrown: construction continues and the path keeps its
                    // empty initial value.
                    Trace.LogError("WARNING: CustomTempRootFolderPath setting not found in WebConfig!");
                    Trace.LogC(ex.ToString(), "ReadAndValidateSettingsFromWebConfig");
                }
            }

            // Nothing in this block is rethrown, so back-end settings never stop construction.
            try
            {
                _BackEndServerName = ConfigurationManager.AppSettings["BackEndServerName"];

                // A missing or non-numeric port becomes 49255. A missing name stays null.
                if (!int.TryParse(ConfigurationManager.AppSettings["BackEndServerPort"], out _BackEndServerPort))
                {
                    _BackEndServerPort = 49255;
                    Trace.Log(string.Format("Parsing BackEndServerPort failed, falling back to default: {0}", _BackEndServerPort));
                }                    
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                Trace.LogError("WARNING: BackEndServer related settings not defined properly in WebConfig!");                
            }
            // A null server name is logged as an empty string.
            Trace.Log("Used BackEndServerName: " + _BackEndServerName);
            Trace.Log(string.Format("Used BackEndServerPort: {0}", this._BackEndServerPort));                
        }

        /// <summary>
        /// The validate SEE root.
        /// </summary>
        /// <param name="seeRoot">
        /// The see Root.
        /// </param>
        /// <returns>
        /// The Boolean
        /// </returns>
        public bool ValidateSEERoot(string seeRoot)
        {
            // Uses the timeouts given to the constructor.
            return this.ValidateSEERoot(seeRoot, this.m_folderExistsCallTimeOut, this.m_folderExistsRetryDuration);
        }

        /// <summary>
        /// The validate SEE root.
        /// </summary>
        /// <param name="seeRoot">
        /// The see Root.
        /// </param>
        /// <param name="folderExistsCallTimeOut">
        /// time out, after which a single directory exists check
        /// should be treated as failed.
        /// </param>
        /// <param name="folderExistsRetryDuration">
        /// duration, for which the code
        /// that checks whether the directory exists (or not) should be run.
        /// </param>
        /// <returns>
        /// validates seeroot folder from webconfig
        /// </returns>
        public bool ValidateSEERoot(string seeRoot, TimeSpan folderExistsCallTimeOut, TimeSpan folderExistsRetryDuration)
        {
            Trace.LogEnter(
                "ConfigurationHelper",
                "ValidateSEERoot",
                "seeRoot: {0} {1} {2}",
                new object[] {seeRoot, folderExistsCallTimeOut, folderExistsRetryDuration });

            // The placeholder literal counts as unset, so an unedited template value fails at once
            // without touching the disk.
            if (string.IsNullOrWhiteSpace(seeRoot) || seeRoot == "%ADD_OWN_SEEROOT_FULL_SPEC_HERE%")
            {
                Trace.LogError("SEERoot configuration value is empty or not set!");
                return false;
            }

            // Converts to whole milliseconds for the IO call, dropping fractions; 4 seconds
            // becomes 4000.
            var folderExistsCallTimeOutAsInt = (int)folderExistsCallTimeOut.TotalMilliseconds;

            var exists = false;
            var watch = Stopwatch.StartNew();
            int iterationCount = 0;
            try
            {
                Trace.Log("Checking if SEERoot is accessible: " + seeRoot);
                // Retries back to back with no delay and ends on the first success or once elapsed
                // time exceeds the retry duration, after at least one call. With the defaults, and
                // each call using its full 4 s, the check after the sixth call sees 24 s > 21 s
                // and stops.
                while (!exists)
                {
                    iterationCount++;

                    // Resolves CoreIOOperation from ObjectFactory on every iteration, so it must
                    // be obtainable whenever this runs, including during construction.
                    exists = ObjectFactory.GetInstance<CoreIOOperation>().DirectoryExists(seeRoot, folderExistsCallTimeOutAsInt);
                    if (IsTimedOut(watch, folderExistsRetryDuration))
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Stopping in finally freezes the elapsed time used by the timed-out check below.
                // If DirectoryExists throws, the exception still propagates.
                watch.Stop();
            }

            if (!exists)
            {
                Trace.LogError(string.Format("Unable to access SEERoot on path: {0}, iterationCount: {1}!", seeRoot, iterationCount));
                // Passes false because the watch is already stopped; with the default true,
                // IsTimedOut would throw ArgumentException here.
                if (IsTimedOut(watch, folderExistsRetryDuration, false))
                {
                    Trace.LogError(string.Format("Exists check timed-out for SEERoot path: {0} , iterationCount: {1}!", seeRoot, iterationCount));
                }
            }
            else
            {
                Trace.Log(string.Format("SEERoot is accessible: {0}, iterationCount: {1}!", seeRoot, iterationCount));
            }

            return exists;
        }

        /// <summary>
        /// check stopwatch time out.
        /// </summary>
        /// <param name="watch">
        /// The watch.
        /// </param>
        /// <param name="folderExistsRetryDuration">
        /// The folder Exists Retry Duration.
        /// </param>
        /// <param name="throwExceptionIfNotStarted">
        /// The throw Exception If Not Started.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool IsTimedOut(Stopwatch watch, TimeSpan folderExistsRetryDuration, bool throwExceptionIfNotStarted = true)
        {
            // With the flag set, a stopped watch raises ArgumentException. The comparison is
            // strict, so elapsed time exactly equal to the duration does not count as timed out.
            if (throwExceptionIfNotStarted)
            {
                if (!watch.IsRunning)
                {
                    throw new ArgumentException("Stopwatch must be running!", "watch");
                }
            }

            return watch.Elapsed > folderExistsRetryDuration;
        }

        /// <summary>
        /// The GetTemp root folder path.
        /// </summary>
        /// <param name="tempRootFolderType">
        /// The temp root folder type.
        /// </param>
        /// <returns>
        /// The temp root folder path.
        /// </returns>
        public string GetTempRootFolderPath(TempRootFolderType tempRootFolderType)
        {
            Trace.LogEnter("ConfigurationHelper", "GetTempRootFolderPath", "tempRootFolderType: {0}", new object[] { tempRootFolderType});

            string subfolder;
            // MobileService and any unlisted type use SEE_EMS. Only EnterpriseAppInterface gets
            // SEE_INTAPI.
            switch (_ServiceType)
            {
                case ServiceType.MobileService:
                    subfolder = "SEE_EMS";
                    break;
                case ServiceType.EnterpriseAppInterface:
                    subfolder = "SEE_INTAPI";
                    break;
                default:
                    subfolder = "SEE_EMS";
                    break;
            }

            // ProgramData and UserProfile append the subfolder to the matching special folder, so
            // ProgramData for MobileService gives CommonApplicationData combined with SEE_EMS.
            // Custom returns the configured path as is, without a subfolder.
            switch (tempRootFolderType)
            {
                case TempRootFolderType.ProgramData:
                    return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), subfolder);
                case TempRootFolderType.Custom:
                    // Empty when the configured type was not Custom and null when the key was
                    // missing, since the custom path is read only for a configured Custom type.
                    return _CustomTempRootFolderPath;
                case TempRootFolderType.UserProfile:
                default:
                    return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), subfolder);
            }
        }

        /// <summary>
        /// The validate specific temp root folder path.
        /// </summary>
        /// <param name="tempRootFolderType">
        /// The temp root folder type.
        /// </param>
        /// <returns>
        /// The validation result.
        /// </returns>
        public TempRootFolderValidationResult ValidateSpecificTempRootFolderPath(TempRootFolderType tempRootFolderType)
        {
            Trace.LogEnter("ConfigurationHelper", "ValidateSpecificTempRootFolderPath", "tempRootFolderType: {0}", new object[] { tempRootFolderType });

            var tempFolderPath = this.GetTempRootFolderPath(tempRootFolderType);
            Trace.LogC(string.Format("Validating and checking TempRootFolder possibility. Type: {0}; path: {1}", tempRootFolderType, tempFolderPath), "ValidateSpecificTempRootFolderPath");

            // Custom paths must be non-empty and pass DirectoryHelper.validateUNCPath before any
            // disk access. Other types skip both checks.
            if (tempRootFolderType == TempRootFolderType.Custom)
            {
                if (string.IsNullOrWhiteSpace(tempFolderPath))
                {
                    Trace.LogError("CustomTempRootFolderPath configuration value is empty or not set!");
                    return new TempRootFolderValidationResult(false, tempFolderPath);
                }

                if (!DirectoryHelper.validateUNCPath(tempFolderPath))
                {
                    Trace.LogError("CustomTempRootFolderPath configuration value is not a valid UNC path!");
                    return new TempRootFolderValidationResult(false, tempFolderPath);
                }
            }

            var coreIO = ObjectFactory.GetInstance<CoreIOOperation>();

            //check if rootfolder can be created
            int existsCallTimeOut = 1000;
            // Creation is tried only when the exists check fails, and both calls use the same 1000
            // ms timeout. From here on, any failed step returns an unsuccessful result that still
            // carries the path.
            if (!coreIO.DirectoryExists(tempFolderPath, existsCallTimeOut) && !coreIO.DirectoryCreateWithTimeOut(tempFolderPath, existsCallTimeOut))
            {
                Trace.LogError("Unable to create TempRootFolderPath: " + tempFolderPath + "!");
                return new TempRootFolderValidationResult(false, tempFolderPath);
            }

            //check if a subfolder can be created
            var tempSubFolderPath = System.IO.Path.Combine(tempFolderPath, IncidentHelper.GenerateRandom8CharString());
            // A randomly named eight-character subfolder shows that the root accepts new children.
            // When a later step fails, the method returns without removing it.
            if (!coreIO.DirectoryCreateWithTimeOut(tempSubFolderPath, existsCallTimeOut))
            {
                Trace.LogError("Unable to create subfolder in TempRootFolderPath: " + tempFolderPath + "!");
                return new TempRootFolderValidationResult(false, tempFolderPath);
            }

            //we have folder write permission, check if we can write+read a file
            var tempFileName = System.IO.Path.Combine(tempSubFolderPath, "test.tmp");
            var tempFileContent = "egy aprocska kalapocska, benne csacska macska mocska";
            try
            {
                // Write, read back and delete a test file. The text read back is not compared with
                // what was written, so only the ability to perform each operation is checked.
                File.WriteAllText(tempFileName, tempFileContent);
                File.ReadAllText(tempFileName);
                File.Delete(tempFileName);
            }
            catch (Exception e)
            {
                Trace.LogError("Unable to write temp file in TempRootFolderPath: " + tempFolderPath + "!", e);
                return new TempRootFolderValidationResult(false, tempFolderPath);
            }

            //we have file write permission, check if we can delete a subfolder
            try
            {
                // Recursive delete removes the probe subfolder, and a failure here still marks the
                // temp root as unusable.
                Directory.Delete(tempSubFolderPath, true);
            }
            catch (Exception e)
            {
                Trace.LogError("Unable to delete subfolder from TempRootFolderPath: " + tempFolderPath + "!", e);
                return new TempRootFolderValidationResult(false, tempFolderPath);
            }
            // Reached only when every probe above succeeded.
            return new TempRootFolderValidationResult(true, tempFolderPath);
        }

        /// <summary>
        /// The get base URL.
        /// </summary>
        /// <returns>
        /// The base url.
        /// </returns>        
        public static string GetBaseURL(EMSUrlType urlType)
        {
            // Requires a current WCF operation context, so this works only while a service call is
            // being handled. The To header holds the address the request was sent to.
            string urlTo = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.Headers.To.ToString();

            if (urlType == EMSUrlType.StorageAccount)
            {
                int seeWebdriveGuidIndex = urlTo.IndexOf("/WebDriveServer.svc/SELiveServiceAddress");
                if (seeWebdriveGuidIndex != -1)
                {
                    urlTo = urlTo.Remove(seeWebdriveGuidIndex);
                }
                return urlTo.Substring(urlTo.IndexOf(':') + 3) + "/seeazstorage/";
            }
            else if (urlType == EMSUrlType.APIGateway)
            {
                int seeLiveBrokerGuidIndex = urlTo.IndexOf("/SELiveBroker.svc");
                if (seeLiveBrokerGuidIndex != -1)
                {
                    urlTo = urlTo.Remove(seeLiveBrokerGuidIndex);
                }
                return urlTo;
            }
            else
            {
                // Any other URL type returns the full request address unchanged.
                return urlTo;
            }
        }

        /// <summary>
        /// get all users based on users folder
        /// </summary>
        public string[] GetAllUsers()
        {
            Trace.LogEnterC("", "", "GetAllUsers");

            // Uses the raw field instead of the SEERoot property, so no revalidation runs. Each
            // XML file name under UserConfiguration, without its extension, counts as one user.
            string[] files = DirectoryHelper.findFiles(System.IO.Path.Combine(this._SEERoot, "UserConfiguration"), "*.xml");
            List<string> users = new List<string>();
            foreach (string file in files)
            {
                users.Add(DirectoryHelper.getFileNameWithoutExtension(file));
            }

            return users.ToArray();
        }

        /// <summary>
        /// Get AD group override settings
        /// </summary>
        public ADGroupOverrideSettings GetADGroupNames()
        {
            Trace.LogEnterC("", "", "GetADGroupNames");
            try
            {
                // Goes through the SEERoot property, so this revalidates the folder and may block.
                // The stored ADGroupNames value is Base64 of UTF-8 JSON.
                var readOnlyRepositorySettings = new ReadOnlyRepositorySettings(this.SEERoot);
                var adGroupNamesBytes = Convert.FromBase64String(readOnlyRepositorySettings.ADGroupNames);
                var adGroupNamesJsonStr = EncodingHelper.GetUTF8StringFromByteArray(adGroupNamesBytes);
                var adGroupSetting = JsonConvert.DeserializeObject<ADGroupOverrideSettings>(adGroupNamesJsonStr);

                return adGroupSetting;
            }
            catch(Exception ex)
            {
                // Any failure, such as an invalid root, bad Base64 or bad JSON, yields settings
                // with group name override disabled instead of an exception.
                Trace.LogErrorC(ex, "GetADGroupNames");
                return new ADGroupOverrideSettings() { groupNameOverrideEnabled = false };
            }
        }
    }

    /// <summary>
    /// Pairs the probe outcome with the path that was checked; the path is set on failures too.
    /// </summary>
    public class TempRootFolderValidationResult
    {
        public bool Successful { get; private set; }
        public string TempRootFolderPath { get; private set; }

        public TempRootFolderValidationResult(bool isSuccess, string tempRootFolderPath)
        {
            this.Successful = isSuccess;
            this.TempRootFolderPath = tempRootFolderPath;
        }
    }
}
