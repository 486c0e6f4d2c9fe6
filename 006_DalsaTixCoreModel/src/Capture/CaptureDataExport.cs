/*
 * Serializable export bundle of classification groups, document groups, capture projects and
 * folder types, together with a product version record.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureDataExport
    {
        /// <summary>
        /// The four collections start empty, so items can be added at once; Version alone stays
        /// null until a caller assigns it.
        /// </summary>
        public CaptureDataExport()
        {
            ClassificationGroups = new ClassificationGroupCollection();
            DocumentGroups = new DocumentGroupCollection();
            CaptureProjects = new CaptureProjectDataCollection();
            FolderTypes = new FolderTypeCollection();
        }

        [DataMember]
        public ClassificationGroupCollection ClassificationGroups { get; set; }

        [DataMember]
        public DocumentGroupCollection DocumentGroups { get; set; }

        [DataMember]
        public CaptureProjectDataCollection CaptureProjects { get; set; }

        [DataMember]
        public FolderTypeCollection FolderTypes { get; set; }

        [DataMember]
        public ProductVersionInfo Version { get; set; }
    }
}
