/*
 * WCF contract for the broker's one operation, which returns a subscription list for an email,
 * password, numeric role and client version.
 */
using System.ServiceModel;
using SELive.SELiveBroker.Service.Faults;

namespace SELive.SELiveBroker.Service
{
    [ServiceContract(Name = "ISELiveBroker")]
    public interface ISELiveBroker
    {
        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        [FaultContract(typeof(NoSuitableServiceFoundFault))]
        [FaultContract(typeof(RegionalServiceUnreachableFault))]
        [FaultContract(typeof(AuthenticationFault))]
        SubscriptionListContext GetAssociatedSubscriptionList(string email, string password, int role, string clientVersion);
    }

    /// <summary>
    /// The Description strings become fault code text through reflection in
    /// UserDoesNotExistOrPasswordIsInvalidFault, and EMSLicenseAuthenticationFailed is implicitly
    /// 2.
    /// </summary>
    internal enum AuthenticationErrors
    {
        [System.ComponentModel.Description("AUTH_001")]
        BrokerAuthenticationFailed = 1,
        [System.ComponentModel.Description("AUTH_1000_SEE_EMS_USER_LICENSE_NOT_FOUND")]
        EMSLicenseAuthenticationFailed
    }
}
