using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using EMS.Impl.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMS.Impl.Tests
{
    /// <summary>
    /// A SEERoot folder in the layout the settings readers share, with users alice (marker) and
    /// bob (no marker) in group g1, a directory users file, and the appSettings pointing at them.
    /// </summary>
    public sealed class TestSEERoot : IDisposable
    {
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "seeroot-" + Guid.NewGuid().ToString("N"));

        public TestSEERoot()
        {
            Directory.CreateDirectory(Path.Combine(Root, "UserConfiguration"));
            Directory.CreateDirectory(Path.Combine(Root, "Groups"));
            WriteSystemSettings();
            AddUser("alice");
            AddUser("bob", authorRolesCreated: false);
            WriteSettings("Groups/g1.xml", ("FINISHED_FOLDER", Path.Combine(Root, "Finished")), ("ARCHIVE_FOLDER", Path.Combine(Root, "archive")),
                ("SR_OUTPUT_FOLDER", Path.Combine(Root, "sr")), ("FOLDER_VARIABLE", "v1"));
            File.WriteAllText(Path.Combine(Root, "users.txt"), "alice;secret\nbob;pw\ncarol;pw\n");
            SetAppSetting("SEERoot", Root);
            SetAppSetting("DirectoryUsersFile", Path.Combine(Root, "users.txt"));
            SetAppSetting("TempRootFolderType", "Custom");
            SetAppSetting("CustomTempRootFolderPath", Path.Combine(Root, "temp"));
            SetAppSetting("CommunicationTimeoutInMilliseconds", null);
            SetAppSetting("BackEndServerPort", null);
        }

        /// <summary>The system settings, with a licence server address, each override replacing its default.</summary>
        public void WriteSystemSettings(params (string id, string value)[] overrides)
        {
            var defaults = new[] { ("EMS_LICENSE_SERVER_ADDRESS", "localhost"), ("EMS_LICENSE_SERVER_PORT", "4000"), ("AD_SYNCHRONIZATION_ENABLED", "false"), ("TE", "false") };
            WriteSettings("SystemSettings.xml", overrides.Concat(defaults.Where(d => !overrides.Any(o => o.id == d.Item1))).ToArray());
        }

        /// <summary>A user's settings file: the group, and the author-roles marker unless left out.</summary>
        public void AddUser(string userName, bool authorRolesCreated = true)
        {
            WriteFile(Path.Combine("UserConfiguration", userName + ".xml"),
                "<SETTINGS>\n<SETTING ID=\"GROUP\" VALUE=\"g1\" />\n" +
                (authorRolesCreated ? "<SETTING ID=\"USER_ROLES_CREATED\" ROLE=\"0\" VALUE=\"true\" />\n" : "") + "</SETTINGS>");
        }

        public void WriteSettings(string relativePath, params (string id, string value)[] settings)
        {
            WriteFile(relativePath, "<SETTINGS>" +
                string.Concat(settings.Select(s => "<SETTING ID=\"" + s.id + "\" NAME=\"n1\" VALUE=\"" + s.value + "\" />")) + "</SETTINGS>");
        }

        /// <summary>
        /// Retries while the start-up cache fill, which runs in the background, holds the file open.
        /// </summary>
        private void WriteFile(string relativePath, string text)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    File.WriteAllText(Path.Combine(Root, relativePath), text);
                    return;
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(20);
                }
            }
        }

        /// <summary>
        /// Changes the appSettings that Mono's ConfigurationManager has loaded; null removes the key.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            _ = ConfigurationManager.AppSettings;
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var configuration = (Configuration)configSystem.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(configSystem);
            configuration.AppSettings.Settings.Remove(key);
            if (value != null)
            {
                configuration.AppSettings.Settings.Add(key, value);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Each test runs on its own SEERoot with the services started as ServiceHelper.Start does.
    /// </summary>
    public abstract class StartedServiceTests : IDisposable
    {
        protected readonly TestSEERoot SEERoot = new TestSEERoot();

        protected StartedServiceTests()
        {
            ServiceHelper.Start(ServiceType.MobileService);
        }

        public void Dispose()
        {
            ServiceHelper.Stop();
            SEERoot.Dispose();
        }
    }
}
