/*
 * Turns values in the SEERoot settings files into typed settings for the service. System-wide
 * values come from the system settings file through GetSystemSetting. A per-user value takes two
 * reads: the user's settings file names a group, and the value is then read from that group's
 * file. The only state is the SEERoot path given to the constructor, while each per-user call
 * takes its own user name and role. A value that can't be parsed gives -1, false or the enum's
 * default instead of an exception from the parse.
 */
using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace EMS.Impl.Helpers
{
    /// <summary>
    /// Reads the service's settings from the SEERoot files: the system settings file, the user's
    /// settings file, and the group file that the user's GROUP setting names (Groups/&lt;group&gt;.xml).
    /// </summary>
    public class EMSSEERootSettingsRetriever
    {
        private readonly string _SEERoot;

        public EMSSEERootSettingsRetriever(string seeRoot, string userName)
        {
            Trace.LogEnter("EMSSEERootSettingsRetriever", "EMSSEERootSettingsRetriever", "seeRoot: {0}, userName: {1}", seeRoot, userName);
            _SEERoot = seeRoot;
        }

        public string GetEMSLicenseServerAddress()
        {
            return GetSystemSetting("EMS_LICENSE_SERVER_ADDRESS");
        }

        /// <summary>
        /// -1 when the setting is missing or not a number.
        /// </summary>
        public int GetEMSLicenseServerPort()
        {
            // TryParse accepts a sign, so "-5" comes back as -5 and not as the -1 fallback; a
            // missing setting passes null, which TryParse rejects, so it gives -1.
            return int.TryParse(GetSystemSetting("EMS_LICENSE_SERVER_PORT"), out int port) ? port : -1;
        }

        public bool GetIsADSynchronizationEnabled()
        {
            // A failed parse and a parsed false both give false; bool.TryParse ignores case and
            // surrounding white space, so " TRUE " turns synchronization on.
            return bool.TryParse(GetSystemSetting("AD_SYNCHRONIZATION_ENABLED"), out bool enabled) && enabled;
        }

        /// <summary>
        /// A missing or unknown login type means Active Directory.
        /// </summary>
        public LoginSettings GetLoginSettings()
        {
            // A failed parse leaves the enum's default value (0), which the summary relies on. The
            // match ignores case, and TryParse also accepts a number, so "1" parses as the member
            // with value 1.
            Enum.TryParse(GetSystemSetting("LOGIN_TYPE"), true, out LoginTypeEnum loginType);
            // An unknown or missing authentication type likewise falls back to the default value
            // (0).
            Enum.TryParse(GetSystemSetting("LDAP_AUTHENTICATION_TYPE"), true, out LDAPAuthenticationType ldapAuthenticationType);
            return new LoginSettings
            {
                LoginType = loginType,
                LoginServer = GetSystemSetting("LOGIN_SERVER"),
                LoginConnectionString = GetSystemSetting("LOGIN_CONNECTION_STRING"),
                LDAPParam = GetSystemSetting("LDAP_PARAM"),
                LDAPAuthenticationType = ldapAuthenticationType
            };
        }

        public string GetGroupDefinitionFilePath(string userName, enWorklistUserRoleEnum role)
        {
            // The user's GROUP setting for this role is the group file's base name: GROUP
            // "Radiology" gives <SEERoot>\Groups\Radiology.xml.
            string group = SEERootDirHelper.GetSettingValue(SEERootDirHelper.GetUserSettingsFilePath(_SEERoot, userName), "GROUP", (int)role);
            return Path.Combine(_SEERoot, "Groups", group + ".xml");
        }

        public string GetSpeechKitBackgroundSROutputFolderPath(string userName, enWorklistUserRoleEnum role)
        {
            // The same role filters both reads: the GROUP lookup in the user's file, then
            // SR_OUTPUT_FOLDER in the group file.
            return SEERootDirHelper.GetSettingValue(GetGroupDefinitionFilePath(userName, role), "SR_OUTPUT_FOLDER", (int)role);
        }

        private string GetSystemSetting(string settingID)
        {
            return SEERootDirHelper.GetSettingValue(SEERootDirHelper.GetSystemSettingsFilePath(_SEERoot), settingID);
        }
    }
}
