using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.BusinessRules;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to capture the document group association 
    /// between business rules and document types.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [DataContract(Name = "DocumentGroupBusinessRuleAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupBusinessRuleAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation>
    {
        /// <summary>
        /// Instantiates a new object with default values.
        /// </summary>
        public DocumentGroupBusinessRuleAssociation()
        {
            // All three members start non-null. The conversions below call methods on BusinessRule
            // and DocumentType without null checks, so they rely on this.
            this.BusinessRule = new BusinessRuleIdentity();
            this.DocumentType = new DocumentTypeIdentity();
            this.AssociationInfo = String.Empty;
        }

        /// <summary>
        /// The associated document group business rule.
        /// </summary>
        [DataMember(Name = "BusinessRule",
                   Order = 0,
                   IsRequired = false)]
        public BusinessRuleIdentity BusinessRule { get; set; }
        
        /// <summary>
        /// The associated document group document type.
        /// </summary>
        [DataMember(Name = "DocumentType",
                   Order = 1,
                   IsRequired = false)]
        public DocumentTypeIdentity DocumentType { get; set; }
        
        /// <summary>
        /// The document group business rule association info.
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
        /// <returns>A core Capture engine document group business rule association object.</returns>
        public DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation ConvertToCoreModel()
        {
            // This throws if BusinessRule or DocumentType has been set to null, or arrived as null
            // from the wire, because there are no null guards here.
            DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation coreResult = new DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation()
            {
                BusinessRule = this.BusinessRule.ConvertToCoreModel(),
                DocumentType = this.DocumentType.ConvertToCoreModel(),
                AssociationInfo = this.AssociationInfo
            };

            return coreResult;
        }

        /// <summary>
        /// Converts the core model object into its corresponding SDK model object.
        /// </summary>
        /// <param name="coreModelObject">A core Capture engine document group business rule association object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation coreModelObject)
        {
            // A null argument is rejected before any member changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core BusinessRule and DocumentType are handed straight to the nested converters.
            // If either is null, what happens depends on those converters. This object also needs
            // its own members to be non-null.
            this.BusinessRule.ConvertFromCoreModel(coreModelObject.BusinessRule);
            this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            // A null core AssociationInfo overwrites the empty-string default with null.
            this.AssociationInfo = coreModelObject.AssociationInfo;
        }
        #endregion
    }
}
