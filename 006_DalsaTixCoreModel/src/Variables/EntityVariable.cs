/*
 * Holds a reference to an entity as a data-contract variable and fills it from the XML string in
 * the inherited Value. ConvertFromXml reads the EntityVariableValue element's DefinitionID,
 * InstanceID and IsPreviousValue children into the three properties. Initialize resets them to
 * empty strings and false, both on construction and before deserialization.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Variables
{
  [DataContract]
  public class EntityVariable : Variable
  {
    public EntityVariable()
    {
      Initialize();
    }

    #region Public Properties
    [DataMember]
    public string InstanceId { get; set; }
    [DataMember]
    public string EntityDefinitionId { get; set; }
    [DataMember]
    public bool PreviousInstance { get; set; }
    #endregion
    #region Public Methods
    public virtual object ConvertFromXml()
    {
      ArgumentValidator.ValidateForNotNull("entityVariable.Value", this.Value);
      // Value must be a non-empty string; the cast throws if Value holds another type.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("entityVariable.Value", (string)this.Value);

      XmlData xmlData = new XmlData((string)this.Value);
      System.Xml.XPath.XPathNavigator entityVariableValueNav = xmlData.XmlDocument.CreateNavigator()
        .SelectSingleNode("EntityVariableValue");
      // DefinitionID is required: if it or EntityVariableValue is absent, a navigator is null and
      // reading Value throws.
      System.Xml.XPath.XPathNavigator nav = entityVariableValueNav.SelectSingleNode("DefinitionID");
      this.EntityDefinitionId = nav.Value;
      System.Xml.XPath.XPathNavigator instanceIDNav = entityVariableValueNav.SelectSingleNode("InstanceID");
      if (instanceIDNav != null)
      {
        this.InstanceId = instanceIDNav.Value;
      }
      System.Xml.XPath.XPathNavigator nav1 = entityVariableValueNav.SelectSingleNode("IsPreviousValue");
      if (nav1 != null)
      {
        this.PreviousInstance = nav1.ValueAsBoolean;
      }
      // Always returns null; the parsed result lives only in the properties.
      return null;
    }
    #endregion
    #region Private Methods
    private void Initialize()
    {
      this.InstanceId = string.Empty;
      this.EntityDefinitionId = string.Empty;
      this.PreviousInstance = false;
    }
    /// <summary>
    /// Data contract deserialization skips constructors, so this restores defaults before members
    /// are read.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
    #endregion

  }
}
