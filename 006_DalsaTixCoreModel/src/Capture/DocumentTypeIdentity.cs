namespace DalsaTix.Core.Model.Capture
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.Serialization;
	using System.Xml;
	using System.Xml.XPath;
	using Agility.Common.Validation;
	using DalsaTix.Common.Xml;
	using Galtarix.CEBPM.ThinClient.DocumentServices;

	/// <summary>
	/// Represents capture document type identity.
	/// </summary>
	[DataContract]
	[DebuggerDisplay("Name = {Name}, Version = {Version}, Id = {Id}")]
	public class DocumentTypeIdentity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentTypeIdentity"/> class.
		/// </summary>
		public DocumentTypeIdentity()
		{
			// Starts with empty Id and Name and Version 0, so ToString and GetHashCode see no null
			// strings.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentTypeIdentity"/> class.
		/// </summary>
		/// <param name="documentTypeIdentity">Document type identity.</param>
		public DocumentTypeIdentity(DocTypeIdentity documentTypeIdentity)
		{
			// Rejects a null source before any state is set, so a failed call leaves no half-built
			// identity.
			ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
			this.Initialize();

			this.Id = documentTypeIdentity.Id;
			this.Name = documentTypeIdentity.Name;
			this.Version = documentTypeIdentity.Version;
		}

		/// <summary>
		/// Gets or sets document type identifier.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets document type version.
		/// </summary>
		[DataMember]
		public double Version { get; set; }

		/// <summary>
		/// Gets or sets document type name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets hash code for the identity.
		/// </summary>
		/// <returns>
		/// A hash code for the current System.Object.
		/// </returns>
		public override int GetHashCode()
		{
			// A null or empty Name or Id adds 0. XOR makes the hash ignore which field holds a
			// string, so Name "a" with Id "b" hashes the same as Name "b" with Id "a".
			return (!string.IsNullOrEmpty(this.Name) ? this.Name.GetHashCode() : 0) ^
				   (!string.IsNullOrEmpty(this.Id) ? this.Id.GetHashCode() : 0) ^ 
				   this.Version.GetHashCode();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Invariant culture keeps the version as 1.5 rather than 1,5 whatever the thread
			// culture is.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", this.Id, this.Name, this.Version);
		}

		/// <summary>
		/// Converts xml data to object data. 
		/// </summary>
		/// <param name="xmlData">Xml data.</param>
		public void ConvertFromXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			// Expects a documentTypeIdentity child with id, version and name children.
			// SelectSingleNode returns null for any missing node, so reading Value on it throws.
			XPathNavigator navigator = xmlData.XmlNode.SelectSingleNode("documentTypeIdentity");

			this.Id = navigator.SelectSingleNode("id").Value;
			// Pairs with the invariant write below. The invariant culture also accepts thousands
			// separators, so the text "1,5" reads as 15, not 1.5.
			this.Version = Convert.ToDouble(navigator.SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
			this.Name = navigator.SelectSingleNode("name").Value;
		}

		/// <summary>
		/// Converts object data to xml data.
		/// </summary>
		/// <param name="xmlData">Xml data.</param>
		/// <returns>Xml data.</returns>
		public XmlData ConvertToXml(XmlData xmlData)
		{
			// The element is created in the owner document but never attached to it. Only its
			// OuterXml goes back, in a new XmlData, and the passed instance is not changed.
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			XmlElement documentTypeIdentityElement = xmlData.Document.CreateElement("documentTypeIdentity");

			XmlElement idElement = xmlData.Document.CreateElement("id");
			idElement.InnerText = this.Id;
			documentTypeIdentityElement.AppendChild(idElement);

			XmlElement versionElement = xmlData.Document.CreateElement("version");
			versionElement.InnerText = Convert.ToString(this.Version, CultureInfo.InvariantCulture);
			documentTypeIdentityElement.AppendChild(versionElement);

			XmlElement nameElement = xmlData.Document.CreateElement("name");
			nameElement.InnerText = this.Name;
			documentTypeIdentityElement.AppendChild(nameElement);

			return new XmlData(documentTypeIdentityElement.OuterXml);
		}

		/// <summary>
		/// Initializes the object instance variables.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
			this.Version = 0;
			this.Name = string.Empty;
		}

		/// <summary>
		/// Called on object de-serialization.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The data contract serializer runs no constructor, so this sets the defaults that
			// members missing from the payload keep.
			this.Initialize();
		}
	}
}
