using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// The Resource class is used to perform resource assignments.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
	public class ResourceIdentity : IComparable<ResourceIdentity>
	{
		private ResourceType resourceType;
		private short managerialLevel;
		private string id = string.Empty;
		private string name = string.Empty;
		private bool automaticallyPopulate = true;
		private string emailAddress = string.Empty;
		private string userId = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceIdentity"/> class.
		/// </summary>
		public ResourceIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Id of the built-in Everyone group.
		/// </summary>
		public const string EveryoneResourceId = DalsaTix.Core.Model.Constants.ResourceConstants.EveryoneResourceId;

		/// <summary>
		/// Id of the built-in system (manager) resource.
		/// </summary>
		public const string ManagerResourceId = DalsaTix.Core.Model.Constants.ResourceConstants.SystemResourceId;

		/// <summary>
		/// Gets a new identity with an empty id and name.
		/// </summary>
		public static ResourceIdentity Empty
		{
			get { return new ResourceIdentity(); }
		}

		/// <summary>
		/// Gets or sets the Id of the resource.
		/// </summary>
		/// <value>The identifier of the resource.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ResourceIdentity", Justification = "This is required for logging")]
		public string Id
		{
			get
			{
				if (this.automaticallyPopulate)
				{
					// Lazy lookup. A plain property read goes to the resource service when id is
					// null or empty and name is set and is neither "System" nor "Unknown". The
					// result is cached through the setter, so later reads skip the call. If the
					// service returns null, id stays empty and the next read calls the service
					// again.
					if ((string.IsNullOrEmpty(this.id)) && (!string.IsNullOrEmpty(this.name)) && (name != "System") && (name != "Unknown"))
					{
						Logger.LogMessage("ResourceIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);
						using (CoreServiceChannelFactory<IResourceService> factory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
						{
							// This object is passed to the service, which may serialize it.
							// OnSerializing then clears automaticallyPopulate on this instance, so
							// only the first lookup attempt is made.
							var resourceIdentity = factory.CreateChannel().GetIdFromResourceName(GlobalSettings.SystemSessionId, this);
							if (resourceIdentity != null)
							{
								this.Id = resourceIdentity.Id;
							}
						}
					}
				}

				return this.id;
			}

			// The setter never triggers a lookup. Assigning null leaves the id null, and the
			// getter treats null the same as empty.
			set  { this.id = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [automatically populate].
		/// </summary>
		/// <value><c>true</c> if [automatically populate]; otherwise, <c>false</c>.</value>
		public bool AutomaticallyPopulate
		{
			get { return this.automaticallyPopulate; }
			set { this.automaticallyPopulate = value; }
		}

		/// <summary>
		/// Gets or sets the Name of the resource.
		/// </summary>
		/// <value>The name of the resource.</value>
		[DataMember]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the type of resource being defined.
		/// </summary>
		/// <value>The type of the resource.</value>
		[DataMember]
		public ResourceType ResourceType
		{
			get { return this.resourceType; }
			set { this.resourceType = value; }
		}

		/// <summary>
		/// Gets or sets the email address.
		/// </summary>
		/// <value>The email address.</value>
		[DataMember]
		public string EmailAddress
		{
			get { return this.emailAddress; }
			set { this.emailAddress = value; }
		}

		/// <summary>
		/// Gets or sets the user id.
		/// </summary>
		/// <value>The user id.</value>
		[DataMember]
		public string UserId
		{
			get { return this.userId; }
			set { this.userId = value; }
		}

		/// <summary>
		/// Gets or sets the Manager Level as a short.
		/// </summary>
		/// <value>The Manager Level as a number</value>
		[DataMember]
		public short ManagerialLevel
		{
			get { return this.managerialLevel; }
			set { this.managerialLevel = value; }
		}

		/// <summary>Gets or sets the new limited session identifier.</summary>
		/// <value>The new limited session identifier.</value>
		[DataMember]
		public string NewLimitedSessionId { get; set; }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		public override string ToString()
		{
			// Reads the id field directly rather than the Id property, so logging or debugging an
			// instance never causes a remote call.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, UserId:{1}, Name:{2}, ResourceType:{3}, NewLimitedSessionId:{4}, EmailAddress:{5}, AutomaticallyPopulate:{6}, ManagerialLevel:{7}", 
				this.id, this.UserId, this.Name, this.ResourceType, this.NewLimitedSessionId, this.EmailAddress, this.AutomaticallyPopulate, this.managerialLevel);
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Method to populate ResourceIdentity using XML data.
		/// </summary>
		/// <param name="xmlData">The XML data.</param>
		/// <param name="additionalInformation">Additional Information that could be useful in converting from Xml.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "additionalInformation", Justification = "ok")]
		public void ConvertFromXml(XmlData xmlData, object additionalInformation)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			XPathNavigator resourceRow = xmlData.XmlNode;
			// Both "resourceid" and "resourcename" are required. If either node is missing,
			// SelectSingleNode returns null and the read throws. If "resourcetype" is absent,
			// ResourceType keeps its current value.
			this.Id = resourceRow.SelectSingleNode("resourceid").Value;
			this.Name = resourceRow.SelectSingleNode("resourcename").Value;
			if (resourceRow.SelectSingleNode("resourcetype") != null)
			{
				// ValueAsInt throws on non-numeric text. The number is cast to ResourceType
				// without a range check.
				this.ResourceType = (ResourceType)resourceRow.SelectSingleNode("resourcetype").ValueAsInt;
			}
		}

		/// <summary>
		/// Method to convert resource to xml data.
		/// </summary>
		/// <param name="existingXmlData">Xml data for ResourceIdentity.</param>
		/// <param name="rootElement">Root XmlNode for ResourceIdentity.</param>
		/// <returns>XmlData containing ResourceIdentity object data.</returns>
		[SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public XmlData ConvertToXml(XmlData existingXmlData, XmlElement rootElement)
		{
			ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
			ArgumentValidator.ValidateForNotNull("rootElement", rootElement);
			// The returned XmlData carries only the inner XML of rootElement. Any children
			// rootElement had before this call are copied as well, followed by the three new
			// elements.
			XmlData xmlData = new XmlData();

#pragma warning disable CA1863
			XmlElement resourceIdElement = existingXmlData.Document.CreateElement("resourceid");
			// Reading Id here may cause the remote lookup described on the Id property.
			resourceIdElement.InnerText = this.Id;
			rootElement.AppendChild(resourceIdElement);
#pragma warning restore CA1863 

#pragma warning disable CA1863
			XmlElement resourceNameElement = existingXmlData.Document.CreateElement("resourcename");
			resourceNameElement.InnerText = this.Name;
			rootElement.AppendChild(resourceNameElement);
#pragma warning restore CA1863

#pragma warning disable CA1863
			XmlElement resourceTypeElement = existingXmlData.Document.CreateElement("resourcetype");
			// The type is written as its numeric short value in invariant culture, for example
			// "3", which matches the integer parse in ConvertFromXml.
			resourceTypeElement.InnerText = Convert.ToString((short)this.ResourceType, CultureInfo.InvariantCulture);
			rootElement.AppendChild(resourceTypeElement);
#pragma warning restore CA1863 

			xmlData.Xml = rootElement.InnerXml;
			return xmlData;
		}

		/// <summary>
		/// Method to convert resource to the xml data required by WCF web services.
		/// </summary>
		/// <param name="existingXmlData">Resource data</param>
		/// <param name="resourceAccess">Resource access (default 'Default')</param>
		/// <returns>Resource XML</returns>
		[SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public XmlElement ConvertToXml(XmlData existingXmlData, ResourceAccess resourceAccess)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			ArgumentValidator.ValidateForNotNull("resourceAccess", resourceAccess);
			// The element order here is type, name, id, serverid, unavailability, accesstype,
			// seqassignorder, excluded. This differs from the other ConvertToXml overload, which
			// writes id, name, type.
			XmlElement resourceElement = existingXmlData.Document.CreateElement("resource");

#pragma warning disable CA1863
			XmlElement resourceTypeElement = existingXmlData.Document.CreateElement("resourcetype");
			resourceTypeElement.InnerText = Convert.ToString((short)this.ResourceType, CultureInfo.InvariantCulture);
			resourceElement.AppendChild(resourceTypeElement);
#pragma warning restore CA1863

#pragma warning disable CA1863
			XmlElement resourceNameElement = existingXmlData.Document.CreateElement("resourcename");
			resourceNameElement.InnerText = this.Name;
			resourceElement.AppendChild(resourceNameElement);
#pragma warning restore CA1863

#pragma warning disable CA1863
			XmlElement resourceIdElement = existingXmlData.Document.CreateElement("resourceid");
			resourceIdElement.InnerText = this.Id;
			resourceElement.AppendChild(resourceIdElement);
#pragma warning restore CA1863

#pragma warning disable CA1863
			XmlElement serverIdElement = existingXmlData.Document.CreateElement("serverid");
			// The server id comes from global settings, not from this resource.
			serverIdElement.InnerText = GlobalSettings.ServerId;
			resourceElement.AppendChild(serverIdElement);
#pragma warning restore CA1863


#pragma warning disable CA1863
			XmlElement unavailabilityElement = existingXmlData.Document.CreateElement("unavailability");
			// The unavailability, accesstype, seqassignorder and excluded values are fixed
			// defaults. The resourceAccess argument is only null-checked and does not change the
			// output.
			unavailabilityElement.InnerText = "Default";


			// Creating AccessType and set it to 0.
			XmlElement accessTypeElement = existingXmlData.Document.CreateElement("accesstype");
			accessTypeElement.InnerText = "0";

			// Creating SeqAssignOrder and Set it to 0 as default
			XmlElement seqAssignOrder = existingXmlData.Document.CreateElement("seqassignorder");
			seqAssignOrder.InnerText = "0";

			// Creating excluded and set it to 0
			XmlElement exlcludedElement = existingXmlData.Document.CreateElement("excluded");
			exlcludedElement.InnerText = "0";
#pragma warning restore CA1863

			resourceElement.AppendChild(unavailabilityElement);
			resourceElement.AppendChild(accessTypeElement);
			resourceElement.AppendChild(seqAssignOrder);
			resourceElement.AppendChild(exlcludedElement);
			return resourceElement;
		}
		#endregion

		/// <summary>
		/// Populates the resource name from the resource service.
		/// </summary>
		/// <param name="assignIdIfInvalidUser">If set to <c>true</c>, the id will be used as the name when the id does not point to a valid user.</param>
		public void PopulateResourceNameIfNotSpecified(bool assignIdIfInvalidUser)
		{
			using (CoreServiceChannelFactory<IResourceService> factory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
			{
				IResourceService resourceSerice = factory.CreateChannel();
				// The name is always overwritten with the service result, even when a name is
				// already set.
				this.Name = resourceSerice.GetResourceName(GlobalSettings.SystemSessionId, this);

				// When the service returns no name, the Id is used as the name only if the caller
				// allows it. Reading Id here may itself call the service when id is empty and name
				// is non-empty.
				if (String.IsNullOrEmpty(this.Name) && assignIdIfInvalidUser)
				{
					this.Name = this.Id;
				}
			}
		}

		/// <summary>
		/// Support method that initializes object class members to default values.
		/// </summary>
		private void Initialize()
		{
			// The id field is not reset here, unlike the other string fields. Since this also runs
			// before deserialization, a missing id member leaves id at its runtime default rather
			// than string.Empty.
			this.name = string.Empty;
			// Deserialization creates instances without calling the constructor, so field
			// initializers are skipped. Running this step restores automaticallyPopulate to true
			// for received copies.
			this.automaticallyPopulate = true;
			this.emailAddress = string.Empty;
			this.userId = string.Empty;
		}

		/// <summary>
		/// This method will be called when this instance is being serialized to a data contract
		/// </summary>
		/// <param name="context">The text streaming context.</param>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Turns off lazy lookup on the sender's own instance for good, so any later Id read on
			// it never calls the service.
			this.automaticallyPopulate = false;
		}

		/// <summary>
		/// This method will be called when this instance is being deserialized from a data contract
		/// </summary>
		/// <param name="context">The text streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		/// <summary>
		/// Compares the current instance with another object of the same type. 
		/// </summary>
		/// <param name="other">A ResourceIdentity to compare with this instance.</param>
		/// <returns>
		/// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has the following meanings: 
		/// <br/>Less than zero: This instance is less than other. 
		/// <br/>Zero: This instance is equal to obj. 
		/// <br/>Greater than zero: This instance is greater than obj. 
		/// </returns>
		public int CompareTo(ResourceIdentity other)
		{
			ArgumentValidator.ValidateForNotNull("other", other);
			// Orders by name only, ordinal and ignoring case. Two resources with different ids but
			// equal names compare as 0. Null names sort before non-null names.
			return string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
