using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a comparison to be made as part of a calculation.
    /// </summary>
    /// <remarks>
    /// This is generally used as a portion of a condition as part of a calculation rule.
    /// </remarks>
    [DataContract]
    public class Calculation
    {
        /// <summary>
        /// Gets or sets the starting parenthesis.
        /// </summary>
        /// <value>The starting parenthesis.</value>
        [DataMember]
        public string StartParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the Element ID.
        /// </summary>
        /// <value>The Element ID.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the ending parenthesis.
        /// </summary>
        /// <value>The ending parenthesis.</value>
        [DataMember]
        public string EndParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        [DataMember]
        public ValueSource Source { get; set; }

        /// <summary>
        /// Gets or sets the Control Type.
        /// </summary>
        /// <value>The Control Type.</value>
        [DataMember]
        public SourceControlType ControlType { get; set; }

        /// <summary>
        /// Gets or sets the Field Type.
        /// </summary>
        /// <value>The Field Type.</value>
        [DataMember]
        public SourceDataType FieldType { get; set; }
    }
}
