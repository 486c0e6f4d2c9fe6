namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

/// <summary>
/// XpdlGroupArtifactCollection class.
/// </summary>
[CollectionDataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlGroupArtifactCollection : BaseCollection<XpdlGroupArtifact>
{
}
