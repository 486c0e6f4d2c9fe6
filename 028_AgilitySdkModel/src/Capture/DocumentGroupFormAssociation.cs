using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to capture the document group association 
    /// between forms and document types.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [DataContract(Name = "DocumentGroupFormAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupFormAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation>
    {
        /// <summary>
        /// Instantiates a new object with default values.
        /// </summary>
        public DocumentGroupFormAssociation()
        {
            // All three members start non-null, and both conversion methods below depend on Form
            // and DocumentType being set.
            this.Form = new FormIdentity();
            this.DocumentType = new DocumentTypeIdentity();
            this.AssociationInfo = String.Empty;
        }

        /// <summary>
        /// The associated submit form.
        /// </summary>
        [DataMember(Name = "Form",
                   Order = 0,
                   IsRequired = false)]
        public FormIdentity Form { get; set; }
        
        /// <summary>
        /// The associated submit document type.
        /// </summary>
        [DataMember(Name = "DocumentType",
                   Order = 1,
                   IsRequired = false)]
        public DocumentTypeIdentity DocumentType { get; set; }
        
        /// <summary>
        /// The submit form association info.
        /// </summary>
        [DataMember(Name = "AssociationInfo",
                   Order = 2,
                   IsRequired = false)]
        public String AssociationInfo { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public methods

        /// <summary>
        /// Converts the SDK model object into the corresponding core model object.
        /// </summary>
        /// <returns>A core Capture engine document group submit form association object.</returns>
        public DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation ConvertToCoreModel()
        {
            // This throws if Form or DocumentType is null, because no null guards are applied.
            DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation coreResult = new DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation()
            {
                Form = this.Form.ConvertToCoreModel(),
                DocumentType = this.DocumentType.ConvertToCoreModel(),
                AssociationInfo = this.AssociationInfo
            };

            return coreResult;
        }

        /// <summary>
        /// Converts the core model object into its corresponding SDK model object.
        /// </summary>
        /// <param name="coreModelObject">A core Capture engine document group submit form association object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation coreModelObject)
        {
            // A null argument is rejected before any member changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null core members are passed straight to the nested converters, so their null
            // handling decides the outcome. This object's own Form and DocumentType must not be
            // null.
            this.Form.ConvertFromCoreModel(coreModelObject.Form);
            this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            // A null core AssociationInfo replaces the empty-string default.
            this.AssociationInfo = coreModelObject.AssociationInfo;
        }
        #endregion
    }
}
