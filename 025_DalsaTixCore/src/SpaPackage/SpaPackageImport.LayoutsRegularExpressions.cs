/*
 * Imports capture control layouts and regular expressions from a SPA package. Each method
 * deserializes the XML of the first exported item into a typed collection and passes each entry
 * through CanImportItem, using the package data, child packages and options. Entries that pass go
 * to importExportHelper with the OverwriteNonVersionedItems option and the shared import result.
 * Layout import rejects layouts that already exist and records each failure as a per-item error
 * instead of stopping. Regular expression import records no errors itself and lets exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Agility.Common.Validation;
using DalsaTix.Azure.Common;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Security;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using Microsoft.Xrm.Sdk;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageImport
    {
        #region Internal Untracked Methods
        /// <summary>
        /// This method will import a capture control layouts
        /// </summary>
        public void InternalImportCaptureControlLayout(ResourceIdentity resource, SpaExportedItemCollection exportedCaptureControlLayouts, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Only the result is validated. Any other null argument fails the guard below, and the
            // method then returns without doing anything.
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // Check if capture control layouts are not null.
            if (importOptions != null && exportedCaptureControlLayouts != null
                && exportedCaptureControlLayouts.Count > 0 && spaPackageImportExportData != null)
            {
                // Parse and get the capture control layouts from the xml.
                foreach (var tempControlLayout in (CaptureControlLayoutCollection)XmlConverter.ConvertFromXml(exportedCaptureControlLayouts[0].Xml, typeof(CaptureControlLayoutCollection)))
                {
                    // Only the XML of element 0 is parsed, so any further items in
                    // exportedCaptureControlLayouts are ignored. CanImportItem filters each layout
                    // by its Id and the CaptureControlLayout artifact type.
                    if (CanImportItem(tempControlLayout.Identity.Id, SpaPackageArtifactType.CaptureControlLayout,
                        spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // The existence check and the save share one try block. A UserException
                        // from either one becomes an error entry for that layout, and the loop
                        // goes on to the next layout. Other exception types are not caught and end
                        // the whole import.
                        try
                        {
                            // A new FormReader is created for each layout in the loop.
                            FormReader forms = new FormReader();
                            // If the control layout already exists then throw an exception
                            if (forms.DoesCaptureControlLayoutExist(tempControlLayout.Identity))
                            {
                                // This check runs before the save, so an existing layout is never
                                // saved over, even when OverwriteNonVersionedItems is true.
                                // Throwing sends the duplicate into the catch below as an ordinary
                                // per-item error.
                                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureControlLayoutAlreadyExists, null, tempControlLayout.Identity.Name);
                            }
                          
                            // Save the capture control layout.
                            importExportHelper.SaveCaptureControlLayout(resource, tempControlLayout, true,
                                                                        importOptions.OverwriteNonVersionedItems,
                                                                        spaPackageImportResult);
                        }
                        catch (UserException userException)
                        {
                            // The error gets a new identity that holds only the Id and Name of the
                            // failed layout.
                            SpaPackageItemImportError<CaptureControlLayoutIdentity> captureLayoutError =
                                                    new SpaPackageItemImportError<CaptureControlLayoutIdentity>();
                            captureLayoutError.Identity = new CaptureControlLayoutIdentity
                            {
                                Id = tempControlLayout.Identity.Id,
                                Name = tempControlLayout.Identity.Name
                            };

                            // The error codes are compared as integers. For a duplicate, the
                            // message is rebuilt from the error string table with the layout name
                            // under invariant culture. For any other code, the exception's own
                            // message is used.
                            if ((Int32)userException.ErrorCode == (Int32)ErrorCode.CaptureControlLayoutAlreadyExists)
                            {
                                captureLayoutError.Error = new ImportErrorsInfo();
                                captureLayoutError.Error.Errors.Add(
                                     string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureControlLayoutAlreadyExists),
                                     tempControlLayout.Identity.Name));
                                spaPackageImportResult.CaptureControlLayouts.Add(captureLayoutError);
                            }
                            else
                            {
                                captureLayoutError.Error = new ImportErrorsInfo();
                                captureLayoutError.Error.Errors.Add(userException.Message);
                                spaPackageImportResult.CaptureControlLayouts.Add(captureLayoutError);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method will import regular expression
        /// </summary>
        public void InternalImportRegularExpression(SpaExportedItemCollection exportedRegularExpressions, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Check if regular expressions are not null.
            if (importOptions != null && exportedRegularExpressions != null
                && exportedRegularExpressions.Count > 0 && spaPackageImportExportData != null)
            {
                // Parse and get the regular expressions from the xml.
                foreach (var tempRegularExpression in (RegularExpressionCollection)XmlConverter.ConvertFromXml(exportedRegularExpressions[0].Xml, typeof(RegularExpressionCollection)))
                {
                    // As with layouts, only the first exported item's XML is read. There is no
                    // existence check and no catch here, so duplicates are left to
                    // SaveRegularExpression. Any exception it throws stops the remaining
                    // expressions from being imported and is not recorded in
                    // spaPackageImportResult.
                    if (CanImportItem(tempRegularExpression.Identity.Id, SpaPackageArtifactType.RegularExpression,
                        spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // Save the regular expression.
                        importExportHelper.SaveRegularExpression(tempRegularExpression, true,
                                                                 importOptions.OverwriteNonVersionedItems,
                                                                 spaPackageImportResult);


                    }
                }

            }
        }


        #endregion Internal Untracked Methods
    }
}
