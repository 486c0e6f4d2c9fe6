using System;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Capture versions.
    /// </summary>
    public static class CaptureVersionGenerator
    {

        /// <summary>
        /// Increments the version.
        /// </summary>
        /// <param name="currentVersion">The current version.</param>
        /// <param name="status">The status.</param>
        public static double IncrementVersion(double currentVersion, CaptureItemStatus status)
        {
            // Any status other than Import or Complete returns the version unchanged.
            double newVersion = currentVersion;
            switch (status)
            {
                case CaptureItemStatus.Import:
                    // The version is rounded to three places before the minor step is added, so
                    // error from earlier floating point adds does not build up, e.g. 2.004 becomes
                    // 2.005.
                    newVersion = Math.Round(currentVersion, 3) + .001;
                    break;
                case CaptureItemStatus.Complete:
                    // first update version to next complete
                    newVersion = Math.Floor(currentVersion) + 1;
                    // Complete drops the minor part and moves to the next whole version, e.g.
                    // 2.005 becomes 3 and 3 becomes 4.
                    break;
            }

            return newVersion;
        }

    }
}
