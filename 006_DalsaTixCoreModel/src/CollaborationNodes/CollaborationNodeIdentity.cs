/*
 * Id and name pair that refers to a collaboration node. ToString formats it with the invariant
 * culture, so Id "n1" with a null Name gives "Id:n1, Name:".
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CollaborationNodes
{
    [DataContract]
    public class CollaborationNodeIdentity
    {
        private string id;
        private string name;

        [DataMember]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
    }
}
