using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Criteria for listing process templates: an optional category and free search text. The wire
    /// name of Category is lower-case "category", and changing that Name breaks existing messages.
    /// </summary>
    [DataContract(Name = "ProcessTemplateFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessTemplateFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessTemplateFilter>
    {
        /// <summary>
        /// The category by which to filter the process templates
        /// </summary> 
        [DataMember(Name = "category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category
        {
            get;
            set;
        }

        /// <summary>
        /// The text to use to perform a free text search to filter the process templates
        /// </summary> 
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessTemplateFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessTemplateFilter();
            // Category is converted only when set. A null Category leaves the core Category
            // unassigned.
            if (this.Category != null)
            {
                coreModelObject.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            // A null SearchText passes through as null.
            coreModelObject.SearchText = this.SearchText;
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessTemplateFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
           
            // A null core Category keeps any Category already on this object. A non-null one
            // replaces it with a new instance.
            if (coreModelObject.Category != null)
            {
                this.Category = new Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.SearchText = coreModelObject.SearchText;
        }
    }
}
