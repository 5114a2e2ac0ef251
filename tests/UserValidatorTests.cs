/*
 * Tests UserValidator's three entry points and the validators behind them against the test root.
 * In that root, users.txt lists alice, bob and carol, and alice and bob have settings in group g1,
 * with only alice carrying the author-roles marker. Refusal runs one check on a new validator and
 * returns the ValidationErrorReason of the UserValidationException it must throw. The tests
 * establish this order: AuthenticateUser checks the directory, then SEERoot, then the licence, and
 * stops at the first refusal. AuthorizeUser omits the password check and ValidateUser runs only
 * the SEERoot check. They also cover LDAP login, AD synchronization, and the licence retriever's
 * caching and configuration errors.
 */
using System;
using System.Configuration;
using EMS.Impl.Authentication;
using EMS.Impl.Exceptions;
using EMS.Impl.Helpers;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// Sign-in checks: directory login, then SEERoot, then licence; the refusing kind names the reason.
    /// </summary>
    public class UserValidatorTests : StartedServiceTests
    {
        /// <summary>
        /// The settings are read anew on every access, so settings a test rewrites are seen on the
        /// next read.
        /// </summary>
        private LoginSettings LoginSettings => new EMSSEERootSettingsRetriever(SEERoot.Root, "alice").GetLoginSettings();

        private ValidationErrorReason Refusal(Action<UserValidator> check, string userName, string password)
        {
            return Assert.Throws<UserValidationException>(() => check(new UserValidator(userName, password))).ValidationErrorReason;
        }

        [Fact]
        public void AuthenticateUser_UserPassingDirectoryAndSEERoot_IsRefusedByTheLicenceCheck()
        {
            // alice passes the directory and SEERoot checks, so the refusal comes from the licence
            // check.
            Assert.Equal(ValidationErrorReason.LicenseNotFound, Refusal(v => v.AuthenticateUser(LoginSettings), "alice", "secret"));
        }

        [Fact]
        public void AuthenticateUser_StopsAtTheFirstRefusal()
        {
            // dave has no settings file either: the directory refuses first.
            Assert.Equal(ValidationErrorReason.AuthenticationError, Refusal(v => v.AuthenticateUser(LoginSettings), "dave", "wrong"));
            // carol passes the directory but has no settings file: SEERoot refuses before the licence.
            Assert.Equal(ValidationErrorReason.AuthorizationError, Refusal(v => v.AuthenticateUser(LoginSettings), "carol", "pw"));
        }

        [Fact]
        public void AuthorizeUser_SkipsThePassword()
        {
            // A wrong password still reaches the licence check, so no directory login takes place.
            Assert.Equal(ValidationErrorReason.LicenseNotFound, Refusal(v => v.AuthorizeUser(LoginSettings), "alice", "wrong"));
        }

        [Fact]
        public void ValidateUser_ChecksOnlySEERoot()
        {
            // A wrong password does not matter to ValidateUser, and alice's marker lets her
            // through without an exception.
            new UserValidator("alice", "wrong").ValidateUser(LoginSettings);
            // bob has a settings file but no marker.
            Assert.Equal(ValidationErrorReason.AuthorizationError, Refusal(v => v.ValidateUser(LoginSettings), "bob", "pw"));
        }

        [Fact]
        public void LDAPLoginType_UsesLDAPUserAuthenticator_AndItsLdapExceptionIsARefusal()
        {
            // With LOGIN_TYPE LDAP, the Authenticate list holds exactly one LDAPUserAuthenticator,
            // which in this root accepts alice with the password users.txt gives her.
            SEERoot.WriteSystemSettings(("LOGIN_TYPE", "LDAP"), ("LDAP_AUTHENTICATION_TYPE", "Negotiate"));
            var loginSettings = LoginSettings;
            var validators = new UserValidatorListFactory().CreateValidators(loginSettings, UserValidatorType.Authenticate);

            var authenticator = Assert.IsType<LDAPUserAuthenticator>(Assert.Single(validators));
            Assert.False(authenticator.CanUserAccessEMS("alice", "wrong"));
            Assert.True(authenticator.CanUserAccessEMS("alice", "secret"));
            // The LDAP refusal surfaces as AuthenticationError, the same reason as a directory
            // refusal.
            Assert.Equal(ValidationErrorReason.AuthenticationError, Refusal(v => v.AuthenticateUser(loginSettings), "alice", "wrong"));
        }

        [Fact]
        public void SEERootValidators_WithoutADSynchronization_TheAuthorRolesMarkerDecides()
        {
            // Both validators ignore the password here: alice has the marker, bob lacks it, and
            // carol has no settings file.
            foreach (IUserValidator validator in new IUserValidator[] { new SEERootValidator(), new SEERootValidatorForDMS() })
            {
                Assert.True(validator.CanUserAccessEMS("alice", null));
                Assert.False(validator.CanUserAccessEMS("bob", null));
                Assert.False(validator.CanUserAccessEMS("carol", null));
            }
        }

        [Fact]
        public void SEERootValidators_WithADSynchronization_MembershipDecidesForSEERootValidatorOnly()
        {
            // With AD synchronization on, SEERootValidator accepts bob, who has no marker, and
            // refuses erin, who does. carol, with no file, is still refused, and the DMS variant
            // still refuses bob.
            SEERoot.WriteSystemSettings(("AD_SYNCHRONIZATION_ENABLED", "true"));
            SEERoot.AddUser("erin");
            var validator = new SEERootValidator();

            Assert.True(validator.CanUserAccessEMS("bob", null));
            Assert.False(validator.CanUserAccessEMS("erin", null));
            Assert.False(validator.CanUserAccessEMS("carol", null));
            Assert.False(new SEERootValidatorForDMS().CanUserAccessEMS("bob", null));
        }

        [Fact]
        public void LicenceRetriever_RefusesBadServerSettingsAndKeepsItsAnswerForAMinute()
        {
            var retriever = new EMSLicenseInfoRetriever();
            // In this root the licence is not granted, and that answer is kept.
            Assert.False(retriever.HasUserLicense("alice"));

            SEERoot.WriteSystemSettings(("EMS_LICENSE_SERVER_ADDRESS", " "));
            // Still false despite the blank address, because the kept answer is returned.
            Assert.False(retriever.HasUserLicense("alice"));
            // Moving the last refresh a minute back forces a new read, which rejects the blank
            // address.
            retriever.LastCacheRefreshTime = DateTime.UtcNow.AddMinutes(-1);
            Assert.Throws<ConfigurationErrorsException>(() => retriever.HasUserLicense("alice"));

            // 65536 is outside the port range 0 to 65535 and throws again without the refresh time
            // being reset.
            SEERoot.WriteSystemSettings(("EMS_LICENSE_SERVER_PORT", "65536"));
            Assert.Throws<ConfigurationErrorsException>(() => retriever.HasUserLicense("alice"));
        }

        [Fact]
        public void LicenceValidator_RethrowsErrorsRatherThanRefusing()
        {
            SEERoot.WriteSystemSettings(("EMS_LICENSE_SERVER_PORT", "-1"));
            // A new retriever is registered in ObjectFactory before the validator is created.
            ObjectFactory.RegisterInstance(new EMSLicenseInfoRetriever());
            // The validator passes the ConfigurationErrorsException on instead of answering false.
            Assert.Throws<ConfigurationErrorsException>(() => new EMSLicenseValidator().CanUserAccessEMS("alice", "secret"));
        }
    }
}
