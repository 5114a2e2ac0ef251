using EMS.Impl.Authentication;
using EMS.Impl.Exceptions;
using EMS.Impl.Helpers;
using Xunit;

namespace EMS.Impl.Tests
{
    public class UserValidatorTests
    {
        [Fact]
        public void AuthenticateUser_UserPassingDirectoryAndSEERoot_IsRefusedByTheLicenceCheck()
        {
            using (var seeRoot = new TestSEERoot())
            {
                seeRoot.AddUser("alice");
                ServiceHelper.Start(ServiceType.MobileService);
                try
                {
                    var loginSettings = new EMSSEERootSettingsRetriever(seeRoot.Root, "alice").GetLoginSettings();
                    var ex = Assert.Throws<UserValidationException>(() => new UserValidator("alice", "secret").AuthenticateUser(loginSettings));
                    Assert.Equal(ValidationErrorReason.LicenseNotFound, ex.ValidationErrorReason);
                }
                finally
                {
                    ServiceHelper.Stop();
                }
            }
        }
    }
}
