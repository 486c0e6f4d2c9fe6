using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Checklists
{
	#region ChecklistItemFilter
	/// <summary>
	/// ChecklistItem filter
	/// </summary>
	[DataContract(Name = "ChecklistItemFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ChecklistItemFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistItemFilter>
	{
	    /// <summary>
	    /// SearchText starts empty, not null, and CategoryIdentity starts as an empty identity.
	    /// Neither default applies when the object comes from deserialization, because constructors
	    /// are skipped.
	    /// </summary>
	    public ChecklistItemFilter()
		{
	        CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
            SearchText = string.Empty;
		}
	    /// <summary>
	    /// Gets or sets the search text to be applied for filtering.
	    /// </summary>
	    [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
	    public string SearchText { get; set; }
	   
		/// <summary>
		/// Gets or sets the checklist Item category identity.
		/// </summary>
		[DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
		public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }
			
		/// <summary>
		/// Keeps members this contract does not know so they survive the next serialization.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible methods
        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ChecklistItemFilter instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Checklists.ChecklistItemFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Checklists.ChecklistItemFilter baseObject = new DalsaTix.Core.Model.Checklists.ChecklistItemFilter();
            baseObject.SearchText = this.SearchText;
            // A null CategoryIdentity is converted as the empty one the constructor sets. The
            // converted identity is a new core object.
            baseObject.CategoryIdentity = (this.CategoryIdentity ?? new Agility.Sdk.Model.Categories.CategoryIdentity()).ConvertToCoreModel();
            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">Checklist Item Filter</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistItemFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
            // Writes into the existing CategoryIdentity, which must be non-null. A null core
            // SearchText is copied as null.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
        }
        #endregion IConvertible methods
    }
	
	#endregion
}
