using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Class PredictiveModelEntity
    /// </summary>
    [DataContract]
    public class PredictiveModelEntity
    {
        /// <summary>
        /// Gets or sets the process ID.
        /// </summary>
        /// <value>The process ID.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ProcessID", Justification = "ProcessID is a valid for us")]
        [XmlElement(ElementName = "processid", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string ProcessID
        {
            // The XmlElement names are lower-case and unqualified; renaming these properties
            // leaves the XML element names unchanged.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the process version.
        /// </summary>
        /// <value>The process version.</value>
        [XmlElement(ElementName = "processversion", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public double ProcessVersion
        {
            // Double, while PerformanceDetails holds its version as decimal, so a fractional
            // version may not carry over exactly between the two.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the variable weights collection.
        /// </summary>
        /// <value>The variable weights.</value>
        [XmlElement(ElementName = "variableweights", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public ProcessVariableWeightCollection VariableWeights
        {
            // VariableWeights and ScoreRules are null unless a caller sets them.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the score rules.
        /// </summary>
        /// <value>The score rules.</value>
        [XmlElement(ElementName = "scorerules", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public ProcessScoreRuleData ScoreRules
        {
            get;
            set;
        }
    }
}
