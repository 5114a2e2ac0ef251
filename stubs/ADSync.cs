// Stand-in for the maker's directory synchronisation library (SpExec.Enterprise.ADSync.Common)
// and so for Active Directory, which can't be had. The directory is one plain users file, named
// by the appSetting DirectoryUsersFile, a line per user: loginName;password. Every user in it is
// a member of the EMS group.
using System.Configuration;
using System.IO;
using System.Linq;

namespace SpExec.Enterprise.ADSync.Common
{
    public class ADGroupOverrideSettings
    {
        public bool groupNameOverrideEnabled { get; set; }
    }

    public class EMSUser
    {
        public string LoginName { get; set; }
    }

    public class EMSUsers
    {
        public EMSUser[] ValidUsers { get; set; }
    }

    public class ADFunctionality
    {
        public ADFunctionality(ADGroupOverrideSettings overrideSettings)
        {
        }

        public bool ValidateCredentials(string userName, string password)
        {
            return ReadUsers().Any(user => string.Equals(user[0], userName, System.StringComparison.OrdinalIgnoreCase) && user[1] == password);
        }

        public EMSUsers CollectEMSUsers()
        {
            return new EMSUsers { ValidUsers = ReadUsers().Select(user => new EMSUser { LoginName = user[0] }).ToArray() };
        }

        private static string[][] ReadUsers()
        {
            return File.ReadAllLines(ConfigurationManager.AppSettings["DirectoryUsersFile"])
                .Select(line => line.Split(new[] { ';' }, 2))
                .Where(user => user.Length == 2)
                .ToArray();
        }
    }
}
