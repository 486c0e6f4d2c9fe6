namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.MessageFlows;

using Agility.Common.Validation;

/// <summary>
/// XpdlMessageFlow class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlMessageFlow
{
    private MessageFlow messageFlow;
    private string id = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="XpdlMessageFlow"/> class.
    /// </summary>
    public XpdlMessageFlow()
    {
        this.messageFlow = new MessageFlow();
    }

    /// <summary>
    /// Gets or sets the source.
    /// </summary>
    /// <value>The source.</value>
    [DataMember]
    public string Source { get; set; }

    /// <summary>
    /// Gets or sets the target.
    /// </summary>
    /// <value>The target.</value>
    [DataMember]
    public string Target { get; set; }

    /// <summary>
    /// Gets the id.
    /// </summary>
    /// <value>The id.</value>
    public string Id
    {
        get { return id; }
    }

    /// <summary>
    /// Gets the message flow.
    /// </summary>
    /// <value>The message flow.</value>
    public MessageFlow MessageFlow
    {
        get { return messageFlow; }
    }

    /// <summary>
    /// Converts from Xpdl.
    /// </summary>
    /// <param name="xmlNode">The XML node.</param>
    /// <param name="packageLevelElement">The package level element.</param>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1059:MembersShouldNotExposeCertainConcreteTypes",
        MessageId = "System.Xml.XmlNode",
        Justification = "ok")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Xpdl",
        Justification = "ok")]
    public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
    {
        ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
        var elementIdentity = XpdlUtilityMethods.SetElementIdentity(xmlNode, packageLevelElement, "MessageFlow");
        // An unnamed flow takes its id as name, so the label shown is never empty when an id
        // exists.
        if (string.IsNullOrEmpty(elementIdentity.Name))
        {
            elementIdentity.Name = elementIdentity.Id;
        }

        this.id = elementIdentity.Id;
        // A new identity is made on every call, so converting the same instance again replaces
        // rather than merges.
        this.messageFlow.Identity = new MessageFlowIdentity();
        this.messageFlow.Identity.Name = elementIdentity.Name;
        this.messageFlow.Text = elementIdentity.Name;

        // Source and Target are raw element ids from the XML; the collection drops flows where
        // either is empty.
        this.Source = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Source");
        this.Target = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Target");
    }
}
