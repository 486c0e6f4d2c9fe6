using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.XPath;

using Agility.Common.Validation;

using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Export
{
	#region ConnectorDeploymentProperty

	/// <summary>
	///  Defines the properties used during the execution of an export connector.
	/// </summary>
	[DataContract]
	public class ConnectorDeploymentProperty
    {
        public ConnectorDeploymentProperty()
        {

        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="template"></param>
        public ConnectorDeploymentProperty(ConnectorDeploymentProperty template)
        {
            // Copies every member except PasswordChanged, which stays false on the copy so a
            // duplicated property never signals a new password.
            ArgumentValidator.ValidateForNotNull("template", template);

            ProcessId = template.ProcessId;
            ProcessName = template.ProcessName;

            DocumentTypeId = template.DocumentTypeId;
            DocumentTypeName = template.DocumentTypeName;

            ConnectorId = template.ConnectorId;
            ConnectorName = template.ConnectorName;

            ConnectorType = template.ConnectorType;

            Property = template.Property;
            Value = template.Value;

            Override = template.Override;

            Encrypted = template.Encrypted;
            Encrypted2 = template.Encrypted2;
        }

        /// <summary>
        /// Gets or sets the process to which this setting should be applied
        /// </summary>
        [DataMember]
		public string ProcessId { get; set; }

		/// <summary>
		/// Gets or sets the process name
		/// </summary>
		[DataMember]
		public string ProcessName { get; set; }

		/// <summary>
		/// Gets or sets the document type to which this setting should be applied
		/// </summary>
		[DataMember]
		public string DocumentTypeId { get; set; }

		/// <summary>
		/// Gets or sets the document type name
		/// </summary>
		[DataMember]
		public string DocumentTypeName { get; set; }

		/// <summary>
		/// Gets or sets the export connector to which this setting should be applied.
		/// </summary>
		[DataMember]
		public string ConnectorId { get; set; }

		/// <summary>
		/// Gets or sets the export connector name.
		/// </summary>
		[DataMember]
		public string ConnectorName { get; set; }

		/// <summary>
		/// Gets or sets the connector cpabilities. This field is server generated and the client cannot change it.
		/// </summary>
		[DataMember]
		public string ConnectorType { get; set; }

		/// <summary>
		/// Gets or sets the property to which the value applies
		/// </summary>
		[DataMember]
		public string Property { get; set; }

		/// <summary>
		/// Gets or sets the value for the setting.
		/// </summary>
		[DataMember]
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether a setting can be overriden by process and/or document type specific settings.
		/// </summary>
		[DataMember]
		public bool Override { get; set; }

		/// <summary>
		/// Indicates whether the password setting was changed. This field is never filled in by the server,
		/// but tells the server whether to expect a new password so it can go into the Settings table
		/// </summary>
		[DataMember]
		public bool PasswordChanged { get; set; }

		/// <summary>
		/// Indicates whether the value of the property requires encryption.
		/// </summary>
		[DataMember]
		public bool Encrypted { get; set; }

		/// <summary>
		/// Indicates whether the value of the property requires encryption.
		/// </summary>
		[DataMember]
		public bool Encrypted2 { get; set; }

		/// <summary>
		/// Converts the given XML into a <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty"/> type.
		/// </summary>
		/// <param name="xmlData">The XML data that should be converted.</param>
		public void ConvertFromXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			// Each child element must exist: SelectSingleNode returns null for a missing one and
			// the following Value or ValueAsBoolean access then throws, so partial XML cannot be
			// read.
			XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("connectorDeploymentProperty");
			this.ProcessId = navigator.SelectSingleNode("processid").Value;
			this.ProcessName = navigator.SelectSingleNode("processname").Value;
			this.DocumentTypeId = navigator.SelectSingleNode("doctypeid").Value;
			this.DocumentTypeName = navigator.SelectSingleNode("doctypename").Value;
			this.ConnectorId = navigator.SelectSingleNode("connectorId").Value;
			this.ConnectorName = navigator.SelectSingleNode("connectorName").Value;
			this.ConnectorType = navigator.SelectSingleNode("connectorType").Value;
			this.Property = navigator.SelectSingleNode("property").Value;
			this.Value = navigator.SelectSingleNode("value").Value;
			// ValueAsBoolean follows XML schema rules, accepting 1, 0, true or false; ConvertToXml
			// writes 1 or 0 for these flags so the round trip reads them back.
			this.Override = navigator.SelectSingleNode("override").ValueAsBoolean;
			this.Encrypted = navigator.SelectSingleNode("encrypted").ValueAsBoolean;
			this.Encrypted2 = navigator.SelectSingleNode("encrypted2").ValueAsBoolean;
		}

		/// <summary>
		/// Converts the <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty"/> type into xml.
		/// </summary>
		/// <param name="xmlData">The xml data in which the fields would be appended.</param>
		public XmlData ConvertToXml(XmlData xmlData)
		{
			// Only the document of the argument is used, as a factory for elements; the argument
			// itself is not modified.
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			System.Xml.XmlElement connectorDeploymentPropertyElement = xmlData.Document.CreateElement("connectorDeploymentProperty");

			System.Xml.XmlElement currentElement;
			currentElement = xmlData.Document.CreateElement("processid");
			// Convert.ToString on a null string gives null, and setting InnerText to null yields
			// an empty element, so a null member reads back as an empty string rather than null.
			currentElement.InnerText = System.Convert.ToString(this.ProcessId, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("processname");
			currentElement.InnerText = System.Convert.ToString(this.ProcessName, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("doctypeid");
			currentElement.InnerText = System.Convert.ToString(this.DocumentTypeId, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("doctypename");
			currentElement.InnerText = System.Convert.ToString(this.DocumentTypeName, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("connectorId");
			currentElement.InnerText = System.Convert.ToString(this.ConnectorId, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("connectorName");
			currentElement.InnerText = System.Convert.ToString(this.ConnectorName, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("connectorType");
			currentElement.InnerText = System.Convert.ToString(this.ConnectorType, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("property");
			currentElement.InnerText = System.Convert.ToString(this.Property, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("value");
			currentElement.InnerText = System.Convert.ToString(this.Value, CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("override");
			// Flags are written as 1 or 0 through ToInt16 rather than as True or False, e.g.
			// Override true becomes the text 1.
			currentElement.InnerText = System.Convert.ToString(System.Convert.ToInt16(this.Override), CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("encrypted");
			currentElement.InnerText = System.Convert.ToString(System.Convert.ToInt16(this.Encrypted), CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			currentElement = xmlData.Document.CreateElement("encrypted2");
			currentElement.InnerText = System.Convert.ToString(System.Convert.ToInt16(this.Encrypted2), CultureInfo.InvariantCulture);
			connectorDeploymentPropertyElement.AppendChild(currentElement);

			// PasswordChanged is never written, so it is always false after an XML round trip.
			return new XmlData(connectorDeploymentPropertyElement.OuterXml);
		}
	}
	#endregion ConnectorDeploymentProperty

	#region ConnectorDeploymentPropertyCollection

	/// <summary>
	/// This class is a collection of the <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty"/>
	/// object.
	/// </summary>
	[CollectionDataContract]
	public class ConnectorDeploymentPropertyCollection : BaseCollection<ConnectorDeploymentProperty>
	{
		/// <summary>
		/// Searches the collection for a match based on the specified search criteria and
		/// returns the value associated with that match. Returns null if no match is found.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="processId"></param>
		/// <param name="connectorId"></param>
		/// <param name="documentTypeId"></param>
		/// <returns></returns>
		public string GetValue(string propertyName, string processId, string connectorId, string documentTypeId)
		{
			// All four criteria must be non-null; a stored property whose own field is null simply
			// never matches, since Equals with a null argument returns false.
			ArgumentValidator.ValidateForNotNull("propertyName", propertyName);
			ArgumentValidator.ValidateForNotNull("processId", processId);
			ArgumentValidator.ValidateForNotNull("connectorId", connectorId);
			ArgumentValidator.ValidateForNotNull("documentTypeId", documentTypeId);

			// Returns the first match in list order, so when duplicates exist the earlier entry
			// wins and later ones are unreachable through this method.
			foreach (ConnectorDeploymentProperty cdp in this)
			{
				//null is not allowed in the search fields. The search is case-insensitive
				if (propertyName.Equals(cdp.Property, System.StringComparison.OrdinalIgnoreCase)
					&& connectorId.Equals(cdp.ConnectorId, System.StringComparison.OrdinalIgnoreCase)
						&& documentTypeId.Equals(cdp.DocumentTypeId, System.StringComparison.OrdinalIgnoreCase)
							&& processId.Equals(cdp.ProcessId, System.StringComparison.OrdinalIgnoreCase))
				{
					return cdp.Value;
				}
			}

			//return null if no match
			return null;
		}

		/// <summary>
		/// Converts from xml into <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection"/>.
		/// </summary>
		/// <param name="xmlData">The xml data from which the collection object should be constructed.</param>
		public void ConvertFromXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("connectorDeploymentPropertyList");
			// Existing items are cleared before reading, so on a failure part way through the
			// collection holds only the items parsed so far.
			Clear();

			XPathNodeIterator nodeIterator = navigator.Select("connectorDeploymentProperty");
			while (nodeIterator.MoveNext())
			{
				// Each item is wrapped in its own XmlData with the navigator set at document root,
				// so the item reader's relative connectorDeploymentProperty query finds it.
				XmlData xmlData2 = new XmlData(nodeIterator.Current.OuterXml);
				xmlData2.XmlNode = xmlData2.Document.CreateNavigator();

				ConnectorDeploymentProperty CDP = new ConnectorDeploymentProperty();
				CDP.ConvertFromXml(xmlData2);
				this.Add(CDP);
			}
		}

		/// <summary>
		/// Converts the <see cref="DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection"/> into xml.
		/// </summary>
		/// <param name="xmlData">The xml data in which the connectorDeploymentPropertyList element should be returned.</param>
		public XmlData ConvertToXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			System.Xml.XmlElement connectorDeploymentPropertyElement = xmlData.Document.CreateElement("connectorDeploymentPropertyList");

			foreach (ConnectorDeploymentProperty cdp in this)
			{
				// Appending through InnerXml re-parses the whole accumulated content every pass,
				// so cost grows with the square of the item count.
				connectorDeploymentPropertyElement.InnerXml += cdp.ConvertToXml(xmlData).Xml;
			}

			return new XmlData(connectorDeploymentPropertyElement.OuterXml);
		}
	}

	#endregion ConnectorDeploymentPropertyCollection
}
