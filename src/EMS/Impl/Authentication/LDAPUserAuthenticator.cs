/*
 * Checks a user name and password against an LDAP directory, using a server, connection string,
 * parameter and authentication type that are fixed at construction. The result depends on
 * exceptions: LDAP and directory exceptions from the helper become false, and a normal return from
 * the helper means access is granted.
 */
using System.DirectoryServices.Protocols;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace EMS.Impl.Authentication
{
    internal interface IDomainAuthenticator : IUserValidator
    {
    }

    class LDAPUserAuthenticator : IDomainAuthenticator
    {
        string _LoginServer;
        string _LoginConnectionString;
        string _LDAPParam;
        LDAPAuthenticationType _LDAPAuthenticationType;

        /// <summary>
        /// The values are only stored here, and no directory contact happens until CanUserAccessEMS
        /// runs.
        /// </summary>
        public LDAPUserAuthenticator(string loginServer, string loginConnectionString, string ldapParam, LDAPAuthenticationType ldapAuthenticationType)
        {
            Trace.LogEnter("LDAPUserAuthenticator", "LDAPUserAuthenticator", "{0}, {1}, {2}, {3}", loginServer, loginConnectionString, ldapParam, ldapAuthenticationType);
            _LoginServer = loginServer;
            _LoginConnectionString = loginConnectionString;
            _LDAPParam = ldapParam;
            _LDAPAuthenticationType = ldapAuthenticationType;
        }

        public bool CanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter("LDAPUserAuthenticator", "CanUserAccessEMS", "userName: {0}", userName);

            try
            {
                var ldapHelper = new LDAPHelper();
                // Exceptions of any other type are not caught and reach the caller instead of
                // producing false.
                ldapHelper.AuthenticateUser(userName, password, _LoginServer, _LoginConnectionString, _LDAPParam, _LDAPAuthenticationType);
            }
            catch (LdapException)
            {
                return false;
            }
            catch (DirectoryException)
            {
                return false;
            }

            return true;
        }
    }
}
