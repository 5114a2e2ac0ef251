/*
 * Data contract whose single serialized member is a message text.
 */
using System.Runtime.Serialization;

namespace SELive.SELiveBroker.Service.Faults
{
    [DataContract]
    public class UnexpectedFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
