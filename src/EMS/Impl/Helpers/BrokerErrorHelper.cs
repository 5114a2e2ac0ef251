/*
 * Maps an exception to a typed WCF fault. User validation failures become an authentication fault
 * and configuration errors become a no-suitable-service fault. Anything else becomes an unexpected
 * fault that carries the exception message as its reason.
 */
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using System;
using System.Configuration;
using System.ServiceModel;
using SELive.SELiveBroker.Service;
using SELive.SELiveBroker.Service.Faults;
using EMS.Impl.Exceptions;

namespace EMS.Impl.Helpers
{
    class BrokerErrorHelper
    {
        public static FaultException CreateFaultForException(Exception ex)
        {
            Trace.LogEnter("BrokerErrorHelper", "CreateFaultForException");

            if (ex is UserValidationException)
            {
                // Only the LicenseNotFound reason gets the EMS license error code. Every other
                // validation reason yields an AuthenticationFault built with its parameterless
                // constructor.
                return new FaultException<AuthenticationFault>(
                        ((UserValidationException)ex).ValidationErrorReason == ValidationErrorReason.LicenseNotFound ?
                        new AuthenticationFault(AuthenticationErrors.EMSLicenseAuthenticationFailed) :
                        new AuthenticationFault());
            }

            // ConfigurationHelper throws this exception type when SEERoot fails validation.
            if (ex is ConfigurationErrorsException)
                return new FaultException<NoSuitableServiceFoundFault>(
                    new NoSuitableServiceFoundFault());

            return CreateFaultForUnexpectedException(ex);
        }

        private static FaultException CreateFaultForUnexpectedException(Exception ex)
        {
            Trace.LogEnter("BrokerErrorHelper", "CreateFaultForUnexpectedException");
            return new FaultException<UnexpectedFault>(
                new UnexpectedFault(),
                new FaultReason(ex.Message)
            );
        }
    }
}
