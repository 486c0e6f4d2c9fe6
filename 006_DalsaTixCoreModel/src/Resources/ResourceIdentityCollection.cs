using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// A collection of ResourceIdentity objects.
	/// </summary>
	[CollectionDataContract]
	public class ResourceIdentityCollection : BaseCollection<ResourceIdentity>
	{
		/// <summary>
		/// Method to populate ResourceIdentityCollection using XML data.
		/// </summary>
		/// <param name="xmlData">The XML data.</param>
		/// <param name="additionalInformation">The additional information.</param>
		public void ConvertFromXml(XmlData xmlData, object additionalInformation)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			// Looks for the "associatedresources" wrapper and reads each "associatedresource"
			// child under it. The resulting items are appended to whatever the collection already
			// holds, and duplicate ids are not filtered here.
			XPathNavigator availableResourcesRow = xmlData.XmlNode.SelectSingleNode("associatedresources");
			XPathNodeIterator resourcesEnumerator = availableResourcesRow.Select("associatedresource");
			while (resourcesEnumerator.MoveNext())
			{
				// Each child node is wrapped together with its parent XmlData, so the item being
				// read stays tied to the same source document.
				XmlData resourceXmlData = new XmlData(resourcesEnumerator.Current, xmlData);
				var resourceItem = new ResourceIdentity();
				resourceItem.ConvertFromXml(resourceXmlData, additionalInformation);
				this.Add(resourceItem);
			}
		}

		/// <summary>
		/// Method to convert ResourceIdentityCollection to xml data.
		/// </summary>
		/// <param name="existingXmlData">Xml represents set of task nodes.</param>
		/// <returns>Returns xml data.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public XmlElement ConvertToXml(XmlData existingXmlData)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			// The output wrapper is named "defaultusableresources", not the "associatedresources"
			// name that ConvertFromXml reads. So XML written here does not load back through
			// ConvertFromXml.
			XmlElement defaultUsableResourcesElement = existingXmlData.Document.CreateElement("defaultusableresources");
			// One ResourceAccess instance is shared by every item written in this loop.
			ResourceAccess resourceAccess = new ResourceAccess();
			foreach (ResourceIdentity resourceItem in this)
			{
				// Calling Id on an item with an empty id and a usable name can trigger a remote
				// lookup. Writing a large collection may therefore make one service call per such
				// item.
				defaultUsableResourcesElement.AppendChild(resourceItem.ConvertToXml(existingXmlData, resourceAccess));
			}
			return defaultUsableResourcesElement;
		}

		/// <summary>
		/// Only adds distinct elements based on id to the collection
		/// </summary>
		/// <returns>Distinct elements in the specified collection</returns>
		public ResourceIdentityCollection DistinctElements()
		{
			// Keeps the first item seen for each id and preserves the original order. For ids A,
			// B, A the result holds the first A and then B. The lookup is linear for each item, so
			// the whole pass is quadratic.
			ResourceIdentityCollection result = new ResourceIdentityCollection();
			foreach (ResourceIdentity resource in this)
			{
				var match = result.FirstOrDefault(x => x.Id == resource.Id);
				if (match == null)
				{
					result.Add(resource);
				}
			}
			return result;
		}

		/// <summary>
		/// Uses Id property to identify duplicate values. If an Id already exists in the collection then it will not be added.
		/// </summary>
		/// <param name="resourceIdentityCollection">The resource identity collection that contains unique resources.</param>
		public void AddUniqueData(ResourceIdentityCollection resourceIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);
			foreach (ResourceIdentity item in resourceIdentityCollection)
			{
				// Because the check runs against this collection after every add, duplicates
				// inside the incoming collection are also dropped. The first occurrence wins.
				var eventSubscriber = this.Find(ep => ep.Id == item.Id);

				if (eventSubscriber == null)
				{
					this.Add(item);
				}
			}
		}

		/// <summary>
		/// Add resource and it's not already in list.
		/// </summary>
		/// <param name="resourceIdentity">The resource identity.</param>
		public void AddUnique(ResourceIdentity resourceIdentity)
		{
			// The resourceIdentity argument is not null-checked. A null value throws when the
			// lambda reads its Id, but only once the collection is non-empty.
			var resource = this.Find(x => x.Id == resourceIdentity.Id);
			if (resource == null)
			{
				this.Add(resourceIdentity);
			}
		}

		/// <summary>
		/// Add resources and if they're not already in the list.
		/// </summary>
		/// <param name="resources">The resources.</param>
		public void AddUniqueRange(ResourceIdentityCollection resources)
		{
			// Passing null or an empty collection is a no-op, unlike AddUniqueData, which rejects
			// null.
			if (resources != null && resources.Count > 0)
			{
				foreach (var resource in resources)
				{
					AddUnique(resource);
				}
			}
		}
	}
}
