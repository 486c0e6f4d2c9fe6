/*
 * Turns the two numbers returned by the license server into a single remaining volume and its
 * type. Positive primary is checked first, then positive rollover, then the evaluation marker -1,
 * and finally zero primary.
 */
using System;
using System.Globalization;

namespace Galtarix.CEBPM.CPUServer.Core.Licensing
{
	public class LicensingVolume
	{
		private const long EvaluationVolume = -1;

		/// <summary>
		/// Examples: (0, 20) gives Rollover 20, and (-1, 5) gives Rollover 5 because the reserved
		/// check comes first. (0, 0) gives Primary 0, and (-2, 0) throws.
		/// </summary>
		public LicensingVolume(long primaryVolume, long reservedVolume)
		{
			long volume;
			LicensingVolumeType type;

			if (primaryVolume > 0)
			{
				volume = primaryVolume;
				type = LicensingVolumeType.Primary;
			}
			else if (reservedVolume > 0)
			{
				volume = reservedVolume;
				type = LicensingVolumeType.Rollover;
			}
			else if (primaryVolume == EvaluationVolume)
			{
				volume = EvaluationVolume;
				type = LicensingVolumeType.Evaluation;
			}
			else if (primaryVolume == 0)
			{
				volume = primaryVolume;
				type = LicensingVolumeType.Primary;
			}
			else
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Unknown volume was specified, primary: {0}, reserved: {1}", primaryVolume, reservedVolume));

			this.VolumeRemaining = volume;
			this.LicensingType = type;
		}

		public LicensingVolumeType LicensingType
		{
			get; private set;
		}

		public long VolumeRemaining
		{
			get; private set;
		}

		public bool IsVolumeAvailable
		{
			get
			{
				// True for any positive volume or the evaluation marker, so a Primary volume of
				// zero reports none available.
				return this.VolumeRemaining > 0 || this.VolumeRemaining == EvaluationVolume;
			}
		}
	}
}
