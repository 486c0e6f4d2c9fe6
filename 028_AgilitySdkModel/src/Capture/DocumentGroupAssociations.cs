using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to capture the document groups associated with the system configuration such as folder types and import processes.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [DataContract(Name = "DocumentGroupAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroupAssociations>
    {

        /// <summary>
        /// Instantiates a new object with default values.
        /// </summary>
        public DocumentGroupAssociations()
        {
            // All four collections start empty rather than null. An unset object therefore
            // serialises empty lists and can be loaded into without null checks.
            this.AssociatedForms = new DocumentGroupFormAssociationCollection();
            this.AssociatedProcesses = new DocumentGroupProcessAssociationCollection();
            this.AssociatedRules = new DocumentGroupBusinessRuleAssociationCollection();
            this.AssociatedClassificationGroups = new ClassificationGroupIdentityCollection();
        }

        /// <summary>
        /// The document group associated forms.
        /// </summary>
        [DataMember(Name = "AssociatedForms",
                   Order = 0,
                   IsRequired = false)]
        public DocumentGroupFormAssociationCollection AssociatedForms { get; set; }

        /// <summary>
        /// The document group associated processes.
        /// </summary>
        [DataMember(Name = "AssociatedProcesses",
                   Order = 1,
                   IsRequired = false)]
        public DocumentGroupProcessAssociationCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// The document group associated business rules.
        /// </summary>
        [DataMember(Name = "AssociatedRules",
                   Order = 2,
                   IsRequired = false)]
        public DocumentGroupBusinessRuleAssociationCollection AssociatedRules { get; set; }

        /// <summary>
        /// The document group associated classification groups.
        /// </summary>
        [DataMember(Name = "AssociatedClassificationGroups",
                   Order = 3,
                   IsRequired = false)]
        public ClassificationGroupIdentityCollection AssociatedClassificationGroups { get; set; }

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
        /// <returns>A core Capture engine document group associations object.</returns>
        public DalsaTix.Core.Model.Capture.DocumentGroupAssociations ConvertToCoreModel()
        {
            // The core constructor is expected to create the four core collections, because the
            // Add calls below assume they exist.
            DalsaTix.Core.Model.Capture.DocumentGroupAssociations coreResult = new DalsaTix.Core.Model.Capture.DocumentGroupAssociations();

            // A null or empty SDK collection is skipped, which leaves the core collection as the
            // core constructor made it. This check also keeps ConvertToCoreModel from being called
            // on null.
            if (this.AssociatedForms != null && this.AssociatedForms.Count > 0)
            {
                // Items are added one by one into the existing core collection instead of
                // replacing it, so the core object keeps its own collection instance.
                foreach (DalsaTix.Core.Model.Capture.DocumentGroupFormAssociation item in this.AssociatedForms.ConvertToCoreModel())
                {
                    coreResult.AssociatedForms.Add(item);
                }
            }

            // The same null and empty guard applies to processes.
            if (this.AssociatedProcesses != null && this.AssociatedProcesses.Count > 0)
            {
                foreach (DalsaTix.Core.Model.Capture.DocumentGroupProcessAssociation item in this.AssociatedProcesses.ConvertToCoreModel())
                {
                    coreResult.AssociatedProcesses.Add(item);
                }
            }

            // The same null and empty guard applies to business rules.
            if (this.AssociatedRules != null && this.AssociatedRules.Count > 0)
            {
                foreach (DalsaTix.Core.Model.Capture.DocumentGroupBusinessRuleAssociation item in this.AssociatedRules.ConvertToCoreModel())
                {
                    coreResult.AssociatedRules.Add(item);
                }
            }

            // The same null and empty guard applies to classification groups.
            if (this.AssociatedClassificationGroups != null && this.AssociatedClassificationGroups.Count > 0)
            {
                foreach (DalsaTix.Core.Model.Capture.ClassificationGroupIdentity item in this.AssociatedClassificationGroups.ConvertToCoreModel())
                {
                    coreResult.AssociatedClassificationGroups.Add(item);
                }
            }

            return coreResult;
        }

        /// <summary>
        /// Converts the core model object into its corresponding SDK model object.
        /// </summary>
        /// <param name="coreModelObject">A core Capture engine document group associations object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroupAssociations coreModelObject)
        {
            // A null core object is rejected before any collection changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the matching SDK collection untouched, so existing
            // items are kept rather than cleared.
            if (coreModelObject.AssociatedForms != null)
            {
                // The SDK collection is created again if a caller set it to null after
                // construction.
                if (this.AssociatedForms == null)
                {
                    this.AssociatedForms = new DocumentGroupFormAssociationCollection();
                }

                // The result depends on how BaseCollection.ConvertFromCoreModel treats items
                // already in the list. This method does not clear the list first.
                this.AssociatedForms.ConvertFromCoreModel(coreModelObject.AssociatedForms);
            }

            // The same null handling applies to processes.
            if (coreModelObject.AssociatedProcesses != null)
            {
                if (this.AssociatedProcesses == null)
                {
                    this.AssociatedProcesses = new DocumentGroupProcessAssociationCollection();
                }

                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }

            // The same null handling applies to business rules.
            if (coreModelObject.AssociatedRules != null)
            {
                if (this.AssociatedRules == null)
                {
                    this.AssociatedRules = new DocumentGroupBusinessRuleAssociationCollection();
                }

                this.AssociatedRules.ConvertFromCoreModel(coreModelObject.AssociatedRules);
            }

            // The same null handling applies to classification groups.
            if (coreModelObject.AssociatedClassificationGroups != null)
            {
                if (this.AssociatedClassificationGroups == null)
                {
                    this.AssociatedClassificationGroups = new ClassificationGroupIdentityCollection();
                }

                this.AssociatedClassificationGroups.ConvertFromCoreModel(coreModelObject.AssociatedClassificationGroups);
            }
        }
        #endregion
    }
}
