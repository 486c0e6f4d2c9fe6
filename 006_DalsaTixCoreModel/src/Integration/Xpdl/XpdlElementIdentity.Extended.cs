namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

/// <summary>
/// XpdlElementIdentity class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlElementIdentity
{
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>The id.</value>
    [DataMember]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// To string method.
    /// </summary>
    /// <returns>The evaulated string.</returns>
    public override string ToString()
    {
        // Invariant culture keeps the text identical on every server locale; a null Id or Name is
        // written as empty.
        return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
    }
}
