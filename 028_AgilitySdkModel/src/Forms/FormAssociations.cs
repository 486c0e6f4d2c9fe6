/*
 * Maps form associations between a serializable SDK contract and the core model, covering four
 * collections: global variables, processes, integrations and data models. ConvertToCoreModel
 * builds a fresh core object, while ConvertFromCoreModel fills the current instance in place, so a
 * caller creates the SDK object first and then calls it. In both directions each collection is
 * handled on its own: a null source is skipped, and a non-null one gets a new empty target
 * collection that is then filled from the source. ExtensionData plays no part in either
 * conversion.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormAssociations"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormAssociations>
    {
        /// <summary>
        /// Gets or sets the associated global variables.
        /// </summary>
        [DataMember(Name = "AssociatedGlobalVariables", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.SessionVariableAssociationCollection AssociatedGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the associated processes.
        /// </summary>
        [DataMember(Name = "AssociatedProcesses", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Gets or sets the associated integrations.
        /// </summary>
        [DataMember(Name = "AssociatedIntegrations", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Integration.IntegrationSiteIdentity2Collection AssociatedIntegrations { get; set; }

        /// <summary>
        /// Gets or sets the associated data models.
        /// </summary>
        [DataMember(Name = "AssociatedDataModels", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelAssociationCollection AssociatedDataModels { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormAssociations ConvertToCoreModel()
        {
            // Collections that are null on this object are never assigned below, so the matching
            // core members keep whatever the core constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormAssociations();
            if (this.AssociatedGlobalVariables != null)
            {
                // The core collection is created here and handed to ConvertCollectionToCoreModel
                // to be filled; it has to exist before that call, since nothing else assigns the
                // property.
                coreModelObject.AssociatedGlobalVariables = new DalsaTix.Core.Model.Variables.SessionVariableAssociationCollection();
                this.AssociatedGlobalVariables.ConvertCollectionToCoreModel(coreModelObject.AssociatedGlobalVariables);
            }
            if (this.AssociatedProcesses != null)
            {
                coreModelObject.AssociatedProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                this.AssociatedProcesses.ConvertCollectionToCoreModel(coreModelObject.AssociatedProcesses);
            }
            if (this.AssociatedIntegrations != null)
            {
                // The SDK side holds an IntegrationSiteIdentity2Collection while the core side
                // takes an IntegrationSiteIdentityCollection, and the conversion call pairs the
                // two types.
                coreModelObject.AssociatedIntegrations = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentityCollection();
                this.AssociatedIntegrations.ConvertCollectionToCoreModel(coreModelObject.AssociatedIntegrations);
            }
            if (this.AssociatedDataModels != null)
            {
                coreModelObject.AssociatedDataModels = new DalsaTix.Core.Model.Server.DataModelAssociationCollection();
                this.AssociatedDataModels.ConvertCollectionToCoreModel(coreModelObject.AssociatedDataModels);
            }
            // The result is always a new object, and this instance is not changed by the
            // conversion.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormAssociations coreModelObject)
        {
            // A null argument is rejected here, before any member is read, so the checks below
            // only concern the collections inside it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core collection is null, the matching property here is left as it was rather
            // than cleared, so refilling an object that is already populated can keep older
            // collections.
            if (coreModelObject.AssociatedGlobalVariables != null)
            {
                // A fresh SDK collection replaces any existing one, so items from an earlier fill
                // are not merged with the new ones.
                this.AssociatedGlobalVariables = new Agility.Sdk.Model.Variables.SessionVariableAssociationCollection();
                this.AssociatedGlobalVariables.ConvertFromCoreModel(coreModelObject.AssociatedGlobalVariables);
            }
            if (coreModelObject.AssociatedProcesses != null)
            {
                this.AssociatedProcesses = new Agility.Sdk.Model.Processes.ProcessIdentityCollection();
                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
            if (coreModelObject.AssociatedIntegrations != null)
            {
                this.AssociatedIntegrations = new Agility.Sdk.Model.Integration.IntegrationSiteIdentity2Collection();
                this.AssociatedIntegrations.ConvertFromCoreModel(coreModelObject.AssociatedIntegrations);
            }
            if (coreModelObject.AssociatedDataModels != null)
            {
                this.AssociatedDataModels = new Agility.Sdk.Model.Server.DataModelAssociationCollection();
                this.AssociatedDataModels.ConvertFromCoreModel(coreModelObject.AssociatedDataModels);
            }
        }
    }
}
