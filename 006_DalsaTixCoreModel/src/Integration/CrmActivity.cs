/*
 * Holds only the virtual folder path of a CRM activity.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class CrmActivity
    {
        [DataMember]
        public string VirtualFolderPath { get; set; }
    }
}
