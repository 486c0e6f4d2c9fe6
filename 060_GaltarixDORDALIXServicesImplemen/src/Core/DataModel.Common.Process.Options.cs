using System.Runtime.Serialization;
using Galtarix.Common.Utils.Xml;

namespace Galtarix.DORDALIX.DataModel.Common.Process
{
    /// <summary>
    /// The options stored with a process (as XML in its Options column).
    /// </summary>
    [DataContract]
    public class ProcessOptionsXml
    {
        /// <summary>
        /// Whether the notification of an internal error of the process has gone out.
        /// </summary>
        [DataMember]
        public bool InternalErrorNotificationSent { get; set; }

        /// <summary>
        /// The options read from their XML; null when there is none.
        /// </summary>
        public static ProcessOptionsXml FromXml(string xml)
        {
            return XmlSerializerUtil.FromXmlDataContract<ProcessOptionsXml>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }
}
