/*
 * Describes an event by name, scope and display name for data-contract serialization, and gives it
 * a culture-invariant text form.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Events
{
    [DataContract]
    public class EventIdentity
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Scope { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

        public override string ToString()
        {
            // InvariantCulture keeps Scope formatted the same on every machine. For example, Name
            // "A", Scope 2 and a null DisplayName give "Name:A, Scope:2, DisplayName:".
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "Name:{0}, Scope:{1}, DisplayName:{2}",
                this.Name, this.Scope, this.DisplayName);
        }
    }
}
