/*
 * Holds a set of data models and converts it to and from XML, merges models without duplicates and
 * compares two sets. Export is steered by a ProcessExportOptions value passed as the options
 * object. In document mode it builds a documentset fragment from the model named with the DOCSET_
 * prefix. Otherwise it wraps every model's own XML under either a processdatamodels or a
 * datamodels tag. Import reads each datamodel child node into a fresh DataModel and appends it.
 * Comparison pairs models by Id alone and records models found on only one side.
 */
namespace DalsaTix.Core.Model.Server
{
  #region Using Directives

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Xml;
  using System.Xml.XPath;
  using Agility.Common.Validation;
  using DalsaTix.Common;
  using DalsaTix.Common.Xml;
  using DalsaTix.Core.Model.Categories;
  using DalsaTix.Core.Model.Compare;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Server;

  #endregion

  [CollectionDataContract]
  public class DataModelCollection : BaseCollection<DataModel>, IXmlConvertible
  {

    /// <summary>
    /// A model counts as a duplicate only when both Id and Version match. With A v1 already
    /// present, A v2 is added and a second A v1 is skipped. Null input is ignored.
    /// </summary>
    public void AddUnique(DataModel dataModel)
    {
      if (dataModel != null && this.Find(x => x.Identity.Id == dataModel.Identity.Id && x.Identity.Version == dataModel.Identity.Version) == null)
      {
        this.Add(dataModel);
      }
    }

    public void AddUniqueRange(DataModelCollection dataModels)
    {
      // A null or empty source adds nothing. Because each item goes through AddUnique, duplicates
      // inside the source are dropped as well.
      if (dataModels != null && dataModels.Count > 0)
      {
        foreach (DataModel dataModel in dataModels)
        {
          AddUnique(dataModel);
        }
      }
    }

    [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
    public XmlData ConvertToXml(XmlData existingXmlData, object options)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

      XmlDocument xmlDocument = new XmlDocument();
      // Clearing Xml first means the caller gets an empty string when no DOCSET_ model exists or
      // when neither export flag is set.
      existingXmlData.Xml = string.Empty;

      ProcessExportOptions processExportOptions = new ProcessExportOptions();
      processExportOptions = (ProcessExportOptions)options;

      if (processExportOptions.ProcessDocument) // Create Document buider data model on export
      {
        // The document-set model is chosen by a case-insensitive DOCSET_ prefix on its name.
        DataModel docModel = this.Find(x => x.Identity.Name.StartsWith("DOCSET_", StringComparison.OrdinalIgnoreCase) == true);
        if (docModel != null)
        {
          XmlElement rootElement = xmlDocument.CreateElement("documentset");

          XmlElement docTypes = xmlDocument.CreateElement("documenttypes");
          XmlElement docRules = xmlDocument.CreateElement("documentrules");

          // Protected fields become document types and Private fields named with a Rules_ prefix
          // become rules. The output has the shape documentset, then documenttypes, then
          // documentrules.
          docModel.Data.Fields.ForEach(x =>
          {
            if (x.Scope == DataModelScope.Protected)
            {
              XmlElement docType = xmlDocument.CreateElement("documenttype");
              var documentTypeName = xmlDocument.CreateElement("name");
              documentTypeName.InnerText = x.Identity.DisplayName;
              docType.AppendChild(documentTypeName);
              x.SubFields.ForEach(y =>
              {
                if (y.Identity.Name == "DOCTYPEID")
                {
                  // This lowercasing produces the element name "id", and it is what the CA1308
                  // suppression on the method covers. Each DOCTYPEID subfield appends one id
                  // element.
                  XmlElement docTypeId = xmlDocument.CreateElement("Id".ToLowerInvariant());
                  docTypeId.InnerText = y.DefaultValue.ToString();
                  docType.AppendChild(docTypeId);
                }
              });
              XmlElement metaDataCount = xmlDocument.CreateElement("metadatafields");
              //Only meta data fields should be counted.
              metaDataCount.InnerText = x.SubFields.FindAll(meta => meta.Scope == DataModelScope.Protected).Count.ToString(CultureInfo.InvariantCulture);

              docType.AppendChild(metaDataCount);
              docTypes.AppendChild(docType);
            }
            if (x.Scope == DataModelScope.Private && x.Identity.Name.StartsWith("Rules_", StringComparison.OrdinalIgnoreCase))
            {
              // Each subfield of a rules field is one rule, read from its own COMMENT and
              // EXITIFTRUE subfields.
              x.SubFields.ForEach(rule =>
              {
                XmlElement docRule = xmlDocument.CreateElement("documentrule");
                XmlElement ruleName = xmlDocument.CreateElement("name");
                ruleName.InnerText = rule.Identity.DisplayName;
                docRule.AppendChild(ruleName);
                XmlElement comment = xmlDocument.CreateElement("comment");
                var commentField = rule.SubFields.Find(ruleField => ruleField.Identity.Name == "COMMENT");
                // Convert.ToString turns a null default value into an empty comment.
                comment.InnerText = Convert.ToString(commentField.DefaultValue, CultureInfo.InvariantCulture);
                docRule.AppendChild(comment);
                XmlElement exitIfTrue = xmlDocument.CreateElement("exitiftrue");
                var exitField = rule.SubFields.Find(ruleField => ruleField.Identity.Name == "EXITIFTRUE");
                // Convert.ToBoolean treats a null default value as false, so the rule is written
                // with exitiftrue 0.
                exitIfTrue.InnerText = Convert.ToBoolean(exitField.DefaultValue, CultureInfo.InvariantCulture) ? "1" : "0";
                docRule.AppendChild(exitIfTrue);
                docRules.AppendChild(docRule);
              });
            }
          });
          rootElement.AppendChild(docTypes);
          rootElement.AppendChild(docRules);

          // The elements are made by xmlDocument but never attached to it, so only this OuterXml
          // string carries the result.
          existingXmlData.Xml = rootElement.OuterXml;
        }
        // The collection is handed to the options in document mode even when no DOCSET_ model was
        // found.
        processExportOptions.ProcessDataModels = this;
      }
      else
      {
        // The process flag is checked before the global flag, so a single call emits only one of
        // the two tags.
        if (processExportOptions.ExportProcessDataModels)
        {
          processExportOptions.ExportProcessDataModels = false; //Setting this to false to prevent recursive calls.
          return existingXmlData = CreateXMLData(xmlDocument, existingXmlData, options, "processdatamodels");
        }
        else if (processExportOptions.ExportGlobalDataModels)
        {
          processExportOptions.ExportGlobalDataModels = false;
          return existingXmlData = CreateXMLData(xmlDocument, existingXmlData, options, "datamodels");
        }
      }
      return existingXmlData;
    }

    /// <summary>
    /// Results are appended to this collection with Add, not AddUnique, so repeated models are
    /// kept. The method always returns null.
    /// </summary>
    public object ConvertFromXml(XmlData xmlData, object converterFilter)
    {
      ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

      // The XPath selects only datamodel elements that are direct children of the given node.
      XPathNodeIterator datamodelNodes = xmlData.XmlNode.Select("datamodel");

      while (datamodelNodes.MoveNext())
      {
        // Identity, Category and LastModifiedBy are created before DataModel.ConvertFromXml runs,
        // so that call starts with non-null parts to fill.
        DataModel dataModel = new DataModel();
        dataModel.Identity = new DataModelIdentity();
        dataModel.Category = new CategoryIdentity();
        dataModel.LastModifiedBy = new ResourceIdentity();

        XPathNavigator currentDataModelElement = datamodelNodes.Current;
        XmlData dataModelXmlData = new XmlData(currentDataModelElement, xmlData);
        // InnerXml passes the element's contents without its datamodel wrapper tag.
        dataModelXmlData.Xml = currentDataModelElement.InnerXml;

        dataModel.ConvertFromXml(dataModelXmlData);
        this.Add(dataModel);
      }
      return null;
    }

    // To compare with other data model
    public ArtefactCompareResult CompareWith(DataModelCollection dataModelsToBeComparedWith, double version, double versionToBeComparedWith)
    {
      // The last argument is true for models found only in this set and false for matched models
      // and for models found only in the other set. With this {A,B} and other {B,C}, A is compared
      // with null and true, B with its match, and C is compared with null and false, called on the
      // other set's C. The duplicate checks compare each child result's PropertyName with a model
      // Id.
      ArgumentValidator.ValidateForNotNull("dataModelsToBeComparedWith", dataModelsToBeComparedWith);

      ArtefactCompareResult comparePair = new ArtefactCompareResult();
      comparePair.Grouping = ProcessCompareResultGrouping.DataModel;

      // Check for differences and in other[Checking those which are common]
      foreach (DataModel dataModel in this)
      {
        // Models are paired by Id alone, so models with different versions still count as the same
        // model.
        DataModel correspondingDataModel = dataModelsToBeComparedWith.FirstOrDefault(a => a.Identity.Id == dataModel.Identity.Id);
        if (correspondingDataModel != null)
        {
          comparePair.ChildArtefacts.Add(dataModel.CompareWith(correspondingDataModel, version, versionToBeComparedWith, false));
        }
        else
        {
          // This check adds a second unmatched model that shares an Id only once.
          if (!comparePair.ChildArtefacts.Any(a => a.PropertyName == dataModel.Identity.Id))
          {
            comparePair.ChildArtefacts.Add(dataModel.CompareWith(null, version, versionToBeComparedWith, true));
          }
        }
      }

      // Checking those which are not common
      foreach (DataModel dataModelToBeCompared in dataModelsToBeComparedWith)
      {
        if (!comparePair.ChildArtefacts.Any(a => a.PropertyName == dataModelToBeCompared.Identity.Id))
        {
          comparePair.ChildArtefacts.Add(dataModelToBeCompared.CompareWith(null, version, versionToBeComparedWith, false));
        }
      }

      return comparePair;
    }

    /// <summary>
    /// Each model's XML is parsed into the wrapper through InnerXml, so every fragment must be
    /// well-formed XML or an XmlException is thrown. The wrapper then replaces existingXmlData.Xml.
    /// </summary>
    private XmlData CreateXMLData(XmlDocument xmlDocument, XmlData existingXmlData, object options, string tagName)
    {
      XmlElement dataModelElement = xmlDocument.CreateElement(tagName);
      dataModelElement.InnerText = string.Empty;

      foreach (DataModel dataModel in this)
      {
        dataModelElement.InnerXml += dataModel.ConvertToXml(existingXmlData, options).Xml;
      }
      existingXmlData.Xml = dataModelElement.OuterXml;
      return existingXmlData;
    }
  }
}
