/*
 * Constants naming the XPDL elements and the one attribute the importer looks up, so each name is
 * written in one place. Element names are bare local names with no prefix.
 * XpdlUtilityMethods.ConstructXPath adds the registered prefix to each of them to build a query
 * path.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// Names of the XPDL 2 elements the importer queries (used with XpdlUtilityMethods.ConstructXPath).
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public static class XpdlElementNames
    {
        public const string Package = "Package";
        /// <summary>
        /// The constant is named Header, but its value is PackageHeader, and queries use the value.
        /// </summary>
        public const string Header = "PackageHeader";
        public const string HeaderVersion = "XPDLVersion";
        public const string Participants = "Participants";
        public const string Participant = "Participant";
        public const string WorkflowProcesses = "WorkflowProcesses";
        /// <summary>
        /// The constant is named Process, but it matches WorkflowProcess elements.
        /// </summary>
        public const string Process = "WorkflowProcess";
        public const string MessageFlows = "MessageFlows";
        public const string MessageFlow = "MessageFlow";
        public const string Associations = "Associations";
        public const string Association = "Association";
        public const string Artifacts = "Artifacts";
        public const string Artifact = "Artifact";
    }

    /// <summary>
    /// Names of the XPDL 2 attributes the importer reads.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public static class XpdlAttributeNames
    {
        /// <summary>
        /// Attribute names go to lookups such as XpdlUtilityMethods.GetAttributeValue, which match
        /// the name exactly as given, without a prefix.
        /// </summary>
        public const string ArtifactType = "ArtifactType";
    }
}
