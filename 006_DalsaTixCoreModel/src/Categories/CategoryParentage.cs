using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
    /// <summary>
    ///     Represents a class that stores the details of a category's parent.
    /// </summary>
    [DataContract]
    public class CategoryParentage
    {
        /// <summary>
        ///     Gets or sets the id of the category.
        /// </summary>
        /// <value>The id of the category.</value>
        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        ///     Gets or sets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        [DataMember]
        public string CategoryName { get; set; }

        /// <summary>
        ///     Gets or sets the category to which the current category object belongs.
        /// </summary>
        /// <value>
        ///     Id of the parent category to which current category object belongs. 
        ///     Null or empty string if the current category is the root category.
        /// </value>
        [DataMember]
        public string ParentCategoryId { get; set; }
    }
}
