using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a condition to be met for a calculation rule to fire.
    /// </summary>
    /// <remarks>
    /// Examples of when this present are things such as:
    /// IF (Form.Gender = 'M')
    /// BEGIN
    ///    SELECT 'Person is a MALE!';
    /// END;
    /// </remarks>
    [DataContract]
    public class Condition
    {
        /// <summary>
        /// Gets or sets the starting parenthesis.
        /// </summary>
        /// <value>The starting parenthesis.</value>
        [DataMember]
        public string StartParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the routing element id.
        /// </summary>
        /// <value>The element id.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        [DataMember]
        public ValueSource Source { get; set; }        

        /// <summary>
        /// Gets or sets the ending parenthesis.
        /// </summary>
        /// <value>The ending parenthesis.</value>
        [DataMember]
        public string EndParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the logical operator.
        /// </summary>
        /// <value>The logical operator.</value>
        [DataMember]
        public string LogicalOperator { get; set; }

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
