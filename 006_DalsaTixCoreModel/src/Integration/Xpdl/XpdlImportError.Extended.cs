namespace DalsaTix.Core.Model.Integration.Xpdl;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

/// <summary>
/// XpdlImportError class.
/// </summary>
[Serializable]
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlImportError
{
    /// <summary>
    /// Gets or sets the warning.
    /// </summary>
    /// <value>The warning.</value>
    [DataMember]
    public string Warning { get; set; }

    /// <summary>
    /// Gets or sets the name of the element.
    /// </summary>
    /// <value>The name of the element.</value>
    [DataMember]
    public string ElementName { get; set; }

    /// <summary>
    /// Gets or sets the failed reason.
    /// </summary>
    /// <value>The failed reason.</value>
    [DataMember]
    public string FailedReason { get; set; }
}
