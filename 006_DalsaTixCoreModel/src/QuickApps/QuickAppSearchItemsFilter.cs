using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// This class contains the search result items.
    /// </summary>
    [DataContract()]
    public class QuickAppSearchItemsFilter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppSearchItemsFilter()
        {
            // Kept so construction and deserialization share one default path.
            this.Initialize();
        }

        /// <summary>
        /// Name of the item
        /// </summary>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Type of the quick app
        /// </summary>
        [DataMember()]
        public QuickAppType ItemType { get; set; }

        ///<summary>
        /// Locked by
        ///</summary>
        [DataMember()]
        public SearchLockedStatus LockedStatus { get; set; }

        ///<summary>
        /// Locked by 
        /// Only valid, if locked status is LockedByMe or LockedByOther
        ///</summary>
        [DataMember()]
        public ResourceIdentity LockedByResource { get; set; }

        #region Initialization and Serialization

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// <param name="context"></param>
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so this hook is where defaults
            // would be set before members are read. Initialize sets nothing, so members not
            // transmitted keep their type defaults, such as a null Name and LockedByResource.
            this.Initialize();
        }
        #endregion

    }
}
