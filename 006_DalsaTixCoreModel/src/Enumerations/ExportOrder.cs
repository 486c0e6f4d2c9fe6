using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// ExportOrder.
    /// </summary>
    [DataContract]
    public enum ExportOrder
    {
        /// <summary>
        /// By Document.
        /// </summary>
        [EnumMember]
        ByDocument = 0,
        /// <summary>
        /// By Connector.
        /// </summary>
        [EnumMember]
        ByConnector = 1
    }
}
