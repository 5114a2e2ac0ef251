using System.Runtime.Serialization;
using SELive.Service.Web.Common.Types;

namespace SpExec.WebDrive.WebRole.Service.Faults
{
    [DataContract]
    public class WebDriveServerBaseFault
    {
        /// <summary>
        /// Optional - if present, the client can take this into account how to react
        /// to the exception received from the service.
        /// </summary>
        [DataMember]
        public ActionsToProvide ActionsToProvide { get; set; }

        /// <summary>
        /// Gives a displayed name and link that the client can show alongside the fault.
        /// </summary>
        [DataMember]
        public HelpReference HelpReference { get; set; }
    }
}
