using System;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// Version numbers of capture objects: a released version is a whole number, a version in
    /// modeling is a released one plus thousandths (three places, as the versions are read).
    /// </summary>
    internal static class Version
    {
        private const double ModelingStep = 0.001;

        /// <summary>
        /// The version that a save with the given status gets: releasing moves to the next whole
        /// number, any other save to the next thousandth.
        /// </summary>
        public static double GetNextVersion(double currentVersion, CaptureItemStatus status)
        {
            if (status == CaptureItemStatus.Released)
            {
                return Math.Floor(currentVersion) + 1;
            }

            return Math.Round(currentVersion + ModelingStep, 3);
        }

        public static bool IsReleasedVersion(double version)
        {
            return version > 0 && Compare.VersionsAreEqual(version, Math.Floor(version));
        }

        /// <summary>
        /// The version as the decimal the database column holds, rounded to three places.
        /// </summary>
        public static decimal SaveConvertToDecimal(double version)
        {
            return Math.Round(Convert.ToDecimal(version), 3);
        }
    }
}
