/*
 * Decides access through the SEE root check inherited from SEERootValidatorBase and adds a rule
 * for AD group membership. The constructor reads AD group names from configuration and collects
 * the EMS users once, when the instance is built. CanUserAccessEMS reduces the base check's result
 * code to a boolean. PerformAdditionalValidation is overridden to give the base class an AD-group
 * result.
 */
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using EMS.Impl.Helpers;
using SpExec.Enterprise.ADSync.Common;

namespace EMS.Impl.Authentication
{
    public class SEERootValidator : SEERootValidatorBase, IUserValidator
    {
        private EMSUsers _emsUsers;

        public SEERootValidator()
        {
            Trace.LogEnter("SEERootValidator", "SEERootValidator");
            var overrideSettings = ObjectFactory.GetInstance<ConfigurationHelper>().GetADGroupNames();
            _emsUsers = new ADFunctionality(overrideSettings).CollectEMSUsers();
        }

        public bool CanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter("SEERootValidator", "CanUserAccessEMS", "userName: {0}", userName);
            var _canAccessResult = CheckCanUserAccessEMS(userName, password);

            Trace.LogC(string.Format("{0} : {1}", "_canAccessResult", _canAccessResult));
            // Only the Yes code grants access, so every other code, UserNotEnabledInADGroup
            // included, yields false.
            bool retVal = (_canAccessResult == CanUserAccessResultCode.Yes);
            Trace.LogC(string.Format("retVal : {0}", retVal));

            return retVal;
        }

      protected override AdditionalValidationResult PerformAdditionalValidation(string seeRoot, string userName)
      {
        Trace.LogEnter("SEERootValidator", "PerformAdditionalValidation", "seeRoot: {0}, userName: {1}", seeRoot, userName);

        // Validated starts false, so when AD synchronization is off no additional result is
        // claimed and ResultCode is left unset.
        var additionalValidationResult = new AdditionalValidationResult { Validated = false };
        var seeRootSettingsGetter = new EMSSEERootSettingsRetriever(seeRoot, userName);
        var isADSynchronizationEnabled = seeRootSettingsGetter.GetIsADSynchronizationEnabled();

        if ( isADSynchronizationEnabled )
        {
          additionalValidationResult.Validated = true;

          // Matches the user against the login names collected at construction, and a single match
          // is enough.
          if ( _emsUsers.ValidUsers.Any(x => StringHelper.compare(x.LoginName, userName, true)))
          {
            additionalValidationResult.ResultCode = CanUserAccessResultCode.Yes;
          }
          else
          {
            additionalValidationResult.ResultCode = CanUserAccessResultCode.UserNotEnabledInADGroup;
          }
        }

        return additionalValidationResult;
      }
    }
}
