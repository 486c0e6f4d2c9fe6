/*
 * Extension methods that keep a page's licensing record as a text extension under one fixed key,
 * converting between that text and PageLicensingInfo through LicensingInfoAccessor. Saving first
 * rereads the stored record. It rejects the new one if it names another page or turns any charged
 * flag from true back to false, so charges only accumulate. UpdateImagingVolume uses the get and
 * save pair to charge imaging volume once per page. Failures inside the get and save bodies are
 * logged and rethrown as DocumentServicesException with E_SERVER.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    /// <summary>
    /// A utility class to get or save licensing information to Page
    /// </summary>
    public static class PageLicensingExtension
    {
        static readonly Logger Logger = Logger.GetInstance();
        /// <summary>
        /// Name of the page text extension that holds the serialized licensing record; every method
        /// here reads, writes or deletes this one key.
        /// </summary>
        internal const string PageLicensingInfoExtension = "Galtarix.CEBPM.Internal";

        /// <summary>
        /// Gets licensing information from Page
        /// </summary>
        /// <param name="page">Page object</param>
        /// <returns>Licensing info of the page</returns>
        /// <exception cref="ArgumentNullException">Page parameter cannot be null</exception>
        /// <exception cref="ArgumentException">Invalid page id</exception>
        /// <exception cref="DocumentServicesException">Invalid request or error occurred in licensing DLL</exception>
        public static PageLicensingInfo GetLicensingInformation(this IPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // These checks sit before the try block, so this ArgumentException and the null check
            // above reach the caller unwrapped.
            if (string.IsNullOrEmpty(page.Id) || Utils.IsNew(page.Id))
            {
                throw new ArgumentException("Page Id must be created", "page");
            }

            // The begin token exists only at debug level; the finally block passes it to LogEnd,
            // or passes null otherwise.
            var logger = Logger.IsDebug() ? Logger.LogDebugBegin(string.Format("Getting licensing information from page {0}", page.Id)) : null;

            try
            {
                var licensingInfoText = page.GetTextExtension(PageLicensingInfoExtension);

                return LicensingInfoAccessor.GetLicensingInformation(page.Id, licensingInfoText);
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("Failed to get licensing information from page {0}", page.Id), e);
                // Any failure in the try block, including one from LicensingInfoAccessor, reaches
                // the caller as DocumentServicesException with the original as its inner
                // exception.
                throw new DocumentServicesException(DSErrorCode.E_SERVER, "Failed to get licensing information from page", e);
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Saves licensing information to Page
        /// </summary>
        /// <param name="page">Page object</param>
        /// <param name="licensingInfo">Licensing info to save</param>
        /// <exception cref="ArgumentNullException">Page parameter cannot be null</exception>
        /// <exception cref="DocumentServicesException">Invalid request or error occurred in licensing DLL</exception>
        public static void SaveLicensingInformation(this IPage page, PageLicensingInfo licensingInfo)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            if (licensingInfo == null)
            {
                throw new ArgumentNullException("licensingInfo");
            }

            var logger = Logger.IsDebug() ? Logger.LogDebugBegin(string.Format("Saving licensing information to page {0}", page.Id)) : null;

            try
            {
                // Rereading the stored record is what makes validation possible. It also means a
                // page with an empty or new id fails here, and the catch below wraps that
                // ArgumentException in DocumentServicesException.
                var existingLicensingInfo = page.GetLicensingInformation();
                // Example: the stored ImagingVolumeCharged is true and the new record has false,
                // so InvalidOperationException is thrown before anything is written.
                ValidateLicenseInfo(existingLicensingInfo, licensingInfo);

                // The whole record is turned into text and stored under the same key it was read
                // from.
                var licensingInfoText = LicensingInfoAccessor.LicenseInfoToTextExtension(licensingInfo);

                page.SetTextExtension(PageLicensingInfoExtension, licensingInfoText);
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("Failed to save licensing information to page {0}", page.Id), e);
                throw new DocumentServicesException(DSErrorCode.E_SERVER, "Failed to save licensing information to page", e);
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Adds a set of pages to Imaging Volume license report
        /// </summary>
        /// <param name="pages">List of pages to add</param>
        /// <returns>Count of added pages</returns>
        /// <exception cref="ArgumentNullException">Page parameter cannot be null</exception>
        /// <exception cref="DocumentServicesException">Invalid request or error occurred in licensing DLL</exception>
        public static int UpdateImagingVolume(this IEnumerable<IPage> pages)
        {
            // Counts only pages charged by this call; a null sequence yields 0.
            var resultCount = 0;

            if (pages != null)
            {
                // Pages are handled one at a time. If a save fails midway, the earlier pages stay
                // charged and the exception propagates without the count.
                foreach (var page in pages)
                {
                    // A null element throws ArgumentNullException here, because an extension
                    // method can be called on a null reference.
                    var lic = page.GetLicensingInformation();
                    // Already charged pages are skipped. With three pages of which one is charged,
                    // two are saved and 2 is returned.
                    if (!lic.ImagingVolumeCharged)
                    {
                        lic.ImagingVolumeCharged = true;
                        page.SaveLicensingInformation(lic);
                        resultCount++;
                    }
                }
            }

            return resultCount;
        }

        /// <summary>
        /// Removes licensing information from page
        /// </summary>
        /// <param name="page">Page object</param>
        /// <exception cref="ArgumentNullException">Page parameter cannot be null</exception>
        /// <exception cref="DocumentServicesException">Invalid request or error occurred in licensing DLL</exception>
        public static void DropLicensingInformation(this IPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // There is no id check or try block here, so exceptions from the page calls reach the
            // caller as they are.
            var existingLicensingInfoText = page.GetTextExtension(PageLicensingInfoExtension);

            // Deleting only when text exists makes dropping a page that has no record a no-op.
            if (!string.IsNullOrEmpty(existingLicensingInfoText))
            {
                page.DeleteExtension(PageLicensingInfoExtension);
            }
        }

        /// <summary>
        /// Each of the six charged flags may stay the same or go from false to true. Going from
        /// true to false, or a different PageId, throws InvalidOperationException; a null record
        /// throws ArgumentNullException.
        /// </summary>
        private static void ValidateLicenseInfo(PageLicensingInfo oldLicensingInfo, PageLicensingInfo newLicenseInfo)
        {
            if (oldLicensingInfo == null)
            {
                throw new ArgumentNullException("oldLicensingInfo");
            }
            if (newLicenseInfo == null)
            {
                throw new ArgumentNullException("newLicenseInfo");
            }

            // Stops a record read from one page from being saved onto another.
            if (oldLicensingInfo.PageId != newLicenseInfo.PageId)
            {
                throw new InvalidOperationException(@"Attempt to save licensing info object that belongs to different page");
            }

            if (oldLicensingInfo.ImagingVolumeCharged && !newLicenseInfo.ImagingVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.ImagingVolumeCharged from True to False is not allowed.");
            }

            if (oldLicensingInfo.TransformationVolumeCharged && !newLicenseInfo.TransformationVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.TransformationVolumeCharged from True to False is not allowed.");
            }
            if (oldLicensingInfo.CursiveFieldVolumeCharged && !newLicenseInfo.CursiveFieldVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.CursiveFieldVolumeCharged from True to False is not allowed.");
            }
            if (oldLicensingInfo.CursivePageVolumeCharged && !newLicenseInfo.CursivePageVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.CursivePageVolumeCharged from True to False is not allowed.");
            }
            if (oldLicensingInfo.CheckRecognitionVolumeCharged && !newLicenseInfo.CheckRecognitionVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.CheckRecognitionVolumeCharged from True to False is not allowed.");
            }
            if (oldLicensingInfo.ArabicRecognitionVolumeCharged && !newLicenseInfo.ArabicRecognitionVolumeCharged)
            {
                throw new InvalidOperationException("Changing the value of PageLicensingInfo.ArabicRecognitionVolumeCharged from True to False is not allowed.");
            }
        }
    }
}
