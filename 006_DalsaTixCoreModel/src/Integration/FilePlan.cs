/*
 * Describes one file plan entry: an integer id, title, file number, name and type, with creation
 * and registration times. The System import is for DateTime, which holds DateTime.MinValue when
 * unset.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class FilePlan
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public DateTime DateRegistered { get; set; }

        [DataMember]
        public string FileNumber { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string FileType { get; set; }
    }
}
