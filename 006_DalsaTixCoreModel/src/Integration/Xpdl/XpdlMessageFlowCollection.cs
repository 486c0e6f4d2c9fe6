/*
 * Converts a list of XPDL message flow nodes and adds them to the package's MessageFlows, then
 * records one combined warning for the nodes that failed. Each node is converted on its own, so
 * one bad node does not stop the rest. Flows that lack a source or a target are dropped without a
 * warning.
 */
namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

/// <summary>
/// XpdlMessageFlowCollection class.
/// </summary>
[CollectionDataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlMessageFlowCollection : BaseCollection<XpdlMessageFlow>
{
    /// <summary>
    /// Converts from Xpdl.
    /// </summary>
    /// <param name="messageFlowXmlNodes">The message flow XML nodes.</param>
    /// <param name="packageLevelElements">The package level elements.</param>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "ok")]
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
    public void ConvertFromXpdl(XmlNodeList messageFlowXmlNodes, XpdlPackageLevelElement packageLevelElements)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);
        // Collects the ids of failed nodes through HandleImportErrors; it stays empty when no node
        // fails.
        string failedElements = string.Empty;
        // A null node list adds nothing and records no error.
        if (messageFlowXmlNodes != null)
        {
            foreach (XmlNode node in messageFlowXmlNodes)
            {
                // Created before the try so the catch can still read its Id; if conversion threw
                // before the id was set, the initial empty id is passed on.
                var item = new XpdlMessageFlow();
                try
                {
                    item.ConvertFromXpdl(node, packageLevelElements);
                    // A flow with an empty source or target is skipped silently and does not
                    // appear in the error list.
                    if (!string.IsNullOrEmpty(item.Source) && !string.IsNullOrEmpty(item.Target))
                    {
                        // Items go into packageLevelElements.MessageFlows, not into this
                        // collection.
                        packageLevelElements.MessageFlows.Add(item);
                    }
                }
                catch
                {
                    failedElements = XpdlUtilityMethods.HandleImportErrors(failedElements, item.Id, false);
                }
            }

            // One XpdlImportError covers all failures, with the collected ids as its ElementName.
            if (!string.IsNullOrEmpty(failedElements))
            {
                XpdlImportError error = new XpdlImportError();
                error.FailedReason = Agility.Common.Strings.GetString(Agility.Common.StringName.XpdlMessageFlowImportFailed);
                error.ElementName = failedElements;
                packageLevelElements.WarningsAndErrors.Add(error);
            }
        }
    }
}
