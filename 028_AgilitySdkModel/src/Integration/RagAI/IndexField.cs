/*
 * Defines one field of a search index (its id, display name, type and four capability flags) as a
 * data contract and converts it to and from the core field type. The flags and strings are copied
 * as they are. Type travels as a 16-bit integer on the SDK side and as an enumeration on the core
 * side, cast each way.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "IndexField", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class IndexField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.IndexField>
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;

        #region DataMembers

        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "DisplayName", Order = 1, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Holds the numeric value of the core field type enumeration; nothing here restricts it to
        /// defined values.
        /// </summary>
        [DataMember(Name = "Type", Order = 2, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// The four flags default to false when their elements are absent from a message, so a
        /// field that omits them is not searchable, retrievable, filterable or vectorized after
        /// conversion.
        /// </summary>
        [DataMember(Name = "Searchable", Order = 3, IsRequired = false)]
        public bool Searchable { get; set; }

        [DataMember(Name = "Retrievable", Order = 4, IsRequired = false)]
        public bool Retrievable { get; set; }

        [DataMember(Name = "Filterable", Order = 5, IsRequired = false)]
        public bool Filterable { get; set; }

        [DataMember(Name = "Vectorized", Order = 6, IsRequired = false)]
        public bool Vectorized { get; set; }


        #endregion

        #region IExtensibleDataObject Members

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #endregion

        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.IndexField ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.RagAI.IndexField()
            {
                Id = this.Id,
                DisplayName = this.DisplayName,
                Filterable = this.Filterable,
                Retrievable = this.Retrievable,
                Searchable = this.Searchable,
                Type = (DalsaTix.Core.Model.Enumerations.IndexFieldType)this.Type,
                Vectorized = this.Vectorized
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.IndexField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.DisplayName = coreModelObject.DisplayName;
            this.Filterable = coreModelObject.Filterable;
            this.Retrievable = coreModelObject.Retrievable;
            this.Searchable = coreModelObject.Searchable;
            // The enum is cast to Int16 without a check; in C#'s default unchecked context, a
            // value beyond the Int16 range would be truncated rather than rejected.
            this.Type = (Int16)coreModelObject.Type;
            this.Vectorized = coreModelObject.Vectorized;
        }
        #endregion
    }
}
