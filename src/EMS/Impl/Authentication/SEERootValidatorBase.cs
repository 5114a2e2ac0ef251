/*
 * Decides whether a user may use EMS from files under the configured SEERoot. First the user's
 * settings file must exist. Then a subclass hook may settle the answer. Otherwise the file must
 * contain a user-roles-created setting. The result is a code rather than a bool, so each derived
 * validator can decide how to treat each failure reason.
 */
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using System.Linq;

namespace EMS.Impl.Authentication
{
    public abstract class SEERootValidatorBase
    {
        protected enum CanUserAccessResultCode
        {
            Yes = 1,
            UserXmlNotExist = 2,
            UserNotEnabledInADGroup = 3,
            UserXmlHasNoAuthorRolesCreated = 4
        }

        protected class AdditionalValidationResult
        {
            public bool Validated { get; set; }
            public CanUserAccessResultCode ResultCode { get; set; }
        }

        /// <summary>
        /// Returning Validated = true ends the check with the returned ResultCode. Returning false
        /// falls through to the search for the roles line.
        /// </summary>
        abstract protected AdditionalValidationResult PerformAdditionalValidation(string seeRoot, string userName);

        protected CanUserAccessResultCode CheckCanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter("SEERootValidator", nameof(CheckCanUserAccessEMS), "userName: {0}", userName);

            var configurationHelper = ObjectFactory.GetInstance<ConfigurationHelper>();
            string customerRootPath = configurationHelper.SEERoot;

            string userSettingsFilePath = SEERootDirHelper.GetUserSettingsFilePath(customerRootPath, userName);

            bool isUserXMLExists = IsUserXMLExists(userSettingsFilePath);
            Trace.LogC($"{nameof(IsUserXMLExists)} : {isUserXMLExists}", nameof(CheckCanUserAccessEMS));
            if (!isUserXMLExists)
            {
                return CanUserAccessResultCode.UserXmlNotExist;
            }

            AdditionalValidationResult result = PerformAdditionalValidation(customerRootPath, userName);
            if (result.Validated)
                return result.ResultCode;

            // The fragment is upper-cased here and each line is upper-cased below, so the match
            // ignores case. The fragment stops after the VALUE attribute, so whatever follows on
            // the line does not matter.
            string authorRoleXmlText = "<SETTING ID=\"USER_ROLES_CREATED\" ROLE=\"0\" VALUE=\"true\"".ToUpper();

            var lines = DirectoryHelper.ReadLines(userSettingsFilePath).Where(line => !string.IsNullOrEmpty(line));
            // The file is read line by line. The setting must sit on one line, with these
            // attributes in this order and spacing, or the code UserXmlHasNoAuthorRolesCreated is
            // returned.
            if (!lines.Any(line => line.ToUpper().Contains(authorRoleXmlText)))
            {
                return CanUserAccessResultCode.UserXmlHasNoAuthorRolesCreated;
            }

            return CanUserAccessResultCode.Yes;
        }

        private bool IsUserXMLExists(string userSettingsFilePath)
        {
            Trace.LogC(userSettingsFilePath ?? "", nameof(IsUserXMLExists));
            return DirectoryHelper.CommonFastFileExists(userSettingsFilePath, FileExistsCheckMethod.BasedOnApplicationSettingsAndActCheck);
        }
    }
}
