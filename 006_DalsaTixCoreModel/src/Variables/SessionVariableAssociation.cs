#region Using Directives

using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Links a session variable to a named form or process element for one form factor.
    /// </summary>
    [DataContract]
    public class SessionVariableAssociation
    {
        #region Constructors

        public SessionVariableAssociation()
        {
            this.Initialize();
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Gets or sets the element identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the element name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the association type.
        /// </summary>
        [DataMember]
        public SessionVariableAssociationType AssociationType { get; set; }

        /// <summary>
        /// Gets or sets the option info for display.
        /// </summary>
        [DataMember]
        public string AssociationInfo { get; set; }

        /// <summary>
        /// Gets or sets the form factor that this binding is associated with
        /// </summary>
        [DataMember]
        public FormTargetDevice FormFactor { get; set; }

        #endregion

        #region Context

        /// <summary>
        /// Sets nothing, so a deserialized instance missing a member keeps the type default: null
        /// for the strings and the zero value of each enum.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before members are read, because DataContractSerializer skips constructors.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
