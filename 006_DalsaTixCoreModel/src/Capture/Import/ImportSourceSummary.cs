/*
 * Pairs an import source identity with the identity of the connection it uses. The constructor
 * creates both identity objects, so a newly built summary can be read without null checks on them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class ImportSourceSummary
    {
        public ImportSourceSummary()
        {
            this.Identity = new ImportSourceIdentity();
            this.ImportConnectionIdentity = new ImportConnectionIdentity();
        }

        [DataMember]
        public ImportSourceIdentity Identity
        {
            get;
            set;
        }
        [DataMember]
        public ImportConnectionIdentity ImportConnectionIdentity
        {
            get;
            set;
        }
    }
}
