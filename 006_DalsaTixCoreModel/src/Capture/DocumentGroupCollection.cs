  /*
   * Builds a collection of document groups from a process-import XML fragment and writes it back
   * out as a "documentgrouplist" element. ConvertFromXml reads each "documentgroup" child into a
   * new DocumentGroup, filling scalar fields directly and passing nested lists to XmlConverter or
   * to the child objects' own converters, then appends the group. ConvertToXml concatenates each
   * group's own XML inside a new list element. The Add helpers merge groups while skipping
   * identity ids already present, and a projection returns just the identities.
   */
  using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Capture
{
  [CollectionDataContract]
  public class DocumentGroupCollection : BaseCollection<DocumentGroup>, IXmlConvertible
  {

    #region IXmlConvertible Members

    /// <summary>
    /// Converts from XML.
    /// </summary>
    /// <param name="xmlData">The XML data.</param>
    /// <param name="converterFilter">The converter filter.</param>
    public object ConvertFromXml(XmlData xmlData, object converterFilter)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

      // converterFilter must be a ProcessImportOptions or null; any other type makes this cast
      // throw InvalidCastException.
      ProcessImportOptions options = (ProcessImportOptions)converterFilter;

      var iterator = xmlData.XmlNode.Select("documentgroup");

      while (iterator.MoveNext())
      {
        DocumentGroup newDocumentGroup = new DocumentGroup();

        // SelectSingleNode returns null for a missing child, so elements read without a null check
        // (id, version, name, status, root type fields, last-modified data, description) throw
        // NullReferenceException when absent; only isshared, categoryid, isonlinelearningenabled,
        // onlinelearningsettings, fuzzydatabaselist and resourceaccesstokens are optional.
        XPathNavigator groupId = iterator.Current.SelectSingleNode("documentgroupid");
        newDocumentGroup.Identity.Id = groupId.Value;

        XPathNavigator version = iterator.Current.SelectSingleNode("version");
        // Invariant culture makes "1.5" parse as 1.5 even when the current culture uses a comma as
        // decimal separator.
        newDocumentGroup.Identity.Version = Convert.ToDouble(version.Value, CultureInfo.InvariantCulture);

        XPathNavigator name = iterator.Current.SelectSingleNode("name");
        newDocumentGroup.Name = name.Value;

        XPathNavigator status = iterator.Current.SelectSingleNode("status");
        // The status text is parsed as a 16-bit integer and cast to the enum, so "2" becomes the
        // CaptureItemStatus with value 2; text outside the Int16 range throws OverflowException.
        newDocumentGroup.Status = (CaptureItemStatus)Convert.ToInt16(status.Value, CultureInfo.InvariantCulture);

        XPathNavigator isShared = iterator.Current.SelectSingleNode("isshared");
        if (isShared != null)
        {
          newDocumentGroup.IsShared = isShared.ValueAsBoolean;
        }

        XPathNavigator categoryId = iterator.Current.SelectSingleNode("categoryid");
        // The imported category id is used only when the element exists and the options allow
        // category import; every other case gets the fixed default id, so a group never ends up
        // with an unset category.
        if (categoryId != null && options.ImportCategories)
        {
          newDocumentGroup.Category.Id = categoryId.Value;
        }
        else
        { 
          //Assigning default category if can not import categories
          newDocumentGroup.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
        }
        
        XPathNavigator rootDocumentTypeId = iterator.Current.SelectSingleNode("rootdocumenttypeid");
        XPathNavigator rootDocumentTypeName = iterator.Current.SelectSingleNode("rootdocumenttypename");
        XPathNavigator rootDocumentTypeVersion = iterator.Current.SelectSingleNode("rootdocumenttypeversion");

        DocumentTypeIdentity identity = new DocumentTypeIdentity();
        identity.Id = rootDocumentTypeId.Value;
        identity.Name = rootDocumentTypeName.Value;
        identity.Version = Convert.ToDouble(rootDocumentTypeVersion.Value, CultureInfo.InvariantCulture);
        newDocumentGroup.RootDocumentType = identity;

        XPathNavigator lastModifiedDate = iterator.Current.SelectSingleNode("lastmodifieddate");
        newDocumentGroup.LastModifiedDate = lastModifiedDate.ValueAsDateTime;

        XPathNavigator lastModifiedUser = iterator.Current.SelectSingleNode("lastmodifieduser");
        newDocumentGroup.LastModifiedUser.Id = lastModifiedUser.Value;

        XPathNavigator description = iterator.Current.SelectSingleNode("description");
        newDocumentGroup.Description = description.Value;

        XPathNavigator onlineLearningEnabled = iterator.Current.SelectSingleNode("isonlinelearningenabled");
        if (onlineLearningEnabled != null)
        {
          newDocumentGroup.IsOnlineLearningEnabled = onlineLearningEnabled.ValueAsBoolean;
        }

        XPathNavigator onlineLearningSettings = iterator.Current.SelectSingleNode("onlinelearningsettings");
        if (onlineLearningSettings != null)
        {         
          // The child navigator is wrapped together with the parent XmlData so the nested
          // converter receives its own fragment.
          var onlineLearningSettingsXmlData = new XmlData(onlineLearningSettings, xmlData);
          newDocumentGroup.OnlineLearningSettings = new OnlineLearningSettings();
          newDocumentGroup.OnlineLearningSettings.ConvertFromXml(onlineLearningSettingsXmlData, converterFilter);
        }

        var documentTypeListXmlData = new XmlData(iterator.Current.SelectSingleNode("documenttypelist"), xmlData);

          // Document types and fuzzy databases receive the typed options, while resource access
          // tokens receive the original filter object, which is the same instance.
          XmlConverter.ConvertFromXml(documentTypeListXmlData, newDocumentGroup.DocumentTypes, options);

        XPathNavigator fuzzyDatabaseList = iterator.Current.SelectSingleNode("fuzzydatabaselist");
        if (fuzzyDatabaseList != null)
        {
          var fuzzyDatabaseXmlData = new XmlData(fuzzyDatabaseList, xmlData);
    
          XmlConverter.ConvertFromXml(fuzzyDatabaseXmlData, newDocumentGroup.FuzzyDatabases, options);
        }

        XPathNavigator resourceAccessTokens = iterator.Current.SelectSingleNode("resourceaccesstokens");
        if (resourceAccessTokens != null)
        {
          var resourceAccessTokensXmlData = new XmlData(resourceAccessTokens, xmlData);
     
          XmlConverter.ConvertFromXml(resourceAccessTokensXmlData, newDocumentGroup.ResourceAccessTokens, converterFilter);
        }
        // Groups are appended without an id check, so converting into a non-empty collection, or
        // XML that repeats a group id, produces duplicates.
        this.Add(newDocumentGroup);

      }

      // The input XmlData is returned, not the populated collection.
      return xmlData;
    }

    /// <summary>
    /// Converts to XML.
    /// </summary>
    /// <param name="existingXmlData">The existing XML data.</param>
    /// <param name="options">The options.</param>
    public XmlData ConvertToXml(XmlData existingXmlData, object options)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
      ArgumentValidator.ValidateForNotNull("options", options);


      // The list element is created from the existing document so that each group's serialized
      // text can be placed inside it.
      var newDocumentGroupCollectionXmlNode = existingXmlData.Document.CreateElement("documentgrouplist");

      foreach (DocumentGroup documentGroup in this)
      {
        // Appending to InnerXml reparses the whole accumulated string on every iteration.
        newDocumentGroupCollectionXmlNode.InnerXml += documentGroup.ConvertToXml(existingXmlData, options).Xml;
      }

      // The existing XmlData's Xml is replaced by the list element, discarding whatever it held
      // before.
      existingXmlData.Xml = newDocumentGroupCollectionXmlNode.OuterXml;

      return existingXmlData;
    }

    #endregion

    /// <summary>
    /// Adds the unique document group.
    /// </summary>
    /// <param name="documentGroup">The document group.</param>
    public void AddUniqueDocumentGroup(DocumentGroup documentGroup)
    {
      // Uniqueness is an exact, case-sensitive string comparison of identity ids; when a match
      // exists, the incoming group is dropped and the existing one is kept.
      if (this.Find(tempDocumentGroup => tempDocumentGroup.Identity.Id == documentGroup.Identity.Id) == null)
      {
        this.Add(documentGroup);
      }
    }

    /// <summary>
    /// Adds the unique range.
    /// </summary>
    /// <param name="documentGroups">The document groups.</param>
    public void AddUniqueRange(DocumentGroupCollection documentGroups)
    {
      // A null or empty argument leaves the collection unchanged; otherwise the first group seen
      // for each id wins, including among duplicates inside the argument.
      if (documentGroups != null && documentGroups.Count > 0)
      {
        foreach (DocumentGroup documentGroup in documentGroups)
        {
          this.AddUniqueDocumentGroup(documentGroup);
        }
      }
    }

    public DocumentGroupIdentityCollection ConvertToDocumentGroupIdentityCollection()
    {
      var docGroupIdCollection = new DocumentGroupIdentityCollection();

      foreach (DocumentGroup docGroup in this)
      {
        // Each group's Identity object is added as returned by the group, in collection order.
        docGroupIdCollection.Add(docGroup.Identity);
      }

      return docGroupIdCollection;
    }
  }
}
