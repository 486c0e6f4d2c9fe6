/*
 * Names a state by an internal name and a display name, ties it to the process it belongs to, and
 * adds a data-contract collection type for lists of them.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.States
{
    [DataContract]
    public class StateIdentity
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        public override string ToString()
        {
            // The "Id" label shows Name and the "Name" label shows DisplayName; a null
            // ProcessIdentity prints as an empty string.
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, ProcessIdentity:{2}", Name, DisplayName, Convert.ToString(ProcessIdentity, CultureInfo.InvariantCulture));
        }
    }

    [CollectionDataContract]
    public class StateIdentityCollection : BaseCollection<StateIdentity> { }
}
