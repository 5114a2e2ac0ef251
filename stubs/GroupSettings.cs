// Stand-in for the maker's group settings library (Zentevik.GALNENIA.SpeechExec.Common.GroupSettings),
// which can't be had. LDAPHelper is part of the directory stand-in: it checks the user against
// the plain users file that ADFunctionality reads, and throws LdapException when refused.
using System.DirectoryServices.Protocols;
using SpExec.Enterprise.ADSync.Common;

namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings
{
    public enum LoginTypeEnum
    {
        ActiveDirectory,
        LDAP
    }

    public enum LDAPAuthenticationType
    {
        Basic,
        Negotiate
    }

    public class LoginSettings
    {
        public LoginTypeEnum LoginType { get; set; }
        public string LoginServer { get; set; }
        public string LoginConnectionString { get; set; }
        public string LDAPParam { get; set; }
        public LDAPAuthenticationType LDAPAuthenticationType { get; set; }
    }

    public class SystemVariable
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class UserFoldersItem
    {
        public string FinishedFolderPath { get; set; }
        public string ArchiveFolderPath { get; set; }
        public SystemVariable[] FolderVariables { get; set; }
    }

    public class LDAPHelper
    {
        private const int LdapInvalidCredentials = 49;

        public void AuthenticateUser(string userName, string password, string loginServer, string loginConnectionString, string ldapParam, LDAPAuthenticationType authenticationType)
        {
            if (!new ADFunctionality(new ADGroupOverrideSettings()).ValidateCredentials(userName, password))
            {
                throw new LdapException(LdapInvalidCredentials, "The supplied credential is invalid.");
            }
        }
    }
}
