/*
 * Represents one email recipient as a numeric type code and an untyped target, which the
 * constructor and the pre-deserialization callback reset to zero and null. The Serializable
 * attribute lets binary formatters handle it as well as the data contract serializer.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Email
{
    [Serializable, DataContract]
    public class Recipient
    {
        private short type;
        private object emailTarget;
        public Recipient()
        {
            Initialize();
        }

        [DataMember]
        public short RecipientType
        {
            get { return type; }
            set { type = value; }
        }

        [DataMember]
        public object EmailTarget
        {
            get { return emailTarget; }
            set { emailTarget = value; }
        }

        private void Initialize()
        {
            type = 0;
            emailTarget = null;
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
