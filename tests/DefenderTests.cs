/*
 * Tests a Defender subclass whose authentication token is fixed per instance, so AuthenticateUser,
 * UserName and CheckValidityOfConnectedDevice run on a Base64 token built in the test. A token is
 * semicolon-separated UTF-8 text. The tests cover these cases: malformed Base64 and a three-field
 * token each raise AuthenticationHeaderCorruptException with their own fault code, while a
 * six-field token reaches the sign-in checks, which refuse with LicenseNotFound. The device test
 * seeds the shared ClientSessionTracker, signs in with a token whose sixth field is the device,
 * and then checks the device limit. Broker fault mapping is checked directly through
 * BrokerErrorHelper.CreateFaultForException.
 */
using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Text;
using EMS.Impl.Authentication;
using EMS.Impl.Exceptions;
using EMS.Impl.Helpers;
using EMS.Impl.RegionalService;
using SELive.SELiveBroker.Service.Faults;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// The regional caller's token checks and device limit, and the broker's fault mapping.
    /// </summary>
    public class DefenderTests : StartedServiceTests
    {
        /// <summary>
        /// Overrides GetAuthenticationToken so the Defender logic works on whatever token string
        /// the test passes to the constructor.
        /// </summary>
        private class TokenDefender : Defender
        {
            private readonly string _Token;

            public TokenDefender(string token)
            {
                _Token = token;
            }

            internal override string GetAuthenticationToken()
            {
                return _Token;
            }
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes, so "a;b" (bytes 0x61 0x3B 0x62) becomes "YTti".
        /// </summary>
        private static string Token(string account)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(account));
        }

        [Fact]
        public void AuthenticateUser_CorruptTokenHeader_GivesItsFaultCode()
        {
            // A string that is not valid Base64 gives AUTH_003, while valid Base64 that decodes to
            // only three fields gives AUTH_004, so the two failures stay distinguishable.
            Assert.Equal("AUTH_003", Assert.Throws<AuthenticationHeaderCorruptException>(() => new TokenDefender("not base64!").AuthenticateUser()).FaultCode);
            Assert.Equal("AUTH_004", Assert.Throws<AuthenticationHeaderCorruptException>(() => new TokenDefender(Token("a;alice;secret")).AuthenticateUser()).FaultCode);
        }

        [Fact]
        public void AuthenticateUser_GoodToken_ReachesTheSignInChecksWithTheCleanedUserName()
        {
            // The second field carries a domain prefix; afterwards UserName is "alice", showing
            // the name is cleaned before the sign-in checks, which then refuse for lack of a
            // licence.
            var defender = new TokenDefender(Token("x;CORP\\alice;secret;x;x;device1"));
            var ex = Assert.Throws<UserValidationException>(() => defender.AuthenticateUser());
            Assert.Equal(ValidationErrorReason.LicenseNotFound, ex.ValidationErrorReason);
            Assert.Equal("alice", defender.UserName);
        }

        /// <summary>
        /// AuthenticateUser is expected to throw at the licence check; the device test relies on
        /// the Defender having taken the user name and device from the token before that refusal.
        /// </summary>
        private static TokenDefender SignedInDefender(string deviceId)
        {
            var defender = new TokenDefender(Token("x;alice;secret;x;x;" + deviceId));
            Assert.Throws<UserValidationException>(() => defender.AuthenticateUser());
            return defender;
        }

        [Fact]
        public void CheckValidityOfConnectedDevice_SixthDeviceInSevenDaysIsSuspended_KnownDeviceIsRefreshed()
        {
            // The tracker comes from ObjectFactory, so these seeded sessions are the ones the
            // Defender sees: five devices for alice, last written 1 to 5 days ago, all inside
            // seven days.
            var sessions = ObjectFactory.GetInstance<ClientSessionTracker>().ClientSessions;
            sessions.AddRange(Enumerable.Range(1, 5).Select(i => new ClientSession { UserName = "alice", DeviceIdentifier = "device" + i, LastWriteTime = DateTime.UtcNow.AddDays(-i) }));

            // device5 is already known, so the check passes and its LastWriteTime is moved to now,
            // asserted to fall within the last minute.
            SignedInDefender("device5").CheckValidityOfConnectedDevice();
            Assert.True(sessions.Single(s => s.DeviceIdentifier == "device5").LastWriteTime > DateTime.UtcNow.AddMinutes(-1));

            // device6 would be a sixth distinct device within seven days, so the account is
            // suspended instead of a session being added.
            Assert.Throws<AccountSuspendedTooManyDevicesException>(() => SignedInDefender("device6").CheckValidityOfConnectedDevice());
        }

        [Fact]
        public void BrokerErrorHelper_MapsEachErrorToItsFault()
        {
            // LicenseNotFound maps to an AuthenticationFault carrying a code, AuthorizationError
            // to one with a null code, ConfigurationErrorsException to
            // NoSuitableServiceFoundFault, and an InvalidOperationException to UnexpectedFault
            // whose Reason is the exception message.
            var licence = Assert.IsType<FaultException<AuthenticationFault>>(BrokerErrorHelper.CreateFaultForException(new UserValidationException(ValidationErrorReason.LicenseNotFound)));
            Assert.Equal("AUTH_1000_SEE_EMS_USER_LICENSE_NOT_FOUND", licence.Detail.AuthenticationFaultCode);
            var authorization = Assert.IsType<FaultException<AuthenticationFault>>(BrokerErrorHelper.CreateFaultForException(new UserValidationException(ValidationErrorReason.AuthorizationError)));
            Assert.Null(authorization.Detail.AuthenticationFaultCode);
            Assert.IsType<FaultException<NoSuitableServiceFoundFault>>(BrokerErrorHelper.CreateFaultForException(new ConfigurationErrorsException("bad")));
            var unexpected = Assert.IsType<FaultException<UnexpectedFault>>(BrokerErrorHelper.CreateFaultForException(new InvalidOperationException("boom")));
            Assert.Equal("boom", unexpected.Reason.ToString());
        }
    }
}
