/*
 * Holds an instance of a data model: the model's identity, an object type string, its field values
 * and a variable-to-field mapping collection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataObject
	{
		public DataObject()
		{
            this.Initialize();
		}

		[DataMember]
		public DataModelIdentity ModelIdentity { get; set; }
		[DataMember]
		public string ModelObjectType { get; set; }
		[DataMember]
		public DataObjectFieldCollection Fields { get; set; }
        /// <summary>
        /// Initialize does not set this collection, so it is null on a new instance until a caller
        /// assigns it.
        /// </summary>
        [DataMember]
        public DataObjectVariableFieldMappingCollection DataObjectVariableFieldMappingCollection
        {
            get;
            set;
        }
        private void Initialize()
		{
			this.ModelIdentity = new DataModelIdentity();
			this.ModelObjectType = string.Empty;
			this.Fields = new DataObjectFieldCollection();
		}
	}
}
