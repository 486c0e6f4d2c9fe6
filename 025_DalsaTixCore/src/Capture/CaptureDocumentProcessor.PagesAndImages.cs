namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.OCR;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.TransformationServer;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using Galtarix.TaldeRo.DocumentServices.Api.Structures;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
    using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
    using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;
    using BinaryData = DalsaTix.Core.Model.Capture.BinaryData;

    /// <summary>
    /// This class contains document capture methods.
    /// </summary>
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Rejects the given pages.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="documentId">
        /// The document id.
        /// </param>
        /// <param name="pageIndexes">
        /// The page indexes.
        /// </param>
        /// <param name="reason">The rejection reason.</param>
        public void RejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes, string reason)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Rejection requires at least one page index, and an empty collection throws here.
            // Unreject only requires the collection to be non-null.
            ArgumentValidator.ValidateListForNotNullOrEmpty("pageIndexes", pageIndexes);
            CommonInfo info = new CommonInfo();

            // The populated common info, built with the session id and no reporting data, selects
            // the context the SDK service runs under.
            using (ISdkService documentService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, info, null, true)))
            {
                documentService.RejectPages(documentId, pageIndexes.ConvertToList(), reason);
            }
        }

        /// <summary>
        /// Restores the given pages from rejection state.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Unreject",
            Justification = "needed")]
        public void UnrejectPages(string sessionId, string documentId, PageIndexCollection pageIndexes)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // Only null is rejected, so an empty collection still reaches the service.
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);
            CommonInfo info = new CommonInfo();

            using (ISdkService documentService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, info, null, true)))
            {
                documentService.UnrejectPages(documentId, pageIndexes.ConvertToList());
            }
        }

        /// <summary>
        /// Gets the rejected pages.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="documentId">The document Id.</param>
        /// <returns>
        /// <see cref="RejectedPages"/>
        /// </returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "Needed",
            MessageId = "commonInfo")]
        public RejectedPages GetRejectedPages(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            RejectedPages rejectedPages = new RejectedPages();
            // This initial empty list is replaced by the out argument of
            // GetDocumentHasRejectedPages below.
            IEnumerable<int> rejectedPageIndexes = new List<int>();

            using (ISdkService documentService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), null, true)))
            {
                // The service reports through its return value whether any page is rejected, and
                // reports the indexes through the out parameter. The indexes are copied only when
                // the out list is non-null, so a null list yields an empty PageIndexes collection
                // rather than an exception.
                rejectedPages.HasRejectedPage = documentService.GetDocumentHasRejectedPages(documentId, out rejectedPageIndexes);

                if (rejectedPageIndexes != null)
                {
                    foreach (int index in rejectedPageIndexes)
                    {
                        rejectedPages.PageIndexes.Add(new PageIndex { Index = index });
                    }
                }
            }

            return rejectedPages;
        }

        /// <summary>
        /// Splits the document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">
        /// The reporting Data.
        /// </param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>The new document id.</returns>
        public string SplitDocument(string sessionId, ReportingData reportingData, string documentId, int pageIndex)
        {
            CommonInfo info = new CommonInfo();

            using (ISdkService ds = GetSdkDocumentServices(PopulateCommonInfo(sessionId, info, reportingData, true)))
            {
                // Passing false as the third argument keeps the split on the document level. The
                // returned id is that of the destination document created from pageIndex onward.
                return ((FieldContainer)(ds.SplitDocument(documentId, pageIndex, false).DestinationResult.Document)).Id;
            }
        }

        /// <summary>
        /// Sets the folder fields status.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="fieldsStatus">The fields status.</param>
        public void SetFolderFieldsStatus(string sessionId, ReportingData reportingData, string folderId, FieldStatusCollection fieldsStatus)
        {
            ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                // Field identities are collected alongside the status data so that the
                // after-change handler can resynchronize validation results for exactly the fields
                // set in this call.
                List<RuntimeFieldIdentity> fieldIdentities = new List<RuntimeFieldIdentity>(fieldsStatus.Count);
                List<FieldStatusData> fieldStatusToSet = new List<FieldStatusData>(fieldsStatus.Count);

                foreach (FieldStatus fs in fieldsStatus)
                {
                    RuntimeFieldIdentity fieldIdentity = fs.FieldIdentity;
                    fieldIdentities.Add(fieldIdentity);
                    fieldStatusToSet.Add(
                        new FieldStatusData
                        {
                            FieldId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(
                                    fieldIdentity.Id,
                                    fieldIdentity.TableRow,
                                    fieldIdentity.TableColumn),
                            UpdateType = fs.Status,
                            FieldValue = fs.FieldValue,
                            ErrorMessage = fs.ErrorMessage
                        });
                }

                // The handler runs after the SDK applies the status change. It resyncs validation
                // results on the changed folder using the same open service instance, so it must
                // be created inside this using block.
                var folderHandler = new FolderSdkHandler
                {
                    AfterChangeHandler = (folder) =>
                    {
                        SyncValidationResultsAfterFieldChange(ds, fieldIdentities, folder, folder.Fields);
                    }
                };

                ds.SetFolderFieldsStatus(folderId, fieldStatusToSet, folderHandler);
            }
        }

        /// <summary>
        /// sets the document fields status.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fieldsStatus">The field status.</param>
        public void SetDocumentFieldsStatus(string sessionId, ReportingData reportingData, string documentId, FieldStatusCollection fieldsStatus)
        {
            ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);

            // An empty collection returns before any service is opened, so no SDK call or
            // validation sync happens. The folder variant has no such early return and always
            // calls the service.
            if (fieldsStatus.Count == 0)
            {
                return;
            }

            List<FieldStatusData> fieldStatusDataList = new List<FieldStatusData>(fieldsStatus.Count);
            List<RuntimeFieldIdentity> fieldIdentities = new List<RuntimeFieldIdentity>(fieldsStatus.Count);

            foreach (FieldStatus fieldStatus in fieldsStatus)
            {
                RuntimeFieldIdentity fieldIdentity = fieldStatus.FieldIdentity;
                fieldIdentities.Add(fieldIdentity);

                fieldStatusDataList.Add(
                    new FieldStatusData
                        {
                            FieldId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(
                                fieldIdentity.Id,
                                fieldIdentity.TableRow,
                                fieldIdentity.TableColumn),
                            UpdateType = fieldStatus.Status,
                            FieldValue = fieldStatus.FieldValue,
                            ErrorMessage = fieldStatus.ErrorMessage
                        });
            }

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                // The handler captures the open service and the identity list. Validation results
                // are resynced only for the fields just changed, after the SDK applies them.
                var documentSdkHandler = new DocumentSdkHandler
                {
                    AfterChangeHandler = (doc) =>
                    {
                        SyncValidationResultsAfterFieldChange(ds, fieldIdentities, doc, doc.Fields);
                    }
                };

                ds.SetDocumentFieldsStatus(documentId, fieldStatusDataList, documentSdkHandler);
            }
        }

        /// <summary>
        /// Sets the document field status.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="documentFieldStatus">The document field status.</param>
        /// <param name="message">The message.</param>
        /// <param name="fieldValue">The field value.</param>
        public void SetDocumentFieldStatus(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity, FieldStatusUpdateAction documentFieldStatus, string message, object fieldValue)
        {
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                FieldStatusData fieldStatusData = new FieldStatusData
                {
                    FieldId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(fieldIdentity.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn),
                    UpdateType = documentFieldStatus,
                    FieldValue = fieldValue,
                    ErrorMessage = message
                };

                var documentSdkHandler = new DocumentSdkHandler
                {
                    AfterChangeHandler = (doc) =>
                    {
                        // Only this one field identity is passed for the validation resync,
                        // matching the single status item sent below.
                        SyncValidationResultsAfterFieldChange(ds, new[] { fieldIdentity }, doc, doc.Fields);
                    }
                };

                // Calling with only one item to set as ISdkValidationService.SetDocumentFieldsStatus verifies and syncs all the fields to sdk.
                ds.SetDocumentFieldsStatus(documentId, new[] { fieldStatusData }, documentSdkHandler);
            }
        }

        /// <summary>
        /// Inserts the table field rows.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="tableFieldId">The table field id.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <param name="rowsNumber">The rows number.</param>
        public void InsertTableFieldRows(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int insertIndex, int rowsNumber) 
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity tableId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity
            {
                FieldId = tableFieldId
            };

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                // Only FieldId is set on the table identity, and row and column are left at their
                // defaults, because the whole table is addressed and not a cell. insertIndex and
                // rowsNumber go to the SDK without range checks here.
                ds.InsertTableRows(documentId, tableId, insertIndex, rowsNumber);
            }
        }

        /// <summary>
        /// Deletes the table field row.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="tableFieldId">The table field id.</param>
        /// <param name="rowIndexes">The row indexes.</param>
        public void DeleteTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, RowIndexCollection rowIndexes)
        {
            ArgumentValidator.ValidateForNotNull("rowIndexes", rowIndexes);
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity tableId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity
            {
                FieldId = tableFieldId
            };

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                // The row indexes are converted to a plain list, and all of them are deleted in
                // one service call.
                ds.DeleteTableRow(documentId, tableId, rowIndexes.ConvertToList());
            }
        }

        /// <summary>
        /// Interpolates the table field.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="tableFieldId">The hierarchical table field id.</param>
        /// <param name="selectedIndex">Index of the selected.</param>
        public void InterpolateTableField(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int selectedIndex)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity tableId = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity
            {
                FieldId = tableFieldId
            };

            using (ISdkService ds = GetSdkDocumentServices(sessionId, reportingData))
            {
                // The -1 argument is passed unchanged to Interpolate. selectedIndex is the row
                // that the interpolation starts from.
                ds.Interpolate(documentId, tableId, selectedIndex, -1);
            }
        }

        /// <summary>
        /// Deletes the pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page id.</param>
        public void DeletePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes)
        {
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            CommonInfo info = new CommonInfo();

            // Deletion goes through the same populated context as the other page operations, with
            // reporting data attached.
            using (ISdkService documentService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, info, reportingData, true)))
            {
                documentService.DeletePages(documentId, pageIndexes.ConvertToList());
            }
        }

        /// <summary>
        /// Gets the image from the specific image id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="desiredWidth">The desired width of the image.</param>
        /// <param name="desiredHeight">The desired height of the image.</param>
        /// <param name="desiredFormat">The desired format of the image.</param>
        /// <returns>Returns an instance of <see cref="DocumentImage"/> class.</returns>
        public DocumentImage GetImage(string sessionId, ReportingData reportingData, string imageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo coreInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);
            DocumentImage docImage = new DocumentImage();

            // The incoming image id is encrypted with the session id as key. It must be decrypted
            // with that same session id before the document service can resolve it, and an id
            // issued to a different session will not decrypt to the same value.
            string realImageId = SymmetricEncryptionHelper.Decrypt(imageId, sessionId);

            using (ISdkService documentService = GetSdkDocumentServicesForImage(coreInfo))
            {
                string mimeType;
                using (Stream imageStream = documentService.GetImage(realImageId, out mimeType, desiredWidth, desiredHeight, desiredFormat))
                {
                    docImage.MimeType = mimeType;
                    // The buffer is sized from the stream length. Repeated reads fill it, and checked
                    // makes a length above int.MaxValue throw OverflowException instead of wrapping to
                    // a negative size.
                    docImage.Image = new byte[imageStream.Length];
                    int total = 0;
                    int count = checked((int)imageStream.Length);
                    int read;
                    while (total < count && (read = imageStream.Read(docImage.Image, total, count - total)) > 0)
                    {
                        total += read;
                    }
                }
            }

            return docImage;
        }

        /// <summary>
        /// Gets the page image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docId">The document id.</param>
        /// <param name="pageId">The page id.</param>
        /// <param name="desiredWidth">Desired width of the image.</param>
        /// <param name="desiredHeight">Desired height of the image.</param>
        /// <param name="desiredFormat">The desired format.</param>
        /// <returns>The page image stream.</returns>
        public Stream GetPageImage(string sessionId, string docId, string pageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo coreInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true);

            using (ISdkService ds = CaptureDsUtility.GetSdkDocumentServices(coreInfo, false))
            {
                // This variable only receives the MIME type output of GetImage. The value is
                // discarded, and the caller gets just the image bytes.
                var nullVariable = string.Empty;

                Stream stream = ds.GetImage(
                    docId,
                    pageId,
                    out nullVariable,
                    desiredWidth,
                    desiredHeight,
                    desiredFormat);

                // The service stream is copied into a memory stream before the using block
                // disposes the service. The returned stream therefore stays readable after the
                // service is gone.
                return ConvertStreamToMemoryStream(stream);
            }
        }

        /// <summary>
        /// Gets the masked page image.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageId">The page id.</param>
        /// <param name="desiredWidth">Desired width of the image.</param>
        /// <param name="desiredHeight">Desired height of the image.</param>
        /// <param name="desiredFormat">The desired format.</param>
        /// <returns>
        /// Instance of <see cref="DocumentImage"/> class.
        /// </returns>
        public DocumentImage GetMaskedPageImage(string sessionId, ReportingData reportingData, string documentId, string pageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo coreInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true);

            string mimeType = string.Empty;
            DocumentImage docImage = new DocumentImage();

            using (ISdkService ds = CaptureDsUtility.GetSdkDocumentServices(coreInfo, false))
            {
                // The masked image stream is disposed right after its bytes are copied into the
                // result, while the service is still open.
                using (Stream img = ds.GetMaskedPageImage(
                    documentId,
                    pageId,
                    out mimeType,
                    desiredWidth,
                    desiredHeight,
                    desiredFormat))
                {
                    docImage.MimeType = mimeType;
                    docImage.Image = ConvertStreamToArray(img);
                }
            }

            return docImage;
        }

        /// <summary>
        /// Gets the images.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="imageIds">The image ids.</param>
        /// <param name="desiredWidth">Required width of the image.</param>
        /// <param name="desiredHeight">Required height of the image.</param>
        /// <param name="desiredFormat">Required format of the image.</param>
        /// <returns>
        /// An instance of <see cref="DocumentImageCollection"/>
        /// </returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Already validated")]
        public DocumentImageCollection GetImages(string sessionId, ReportingData reportingData, [ValidatedNotNull] StringCollection imageIds, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo coreInfo = this.PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true);
            DocumentImageCollection imageCollection = new DocumentImageCollection();

            using (ISdkService documentService = GetSdkDocumentServicesForImage(coreInfo))
            {
                IList<string> mimeTypes;
                // All images are requested at the same size and format, and they are loaded as
                // full images rather than thumbnails.
                var imageOptions = new ImageLoadOptions
                {
                    Format = desiredFormat,
                    IsThumbnail = false,
                    Size = new System.Drawing.Size(desiredWidth, desiredHeight)
                };

                IEnumerable<Stream> imageEnumerable = documentService.GetImages(imageIds, out mimeTypes, imageOptions);
                try
                {
                    int index = 0;

                    // Each image's MIME type is matched by position, so the n-th stream takes
                    // mimeTypes[n]. This relies on GetImages returning types in the same order and
                    // count as the streams.
                    foreach (Stream stream in imageEnumerable)
                    {
                        DocumentImage documentImage = new DocumentImage
                        {
                            MimeType = mimeTypes[index++],
                            Image = ConvertStreamToArray(stream)
                        };

                        imageCollection.Add(documentImage);
                    }
                }
                finally
                {
                    // Disposal runs in finally, so streams are released even when conversion of
                    // one image throws partway through the collection.
                    foreach (Stream stream in imageEnumerable)
                    {
                        stream.Dispose();
                    }
                }
            }

            return imageCollection;
        }

        /// <summary>
        /// Moves the pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="toDocumentId">The target document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="insertIndex">The insert Index.</param>
        public void MovePages(string sessionId, ReportingData reportingData, string documentId, string toDocumentId, PageIndexCollection pageIndexes, int insertIndex)
        {
            ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

            CommonInfo info = new CommonInfo();
            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, info, reportingData, true)))
            {
                documentService.MovePages(documentId, toDocumentId, pageIndexes.ConvertToList(), insertIndex);
            }
        }

        /// <summary>
        /// Rotates the pages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="rotationType">Type of rotation.</param>
        /// <param name="preserveTextData">Whether text data should be preserved.</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Already validated")]
        public void RotatePages(string sessionId, ReportingData reportingData, string documentId, [ValidatedNotNull] PageIndexCollection pageIndexes, short rotationType, bool preserveTextData)
        {
            CommonInfo info = new CommonInfo();

            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, info, reportingData, true)))
            {
                // The short rotation code is cast directly to the data layer RotationType. Passing
                // null as the rendition rotates the page itself, and preserveTextData controls
                // whether recognized text is kept.
                documentService.RotatePages(documentId, pageIndexes.ConvertToList(), (Galtarix.CEBPM.DataLayer.Api.RotationType)rotationType, null, preserveTextData);
            }
        }

        /// <summary>
        /// Rotates the pages rendition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndexes">The page indexes.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="renditionName">The rendition name.</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Already validated")]
        public void RotatePagesRendition(string sessionId, ReportingData reportingData, string documentId, [ValidatedNotNull] PageIndexCollection pageIndexes, short rotationAngle, string renditionName)
        {
            CommonInfo info = new CommonInfo();

            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, info, reportingData, true)))
            {
                // Here the value is taken as an angle but cast to the same RotationType. Text data
                // is never preserved when only a named rendition is rotated.
                documentService.RotatePages(documentId, pageIndexes.ConvertToList(), (Galtarix.CEBPM.DataLayer.Api.RotationType)rotationAngle, renditionName, false);
            }
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="allowDeleteOnlineLearningFolder">if set to <c>true</c> [allow delete online learning folder].</param>
        /// <returns>
        ///  Instance of <see cref="DeletedObjectsInfo"/> class.
        /// </returns>
        public DeletedObjectsInfo DeleteFolder(string sessionId, ReportingData reportingData, string folderId, bool allowDeleteOnlineLearningFolder)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            // reportingData must be non-null here because its MarkCompleted flag is passed to
            // DeleteFolder.
            ArgumentValidator.ValidateForNotNull("reportingData", reportingData);

            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
               // allowDeleteOnlineLearningFolder is passed through unchanged, and the service
               // returns what was removed.
               return documentService.DeleteFolder(folderId, reportingData.MarkCompleted, allowDeleteOnlineLearningFolder);
            }
        }

        /// <summary>
        /// Splits the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="index">The index.</param>
        /// <param name="allowRootFolderSplit">allow Root Folder Split.</param>
        /// <returns>The new folder id.</returns>
        public string SplitFolder(string sessionId, ReportingData reportingData, string folderId, int index, bool allowRootFolderSplit)
        {
            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                // allowRootFolderSplit is forwarded unchanged, and the returned string is the new
                // folder id.
                return documentService.SplitFolder(folderId, index, allowRootFolderSplit);
            }
        }

        /// <summary>
        /// Moves the folder.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="toFolderId">The target folder id.</param>
        /// <param name="insertIndex">The insert index.</param>
        public void MoveFolder(string sessionId, ReportingData reportingData, string folderId, string toFolderId, int insertIndex)
        {
            using (ISdkService documentService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                documentService.MoveFolder(folderId, toFolderId, insertIndex);
            }
        }

        /// <summary>
        /// Creates a new document with the specified parameters.
        /// </summary>
        /// <param name="sessionId">the session identifier.</param>
        /// <param name="reportingData">The reporting Data.</param>
        /// <param name="parentId">The project, folder or document id where this document should be placed.</param>
        /// <param name="runtimeDocumentFields">Metadata to be set for the new document.</param>
        /// <param name="runtimeFolderFields">The runtime Folder Fields.</param>
        /// <param name="filePath">Path of a file to be inserted in the document.</param>
        /// <param name="insertIndex">Insert index, &lt;0 to insert at the end.</param>
        /// <param name="documentTypeId">InProcess Id.</param> 
        /// <param name="folderTypeId">The folder Type Id.</param>
        /// <param name="runtimeFieldProperties">The new document fields properties</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="pageImages">The page images.</param>
        /// <param name="pageDataList">The page data list.</param>
        /// <returns> The new document's DocumentIdentity.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "ok")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData", Justification = "we need to port old code as it is, Hence no changes are required.")]
        public DocumentIdentity CreateDocument2(
            string sessionId,
            ReportingData reportingData,
            string parentId,
            RuntimeFieldCollection runtimeDocumentFields,
            RuntimeFieldCollection runtimeFolderFields,
            string filePath,
            int insertIndex,
            string documentTypeId,
            string folderTypeId,
            FieldPropertiesCollection runtimeFieldProperties,
            ActivityType activityType,
            PageImageDataCollection pageImages,
            PageDataCollection pageDataList)

        {
            // This method only wraps the document-level arguments into a DocumentDataInput and
            // delegates to CreateDocument3. A negative insertIndex means insert at the end.
            return
                this.CreateDocument3(
                    sessionId: sessionId,
                    reportingData: reportingData,
                    activityType: (Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType)activityType,
                    parentId: parentId,
                    runtimeFolderFields: runtimeFolderFields,
                    folderTypeId: folderTypeId,
                    documentDataInput: new DalsaTix.Core.Model.Capture.DocumentDataInput
                    {
                        DocumentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId },
                        FilePath = filePath,
                        PageDataList = pageDataList,
                        PageImages = pageImages,
                        RuntimeFields = runtimeDocumentFields,
                        RuntimeFieldProperties = runtimeFieldProperties
                    },
                    insertIndex: insertIndex);
        }

        /// <summary>
        /// Creates one document under the parent folder from the document data input: from its
        /// bytes when it has them, else from its file path, page images or page data. The field
        /// properties of the input are set on the new document afterwards.
        /// </summary>
        public DocumentIdentity CreateDocument3(
            string sessionId,
            ReportingData reportingData,
            Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType activityType,
            string parentId,
            RuntimeFieldCollection runtimeFolderFields,
            string folderTypeId,
            DalsaTix.Core.Model.Capture.DocumentDataInput documentDataInput,
            int insertIndex)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentDataInput", documentDataInput);

            var parent = new CaptureObject { FolderId = parentId };
            string documentTypeId = documentDataInput.DocumentTypeIdentity != null ? documentDataInput.DocumentTypeIdentity.Id : null;
            RuntimeFieldCollection documentFields = documentDataInput.RuntimeFields ?? new RuntimeFieldCollection();
            CaptureObject created = documentDataInput.Data != null
                ? CreateDocumentUsingStream(sessionId, reportingData, parent, runtimeFolderFields, documentFields, documentDataInput.Data,
                    insertIndex, documentTypeId, documentDataInput.MimeType, folderTypeId, activityType)
                : CreateDocument(sessionId, reportingData, parent, documentFields, runtimeFolderFields, documentDataInput.FilePath,
                    insertIndex, documentTypeId, folderTypeId, activityType, documentDataInput.PageImages, documentDataInput.PageDataList);

            if (documentDataInput.RuntimeFieldProperties != null && documentDataInput.RuntimeFieldProperties.Count > 0)
            {
                SetFolderOrDocumentFieldPropertyValues(sessionId, reportingData, created.DocumentId, false, documentDataInput.RuntimeFieldProperties);
            }

            return new DocumentIdentity { DocumentId = created.DocumentId, FolderId = created.FolderId };
        }

        /// <summary>
        /// Creates the documents one after the other at the end of the parent folder.
        /// </summary>
        public DocumentIdentityCollection CreateDocuments2(
            string sessionId,
            ReportingData reportingData,
            string parentId,
            RuntimeFieldCollection runtimeFolderFields,
            string folderTypeId,
            Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType activityType,
            DocumentDataInputCollection documentData)
        {
            ArgumentValidator.ValidateForNotNull("documentData", documentData);

            var identities = new DocumentIdentityCollection();
            foreach (DalsaTix.Core.Model.Capture.DocumentDataInput input in documentData)
            {
                identities.Add(CreateDocument3(sessionId, reportingData, activityType, parentId, runtimeFolderFields, folderTypeId, input, -1));
            }

            return identities;
        }

        /// <summary>
        /// Prepares the quick capture sample document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="language">The OCR language.</param>
        /// <param name="provider">The OCR engine provider. Set <c>null</c> to use the default provider.</param>
        /// <param name="classificationGroupId">The classification group id.</param>
        /// <returns>A <see cref="BinaryData"/> instance.</returns>
        public BinaryData PrepareQuickCaptureSampleDocument(string sessionId, string documentId, string language, string provider, string classificationGroupId)
        {
            // Only null is rejected here. An empty string still passes these three checks.
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("language", language);

            ServerReader serverReader = new ServerReader();
            ScanVrsProfileCollection vrsProfiles = serverReader.GetScanVrsProfilesConfiguration(null);
            // The quick capture profile is looked up first by a fixed id, then by the name
            // "QuickCapture", then by a second fixed id. Each step runs only when the one before
            // found nothing. If all three miss, the null profile is passed on to ProcessDocument
            // unchanged.
            ScanVrsProfile vrsProfile = vrsProfiles.Find(new ScanVrsProfileIdentity { Id = "278985F37644523ADBA102221A49357E" });
            if (vrsProfile == null)
            {
                vrsProfile = vrsProfiles.Find(new ScanVrsProfileIdentity { Name = "QuickCapture" });
            }

            if (vrsProfile == null)
            {
                vrsProfile = vrsProfiles.Find(new ScanVrsProfileIdentity { Id = "C525FA863EB74348961543C740ED00A0" });
            }

            TransformationServerCommunicator transServerCommunicator = new TransformationServerCommunicator();

            // ProcessDocument is called with TransServerNodeSyncType.WaitUntilFinished, so it
            // returns only after the transformation server has processed the document. The page
            // checks and recognition below depend on that finished state, so they must stay after
            // this call.
            transServerCommunicator.ProcessDocument(
                vrsProfile,
                true,
                documentId,
                ExtractionBehaviorType.LearningExtracting,
                "/:()-#",
                TransServerNodeSyncType.WaitUntilFinished,
                false);

            // The document is fetched again after processing so that the page list and page
            // resolutions checked below reflect the processed state.
            var fetchedDocument = this.GetDocument(sessionId, null, new CaptureObject { DocumentId = documentId });

            // Quick Capture needs at least one page
            if (fetchedDocument.Pages.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.QuickCaptureNoDocumentPages);
            }

            // Quick Capture pages with a resolution of 96 dpi or less are useless
            if (!fetchedDocument.Pages.All(p => 96.001 < p.HorizontalResolution && 96.001 < p.VerticalResolution))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.QuickCapturePageResolutionTooSmall);
            }

            // The provider stays null when none is given, and RecognizeDocument then receives
            // null, which the parameter doc describes as using the default provider. A non-empty
            // provider is resolved through a core OCR service channel, and the factory is disposed
            // as soon as the lookup returns.
            OCRProvider ocrProvider = null;
            if (!string.IsNullOrEmpty(provider))
            {
                using (var chan = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
                {
                    ocrProvider = chan.CreateChannel().GetOCRProvider(sessionId, new OCRProviderIdentity { Id = provider }, false);
                }
            }

            // Recognition runs only after both page checks pass, so a document with no pages or
            // too low a resolution is never sent for OCR.
            transServerCommunicator.RecognizeDocument(language, ocrProvider, documentId);
            // The result is the binary extension stored under the key "ThumbnailId" on the
            // processed document.
            return this.GetBinaryExtension(sessionId, null, documentId, "ThumbnailId");
        }
    }
}
