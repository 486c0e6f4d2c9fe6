/*
 * Holds the name pair that identifies a work queue definition field as a data contract. Its
 * ToString prints both values on one line.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    [DataContract]
    [SuppressMessageAttribute("Microsoft.Naming", "CA1710:An identifier does not have the correct suffix", Justification = "Ignore for this Identifier")]
    public class WorkQueueDefinitionFieldIdentity
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }

        public override string ToString()
        {
            // Invariant culture makes the text the same on every machine. A null value prints as
            // empty, e.g. "Name:A, DisplayName:".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}, DisplayName:{1}", Name, DisplayName);
        }
    }
}
