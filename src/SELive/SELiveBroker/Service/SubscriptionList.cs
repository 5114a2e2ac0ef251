/*
 * Data contracts for the subscription list the broker returns, plus a comparer that treats two
 * subscriptions as equal when their ids match.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SELive.SELiveBroker.Service
{
    [DataContract]
    public class SubscriptionListContext
    {
        [DataMember]
        public SubscriptionContext[] AssociatedSubscriptions { get; set; }
    }

    /// <summary>
    /// Each entry gives a regional service base URL and session info alongside its id, region and
    /// suspension flag.
    /// </summary>
    [DataContract]
    public class SubscriptionContext
    {
        [DataMember]
        public int SubscriptionId { get; set; }
        [DataMember]
        public string SubscriptionName { get; set; }
        [DataMember]
        public bool IsSuspended { get; set; }
        [DataMember]
        public int RegionId { get; set; }
        [DataMember]
        public string RegionalServiceBaseUrl { get; set; }
        [DataMember]
        public string SessionInfo { get; set; }
    }

    /// <summary>
    /// Only SubscriptionId matters, so duplicates by id collapse in Distinct or HashSet.
    /// </summary>
    public class AccountContextComparer : IEqualityComparer<SubscriptionContext>
    {
        public bool Equals(SubscriptionContext x, SubscriptionContext y)
        {
            return x.SubscriptionId == y.SubscriptionId;
        }

        public int GetHashCode(SubscriptionContext obj)
        {
            // Hashes the decimal text of the id, so equal ids hash equally and stay consistent
            // with Equals. For example, id 0 hashes "0".
            return (string.Format("{0}", obj.SubscriptionId)).GetHashCode();
        }
    }
}
