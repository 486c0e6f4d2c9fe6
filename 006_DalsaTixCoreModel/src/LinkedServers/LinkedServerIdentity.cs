/*
 * Data contract naming a linked server by Id and Name; ToString formats both, for example as
 * "Id:7, Name:Main".
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    [DataContract]
    public class LinkedServerIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A null Id or Name shows up as empty text after its label.
        /// </summary>
        public override string ToString()
        {
            return String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
