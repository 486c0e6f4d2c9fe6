using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Categories
{
    /// <summary>
    ///     A comparer used to distinct by id among a collection of <see cref="Category" />
    /// </summary>
    public class DistinctCategoryComparer : IEqualityComparer<Category>
    {
        /// <summary>
        ///     Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x"> The first object of type <see cref="Category" /> to compare.</param>
        /// <param name="y"> The second object of type <see cref="Category" /> to compare.</param>
        /// <returns> True if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(Category x, Category y)
        {
            ArgumentValidator.ValidateForNotNull("x", x);
            ArgumentValidator.ValidateForNotNull("y", y);
            // Categories are equal when their Identity.Id values match, whatever else differs.
            // GetHashCode hashes the same Id, so Distinct and hash sets see them consistently.
            return x.Identity.Id == y.Identity.Id;
        }

        /// <summary>
        ///     Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(Category obj)
        {
            ArgumentValidator.ValidateForNotNull("obj", obj);
            return obj.Identity.Id.GetHashCode();
        }
    }

    /// <summary>
    ///     Represents a collection of <see cref="Category" />'s.
    /// </summary>
    [CollectionDataContract]
    public class CategoryCollection : BaseCollection<Category>, IXmlConvertible
    {
        #region Implementation of IXmlConvertible

        /// <summary>
        ///     Conversion from xml data is not supported for this collection.
        /// </summary>
        /// <param name="xmlData">XmlData</param>
        /// <param name="converterFilter">object of filter specific to converter.</param>
        /// <returns>Always null.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            return null;
        }

        /// <summary>
        ///     Converts the entity to equivalent xml data.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Converts the entity to equivalent xml data.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            var xmlDoc = new XmlDocument();
            XmlElement xmlElement = xmlDoc.CreateElement("categorydetailslist");
            List<string> categoryIds = new List<string>();
            // Only the first category with a given Id is written, and later ones with that Id are
            // skipped. An empty collection yields an empty categorydetailslist element.
            foreach (Category currentCategory in this)
            {
                if (categoryIds.Contains(currentCategory.Identity.Id) == false)
                {
                    // Every category is converted with the same existingXmlData, and each append
                    // to InnerXml reparses the whole element.
                    xmlElement.InnerXml += currentCategory.ConvertToXml(existingXmlData).Xml;
                    categoryIds.Add(currentCategory.Identity.Id);
                }
            }

            // The caller's object is overwritten with the wrapper and returned, not a new
            // instance.
            existingXmlData.Xml = xmlElement.OuterXml;
            return existingXmlData;
        }

        #endregion

        /// <summary>
        ///     Adds the unique categories.
        /// </summary>
        /// <param name="category">The category.</param>
        public void AddUniqueCategory(Category category)
        {
            // Linear search by Id, so the first category added with an Id is kept and later ones
            // are dropped.
            if (Find(tempCategory => tempCategory.Identity.Id == category.Identity.Id) == null)
            {
                Add(category);
            }
        }

        /// <summary>
        ///     Adds the unique range.
        /// </summary>
        /// <param name="categories">The categories.</param>
        public void AddUniqueRange(CategoryCollection categories)
        {
            // A null or empty range is a no-op, and duplicates within the range are also filtered.
            if (categories != null && categories.Count > 0)
            {
                foreach (Category currentCategory in categories)
                {
                    AddUniqueCategory(currentCategory);
                }
            }
        }
    }
}
