using System.Runtime.Serialization;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// The explicit Name and Namespace fix the wire contract, so renaming the class or its CLR
    /// namespace leaves it unchanged. Editing either string breaks exchange with peers that use the
    /// current contract.
    /// </summary>
    [DataContract(Name = "StringVariableDisplayProperties", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class StringVariableDisplayProperties
    {
        /// <summary>
        /// Initializes a new instance of the StringVariableDisplayProperties class.
        /// </summary>
        public StringVariableDisplayProperties()
        {
            this.Initialize();
        }

        #region Properties
        /// <summary>
        /// Gets or Sets the VariableControlType property.
        /// </summary>
        [DataMember]
        public VariableControlType VariableControlType { get; set; }

        /// <summary>
        /// Gets or Sets the MaxNumberOfCharacters property.
        /// </summary>
        [DataMember]
        public int MaxNumberOfCharacters { get; set; }

        /// <summary>
        /// Gets or Sets the LookupIdentity property.
        /// </summary>
        [DataMember]
        public LookupIdentity LookupIdentity { get; set; }

        /// <summary>
        /// Gets or Sets the StaticData property.
        /// </summary>
        [DataMember]
        public StaticDataItemCollection StaticData { get; set; }

        /// <summary>
        /// Gets or Sets the Mandatory property.
        /// </summary>
        [DataMember]
        public bool Mandatory { get; set; }
        
        #endregion
        #region Context

        /// <summary>
        /// Only the reference members get defaults. Control type, character limit and Mandatory
        /// stay at zero or false unless the payload supplies them.
        /// </summary>
        private void Initialize()
        {
            this.LookupIdentity = new LookupIdentity();
            this.StaticData = new StaticDataItemCollection();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Reinitializes before reading because the constructor is not run during deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
