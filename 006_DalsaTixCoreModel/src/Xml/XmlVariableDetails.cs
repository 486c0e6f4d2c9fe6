/*
 * Records one variable in XML form as a data contract: an Id, a numeric type code, a string value
 * and a level.
 */
namespace DalsaTix.Core.Model.Xml
{
    using DalsaTix.Core.Model.Variables;
    using System.Runtime.Serialization;

    [DataContract]
    public class XmlVariableDetails
    {
        #region XmlVariableDetails Properties
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// This is a raw short rather than the VariableType enum, so any code value passes through
        /// unchecked.
        /// </summary>
        [DataMember]
        public short VariableType { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public short Level { get; set; }
        #endregion
    }
}
