/*
 * Describes a search index, with its name, field definitions and vector dimension count, as a data
 * contract and converts it to and from the core index type. Field definitions go through
 * IndexFieldCollection, and Dimensions is carried as a 16-bit integer on the SDK side.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "AzureAISearchIndex", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AzureAISearchIndex : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex>
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;

        #region DataMembers

        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }
        [DataMember(Name = "IndexFields", Order = 1, IsRequired = false)]
        public IndexFieldCollection IndexFields { get; set; }

        [DataMember(Name = "Dimensions", Order = 2, IsRequired = false)]
        public Int16 Dimensions { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #endregion

        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex ConvertToCoreModel()
        {

            var index = new DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex();

            index.Name = this.Name;

            // The SDK fields are written into the core index's own IndexFields collection, passed
            // in as the target, instead of being assigned as a new collection. With null
            // IndexFields, that collection is left as the core constructor made it.
            if (this.IndexFields != null)
                this.IndexFields.ConvertCollectionToCoreModel(index.IndexFields);

            index.Dimensions = this.Dimensions;
            
            return index;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;

            if (coreModelObject.IndexFields != null)
            {
                this.IndexFields = new IndexFieldCollection();
                this.IndexFields.ConvertFromCoreModel(coreModelObject.IndexFields);
            }
            // Convert.ToInt16 narrows the core value. A whole number from -32768 to 32767, such as
            // 1536, passes unchanged, while a wider integer outside that range raises
            // OverflowException.
            this.Dimensions = Convert.ToInt16(coreModelObject.Dimensions);
        }
        #endregion
    }
}
