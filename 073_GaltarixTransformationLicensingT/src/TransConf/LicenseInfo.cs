using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CloudOCR;

namespace Galtarix.TransConf.Repository.Interface
{
    /// <summary>
    /// The licence as the repository's licensing service reads it from the licence server: the
    /// licensed feature ids and the volume licences by id.
    /// </summary>
    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public string MachineId { get; set; }

        [DataMember]
        public string ActivationCodeVersion { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string DisplayProductSerialNumber { get; set; }

        [DataMember]
        public bool IsEvaluationMode { get; set; }

        [DataMember]
        public List<int> Features { get; set; } = new List<int>();

        [DataMember]
        public Dictionary<int, LicenseVolume> Volumes { get; set; } = new Dictionary<int, LicenseVolume>();

        public bool CheckFeatureLicense(int licenseId)
        {
            return Features != null && Features.Contains(licenseId);
        }

        public bool VolumeLicenseExists(int volumeId)
        {
            return Volumes != null && Volumes.ContainsKey(volumeId);
        }

        /// <summary>
        /// The reset period of a volume: 2 monthly, 3 yearly, 0 for none.
        /// </summary>
        public long GetPeriodicVolumeTime(int id)
        {
            switch (GetVolume(id)?.ResetPeriodInMonths)
            {
                case 1: return 2;
                case 12: return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// The volume granted per period, 0 without a volume licence.
        /// </summary>
        public long GetPeriodicVolumeMax(int id)
        {
            return GetVolume(id)?.VolumeAllocation ?? 0;
        }

        private LicenseVolume GetVolume(int id)
        {
            return Volumes != null && Volumes.TryGetValue(id, out var volume) ? volume : null;
        }
    }
}
