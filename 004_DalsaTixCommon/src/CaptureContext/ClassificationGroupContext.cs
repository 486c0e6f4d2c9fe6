/*
 * Data contract for a classification group (name, id, numeric version, category name and id) that
 * TaldeRoActivityContext carries by reference; every property is a DataMember, so all of them
 * travel with the context.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace DalsaTix.Common.CaptureContext
{
    [Serializable]
    [DataContract]
    [SecuritySafeCritical]
    public class ClassificationGroupContext
    {
        [DataMember]
        public string Name
        {
            get; set;
        }

        [DataMember]
        public string Id
        {
            get; set;
        }

        [DataMember]
        public double Version
        {
            get; set;
        }

        [DataMember]
        public string CategoryName
        {
            get; set;
        }

        [DataMember]
        public string CategoryId
        {
            get; set;
        }
    }
}
