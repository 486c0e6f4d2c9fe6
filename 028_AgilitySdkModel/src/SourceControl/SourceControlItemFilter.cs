using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SourceControl;
using Agility.Sdk.Model.Resources;
namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Filters the Source Control Items to be retrieved.
    /// </summary>
    [DataContract(Name = "SourceControlItemFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItemFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlItemFilter>
    {
        #region Properties
        /// <summary>
        /// Gets or sets the name of the source control item being filtered.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of item being filtered.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// Gets or sets the resource which currently has the  ownership of the source control item being filtered.
        /// </summary>
        [DataMember(Name = "CheckedOutByResource", Order = 3, IsRequired = false)]
        public ResourceIdentity CheckedOutByResource { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members unknown to this contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Name is passed through as it is, including null.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.SourceControlItemFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.SourceControlItemFilter sourceControlItemFilter = new DalsaTix.Core.Model.SourceControl.SourceControlItemFilter();
            sourceControlItemFilter.Name = Name;
            // An unchecked cast, so an ItemType with no matching SourceControlItemType member is
            // sent as its raw number. The default is 0.
            sourceControlItemFilter.ItemType = (DalsaTix.Core.Model.Enumerations.SourceControlItemType)ItemType;
            // With a null CheckedOutByResource, the core filter's CheckedOutByResource is never
            // assigned here.
            if (CheckedOutByResource != null)
            {
                sourceControlItemFilter.CheckedOutByResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                sourceControlItemFilter.CheckedOutByResource = CheckedOutByResource.ConvertToCoreModel();
            }
            return sourceControlItemFilter;
        }

        /// <summary>
        /// coreModelObject must not be null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlItemFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            ItemType = (Int16)coreModelObject.ItemType;
            // A null CheckedOutByResource on the core model leaves this object's current value in
            // place. Otherwise a new ResourceIdentity replaces it.
            if (coreModelObject.CheckedOutByResource != null)
            {
                CheckedOutByResource = new ResourceIdentity();
                CheckedOutByResource.ConvertFromCoreModel(coreModelObject.CheckedOutByResource);
            }
        }
        #endregion
    }
}
