using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common
{
    /// <summary>
    /// Which licensed volumes a page has already been charged to. Stored on the page as a text
    /// extension (see <see cref="LicensingInfoAccessor"/>).
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class PageLicensingInfo
    {
        public PageLicensingInfo(string pageId)
        {
            PageId = pageId;
        }

        [DataMember]
        public string PageId { get; private set; }

        [DataMember]
        public bool ImagingVolumeCharged { get; set; }

        [DataMember]
        public bool TransformationVolumeCharged { get; set; }

        [DataMember]
        public bool CursiveFieldVolumeCharged { get; set; }

        [DataMember]
        public bool CursivePageVolumeCharged { get; set; }

        [DataMember]
        public bool CheckRecognitionVolumeCharged { get; set; }

        [DataMember]
        public bool ArabicRecognitionVolumeCharged { get; set; }

        /// <summary>
        /// Upgrade stamp of the system the record was written on.
        /// </summary>
        [DataMember]
        internal string UpgradeStamp { get; set; }
    }
}
