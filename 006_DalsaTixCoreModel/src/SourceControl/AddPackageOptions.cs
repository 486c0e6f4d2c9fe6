/*
 * Data contract with one flag: whether an added package becomes the working folder.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class AddPackageOptions
    {
        [DataMember]
        public bool SetAsWorkingFolder { get; set; }
    }
}
