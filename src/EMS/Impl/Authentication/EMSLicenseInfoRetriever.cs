/*
 * Answers whether a user holds an EMS license by looking the name up in a cached list of licensed
 * users. The list is fetched again from the license server once at least a minute has passed since
 * the last fetch. The server address and port come from SEERoot settings read for the asking user,
 * and both are checked before a client is built. The cache and its timestamp live on the instance,
 * so callers sharing one instance share the cache. The properties trace every read and write.
 */
using EMS.Impl.Data;
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Enterprise.LicenseClient;
using System;
using System.Configuration;
using System.Linq;

namespace EMS.Impl.Authentication
{
    public class EMSLicenseInfoRetriever
    {
        /// <summary>
        /// Starting at MinValue makes the first HasUserLicense call refresh, because the current
        /// time minus MinValue is far more than one minute.
        /// </summary>
        private DateTime _LastCacheRefreshTime = DateTime.MinValue;

        private string[] _LicensedUsersCache;
        public string[] LicensedUsersCache
        {
            get
            {
                Trace.LogDebug("***** LicensedUsersCache GET: " + string.Join(",", _LicensedUsersCache));
                return _LicensedUsersCache;
            }
            set
            {
                _LicensedUsersCache = value;
                Trace.LogDebug("***** LicensedUsersCache SET: " + string.Join(",", _LicensedUsersCache));
            }
        }
        public DateTime LastCacheRefreshTime
        {
            get
            {
                Trace.LogDebug(string.Format("***** LastCacheRefreshTime GET: {0}", _LastCacheRefreshTime));
                return _LastCacheRefreshTime;
            }
            set
            {
                _LastCacheRefreshTime = value;
                Trace.LogDebug(string.Format("***** LastCacheRefreshTime SET: {0}", _LastCacheRefreshTime));
            }
        }

        public bool HasUserLicense(string userName)
        {
            Trace.LogEnter(GetType().Name, nameof(HasUserLicense), "userName: {0}", userName);

            var utcNow = DateTime.UtcNow;
            Trace.LogDebug(string.Format("***** DateTime.UtcNow: {0}", utcNow));

            // Recheck license for user if more than one minute has passed
            // since last license info retrieval
            if ((utcNow - LastCacheRefreshTime) >= TimeSpan.FromMinutes(1))
            {
                var settingsRetriever = new EMSSEERootSettingsRetriever(ObjectFactory.GetInstance<ConfigurationHelper>().SEERoot, userName);
                var licenseClientAddress = settingsRetriever.GetEMSLicenseServerAddress();
                // Invalid settings throw before any fetch, so the old cache and timestamp stay as
                // they were and the next call tries again.
                if (!IsLicenseServerAddressValid(licenseClientAddress))
                {
                    throw new ConfigurationErrorsException("Invalid license server address configuration!");
                }
                var licenseClientPort = settingsRetriever.GetEMSLicenseServerPort();
                if (!IsLicenseServerPortValid(licenseClientPort))
                {
                    throw new ConfigurationErrorsException("Invalid license server port configuration!");
                }

                var editionInfoClient = new MobileServiceLicenseClient(licenseClientAddress, licenseClientPort, new TaskTimeoutProvider());
                var licenseInfo = editionInfoClient.GetEMSLicenseInfo();

                // A null reply gives an empty list, so every user counts as unlicensed until the
                // next refresh a minute later.
                LicensedUsersCache = licenseInfo != null ? licenseInfo.CurrentUserList : new string[0];
                // The timestamp is the time taken before the server call, so the next refresh is
                // due one minute after this check began, not after it finished.
                LastCacheRefreshTime = utcNow;
            }
            
            // The match ignores case, so "USER1" matches "user1" in the cached list.
            return LicensedUsersCache.Contains(userName, StringComparer.InvariantCultureIgnoreCase);
        }

        private bool IsLicenseServerAddressValid(string licenseServerAddress) =>
            !string.IsNullOrWhiteSpace(licenseServerAddress);

        /// <summary>
        /// Accepts 0 through 65535, which is the full port range including 0.
        /// </summary>
        private bool IsLicenseServerPortValid(int licenseServerPort) => licenseServerPort >= 0 && licenseServerPort <= 65535;
    }
}
