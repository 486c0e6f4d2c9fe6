using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Checklists
{
    /// <summary>
    /// Represents a collection of checklist templates and checklist items.
    /// </summary>
    [DataContract(Name = "ChecklistsData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ChecklistsData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistsData>
    {
        /// <summary>
        /// Holds members the contract does not know, so data from a newer version survives a read
        /// and write round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the checklist items.
        /// </summary>
        /// <value>
        /// The checklist items.
        /// </value>
        [DataMember(Name = "ChecklistItems", Order = 1, IsRequired = false)]
        public ChecklistItemCollection ChecklistItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the checklist templates.
        /// </summary>
        /// <value>
        /// The checklist templates.
        /// </value>
        [DataMember(Name = "ChecklistTemplates", Order = 2, IsRequired = false)]
        public ChecklistTemplateCollection ChecklistTemplates
        {
            get;
            set;
        }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.</value>
        /// <returns>An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains the extra data.</returns>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region Implementation of ICoreModelConvertible<ChecklistsData>
        /// <summary>
        /// Converts specific SDK model to the corresponding core object.
        /// </summary>
        /// <returns>
        /// Core model object.
        /// </returns>
        public DalsaTix.Core.Model.Checklists.ChecklistsData ConvertToCoreModel()
        {
            // Builds a new core object and copies entries into its collections one by one. Both
            // SDK collections must be set before calling, because neither is checked for null
            // here.
            var coreModelObject = new DalsaTix.Core.Model.Checklists.ChecklistsData();
            foreach (var checklistItem in ChecklistItems.ConvertToCoreModel())
            {
                coreModelObject.ChecklistItems.Add(checklistItem);
            }

            // Templates are appended after items. Each collection keeps its own order.
            foreach (var checklistTemplate in ChecklistTemplates.ConvertToCoreModel())
            {
                coreModelObject.ChecklistTemplates.Add(checklistTemplate);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts core model object to the corresponding SDK object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistsData coreModelObject)
        {
            // The argument is checked first, so a null argument fails here and not partway through
            // the copy.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills the existing collections in place without replacing them. A property that does
            // not yet hold an instance gets a new, empty collection first.
            if (ChecklistItems == null)
            {
                ChecklistItems = new ChecklistItemCollection();
            }

            if (ChecklistTemplates == null)
            {
                ChecklistTemplates = new ChecklistTemplateCollection();
            }

            ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            ChecklistTemplates.ConvertFromCoreModel(coreModelObject.ChecklistTemplates);
        }

        #endregion
    }
}
