/*
 * One fax user: a name plus the extensions associated with it. The constructor sets both to empty,
 * never null.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class FaxUser
    {
        public FaxUser()
        {
            Name = string.Empty;
            Extensions = new StringCollection();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public StringCollection Extensions { get; set; }
    }
}
