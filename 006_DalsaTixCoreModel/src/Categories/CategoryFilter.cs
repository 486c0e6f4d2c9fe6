/*
 * Carries the options for a category search as a data contract: level, parent, search text, and
 * whether to check access and children.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Model.Categories
{
    [DataContract]
    public class CategoryFilter
    {
        #region Constructor
        public CategoryFilter()
        {
            this.Initialize();
        }
        #endregion Constructor

        #region DataMember Properties

        [DataMember]
        public CategoryLevel CategoryLevel { get; set; }

        [DataMember]
        public CategoryIdentity ParentCategory { get; set; }

        [DataMember]
        public bool CheckAccess { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public bool CheckChildren { get; set; }

        #endregion  //DataMember Properties

        #region Private


        /// <summary>
        /// Only ParentCategory gets a default, a new CategoryIdentity, so it starts non-null.
        /// SearchText starts null and both flags start false until set.
        /// </summary>
        private void Initialize()
        {
            this.ParentCategory = new CategoryIdentity();

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion Private
    }
}
