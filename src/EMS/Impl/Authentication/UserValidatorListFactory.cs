/*
 * Builds the list of validators for a login from a flags value. Each set flag adds one validator,
 * always in the order domain authenticator, SEERoot, then license. The domain authenticator is
 * chosen by login type.
 */
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using System.Collections.Generic;

namespace EMS.Impl.Authentication
{
    internal class UserValidatorListFactory
    {
        private IDomainAuthenticator GetDomainAuthenticator(LoginSettings loginSettings)
        {
            switch (loginSettings.LoginType)
            {
                case LoginTypeEnum.LDAP:
                    return new LDAPUserAuthenticator(loginSettings.LoginServer, loginSettings.LoginConnectionString, loginSettings.LDAPParam, loginSettings.LDAPAuthenticationType);
                // Any login type other than LDAP uses the AD authenticator.
                default:
                    return new ADUserAuthenticator();
            }
        }

        internal List<IUserValidator> CreateValidators(LoginSettings loginSettings, UserValidatorType validatorType)
        {
            var validators = new List<IUserValidator>();
            // Each flag is tested bitwise, so flags can be combined. For example, Authenticate
            // together with EMSLicense gives the domain authenticator followed by the license
            // validator. A value with none of these flags gives an empty list.
            if ((validatorType & UserValidatorType.Authenticate) == UserValidatorType.Authenticate)
            {
                validators.Add(GetDomainAuthenticator(loginSettings));
            }
            if ((validatorType & UserValidatorType.SEERoot) == UserValidatorType.SEERoot)
            {
                validators.Add(new SEERootValidator());
            }
            if ((validatorType & UserValidatorType.EMSLicense) == UserValidatorType.EMSLicense)
            {
                validators.Add(new EMSLicenseValidator());
            }
            return validators;
        }
    }
}
