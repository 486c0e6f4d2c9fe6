using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Server
{
	/// <summary>
	/// Identity, Category and LastModifiedBy must be non-null for ConvertToXml and ConvertFromXml;
	/// the constructor sets them, but DataContract deserialization skips it.
	/// </summary>
	[DataContract]
	public class DataModel
	{
		public DataModel()
		{
			Initialize();
		}
		[DataMember]
		public DataModelIdentity Identity { get; set; }
		[DataMember]
		public CategoryIdentity Category { get; set; }
		[DataMember]
		public DataModelData Data { get; set; }
		[DataMember]
		public DataModelStatus Status { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }
		[DataMember]
		public string OwnerId { get; set; }
		[DataMember]
		public DateTime LastModifiedDate { get; set; }
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }

		#region ConvertToXml
		/// <summary>
		/// This method fills the XmlData object from this datamodel.
		/// </summary>
		/// <param name="existingXmlData">(in/out) The XmlData object to fill.</param>
		/// <param name="options">(in) Conversion options (not currently used).</param>
		/// <returns>The updated XmlData object.</returns>
		public XmlData ConvertToXml(XmlData existingXmlData, Object options)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			// options must be non-null, although nothing below reads it.
			ArgumentValidator.ValidateForNotNull("options", options);

			// The document is only used to create elements; root is never appended to it, and the
			// result goes back as text through Xml.
			XmlElement root = existingXmlData.Document.CreateElement("datamodel");

			// Datamodel Id
			XmlElement eleDataModelId = existingXmlData.Document.CreateElement("datamodelid");
			eleDataModelId.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
			root.AppendChild(eleDataModelId);

			// Version
			XmlElement eleVersion = existingXmlData.Document.CreateElement("version");
			// Six fixed decimals in invariant culture, e.g. 1.5 becomes "1.500000"; ConvertFromXml
			// reads it back as a double.
			eleVersion.InnerText = this.Identity.Version.ToString("0.000000", CultureInfo.InvariantCulture);
			root.AppendChild(eleVersion);

			// Name
			XmlElement eleDataModelName = existingXmlData.Document.CreateElement("datamodelname");
			eleDataModelName.InnerText = Convert.ToString(this.Identity.Name, CultureInfo.InvariantCulture);
			root.AppendChild(eleDataModelName);

			// Description
			XmlElement eleDescription = existingXmlData.Document.CreateElement("description");
			eleDescription.InnerText = Convert.ToString(this.Description, CultureInfo.InvariantCulture);
			root.AppendChild(eleDescription);

			// Category Id
			XmlElement eleCategoryName = existingXmlData.Document.CreateElement("categoryid");
			eleCategoryName.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
			root.AppendChild(eleCategoryName);

			//Status
			XmlElement eleStatus = existingXmlData.Document.CreateElement("status");
			// Status is written as the enum's integer value and read back with ValueAsInt.
			eleStatus.InnerText = Convert.ToString((int)this.Status, CultureInfo.InvariantCulture);
			root.AppendChild(eleStatus);

			// Modified On
			XmlElement eleDataModelModifiedOn = existingXmlData.Document.CreateElement("datamodelmodifiedon");
			eleDataModelModifiedOn.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
			root.AppendChild(eleDataModelModifiedOn);

			// Modified By
			XmlElement eleDataModelModifiedBy = existingXmlData.Document.CreateElement("datamodelmodifiedby");
			eleDataModelModifiedBy.InnerText = Convert.ToString(this.LastModifiedBy.Id, CultureInfo.InvariantCulture); ;
			root.AppendChild(eleDataModelModifiedBy);

			// Datamodel Data
			XmlElement eleDataModelDataXml = existingXmlData.Document.CreateElement("datamodeldataxml");
			// The serialized data is set as inner text, so it is escaped as a string rather than
			// nested as elements; ConvertFromXml reads it back from the text value.
			eleDataModelDataXml.InnerText = XmlConverter.ConvertToXml(this.Data);
			root.AppendChild(eleDataModelDataXml);
			
			// Checked-Out User
			XmlElement eleDataModelOwnerId = existingXmlData.Document.CreateElement("datamodelownerid");
			eleDataModelOwnerId.InnerText = Convert.ToString(this.OwnerId, CultureInfo.InvariantCulture);
			root.AppendChild(eleDataModelOwnerId);

			existingXmlData.Xml = root.OuterXml;
			return existingXmlData;
		}

		#endregion

		#region ConvertFromXml
		/// <summary>
		/// This method converts this object from its xml.
		/// </summary>
		/// <param name="xmlData">(in) XmlData to convert from.</param>
		public void ConvertFromXml(XmlData xmlData)
		{
			// Every element must be present: SelectSingleNode returns null for a missing one, and
			// the following .Value then throws.
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			// Datamodel Identity
			XPathNavigator node = xmlData.XmlNode.SelectSingleNode("datamodelid");
			// Values are written into the existing Identity, Category and LastModifiedBy objects
			// rather than new ones, so anything sharing those references sees the change.
			this.Identity.Id = node.Value;

			// Version
			XPathNavigator versionNode = xmlData.XmlNode.SelectSingleNode("version");
			this.Identity.Version = versionNode.ValueAsDouble;

			// Datamodel Name
            node = xmlData.XmlNode.SelectSingleNode("datamodelname");
			this.Identity.Name = node.Value;

			// Datamodel Description
            node = xmlData.XmlNode.SelectSingleNode("description");
			this.Description = node.Value;

			// Datamodel Category
            node = xmlData.XmlNode.SelectSingleNode("categoryid");
			this.Category.Id = node.Value;

			// Datamodel Status
            node = xmlData.XmlNode.SelectSingleNode("status");
			// The cast does not check that the integer is a defined DataModelStatus value.
			this.Status = (DataModelStatus)node.ValueAsInt;

			// Datamodel ModifiedOn
			node = xmlData.XmlNode.SelectSingleNode("datamodelmodifiedon");
			// ValueAsDateTime expects an XML Schema date-time string.
			this.LastModifiedDate = node.ValueAsDateTime;

			// Datamodel ModifedBy
            node = xmlData.XmlNode.SelectSingleNode("datamodelmodifiedby");
			this.LastModifiedBy.Id = node.Value;

			// Datamodel Data
			string dataModelData = XmlConverter.ConvertInvalidFormattedXmlIfRequired(xmlData.XmlNode.SelectSingleNode("datamodeldataxml").Value.Trim());
			this.Data = this.DeSerializeDataModelData(dataModelData);

			// Checked-Out User
            node = xmlData.XmlNode.SelectSingleNode("datamodelownerid");
			this.OwnerId = node.Value;
		}

		#endregion

		#region CompareWith
		/// <summary>
		/// Compares this datamodel with the given existing datamodel
		/// and returns the compare result.
		/// </summary>
		/// <param name="dataModelToBeCompared">(in) DataModel to compare with.</param>
		/// <param name="version">(in) Version of the datamodel being compared.</param>
		/// <param name="versionToCompareWith">(in) Version of the datamodel to compare with.</param>
		/// <param name="populateLeftsideValue">(in) To determine which object value to be populated as leftside value 
		/// in the comparison result.</param>
		/// <returns>Result of the comparison.</returns>
		public ChildArtefactCompareResult CompareWith(DataModel dataModelToBeCompared, double version,
			double versionToCompareWith, bool populateLeftsideValue)
		{
			// Changed or Same is decided only by name and last-modified date; when the other model
			// is null, the status depends on which side this one fills.
			ChildArtefactCompareResult compareResult = new ChildArtefactCompareResult();

			// The datamodel exists in both versions. Now check if there are any changes.
			if (dataModelToBeCompared != null)
			{
				// Find whether the datamodels are the same.
				if (!this.AreDataModelsEqual(dataModelToBeCompared))
				{
					compareResult.Status = ArtefactCompareResultStatus.Changed;
				}
				else
				{
					compareResult.Status = ArtefactCompareResultStatus.Same;
				}
				compareResult.PropertyName = this.Identity.Id;
				compareResult.LeftsideValue = this.CreateDataModelInstance();
				compareResult.RightsideValue = dataModelToBeCompared.CreateDataModelInstance();
			}
			else
			{
				// Example: version 2.0 against 1.0 gives Added on the left and Removed on the
				// right. Equal versions are not greater, so the left gives Removed and the right
				// gives Added.
				if (populateLeftsideValue)
				{
					if (version > versionToCompareWith)
					{
						compareResult.Status = ArtefactCompareResultStatus.Added;
					}
					else
					{
						compareResult.Status = ArtefactCompareResultStatus.Removed;
					}
				}
				else
				{
					if (version > versionToCompareWith)
					{
						compareResult.Status = ArtefactCompareResultStatus.Removed;
					}
					else
					{
						compareResult.Status = ArtefactCompareResultStatus.Added;
					}
				}

				compareResult.PropertyName = this.Identity.Id;
				// The side this model fills follows populateLeftsideValue; the other side stays
				// null.
				if (populateLeftsideValue)
				{
					compareResult.LeftsideValue = this.CreateDataModelInstance();
					compareResult.RightsideValue = null;
				}
				else
				{
					compareResult.LeftsideValue = null;
					compareResult.RightsideValue = this.CreateDataModelInstance();
				}
			}

			return compareResult;
		}
		#endregion

		/// <summary>
		/// Creates a new instance of a DataModelSummary instanced with data.
		/// </summary>
		/// <returns>A new instance of a DataModelSummary with data.</returns>
		internal DataModelSummary CreateDataModelInstance()
		{
			DataModelSummary datamodel = new DataModelSummary();
			// The summary shares this Identity object rather than a copy, so later changes to
			// either show in both.
			datamodel.Identity = this.Identity;
			datamodel.LastModifiedDate = this.LastModifiedDate;

			return datamodel;
		}

		#region AreDataModelsEqual
		/// <summary>
		/// Compares this component with the given component.
		/// </summary>
		/// <param name="dataModelToBeComparedWith">(in) Datamodel to compare with.</param>
		/// <returns>Boolean whether the datamodels are equal or not.</returns>
		private bool AreDataModelsEqual(DataModel dataModelToBeComparedWith)
		{
			// Description, Category, Status, Data and owner are not compared. DateTime inequality
			// compares ticks and ignores Kind, so local and UTC values of one instant compare as
			// different.
			ArgumentValidator.ValidateForNotNull("dataModelToBeComparedWith", dataModelToBeComparedWith);
			
			bool areEqual = true;

			// Check whether the name is equal.
			if (this.Identity.Name != dataModelToBeComparedWith.Identity.Name)
			{
				areEqual = false;
			}
            else if (this.LastModifiedDate != dataModelToBeComparedWith.LastModifiedDate)
            {
                areEqual = false;
            }
            return areEqual;
		}
		#endregion

		#region DeSerialization 

		/// <summary>
		/// De-Serialises from xml to a DataModelData object.
		/// </summary>
		/// <param name="xmlDataModelData">(in) Xml data model data to de-serialise.</param>
		/// <returns>(out) The DataModelData object tnstance.</returns>
		private DataModelData DeSerializeDataModelData(string xmlDataModelData)
		{
			DataModelData dataModelData = new DataModelData();
			if (!string.IsNullOrEmpty(xmlDataModelData))
			{
				using (StringReader stringReader = new StringReader(xmlDataModelData))
				{
					// Whitespace is kept, a DTD makes the reader throw, and no external resource
					// is resolved.
					XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
					xmlTextReader.WhitespaceHandling = WhitespaceHandling.All;
					xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
					xmlTextReader.XmlResolver = null;
					// XmlSerializer runs DataModelData's public constructor, so elements absent
					// from the text keep the defaults from its Initialize.
					XmlSerializer dataModelDataSerializer = new XmlSerializer(typeof(DataModelData));
					dataModelData = (DataModelData)dataModelDataSerializer.Deserialize(xmlTextReader);
				}
			}

			return dataModelData;
		}
		#endregion

		private void Initialize()
		{
			Identity = new DataModelIdentity();
			Category = new CategoryIdentity();
			Data = new DataModelData();
			// Local time, not UTC.
			LastModifiedDate = DateTime.Now;
			LastModifiedBy = new ResourceIdentity();
		}
	}

	#region DataModelAssociation
	/// <summary>
	/// This class associates a datamodel to a specific component.
	/// </summary>
	[DataContract]
	public class DataModelAssociation
	{
        public DataModelAssociation()
        {
            Initialize();
        }

		/// <summary>
		/// This property defines the reference type of this datamodel.
		/// </summary>
		[DataMember]
		public DataModelAssociationType ReferenceType { get; set; }

		/// <summary>
		/// This property defines the reference id of this datamodel.
		/// </summary>
		[DataMember]
		public string ReferenceId { get; set; }

		/// <summary>
		/// This property defines the reference name of this datamodel.
		/// </summary>
		[DataMember]
		public string ReferenceName { get; set; }

		private void Initialize()
		{
			// Constructed instances get empty strings, not null; deserialization skips this.
			this.ReferenceId = string.Empty;
			this.ReferenceName = string.Empty;
		}
	}
	#endregion

	#region DataModelData
	/// <summary>
	/// This class represents the datamodel data.
	/// </summary>
	[DataContract]
	public class DataModelData
	{
		public DataModelData()
		{
			Initialize();
		}

		/// <summary>
		/// Get/Sets of the list of datamodel fields.
		/// </summary>
		[DataMember]
		public DataModelFieldCollection Fields { get; set; }

		/// <summary>
		/// Get/Sets the scope of datamodel.
		/// </summary>
		[DataMember]
		public DataModelScope Scope { get; set; }

		private void Initialize()
		{
			this.Fields = new DataModelFieldCollection();
			// New data defaults to public scope with no fields.
			this.Scope = DataModelScope.Public;
		}
	}
	#endregion
}
