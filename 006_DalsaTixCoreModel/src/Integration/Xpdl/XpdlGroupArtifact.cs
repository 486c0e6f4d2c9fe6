namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.GroupArtifacts;
using DalsaTix.Core.Model.SwimLanes;
using Agility.Common.Validation;

/// <summary>
/// XpdlGroupArtifact class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlGroupArtifact
{
    private SwimLaneIdentity laneIdentity;
    private GroupArtifact groupArtifact;
    private string id = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="XpdlGroupArtifact"/> class.
    /// </summary>
    public XpdlGroupArtifact()
    {
        this.groupArtifact = new GroupArtifact();
        this.laneIdentity = new SwimLaneIdentity();
    }

    /// <summary>
    /// Gets the text id.
    /// </summary>
    /// <value>The text id.</value>
    public string TextId
    {
        get { return id; }
    }

    /// <summary>
    /// Gets the group artifact.
    /// </summary>
    /// <value>The group artifact.</value>
    public GroupArtifact GroupArtifact
    {
        get { return groupArtifact; }
    }

    /// <summary>
    /// Gets the lane.
    /// </summary>
    /// <value>The lane.</value>
    public SwimLaneIdentity Lane
    {
        get { return laneIdentity; }
    }

    /// <summary>
    /// Converts from Xpdl.
    /// </summary>
    /// <param name="groupArtifactXmlNode">The group artifact XML node.</param>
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
    public void ConvertFromXpdl(XmlNode groupArtifactXmlNode, XpdlPackageLevelElement packageLevelElement)
    {
        ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
        // Only the name is copied; the group artifact keeps whatever identity its constructor gave
        // it, and TextId takes the node's Id attribute.
        var elementIdentity = XpdlUtilityMethods.SetElementIdentity(groupArtifactXmlNode, packageLevelElement, "Artifacts");
        this.id = elementIdentity.Id;

        this.groupArtifact.Identity.Name = elementIdentity.Name;

        XmlNode graphicsNode = XpdlUtilityMethods.SelectNode(groupArtifactXmlNode, XpdlUtilityMethods.ConstructXPath("NodeGraphicsInfos", "NodeGraphicsInfo"), packageLevelElement);
        // The check is on the group node, not the graphics node, so a missing graphics node relies
        // on GetAttributeValue tolerating it.
        if (groupArtifactXmlNode != null)
        {
            string laneId = XpdlUtilityMethods.GetAttributeValue(graphicsNode, "LaneId");
            if (!string.IsNullOrEmpty(laneId))
            {
                var lane = packageLevelElement.Pools.FindLane(laneId);
                // An unknown lane id keeps the empty lane identity created in the constructor.
                if (lane != null)
                {
                    this.laneIdentity = lane.Identity;
                }
            }
        }
    }
}
