using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Input for creating a folder; DestinationLocation and ParentId together say where the folder
    /// is placed.
    /// </summary>
    [DataContract]
    public class CreateFolderInput
    {
        /// <summary>
        /// Creates CustomProperties empty so the collection is never null on a new instance; a
        /// deserialized or assigned value can still replace it.
        /// </summary>
        public CreateFolderInput()
        {
            this.CustomProperties = new IntegrationDataCollection();
        }
        /// <summary>
        /// Gets or Sets the DestinationLocation where the folder has to be stored
        /// </summary>
        [DataMember]
        public short DestinationLocation { get; set; }
        /// <summary>
        /// Gets or Sets additional parameter to refer to the exact location where the item has to be stored 
        /// </summary>
        [DataMember]
        public string ParentId { get; set; }
        /// <summary>
        /// Gets or Sets name of the folder which has to be created
        /// </summary>
        [DataMember]
        public string FolderName { get; set; }

        /// <summary>
        /// Gets the DataMember of folder type Id, while creating a drawer
        /// </summary>
        [DataMember]
        public string FolderTypeId { get; set; }

        /// <summary>
        /// Gets or Sets Meta data required to be stored along with the folder which is to be created, will be an empty collection if no custom properties are found, but wont be null
        /// </summary>
        [DataMember]
        public IntegrationDataCollection CustomProperties { get; set; }
    }
}
