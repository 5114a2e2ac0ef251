using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMS.Impl.Tests
{
    /// <summary>
    /// A SEERoot folder in the layout the settings readers share, a directory users file, and the
    /// appSettings pointing at both.
    /// </summary>
    public sealed class TestSEERoot : IDisposable
    {
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "seeroot-" + Guid.NewGuid().ToString("N"));

        public TestSEERoot(bool adSynchronization = false)
        {
            Directory.CreateDirectory(Path.Combine(Root, "UserConfiguration"));
            Directory.CreateDirectory(Path.Combine(Root, "Groups"));
            WriteSettings("SystemSettings.xml",
                ("EMS_LICENSE_SERVER_ADDRESS", "localhost"), ("EMS_LICENSE_SERVER_PORT", "4000"),
                ("AD_SYNCHRONIZATION_ENABLED", adSynchronization ? "true" : "false"), ("TE", "false"));
            File.WriteAllText(Path.Combine(Root, "users.txt"), "alice;secret\nbob;pw\n");
            SetAppSetting("SEERoot", Root);
            SetAppSetting("DirectoryUsersFile", Path.Combine(Root, "users.txt"));
            SetAppSetting("TempRootFolderType", "Custom");
            SetAppSetting("CustomTempRootFolderPath", Path.Combine(Root, "temp"));
        }

        /// <summary>A user's settings file: the group, and the author-roles marker unless left out.</summary>
        public void AddUser(string userName, bool authorRolesCreated = true, string group = "g1")
        {
            File.WriteAllText(Path.Combine(Root, "UserConfiguration", userName + ".xml"),
                "<SETTINGS>\n<SETTING ID=\"GROUP\" VALUE=\"" + group + "\" />\n" +
                (authorRolesCreated ? "<SETTING ID=\"USER_ROLES_CREATED\" ROLE=\"0\" VALUE=\"true\" />\n" : "") + "</SETTINGS>");
        }

        public void WriteSettings(string relativePath, params (string id, string value)[] settings)
        {
            File.WriteAllText(Path.Combine(Root, relativePath), "<SETTINGS>" +
                string.Concat(settings.Select(s => "<SETTING ID=\"" + s.id + "\" VALUE=\"" + s.value + "\" />")) + "</SETTINGS>");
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
}
