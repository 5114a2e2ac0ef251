using System;
using System.Linq;

namespace EMS.Impl.Authentication
{
    public class UserNameCleaner
    {
        public string CleanUserName(string originalUserName)
        {
            //For removing domain name if any
            string trimmedUserName = originalUserName.Trim();
            // Plus one moves past the backslash; with no backslash IndexOf gives -1, so the start
            // becomes 0.
            int iSlash = trimmedUserName.IndexOf('\\') + 1;
            int iAt = trimmedUserName.IndexOf('@', iSlash);

            if (iAt < 0)
            {
                iAt = trimmedUserName.Length;
            }

            // The '@' is looked for after the backslash only, so the length is never negative.
            string username = new string(
                                trimmedUserName.Substring(iSlash, iAt - iSlash)
                                .Trim()
                                .Where(c => (c != '\\') && (c != '\t'))
                                .ToArray());
            return username.Trim();
        }
    }
}
