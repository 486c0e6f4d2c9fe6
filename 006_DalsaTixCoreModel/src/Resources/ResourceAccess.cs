/*
 * Describes one resource's access as a ResourceIdentity plus an access type and a permission type,
 * carried by data contract serialization and able to render itself as an XML fragment. Initialize
 * supplies a default ResourceIdentity both on construction and before deserialization, so
 * ConvertToXml, which reads ResourceIdentity's members, has an object to read from.
 */
using System;
using System.Globalization;

using System.Runtime.Serialization;

using Agility.Common.Validation;

using DalsaTix.Core.Model.Enumerations;

using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Resources
{
  /// <summary>
  /// An object that contains the resource access information.
  /// </summary>
  /// <remarks>
  /// <para>Possible Data Type Names:</para>
  /// <para>"Resource Access","Resource Access (excluded ID Restriction)","Resource Access (excluded type and ID Restriction)","Resource Access (excluded type Restriction)"</para>
  /// </remarks>
  [DataContract]
  public class ResourceAccess
  {
    #region methods

    public ResourceAccess()
    {
      Initialize();
    }

    /// <summary>
    /// Builds a fragment shaped as resourceaccess holding resource (type, name, id), accesstype and
    /// resourcepermissiontype, then returns the same existingXmlData instance.
    /// </summary>
    public XmlData ConvertToXml(XmlData existingXmlData, object options)
    {
      ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
      ArgumentValidator.ValidateForNotNull("resourceAccess", options);

      // Elements come from the caller's document but are never attached to it; only their
      // serialized text is kept.
      var resourceAccessElement = existingXmlData.Document.CreateElement("resourceaccess");
      var resourceElement = existingXmlData.Document.CreateElement("resource");
      var resourceTypeElement = existingXmlData.Document.CreateElement("resourcetype");

      // Enum values are written as their short number with invariant culture, so an underlying
      // value of 3 becomes the text "3" on any machine.
      resourceTypeElement.InnerText = Convert.ToString((short)ResourceIdentity.ResourceType, CultureInfo.InvariantCulture);
      resourceElement.AppendChild(resourceTypeElement);

      var resourceNameElement = existingXmlData.Document.CreateElement("resourcename");

      resourceNameElement.InnerText = ResourceIdentity.Name;
      resourceElement.AppendChild(resourceNameElement);

      var resourceIdElement = existingXmlData.Document.CreateElement("resourceid");

      resourceIdElement.InnerText = ResourceIdentity.Id;
      resourceElement.AppendChild(resourceIdElement);

      resourceAccessElement.AppendChild(resourceElement);

      var accessTypeElement = existingXmlData.Document.CreateElement("accesstype");

      accessTypeElement.InnerText = Convert.ToString((short)AccessType, CultureInfo.InvariantCulture);
      resourceAccessElement.AppendChild(accessTypeElement);

      var resourcePermissionTypeElement = existingXmlData.Document.CreateElement("resourcepermissiontype");

      resourcePermissionTypeElement.InnerText = Convert.ToString((short)PermissionType, CultureInfo.InvariantCulture);
      resourceAccessElement.AppendChild(resourcePermissionTypeElement);

      // Replaces whatever Xml the passed object held before.
      existingXmlData.Xml = resourceAccessElement.OuterXml;

      return existingXmlData;
    }

    private void Initialize()
    {
      ResourceIdentity = new ResourceIdentity();
    }
    #endregion methods

    /// <summary>
    /// DataContractSerializer does not run constructors, so this keeps ResourceIdentity non-null
    /// when the incoming data omits that member.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }

    #region properties
    [DataMember]
    public ResourceIdentity ResourceIdentity { get; set; }

    [DataMember]
    public AccessType AccessType { get; set; }

    [DataMember]
    public PermissionType PermissionType { get; set; }
    #endregion properties

  }
}
