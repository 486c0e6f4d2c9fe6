using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistTemplateFilter
    /// <summary>
    /// Checklist Template filter
    /// </summary>
    [DataContract(Name = "ChecklistTemplateFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistTemplateFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter>
    {
        /// <summary>
        /// SearchText starts empty, not null, and CategoryIdentity starts as an empty identity. The
        /// constructor is skipped during deserialization, so these defaults do not apply to
        /// received instances.
        /// </summary>
        public ChecklistTemplateFilter()
        {
            this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
            this.SearchText = string.Empty;
        }
        /// <summary>
        /// Gets or sets the search text to be applied for filtering.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }
       
        /// <summary>
        /// Gets or sets the checklist category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }
			
        /// <summary>
        /// Keeps unknown members from newer contract versions so they are sent back unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible methods
        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ChecklistTemplateFilter instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter baseObject = new DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter();
            baseObject.SearchText = this.SearchText;
            // A null CategoryIdentity is converted as the empty one the constructor sets. It is
            // converted into a new core object, not shared.
            baseObject.CategoryIdentity = (this.CategoryIdentity ?? new Agility.Sdk.Model.Categories.CategoryIdentity()).ConvertToCoreModel();
            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">Checklist Template Filter</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistTemplateFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
            // Filled in place, so CategoryIdentity must already exist. SearchText may become null
            // if the core value is null.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
        }
        #endregion IConvertible methods
    }
    #endregion
}
