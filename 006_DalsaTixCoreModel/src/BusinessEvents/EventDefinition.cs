/*
 * Serializable definition of a business event that holds its identity, description, category,
 * usage flag, typed data items, process-node mappings and last-modified details. Initialize
 * creates every child object. It runs from the constructor and again before deserialization,
 * because DataContract deserialization skips constructors; this keeps Identity, Data and
 * LastModifiedBy usable. ConvertFromXml fills the object from an
 * ExportTargetsAndEvents/EventDefinition element, appending data items to Data and never touching
 * NodeMappings.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.BusinessEvents
{
	[DataContract]
	public class EventDefinition
	{
		public EventDefinition()
		{
			Initialize();
		}

		[DataMember]
		public EventDefinitionIdentity Identity { get; set; }

		/// <summary>
		/// Id and Name have no storage of their own and read and write Identity, so assigning a new
		/// Identity changes both.
		/// </summary>
		[DataMember]
		public string Id
		{
			get
			{ 
				return Identity.Id;
			}
			set
			{
				Identity.Id = value;
			}
		}

		[DataMember]
		public string Name
		{
			get
			{ 
				return Identity.Name; 
			}
			set
			{ 
				Identity.Name = value; 
			}
		}

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string CategoryId { get; set; }

		[DataMember]
		public bool IsUsedByTarget{ get; set; }

		[DataMember]
		public EventDefinitionDataCollection Data { get; set; }

		[DataMember]
		public EventProcessNodeMappingCollection NodeMappings { get; set; }

		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }

		public void ConvertFromXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			// The caller's XmlData is modified: its XmlNode is replaced by a navigator at the
			// document root, so the search always starts from the root whatever node was set
			// before.
			var xmlNode = xmlData.XmlDocument.CreateNavigator();
			xmlData.XmlNode = xmlNode;

			XPathNavigator exportTargetsEvents = xmlData.XmlNode.SelectSingleNode("ExportTargetsAndEvents");

			// If ExportTargetsAndEvents or EventDefinition is missing, the method returns and
			// leaves the object unchanged.
			if (exportTargetsEvents != null)
			{
				XPathNavigator eventDefinition = exportTargetsEvents.SelectSingleNode("EventDefinition");
				// Set EventDefinition
				if (eventDefinition != null)
				{

					XPathNavigator ID = eventDefinition.SelectSingleNode("Id");
					// A fresh identity replaces the current one, so earlier Id and Name values are
					// discarded. Id, Name, CategoryId, IsUsedByTarget, LastModifiedDate and
					// LastModifiedById must be present, or reading Value fails.
					Identity = new EventDefinitionIdentity();
					Identity.Id = ID.Value;

					//Name
					XPathNavigator theName = eventDefinition.SelectSingleNode("Name");
					Identity.Name = theName.Value;

					//Description
					XPathNavigator theDescription = eventDefinition.SelectSingleNode("Description");
					if (theDescription != null)
					{
						Description = theDescription.Value;
					}

					//CategoryId
					XPathNavigator categoryId = eventDefinition.SelectSingleNode("CategoryId");
					CategoryId = categoryId.Value;
					//IsUsedByTarget
					XPathNavigator isUsedByTarget = eventDefinition.SelectSingleNode("IsUsedByTarget");
					// Convert.ToBoolean accepts "True" or "false" in any case, but text such as
					// "1" throws FormatException.
					IsUsedByTarget = Convert.ToBoolean(isUsedByTarget.Value, CultureInfo.InvariantCulture);

					//Data
					XPathNavigator data = eventDefinition.SelectSingleNode("Data");

					if (data != null)
					{
						XPathNodeIterator eventDataNode = data.Select("EventDefinitionData");

						while ((eventDataNode.MoveNext()) && (eventDataNode.Current != null))
						{
                            EventDefinitionData eventData = new EventDefinitionData();

							XPathNavigator eDID = eventDataNode.Current.SelectSingleNode("Id");
							eventData.Id = eDID.Value;
                            
							XPathNavigator eDName = eventDataNode.Current.SelectSingleNode("Name");
							eventData.Name = eDName.Value;

							XPathNavigator eDType = eventDataNode.Current.SelectSingleNode("Type");
							// Enum.Parse is case-sensitive here and accepts a member name or a
							// numeric string, while an unknown name throws ArgumentException.
							eventData.ProcessDataType = (ProcessDataType)Enum.Parse(typeof(ProcessDataType), eDType.Value);
							
							// Data is never cleared first, so converting the same XML twice leaves
							// every item in the list twice.
							Data.Add(eventData);
						}
					}

					XPathNavigator lastModifiedDateNode = eventDefinition.SelectSingleNode("LastModifiedDate");
					// The text must be in XML Schema dateTime form or a FormatException is thrown.
					LastModifiedDate = lastModifiedDateNode.ValueAsDateTime;


					XPathNavigator lastModifiedBy = eventDefinition.SelectSingleNode("LastModifiedById");
					// Only the Id of the modifier comes from the XML, and the other fields of the
					// new identity keep their defaults.
					LastModifiedBy = new ResourceIdentity();
					LastModifiedBy.Id = lastModifiedBy.Value;

				}
			}
		}

		private void Initialize()
		{
			Identity = new EventDefinitionIdentity();
			Data = new EventDefinitionDataCollection();
			NodeMappings = new EventProcessNodeMappingCollection();
			LastModifiedBy = new ResourceIdentity();
		}

		/// <summary>
		/// This runs before any member is set, so deserialized values overwrite these defaults, and
		/// members absent from the payload keep fresh empty objects.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
