/*
 * Wraps one form-info XML string as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class ImportFormInfo
    {
        [DataMember]
        public String FormInfoXml { get; set; }
    }
}
