/*
 * Authenticates a caller from a Base64 token in the incoming WCF header "TokenHeader". The token
 * decodes as UTF-8 to exactly six ';'-separated fields: field 1 is the user name, field 2 the
 * password and field 5 the device id. AuthenticateUser stores these values, initializes the
 * inherited settings retriever and validates the user against the login settings.
 * CheckValidityOfConnectedDevice relies on the user name and device id stored there, so it must
 * run afterwards. It limits each user to five devices active within seven days, using the shared
 * ClientSessionTracker list.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Text;
using EMS.Impl.Authentication;
using EMS.Impl.Exceptions;
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace EMS.Impl.RegionalService
{
    public class Defender : UserFoldersReader
    {
        private const string TokenHeader = "TokenHeader";
        /// <summary>
        /// A session counts as active if its LastWriteTime lies strictly within this many days
        /// before now.
        /// </summary>
        private const int ClientValidityPeriodInDays = 7;
        private const int TotalNumberOfClientsByOneUser = 5;

        protected string _Password;
        string _DeviceId;

        public string Password
        {
            get { return _Password; }
        }

        /// <summary>
        /// GetUserAccount either returns six fields or throws, so the indexing below cannot go out
        /// of range; fields 0, 3 and 4 are not used here.
        /// </summary>
        public virtual void AuthenticateUser()
        {
            Trace.LogEnter("Defender", "AuthenticateUser");
            string[] userAccount = GetUserAccount();
            _UserName = new UserNameCleaner().CleanUserName(userAccount[1]);
            _Password = userAccount[2];
            _DeviceId = userAccount[5];

            DoAuthentication();
        }

        protected void DoAuthentication()
        {
            Trace.LogEnter("Defender", "DoAuthentication");
            // CreateUserValidator calls Initialize, which creates _SEERootSettingsRetriever; the
            // GetLoginSettings call on the next line depends on that.
            UserValidator userValidator = CreateUserValidator();
            LoginSettings loginSettings = _SEERootSettingsRetriever.GetLoginSettings();

            userValidator.AuthenticateUser(loginSettings);
            Console.WriteLine();
        }

        protected UserValidator CreateUserValidator()
        {
            Trace.LogEnter("Defender", "CreateUserValidator");
            Initialize();
            return new UserValidator(_UserName, _Password);
        }

        public void CheckValidityOfConnectedDevice()
        {
            Trace.LogEnter("Defender", "CheckValidityOfConnectedDevice");
            var currentTime = DateTime.UtcNow;
            var validationIntervalStartTime = currentTime.Subtract(TimeSpan.FromDays(ClientValidityPeriodInDays));

            var clientSessionTracker = ObjectFactory.GetInstance<ClientSessionTracker>();
            var clientSessions = clientSessionTracker.ClientSessions;

            // Both window bounds are exclusive, so a session stamped exactly now or exactly seven
            // days ago is not counted.
            var usedClientSessionsFromCurrentUser = clientSessions.Where(clientSession => clientSession.UserName == _UserName
                                                                && validationIntervalStartTime < clientSession.LastWriteTime && clientSession.LastWriteTime < currentTime).ToArray();

            if(!usedClientSessionsFromCurrentUser.Any(x=>x.DeviceIdentifier == _DeviceId))
            {
                // A device not active in the window is refused once five other devices are active,
                // e.g. five sessions from the last week plus a sixth device.
                if (usedClientSessionsFromCurrentUser.Length >= TotalNumberOfClientsByOneUser)
                {
                    // This is the time until the oldest active session leaves the window. For
                    // example, if the oldest write was two days ago, the window starts seven days
                    // ago, so the result is five days.
                    var notUsedIntervalTime = usedClientSessionsFromCurrentUser.Min(x => x.LastWriteTime) - validationIntervalStartTime;
                    throw new AccountSuspendedTooManyDevicesException(notUsedIntervalTime);
                }

                // The device may still have an older session outside the window, which is
                // refreshed rather than duplicated; SingleOrDefault throws if two sessions match.
                var clientSession = clientSessions.SingleOrDefault(x => x.UserName == _UserName && x.DeviceIdentifier == _DeviceId);

                if(clientSession == null)
                    clientSessions.Add(new ClientSession { UserName = _UserName, DeviceIdentifier = _DeviceId, LastWriteTime = currentTime });
                else
                    clientSession.LastWriteTime = currentTime;
            }                                                                 
            else
                usedClientSessionsFromCurrentUser.Single(x=>x.DeviceIdentifier == _DeviceId).LastWriteTime = currentTime;
        }
        
        internal virtual string GetAuthenticationToken()
        {
            Trace.LogEnter("Defender", "GetAuthenticationToken");
            // The empty string is the header namespace argument; a missing header throws, and
            // GetUserAccount reports that as AUTH_001.
            return OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(TokenHeader, string.Empty);
        }

        /// <summary>
        /// Each failure throws AuthenticationHeaderCorruptException with its own code. FromBase64
        /// catches its own errors and returns null, so a null or non-Base64 token ends in AUTH_003.
        /// </summary>
        internal virtual string[] GetUserAccount()
        {
            Trace.LogEnter("Defender", "GetUserAccount");
            string authenticationToken = null;
            try
            {
                authenticationToken = GetAuthenticationToken();
            }
            catch (Exception exc)
            {
                Trace.LogErrorC(exc, "GetUserAccount");
                ThrowAuthenticationHeaderCorruptFault("AUTH_001");
            }

            string userAccount = null;
            try
            {
                userAccount = FromBase64(authenticationToken);
            }
            catch (Exception exc)
            {
                Trace.LogErrorC(exc, "GetUserAccount");
                ThrowAuthenticationHeaderCorruptFault("AUTH_002");
            }
            if (userAccount == null)
            {
                Trace.LogErrorC("AUTH_003");
                ThrowAuthenticationHeaderCorruptFault("AUTH_003");
            }
            string[] splittedUserAccount = userAccount.Split(new char[] { ';' });
            // Empty fields still count, so "a;b;;;;f" passes with six fields.
            if (splittedUserAccount.Length != 6)
            {
                Trace.LogErrorC("AUTH_004");
                ThrowAuthenticationHeaderCorruptFault("AUTH_004");
            }
            return splittedUserAccount;
        }

        private void ThrowAuthenticationHeaderCorruptFault(string faultCode)
        {
            Trace.LogEnter("Defender", "ThrowAuthenticationHeaderCorruptFault", "faultCode: {0}", faultCode);
            // Always throws, so control never returns to the caller after a fault.
            throw new AuthenticationHeaderCorruptException(faultCode);
        }

        private string FromBase64(string s64)
        {
            Trace.LogEnter("Defender", "FromBase64");
            try
            {
                byte[] bytes = Convert.FromBase64String(s64);
                return Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                return null;
            }
        }
    }
}
