using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// The navigation control settings. Stores the documents, files, images assets that need to have 
    /// custom behavior on the solution 
    /// </summary>
    [DataContract]
    public class NavigationItem
    {
        /// <summary>
        /// Initializes a new instance of the NavigationItem class.
        /// </summary>
        public NavigationItem()
        {
            // Shares default setup with the deserialization path, so a new instance and one read
            // from a payload start from the same state.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the NavigationItem class.
        /// </summary>
        /// <param name="navigationItem">Instance of the object to clone from.</param>
        public NavigationItem(NavigationItem navigationItem)
        {
            // A null source is accepted and yields an item with every property left at its type
            // default: null strings, zero control id and DateTime.MinValue.
            if (navigationItem != null)
            {
                Id = navigationItem.Id;
                Name = navigationItem.Name;
                NavigationControlId = navigationItem.NavigationControlId;
                LastModifiedUser = navigationItem.LastModifiedUser;
                LastModifiedDate = navigationItem.LastModifiedDate;
                NavigationData = navigationItem.NavigationData;
            }
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the NavigationControlId.
        /// </summary>
        [DataMember]
        public int NavigationControlId { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedUser.
        /// </summary>
        [DataMember]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedDate.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the NavigationData.
        /// </summary>
        [DataMember]
        public string NavigationData { get; set; }

        /// <summary>
        /// Set the default values for member properties
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Initialize deserialized object using default values
        /// </summary>
        /// <param name="context">StreamingContext object</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer creates the object without calling a constructor, so this
            // hook is where defaults are applied; it runs before member values are read, so stored
            // values still win.
            Initialize();
        }
    }
}
