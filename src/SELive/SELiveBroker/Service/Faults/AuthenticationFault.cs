/*
 * Fault contract carrying an authentication error code string, taken from the enum member's
 * Description attribute or, when there is none, from its name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SELive.SELiveBroker.Service.Faults
{
    [DataContract]
    public class AuthenticationFault
    {
        public AuthenticationFault() { }
        /// <summary>
        /// For an undefined enum value, ToString gives a number, GetField returns null, and
        /// AuthenticationFaultCode stays null.
        /// </summary>
        internal AuthenticationFault(AuthenticationErrors error)
        {
            var memInfo = error.GetType()
                               .GetField(error.ToString());

            if (memInfo != null)
            {
                var attribute = memInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                // Example: a member with Description "X" yields "X", and a member without it
                // yields its own name.
                AuthenticationFaultCode = attribute != null && attribute.Length > 0 ? attribute[0].Description : error.ToString();
            }
        }

        [DataMember]
        public string AuthenticationFaultCode { get; set; }
    }
}
