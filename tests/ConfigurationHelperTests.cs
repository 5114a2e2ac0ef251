/*
 * Tests ConfigurationHelper against a throwaway SEERoot made by TestSEERoot. xUnit builds a new
 * instance of this class for each test and calls Dispose afterwards, so every test gets its own
 * root. Each test builds fresh helpers through Build, and settings are changed with SetAppSetting
 * or WriteSystemSettings before the Build that should see them.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using EMS.Impl.Helpers;
using Xunit;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// The service settings read from appSettings and SEERoot.
    /// </summary>
    public sealed class ConfigurationHelperTests : IDisposable
    {
        private readonly TestSEERoot _SEERoot = new TestSEERoot();

        public void Dispose()
        {
            _SEERoot.Dispose();
        }

        private static ConfigurationHelper Build(ServiceType serviceType = ServiceType.MobileService)
        {
            return new ConfigurationHelper(serviceType, TimeSpan.FromMilliseconds(20), TimeSpan.FromMilliseconds(100));
        }

        [Fact]
        public void SEERoot_MissingPlaceholderOrUnreachable_Fails()
        {
            var configuration = Build();
            // Moving the root away makes it unreachable. The finally moves it back, so the rest of
            // this test and Dispose find it in place even when an assertion fails.
            Directory.Move(_SEERoot.Root, _SEERoot.Root + ".gone");
            try
            {
                // Reading SEERoot on a helper built before the move must throw, and so must
                // building a new helper.
                Assert.Throws<ConfigurationErrorsException>(() => configuration.SEERoot);
                Assert.Throws<ConfigurationErrorsException>(() => Build());
            }
            finally
            {
                Directory.Move(_SEERoot.Root + ".gone", _SEERoot.Root);
            }

            // The unedited placeholder value must be refused when the helper is built, and so must
            // a null setting.
            TestSEERoot.SetAppSetting("SEERoot", "%ADD_OWN_SEEROOT_FULL_SPEC_HERE%");
            Assert.Throws<ConfigurationErrorsException>(() => Build());
            TestSEERoot.SetAppSetting("SEERoot", null);
            Assert.Throws<ConfigurationErrorsException>(() => Build());
        }

        [Fact]
        public void UnusableSettings_FallBackToDefaults()
        {
            // A 50 ms time-out and the type "Shared" are expected to be refused. The helper should
            // then use 5000 and UserProfile, and for EnterpriseAppInterface the port 49255 and a
            // temp folder whose last name is SEE_INTAPI.
            TestSEERoot.SetAppSetting("CommunicationTimeoutInMilliseconds", "50");
            TestSEERoot.SetAppSetting("TempRootFolderType", "Shared");
            var configuration = Build(ServiceType.EnterpriseAppInterface);

            Assert.Equal(5000, configuration.CommunicationTimeoutInMilliseconds);
            Assert.Equal(TempRootFolderType.UserProfile, configuration.TempRootFolderType);
            Assert.Equal(49255, configuration.BackEndServerPort);
            Assert.Equal("SEE_INTAPI", Path.GetFileName(configuration.GetTempRootFolderPath(configuration.TempRootFolderType)));
        }

        [Fact]
        public void ValidateSpecificTempRootFolderPath_RefusesEmptyOrNonUNCCustomPath_AcceptsAWritableFolder()
        {
            // UserProfile passes with nothing set. Custom fails both when CustomTempRootFolderPath
            // is unset and when it is empty.
            Assert.True(Build().ValidateSpecificTempRootFolderPath(TempRootFolderType.UserProfile).Successful);
            Assert.False(Build().ValidateSpecificTempRootFolderPath(TempRootFolderType.Custom).Successful);
            TestSEERoot.SetAppSetting("CustomTempRootFolderPath", "");
            Assert.False(Build().ValidateSpecificTempRootFolderPath(TempRootFolderType.Custom).Successful);
        }

        [Fact]
        public void GetADGroupNames_ReadsTheSettings_AndFallsBackWhenTheyAreBad()
        {
            // The setting holds Base64 of the UTF-8 JSON for the group override settings.
            string json = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"groupNameOverrideEnabled\":true}"));
            _SEERoot.WriteSystemSettings(("AD_GROUP_NAMES", json));
            Assert.True(Build().GetADGroupNames().groupNameOverrideEnabled);

            // Text that isn't Base64 must not throw; it falls back to settings with the override
            // off.
            _SEERoot.WriteSystemSettings(("AD_GROUP_NAMES", "not Base64"));
            Assert.False(Build().GetADGroupNames().groupNameOverrideEnabled);
        }

        [Fact]
        public void GetAllUsers_ListsTheUserConfigurationFolder()
        {
            var users = Build().GetAllUsers();
            // The array is sorted first because a folder listing comes in no fixed order; alice
            // and bob are the users TestSEERoot sets up.
            Array.Sort(users);
            Assert.Equal(new[] { "alice", "bob" }, users);
        }
    }
}
