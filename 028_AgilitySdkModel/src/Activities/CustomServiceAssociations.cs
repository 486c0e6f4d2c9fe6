/*
 * Holds the forms and the processes associated with a custom service, each as an SDK collection,
 * and converts them to and from the core associations type. Each direction converts a whole
 * collection through that collection's own conversion method. A null collection on either side is
 * skipped.
 */
namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold custom service associations
    /// </summary>
    [DataContract(Name = "CustomServiceAssociations", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceAssociations>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomServiceAssociations()
        {
            // Both collections start empty, so a newly built instance converts and serializes with
            // empty lists instead of nulls.
            AssociatedForms = new FormIdentityCollection();
            AssociatedProcesses = new ProcessAssociationCollection();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets AssociatedForms property.
        /// </summary>
        [DataMember(Name = "AssociatedForms", Order = 0, IsRequired = false)]
        public FormIdentityCollection AssociatedForms { get; set; }

        /// <summary>
        /// Gets or sets AssociatedProcesses property.
        /// </summary>
        [DataMember(Name = "AssociatedProcesses", Order = 1, IsRequired = false)]
        public ProcessAssociationCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Keeps unknown data contract members so they survive a deserialize and serialize round
        /// trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceAssociations.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceAssociations ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomServiceAssociations coreCustomServiceAssociations = new DalsaTix.Core.Model.Activities.CustomServiceAssociations();

            if (AssociatedForms != null)
            {
                // The converted items are appended with AddRange to the collection held by the new
                // core object; the property itself is not assigned.
                coreCustomServiceAssociations.AssociatedForms.AddRange(AssociatedForms.ConvertToCoreModel());
            }

            if (AssociatedProcesses != null)
            {
                coreCustomServiceAssociations.AssociatedProcesses.AddRange(AssociatedProcesses.ConvertToCoreModel());
            }

            return coreCustomServiceAssociations;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service associations.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceAssociations coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AssociatedForms != null)
            {
                // A fresh collection replaces the current one, so earlier items are dropped, not
                // merged. When the core collection is null, the SDK collection is left untouched.
                AssociatedForms = new FormIdentityCollection();
                AssociatedForms.ConvertFromCoreModel(coreModelObject.AssociatedForms);
            }

            if (coreModelObject.AssociatedProcesses != null)
            {
                AssociatedProcesses = new ProcessAssociationCollection();
                AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
        }

        #endregion Public methods
    }
}
