using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    /// <summary>
    /// This class contains a collection of dictations, used
    /// for passing all the data instead of just the delta,
    /// in case of query
    /// </summary>
    [DataContract]
    public class DictationsContext
    {
        /// <summary>
        /// Holds every dictation from the query, not just changes since the last one.
        /// </summary>
        [DataMember]
        public DictationInfo[] DictationInfos { get; set; }
    }
}
