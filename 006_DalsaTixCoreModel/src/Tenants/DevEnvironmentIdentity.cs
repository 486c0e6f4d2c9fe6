/*
 * Holds a serialized id and name pair for a development environment.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    [DataContract]
    public class DevEnvironmentIdentity
    {
        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        public override string ToString()
        {
            // The invariant culture keeps the output the same on every machine, and a null member
            // prints as empty text, as in "Id:7, Name:".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
