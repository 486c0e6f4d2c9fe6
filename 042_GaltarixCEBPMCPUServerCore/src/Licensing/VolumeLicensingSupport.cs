/*
 * Tracks which license codes each page used and turns them into per-code page counts that are
 * charged in one batch. CheckForLicenseAvailability asks the licensing singleton before any work
 * and throws when no volume is available. RegisterPageLicenseUsage records codes against a page
 * id. CountAndUpdatePageLicensing then counts one page per code only where the page is not yet
 * marked as charged for that code, and sets and saves those marks on the page. Charge finally
 * sends each positive counter to DecreaseVolume for the tenant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using System.Collections.Concurrent;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.Licensing
{
	public class VolumeLicensingSupport : IVolumeLicensingSupport
	{
		private readonly Logger _logger = Logger.GetAssemblyLogger<VolumeLicensingSupport>();
		/// <summary>
		/// The constructor fills this with one counter per LicenseCode value, so every code has a
		/// counter from the start.
		/// </summary>
		private readonly Dictionary<LicenseCode, ConcurrentInt> _volumeToDecrease = new Dictionary<LicenseCode, ConcurrentInt>();
		/// <summary>
		/// Maps a page id to the codes that page used; because the value is a set, registering the
		/// same code twice for a page counts once.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, HashSet<LicenseCode>> _pageLicenseUsage = new ConcurrentDictionary<Guid, HashSet<LicenseCode>>();

		public VolumeLicensingSupport()
		{
			foreach (LicenseCode code in Enum.GetValues(typeof(LicenseCode)))
			{
				_volumeToDecrease[code] = new ConcurrentInt();
			}
		}

		public void RegisterPageLicenseUsage(Guid pageGuid, LicenseCode code)
		{
			if (!_pageLicenseUsage.ContainsKey(pageGuid))
			{
				_pageLicenseUsage[pageGuid] = new HashSet<LicenseCode>();
			}

			_pageLicenseUsage[pageGuid].Add(code);
		}

		/// <summary>
		/// Goes through CheckVolumeAvailability, which sends zero units, and throws
		/// CPUServerException when the returned volume is neither positive nor the evaluation
		/// marker.
		/// </summary>
		public void CheckForLicenseAvailability(LicenseCode code, TenantInformation tenantInfo)
		{
			var volumeState = Singleton<GaltarixLicensing>.Instance.CheckVolumeAvailability(code, tenantInfo);

			if (!volumeState.IsVolumeAvailable)
			{
				throw new CPUServerException(string.Format(CultureInfo.CurrentCulture,"No '{0}' license available. Contact your administrator.", code.ToString("F")));
			}

			this._logger.LogInfo("License of type '{0}' is available. Volume type is {1}", code.ToString("F"), volumeState.LicensingType);
			LogLicenseVolumeValue(volumeState, code);
		}

		/// <summary>
		/// A page with no registered usage returns here without its licensing information being
		/// read or saved.
		/// </summary>
		public void CountAndUpdatePageLicensing(IPage page)
		{
			var pageGuid = new Guid(page.Id);
			if (!this._pageLicenseUsage.ContainsKey(pageGuid))
			{
				return;
			}

			var usedlicenses = this._pageLicenseUsage[pageGuid];

			bool usedImagingLicense = false;
			bool usedTransformationLicense = false;
			bool usedBarcodeLicense = false;
			bool usedCursiveFieldLicense = false;
			bool usedCursivePageLicense = false;
			bool usedCheckRecognitionLicense = false;
			bool usedArabicRecognitionLicense = false;

			// Codes without a case here are ignored, so this method never counts them.
			foreach (var licenseCode in usedlicenses)
			{
				switch (licenseCode)
				{
					case LicenseCode.CursiveFieldVolume:
						usedCursiveFieldLicense = true;
						break;
					case LicenseCode.CursivePageVolume:
						usedCursivePageLicense = true;
						break;
					case LicenseCode.CheckRecognitionVolume:
						usedCheckRecognitionLicense = true;
						break;
					case LicenseCode.ArabicRecognitionVolume:
						usedArabicRecognitionLicense = true;
						break;
					case LicenseCode.BarcodeVolume:
						usedBarcodeLicense = true;
						break;
					case LicenseCode.KtaImaging:
						usedImagingLicense = true;
						break;
					case LicenseCode.KtmPageVolume:
						usedTransformationLicense = true;
						break;
				}
			}

			// barcodes are "virtual" licenses, they always need KTA and may be combined with another license type
			if (usedBarcodeLicense && (!usedTransformationLicense))
			{
				usedImagingLicense = true;
			}

			var licensingInformation = page.GetLicensingInformation();
			// A code whose charged flag is already set on the page adds nothing, so a later call
			// for a page whose flags were saved counts nothing more for those codes.
			bool someLicenseCharged = false;

			// price imaging if necessary
			if (usedImagingLicense && (!licensingInformation.ImagingVolumeCharged))
			{
				licensingInformation.ImagingVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.KtaImaging].Increment();
			}

			// price transformation if necessary
			if (usedTransformationLicense && (!licensingInformation.TransformationVolumeCharged))
			{
				licensingInformation.TransformationVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.KtaTransformation].Increment();
			}

			if (usedCursiveFieldLicense && (!licensingInformation.CursiveFieldVolumeCharged))
			{
				licensingInformation.CursiveFieldVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.CursiveFieldVolume].Increment();
			}

			if (usedCursivePageLicense && (!licensingInformation.CursivePageVolumeCharged))
			{
				licensingInformation.CursivePageVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.CursivePageVolume].Increment();
			}

			if (usedCheckRecognitionLicense && (!licensingInformation.CheckRecognitionVolumeCharged))
			{
				licensingInformation.CheckRecognitionVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.CheckRecognitionVolume].Increment();
			}

			if (usedArabicRecognitionLicense && (!licensingInformation.ArabicRecognitionVolumeCharged))
			{
				licensingInformation.ArabicRecognitionVolumeCharged = true;
				someLicenseCharged = true;
				this._volumeToDecrease[LicenseCode.ArabicRecognitionVolume].Increment();
			}

			// The information is saved only when at least one flag changed.
			if (someLicenseCharged)
			{
				page.SaveLicensingInformation(licensingInformation);
			}
		}

		/// <summary>
		/// Makes one DecreaseVolume call per code with a positive count, in enum order. If a call
		/// throws, the loop stops before the clear and the counts are kept.
		/// </summary>
		public void Charge(TenantInformation tenant)
		{
			foreach (LicenseCode code in (LicenseCode[]) Enum.GetValues(typeof(LicenseCode)))
			{
				if (this._volumeToDecrease[code].Value > 0)
				{
					this._logger.LogInfo("Decrease '{0}' volume license for {1} pages.", code.ToString("F"), this._volumeToDecrease[code].Value);

					var volumeState = Singleton<GaltarixLicensing>.Instance.DecreaseVolume(code, this._volumeToDecrease[code].Value, tenant);
					LogLicenseVolumeValue(volumeState, code);
				}
			}

			this._volumeToDecrease.Clear();
		}

		/// <summary>
		/// Increments go through Interlocked, so concurrent pages do not lose counts; Value is a
		/// plain read.
		/// </summary>
		private class ConcurrentInt
		{
			private int _value = 0;

			public int Value
			{
				get
				{
					return this._value;
				}
			}

			public void Increment()
			{
				System.Threading.Interlocked.Increment(ref this._value);
			}
		}

		/// <summary>
		/// Logs the remaining volume reported for the code, including -1 for an evaluation volume.
		/// </summary>
		private void LogLicenseVolumeValue(LicensingVolume volumeState, LicenseCode code)
		{
			this._logger.LogInfo("Remaining volume count of type {0} is: {1}", code.ToString("F"), volumeState.VolumeRemaining);
		}
	}
}
