using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Describes a form variable, which is typically a constant value
    /// or hard-coded literal, bound to a Form Element.
    /// 
    /// For example, the zip code of the client's office.
    /// </summary>
    [DataContract(IsReference = true, Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class FormVariable
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public FormVariable()
        {
            // Only the parameterless constructor calls Initialize; the three-argument constructor
            // does not.
            this.Initialize();
            
            this.Identity = new FormVariableIdentity();
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="name">variable name.</param>
        /// <param name="type">variable type.</param>
        /// <param name="value">value.</param>
        public FormVariable(string name, object type, object value)
        {
            // Name, type and value are stored as given, with no check.
            this.Identity = new FormVariableIdentity();

            Identity.Name = name;
            VariableType = type;
            Value = value;
        }

        /// <summary>
        /// Gets or sets Identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public FormVariableIdentity Identity { get; set; }
        
        /// <summary>
        /// Gets or sets VariableType.
        /// </summary>
        /// <value>The type of the variable.</value>
        [DataMember]
        public object VariableType { get; set; }
        
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public object Value { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer runs no constructor, so this hook runs Initialize in its place.
        /// Identity is not created here and comes only from the serialized data.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
