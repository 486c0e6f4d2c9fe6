/*
 * Keeps per-page licensing flags in a text extension on the page, under one fixed extension name.
 * GetLicensingInformation reads and parses that extension for a page whose Id has already been
 * created. SaveLicensingInformation first reloads the stored info, rejecting a save for another
 * page or one that would turn any charged flag from true back to false, then writes the serialized
 * value. UpdateImagingVolume builds on both to mark pages as imaging-charged, and
 * DropLicensingInformation removes the extension. Failures inside the get and save steps are
 * logged, handed to ExceptionHandler and rethrown.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Licensing
{
    /// <summary>
    /// Api for working with page-level licensing information.
    /// </summary>
    public static class PageLicensingExtension
    {
        /// <summary>
        /// This key is the single extension that get, save and drop all read or write.
        /// </summary>
        internal const string PageLicensingInfoExtension = "Galtarix.CEBPM.Internal";

        /// <summary>
        /// Returns page-related licensing information from the page.
        /// </summary>
        /// <param name="page">Page to get licensing info from.</param>
        /// <returns>Licensing information for the page.</returns>
        public static PageLicensingInfo GetLicensingInformation(this IPage page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            // A page without a created Id is rejected, because the stored info is tied to page.Id.
            if (String.IsNullOrEmpty(page.Id) || page.Id.IsNew())
                throw new ArgumentException("Page Id must be created", "page");

            using (new ScopeLog($"Getting licensing information from page {page.Id}"))
            {
                try
                {
                    // The raw extension text and the page Id are both passed to the parser, so the
                    // result carries the page's Id.
                    var extension = page.GetTextExtension(PageLicensingInfoExtension);
                    return LicensingInfoAccessor.GetLicensingInformation(page.Id, extension);
                }
                catch (Exception e)
                {
                    LogTool.LogExceptionError(e, $"Failed to get licensing information from page {page.Id}");
                    ExceptionHandler.HandleGenericException("Failed to get licensing information from page", e, DSErrorCode.Undefined);
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves page-related licensing information for the page.
        /// </summary>
        /// <param name="page">Page to save licensing info to.</param>
        /// <param name="licensingInfo">Licensing information to be saved.</param>
        public static void SaveLicensingInformation(this IPage page, PageLicensingInfo licensingInfo)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            if (licensingInfo == null)
                throw new ArgumentNullException("licensingInfo");
            
            using (new ScopeLog($"Saving licensing information to page {page.Id}"))
            {
                try
                {
                    // Reading the current info here makes saving subject to the same created-Id
                    // rule as reading.
                    ValidateLicenseInfo(page.GetLicensingInformation(), licensingInfo);
                    var stringValue = LicensingInfoAccessor.LicenseInfoToTextExtension(licensingInfo);
                    page.SetTextExtension(PageLicensingInfoExtension, stringValue);
                }
                catch (Exception e)
                {
                    LogTool.LogExceptionError(e, $"Failed to save licensing information to page {page.Id}");
                    ExceptionHandler.HandleGenericException("Failed to save licensing information to page", e, DSErrorCode.Undefined);
                    throw;
                        
                }
            }
        }

        /// <summary>
        /// Charges imaging volume once per page and returns how many pages changed. With three
        /// pages, one already charged, two are saved and the result is 2. A null sequence returns
        /// 0, while a null page inside it throws from GetLicensingInformation.
        /// </summary>
        public static int UpdateImagingVolume(IEnumerable<IPage> pages)
        {
            var result = 0;
            if (pages != null)
            {
                foreach (var page in pages)
                {
                    var licenseInfo = GetLicensingInformation(page);
                    // Already-charged pages are skipped, so repeated calls never count a page
                    // twice.
                    if (!licenseInfo.ImagingVolumeCharged)
                    {
                        licenseInfo.ImagingVolumeCharged = true;
                        page.SaveLicensingInformation(licenseInfo);
                        ++result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The extension is deleted only when it holds text; a page without licensing info is left
        /// as is.
        /// </summary>
        public static void DropLicensingInformation(this IPage page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            var extension = page.GetTextExtension(PageLicensingInfoExtension);
            if (!string.IsNullOrEmpty(extension))
            {
                page.DeleteExtension(PageLicensingInfoExtension);
            }
        }
        

        /// <summary>
        /// Charged flags may only go from false to true. Setting one that is already true, or
        /// leaving a false one false, passes, but clearing a true flag throws
        /// InvalidOperationException.
        /// </summary>
        private static void ValidateLicenseInfo(PageLicensingInfo oldLicensingInfo, PageLicensingInfo newLicenseInfo)
        {
            if (oldLicensingInfo == null)
                throw new ArgumentNullException("oldLicensingInfo");
            if (newLicenseInfo == null)
                throw new ArgumentNullException("newLicenseInfo");

            // A mismatched PageId means the info was read from another page, so saving it is
            // refused.
            if (oldLicensingInfo.PageId != newLicenseInfo.PageId)
                throw new InvalidOperationException("Attempt to save licensing info object that belongs to different page");

            if (oldLicensingInfo.ImagingVolumeCharged && !newLicenseInfo.ImagingVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.ImagingVolumeCharged from True to False is not allowed.");

            if (oldLicensingInfo.TransformationVolumeCharged && !newLicenseInfo.TransformationVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.TransformationVolumeCharged from True to False is not allowed.");

            if (oldLicensingInfo.CursiveFieldVolumeCharged && !newLicenseInfo.CursiveFieldVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.CursiveFieldVolumeCharged from True to False is not allowed.");

            if (oldLicensingInfo.CursivePageVolumeCharged && !newLicenseInfo.CursivePageVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.CursivePageVolumeCharged from True to False is not allowed.");

            if (oldLicensingInfo.CheckRecognitionVolumeCharged && !newLicenseInfo.CheckRecognitionVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.CheckRecognitionVolumeCharged from True to False is not allowed.");

            if (oldLicensingInfo.ArabicRecognitionVolumeCharged && !newLicenseInfo.ArabicRecognitionVolumeCharged)
                throw new InvalidOperationException(
                    "Changing the value of PageLicensingInfo.ArabicRecognitionVolumeCharged from True to False is not allowed.");
        }
    }
}
