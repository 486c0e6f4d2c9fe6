/*
 * Fills itself from XML category details and converts its summaries into category or
 * category-identity collections. ConvertFromXml appends one summary per categorydetails node and
 * can reverse the whole list. It returns null, so callers read the results from this collection.
 * The two Get methods walk the current items in order.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Xml.XPath;
	using Agility.Common.Validation;
	using DalsaTix.Common.Xml;

	/// <summary>
	/// Defines a collection of <see cref="CategorySummary"/> instances.
	/// </summary>
	[CollectionDataContract]
	public class CategorySummaryCollection : BaseCollection<CategorySummary>, IXmlConvertible
	{
		#region IXmlConvertible Members

		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			// Existing items are not cleared, so a second call appends after the first batch.
			XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("categorydetails");
			while (nodeIterator.MoveNext())
			{
				CategorySummary summary = new CategorySummary();
				summary.Identity = new CategoryIdentity();

				// The categoryid, categoryname and description nodes must be present because they
				// are read without a null check. The parentcategoryid node is optional; without
				// it, ParentCategory stays the empty identity made by the CategorySummary
				// constructor.
				XPathNavigator categoryIdNavigator = nodeIterator.Current.SelectSingleNode("categoryid");
				summary.Identity.Id = categoryIdNavigator.Value;

				XPathNavigator categoryNameNavigator = nodeIterator.Current.SelectSingleNode("categoryname");
				summary.Identity.Name = categoryNameNavigator.Value;

				XPathNavigator descriptionNavigator = nodeIterator.Current.SelectSingleNode("description");
				summary.Description = descriptionNavigator.Value;

				XPathNavigator parentCategoryIdNavigator = nodeIterator.Current.SelectSingleNode("parentcategoryid");
				if (parentCategoryIdNavigator != null)
				{
					summary.ParentCategory = new CategoryIdentity();
					summary.ParentCategory.Id = parentCategoryIdNavigator.Value;
				}

				Add(summary);
			}

			// The reversal covers all items, including any present before this call: nodes X, Y, Z
			// with a true filter end as Z, Y, X.
			if (converterFilter != null && Convert.ToBoolean(converterFilter, CultureInfo.InvariantCulture))
			{
				this.Reverse(0, Count);
			}

			return null;
		}

		public XmlData ConvertToXml(XmlData existingXmlData, Object options)
		{
			return null;
		}
		#endregion
        
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			 Justification = "Should be a method")]
		public CategoryCollection GetCategoryCollection()
		{
			CategoryCollection categoryCollection = new CategoryCollection();
			foreach (CategorySummary categorySummary in this)
			{
				// HasChildren and ChildCategories are not carried into the Category.
				Category category = new Category();
				category.Identity = categorySummary.Identity;
				category.ParentCategory = categorySummary.ParentCategory;
				category.Description = categorySummary.Description;
				categoryCollection.Add(category);
			}
			return categoryCollection;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "Should be a method")]
		public CategoryIdentityCollection GetCategoryIdentityCollection()
		{
			CategoryIdentityCollection categoryCollection = new CategoryIdentityCollection();
			// Adds each summary's Identity object in order, without removing duplicate ids.
			foreach (CategorySummary categorySummary in this)
			{
				CategoryIdentity categoryIdentity = new CategoryIdentity();
				categoryIdentity = categorySummary.Identity;
				categoryCollection.Add(categoryIdentity);
			}
			return categoryCollection;
		}
    }
}
