/*
 * Connects the SEERoot check in the base class to the IUserValidator interface. Access is granted
 * only when the base result code is Yes. The password is passed on, but the base logic does not
 * read it.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace EMS.Impl.Authentication
{
    public class SEERootValidatorForDMS : SEERootValidatorBase, IUserValidator
    {
        public SEERootValidatorForDMS()
        {
            Trace.LogEnter(GetType().Name, nameof(SEERootValidatorForDMS));
        }

        public bool CanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter(GetType().Name, nameof(CanUserAccessEMS), "userName: {0}", userName);

            var _canAccessResult = CheckCanUserAccessEMS(userName, password);
            Trace.LogC($"{nameof(_canAccessResult)} : {_canAccessResult}", nameof(CanUserAccessEMS));

            // Every other code, whether the settings file is missing or the roles setting is
            // missing, becomes false, and the reason shows only in the trace.
            var retVal = _canAccessResult == CanUserAccessResultCode.Yes;
            Trace.LogC($"retVal : {retVal}", nameof(CanUserAccessEMS));

            return retVal;
        }

        /// <summary>
        /// Always reports Validated = false, so for this validator the base check always goes on to
        /// search for the roles setting.
        /// </summary>
        protected override AdditionalValidationResult PerformAdditionalValidation(string seeRoot, string userName)
        {
            Trace.LogEnter(GetType().Name, nameof(PerformAdditionalValidation), "seeRoot: {0}, userName: {1}", seeRoot, userName);

            return new AdditionalValidationResult() { Validated = false };
        }
    }
}
