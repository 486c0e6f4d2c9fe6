using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents Item Details of a process Import.
    /// </summary>
    [DataContract]
    public class ProcessImportDuplicateItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportDuplicateItem"/> class.
        /// </summary>
        public ProcessImportDuplicateItem()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets Item id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Item Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is duplicate name.
        /// </summary>
        [DataMember]
        public bool IsDuplicateName { get; set; }

        /// <summary>
        /// Initializes ProcessImportDuplicateItem data member.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// This method will be called when this instance is deserialized.
        /// </summary>
        /// <param name="context">StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this runs Initialize before
            // members are read. Initialize sets nothing, so omitted members stay null or false.
            Initialize();
        }
    }
}
