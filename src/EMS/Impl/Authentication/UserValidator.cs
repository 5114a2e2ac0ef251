/*
 * Runs a chosen set of validators for one user name and password and turns the first refusal into
 * a UserValidationException. The exception's reason depends on which kind of validator refused.
 * AuthenticateUser asks for license, SEE root and credential validators, AuthorizeUser leaves out
 * the credential check, and ValidateUser(LoginSettings) asks only for the SEE root check.
 * UserValidatorListFactory builds the list, so it decides which validators run and in what order.
 */
using System.Collections.Generic;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using EMS.Impl.Exceptions;

namespace EMS.Impl.Authentication
{
    /// <summary>
    /// The values are distinct bits so that kinds can be combined with bitwise OR; for example,
    /// SEERoot | EMSLicense is 3.
    /// </summary>
    internal enum UserValidatorType
    {
        SEERoot = 1,
        EMSLicense = 2,
        Authenticate = 4,
    }

    public class UserValidator
    {
        string _UserName;
        string _Password;

        public UserValidator(string userName, string password)
        {
            Trace.LogEnter("UserValidator","UserValidator", "userName: {0}", userName);
            _UserName = userName;
            _Password = password;
        }

        private void ValidateUser(List<IUserValidator> validatorList)
        {
            Trace.LogEnter("UserValidator", "ValidateUser");
            // FirstOrDefault stops at the first validator that returns false, so later validators
            // are never called, and an empty list passes.
            var failedValidator = validatorList.FirstOrDefault(a => !a.CanUserAccessEMS(_UserName, _Password));
            if (failedValidator != null)
            {
                Trace.LogErrorC(string.Format("Failed validator type: {0}", failedValidator.GetType()));

                // License failures are tested first, and a validator that is neither a license nor
                // a domain validator maps to AuthorizationError.
                if (failedValidator is IEMSLicenseValidator)
                {
                    throw new UserValidationException(ValidationErrorReason.LicenseNotFound);
                }
                else if (failedValidator is IDomainAuthenticator)
                {
                    throw new UserValidationException(ValidationErrorReason.AuthenticationError);
                }
                else
                {
                    throw new UserValidationException(ValidationErrorReason.AuthorizationError);
                }
            }
        }

        public void AuthenticateUser(LoginSettings loginSettings)
        {
            Trace.LogEnter("UserValidator", "AuthenticateUser");
            ValidateUser(new UserValidatorListFactory().CreateValidators(loginSettings, UserValidatorType.EMSLicense | UserValidatorType.SEERoot | UserValidatorType.Authenticate));
        }

        public void AuthorizeUser(LoginSettings loginSettings)
        {
            Trace.LogEnter("UserValidator", "AuthorizeUser");
            ValidateUser(new UserValidatorListFactory().CreateValidators(loginSettings, UserValidatorType.EMSLicense | UserValidatorType.SEERoot));
        }

        public void ValidateUser(LoginSettings loginSettings)
        {
            Trace.LogEnter("UserValidator", "ValidateUser");
            ValidateUser(new UserValidatorListFactory().CreateValidators(loginSettings, UserValidatorType.SEERoot));
        }
    }
}
