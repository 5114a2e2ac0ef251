/*
 * Empty data contract whose type alone marks this error kind.
 */
using System.Runtime.Serialization;

namespace SELive.SELiveBroker.Service.Faults
{
    [DataContract]
    public class NoSuitableServiceFoundFault
    {
    }
}
