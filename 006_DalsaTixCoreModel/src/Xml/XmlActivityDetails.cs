/*
 * Carries the values that describe an XML activity call as a data contract: a ProgId, a method
 * number, a parameter count and an input VariableCollection.
 */
namespace DalsaTix.Core.Model.Xml
{
    using DalsaTix.Core.Model.Variables;
    using System.Runtime.Serialization;
    using System.Xml;

    [DataContract]
    public class XmlActivityDetails
    {
        #region XmlActivityDetails Properties
        
        [DataMember]
        public string ProgId { get; set; }
        [DataMember]
        public short MethodNumber { get; set; }
        /// <summary>
        /// Nothing here ties this count to the number of items in XmlInputParameters, so the two
        /// are set separately.
        /// </summary>
        [DataMember]
        public short NumberOfParameters { get; set; }
        [DataMember]
        public VariableCollection XmlInputParameters { get; set; }
        #endregion
    }
}
