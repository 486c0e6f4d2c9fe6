namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.SwimLanes;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;

/// <summary>
/// XpdlAnnotation class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlAnnotation
{
    private DalsaTix.Core.Model.Annotations.Annotation annotation;
    private string id = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="XpdlAnnotation"/> class.
    /// </summary>
    public XpdlAnnotation()
    {
        this.annotation = new DalsaTix.Core.Model.Annotations.Annotation();
        // A fresh id is assigned up front, so an annotation gets its own identity even if
        // conversion never runs.
        annotation.Identity.Id = BinaryConverter.GenerateGuid();
        Mapped = false;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="XpdlAnnotation" /> is mapped.
    /// </summary>
    /// <value><c>true</c> if mapped; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Mapped { get; set; }

    /// <summary>
    /// Gets the id.
    /// </summary>
    /// <value>The id.</value>
    public string Id
    {
        get { return id; }
    }

    /// <summary>
    /// Gets the annotation.
    /// </summary>
    /// <value>The annotation.</value>
    public Model.Annotations.Annotation Annotation
    {
        get { return annotation; }
    }

    /// <summary>
    /// Converts from Xpdl.
    /// </summary>
    /// <param name="annotationNode">The annotation node.</param>
    /// <param name="packageLevelElements">The package level elements.</param>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Xpdl",
        Justification = "ok")]
    [SuppressMessage(
        "Microsoft.Design",
        "CA1059:MembersShouldNotExposeCertainConcreteTypes",
        MessageId = "System.Xml.XmlNode",
        Justification = "ok")]
    public void ConvertFromXpdl(XmlNode annotationNode, XpdlPackageLevelElement packageLevelElements)
    {
        ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);
        XpdlElementIdentity elementIdentity = XpdlUtilityMethods.SetElementIdentity(annotationNode, packageLevelElements, "TextAnnotation");
        // The element id from the XML is kept apart from the generated annotation id and is what
        // other elements refer to.
        this.id = elementIdentity.Id;
        this.annotation.Identity.Annotation = XpdlUtilityMethods.GetAttributeValue(annotationNode, "TextAnnotation");
        // When the node has no TextAnnotation attribute text, the element name is used, so the
        // annotation is not left blank.
        if (string.IsNullOrEmpty(this.annotation.Identity.Annotation))
        {
            this.annotation.Identity.Annotation = elementIdentity.Name;
        }

        XmlNode graphicsNode = XpdlUtilityMethods.SelectNode(annotationNode, XpdlUtilityMethods.ConstructXPath("NodeGraphicsInfos", "NodeGraphicsInfo"), packageLevelElements);
        // The check is on the annotation node, not the graphics node; the lane lookup then depends
        // on GetAttributeValue accepting a missing graphics node.
        if (annotationNode != null)
        {
            string laneId = XpdlUtilityMethods.GetAttributeValue(graphicsNode, "LaneId");
            if (!string.IsNullOrEmpty(laneId))
            {
                SwimLane lane = packageLevelElements.Pools.FindLane(laneId);
                // An unknown lane id leaves the annotation without a lane rather than failing the
                // import.
                if (lane != null)
                {
                    this.annotation.SwimLane = lane.Identity;
                }
            }
        }
    }
}
