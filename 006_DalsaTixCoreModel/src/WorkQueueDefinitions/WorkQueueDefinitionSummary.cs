/*
 * Holds the data-contract summary of a work queue definition: name, update id, field collection,
 * identity and category. Initialize runs in the constructor and again before deserialization. It
 * sets Name and UpdateId to empty strings, while the three reference members stay null until they
 * are assigned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// Fields, Id and Category share Order 10, and DataContractSerializer orders members of equal
    /// Order alphabetically. The wire order is therefore Name, UpdateId, Category, Fields, Id.
    /// </summary>
    [DataContract(Name = "WorkQueueDefinition", Namespace = CoreNamespace.CoreDataContractNamespace)]
    public class WorkQueueDefinitionSummary
    {
        /// <summary>
        /// Initialize never creates an identity, so Identity is null unless it is assigned or read
        /// from input.
        /// </summary>
        private WorkQueueDefinitionIdentity identity;
        private CategoryIdentity categoryIdentity;
        private string name;
        private string updateId;
        private WorkQueueDefinitionFieldCollection fields;

        public WorkQueueDefinitionSummary()
        {
            // Name and UpdateId start as empty strings rather than null.
            this.Initialize();
        }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, EmitDefaultValue = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// UpdateId
        /// </summary>
        [DataMember(Name = "UpdateId", Order = 5, EmitDefaultValue = false)]
        public string UpdateId
        {
            get
            {
                return this.updateId;
            }

            set
            {
                this.updateId = value;
            }
        }


        /// <summary>
        /// Fields
        /// </summary>
        [DataMember(Name = "Fields", Order = 10, EmitDefaultValue = false)]
        public WorkQueueDefinitionFieldCollection Fields
        {
            get
            {
                return this.fields;
            }

            set
            {
                this.fields = value;
            }
        }

        /// <summary>
        /// Identity
        /// </summary>
        [DataMember(Name = "Id", Order = 10, EmitDefaultValue = false)]
        public WorkQueueDefinitionIdentity Identity
        {
            get
            {
                return this.identity;
            }

            set
            {
                this.identity = value;
            }
        }

        /// <summary>
        /// CategoryIdentity
        /// </summary>
        [DataMember(Name = "Category", Order = 10, EmitDefaultValue = false)]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                this.categoryIdentity = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Because this also runs before members are read, a stream that lacks Name or UpdateId
            // leaves them as empty strings, not null. Empty strings are still emitted, since
            // EmitDefaultValue = false omits only null.
            this.name = string.Empty;
            this.updateId = string.Empty;
        }

        /// <summary>
        /// Executes before the object is deserialized.
        /// </summary>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // initialise values
            this.Initialize();
        }
    }
}
