/*
 * Holds a trigger's 16-bit id for data-contract serialization and prints it as Id: followed by the
 * number in invariant culture.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Triggers
{
    [DataContract]
    public class TriggerIdentity
    {
        [DataMember]
        public Int16 Id { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}", Id);
        }
    }
}
