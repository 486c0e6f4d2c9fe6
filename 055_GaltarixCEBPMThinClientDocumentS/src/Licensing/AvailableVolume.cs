/*
 * Reduces primary and reserve license unit counts to a single serializable result: whether units
 * are available, which pool they come from and how many remain.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    [DataContract]
    public class AvailableVolume
    {
        private const long IS_EVAL_LICENSE = -1;
        public const string LIC_TYPE_PRIMARY = "primary";
        public const string LIC_TYPE_RESERVE = "reserve";

        [DataMember(Name = "isAvailable")]
        public bool IsAvailable { get; set; }

        [DataMember(Name = "licenseType")]
        public string LicenseType { get; set; }

        [DataMember(Name = "unitsRemaining")]
        public long UnitsRemaining { get; set; }

        public AvailableVolume() { }

        public AvailableVolume(long primaryRemaining, long reserveRemaining)
        {
            this.InitializeAvailableVolume(primaryRemaining, reserveRemaining);
        }

        internal void InitializeAvailableVolume(long primaryRemaining, long reserveRemaining)
        {
            long unitsRemaining = 0;
            string licenseType;
            bool isAvailable = false;
            // Primary wins when it equals the -1 evaluation marker or is positive. Primary 5 gives
            // primary, 5, available. Primary -1 gives primary, -1, available. Primary 0 with
            // reserve 3 gives reserve, 3, available. Primary 0 with reserve 0 gives reserve, 0,
            // unavailable. Other negative primary values also fall through to reserve.
            if (primaryRemaining == IS_EVAL_LICENSE || primaryRemaining > 0)
            {
                unitsRemaining = primaryRemaining;
                licenseType = LIC_TYPE_PRIMARY;
                isAvailable = true;
            }
            else
            {
                unitsRemaining = reserveRemaining;
                licenseType = LIC_TYPE_RESERVE;
                isAvailable = (unitsRemaining > 0);
            }
            IsAvailable = isAvailable;
            UnitsRemaining = unitsRemaining;
            LicenseType = licenseType;
        }
    }
}
