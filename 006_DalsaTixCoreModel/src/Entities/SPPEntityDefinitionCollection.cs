/*
 * Converts a list of SPP entity definitions to and from XML, and offers lookups and duplicate-free
 * adds keyed on each definition's identity ID. ConvertFromXml reads each "entitydefinition" child
 * of the supplied node, builds a definition field by field and appends it to this collection.
 * ConvertToXml writes every item under a new "entitydefinitionlist" element and stores that
 * element's markup on the passed XmlData. The embedded entity travels as text: XmlConverter
 * serializes it into the "entitydata" element and parses it back from there. AddUniqueRange goes
 * through AddUniqueEntityDefinition, so both skip items whose ID is already present.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using IXmlConvertible = DalsaTix.Common.Xml.IXmlConvertible;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Collection derived from BaseCollection that can hold SPPEntityDefinitions
	/// </summary>
	[CollectionDataContract]
    public class SPPEntityDefinitionCollection : BaseCollection<SPPEntityDefinition>, IXmlConvertible
	{
	    /// <summary>
	    /// Convert the specified XmlData into an object
	    /// </summary>
	    /// <param name="xmlData"></param>
	    /// <param name="converterFilter"></param>
	    /// <returns></returns>
	    public object ConvertFromXml(XmlData xmlData, object converterFilter)
	    {
		    ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

		    // Grab list of SPPEntityDefinitions from xml
		    var entityDefinitionNavigator = xmlData.XmlNode.Select("entitydefinition");
		    // Each matched child is appended with Add, not the unique variant, so running this
		    // twice on the same collection adds the same definitions again.
		    while (entityDefinitionNavigator.MoveNext())
		    {
				SPPEntityDefinition entityDefinition = new SPPEntityDefinition();

				// The id, name, description, audit flag, processid, entitytype and entitydata
				// elements are read without a null check, so each must be present; only categoryid
				// is optional.
				XPathNavigator xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("entitydefinitionid");
				entityDefinition.Identity = new SPPEntityDefinitionIdentity();
				entityDefinition.Identity.ID = xmlNavigator.Value;

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("name");
				entityDefinition.Identity.Name = xmlNavigator.Value;

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("description");
				entityDefinition.Description = xmlNavigator.Value;

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("categoryid");
			    // Category is assigned only when the categoryid element exists.
			    if (xmlNavigator != null)
			    {
				    entityDefinition.Category = new CategoryIdentity { Id = xmlNavigator.Value };
			    }

				int auditLogEnabled; 
				// The flag is parsed as an integer: "0" gives false, any other integer such as "2"
				// gives true, and text that does not parse leaves AuditLog untouched.
				if(int.TryParse(entityDefinitionNavigator.Current.SelectSingleNode("entitydefinitionauditlogflag").Value, out auditLogEnabled))
				{
					if (auditLogEnabled == 0)
					{
						entityDefinition.AuditLog = false;
					}
					else
					{
						entityDefinition.AuditLog = true;
					}
				}

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("processid");
				entityDefinition.EventProcess = new ProcessIdentity();
				entityDefinition.EventProcess.Id = xmlNavigator.Value;

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("entitytype");
				// ValueAsBoolean uses XML Schema boolean rules, so the "1" or "0" written by
				// ConvertToXml reads back as true or false.
				entityDefinition.EntityType = xmlNavigator.ValueAsBoolean;

				xmlNavigator = entityDefinitionNavigator.Current.SelectSingleNode("entitydata");

				// Leading whitespace is trimmed so it does not reach the parser ahead of the
				// embedded markup.
				entityDefinition.Entity = (SPPEntity)XmlConverter.ConvertFromXml(xmlNavigator.Value.TrimStart(), typeof(SPPEntity));
				Add(entityDefinition);		        
		    }

		    // The parsed items land in this collection itself, so the return value carries
		    // nothing.
		    return null;
	    }

	    /// <summary>
	    /// Convert this class to Xml
	    /// </summary>
	    /// <param name="existingXmlData"></param>
	    /// <param name="options"></param>
	    /// <returns></returns>
	    public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // The list element is created by the document but never attached to it; only its
            // OuterXml is kept.
            var entityDefinitionsNode = existingXmlData.Document.CreateElement("entitydefinitionlist");
            foreach (SPPEntityDefinition entityDefinition in this)
            {
                var entityDefinitionNode = existingXmlData.Document.CreateElement("entitydefinition");

                var entityDefinitionIdNode = existingXmlData.Document.CreateElement("entitydefinitionid");
                // Reading Identity.ID can call the server when the ID is empty, a name is set and
                // automatic population is on.
                entityDefinitionIdNode.InnerText = Convert.ToString(entityDefinition.Identity.ID, System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionIdNode);

                var entityDefinitionCategoryIdNode = existingXmlData.Document.CreateElement("categoryid");
                entityDefinitionCategoryIdNode.InnerText = Convert.ToString(entityDefinition.Category.Id, System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionCategoryIdNode);

                var entityDefinitionNameNode = existingXmlData.Document.CreateElement("name");
                entityDefinitionNameNode.InnerText = Convert.ToString(entityDefinition.Identity.Name, System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionNameNode);

                var entityDefinitionDescriptionNode = existingXmlData.Document.CreateElement("description");
                entityDefinitionDescriptionNode.InnerText = Convert.ToString(entityDefinition.Description, System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionDescriptionNode);

                var entityDefinitionAuditLogNode = existingXmlData.Document.CreateElement("entitydefinitionauditlogflag");
                // Convert.ToInt16 maps true to 1 and false to 0, the integer form ConvertFromXml
                // expects for this flag.
                entityDefinitionAuditLogNode.InnerText = Convert.ToInt16(entityDefinition.AuditLog, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionAuditLogNode);

                var entityDefinitionProcessIdNode = existingXmlData.Document.CreateElement("processid");
                entityDefinitionProcessIdNode.InnerText = Convert.ToString(entityDefinition.EventProcess.Id, System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionProcessIdNode);

                var entityDefinitionTypeNode = existingXmlData.Document.CreateElement("entitytype");
                entityDefinitionTypeNode.InnerText = Convert.ToInt16(entityDefinition.EntityType, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                entityDefinitionNode.AppendChild(entityDefinitionTypeNode);

                var entityDefinitionDataNode = existingXmlData.Document.CreateElement("entitydata");
                var entityData = XmlConverter.ConvertToXml(entityDefinition.Entity);
                // Assigning the serialized entity to InnerText escapes its markup, so it is stored
                // as text rather than child elements and comes back through the element's Value.
                entityDefinitionDataNode.InnerText = entityData;
                entityDefinitionNode.AppendChild(entityDefinitionDataNode);

                entityDefinitionsNode.AppendChild(entityDefinitionNode);
            }

            // The caller's XmlData has its Xml replaced with the list markup and is also returned.
            existingXmlData.Xml = entityDefinitionsNode.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Find the entity definition object that has the specified entity definition id
        /// </summary>
        /// <param name="entityDefinitionId"></param>
        /// <returns></returns>
        public SPPEntityDefinition FindEntityDefinition(string entityDefinitionId)
        {
            // IDs are compared with ordinal string equality, so IDs differing only in letter case
            // do not match.
            return Find(tempSPPEntityDefinition => tempSPPEntityDefinition.Identity.ID == entityDefinitionId);
        }

        /// <summary>
        /// Only add the entity definition to the collection if it doesn't already exist
        /// </summary>
        /// <param name="entityDefinition"></param>
        public void AddUniqueEntityDefinition(SPPEntityDefinition entityDefinition)
        {
            // The new item is added only when no existing item has an equal Identity.ID; two null
            // IDs count as equal, so only the first is kept.
            if (Find(tempEntityDefinition => tempEntityDefinition.Identity.ID == entityDefinition.Identity.ID) == null)
            {
                Add(entityDefinition);
            }
        }

        /// <summary>
        /// Add unique entity definition collection into this current collection
        /// </summary>
        /// <param name="entityDefinitionCollection"></param>
        public void AddUniqueRange(SPPEntityDefinitionCollection entityDefinitionCollection)
        {
            // A null source is ignored; items are taken in source order, so the first of several
            // sharing an ID wins and existing items are never replaced.
            if (entityDefinitionCollection != null)
            {
                foreach (var entityDefinitionToAdd in entityDefinitionCollection)
                {
                    AddUniqueEntityDefinition(entityDefinitionToAdd);
                }
            }
        }
    }
}
