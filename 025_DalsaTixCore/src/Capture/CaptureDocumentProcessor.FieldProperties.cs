/*
 * Maps capture requests onto document service calls. Each public method checks its inputs and
 * opens a service from the session id, and sometimes reporting data. It converts the core model
 * objects to the service's types, makes one or a few calls and converts the results back. Page
 * images go into an existing batch or into a new batch whose id is made here. Field properties are
 * read by building a list of system property ids for each field, fetching all values in one call
 * and grouping the results into runtime fields with table cells. Each service is disposed by a
 * using block before the method returns.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Assets;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Galtarix.CEBPM.DataLayer.Api;
    using FieldType = Galtarix.CEBPM.DataLayer.Api.FieldType;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using Galtarix.TaldeRo.DocumentServices.Api.Structures;
    using BinaryData = DalsaTix.Core.Model.Capture.BinaryData;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
    using FieldProperties = DalsaTix.Core.Model.Capture.FieldProperties;
    using FieldPropertiesIdentity = DalsaTix.Core.Model.Capture.FieldPropertiesIdentity;
    using FieldSystemPropertyIdentity = DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
    using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;

    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Converts each document type identity to an (Id, Version) tuple and asks the SDK service,
        /// in one call, whether the types exist. The result is whatever the service returns. ToList
        /// hands the service a concrete list rather than a lazy query over the caller's collection.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Avoiding build dependency problem.")]
        public bool CheckDocumentTypeExistence(string sessionId, DocumentTypeIdentityCollection documentTypeIdentities)
        {
            using (ISdkService sdkService = GetSdkDocumentServices(sessionId, null, null, true))
            {
                var docIds =
                    documentTypeIdentities.Select(docId => new Tuple<string, double>(docId.Id, docId.Version)).ToList();

                return sdkService.CheckDocumentTypeExistence(docIds);
            }
        }

        /// <summary>
        /// Checks the two flags against the batch id and then saves the image. With
        /// alwaysTryInitializeBatch true the check is skipped, and a new batch is opened only when
        /// batchId is null or empty. In both cases the image data passes through EncryptProperties
        /// with the session id before it is returned.
        /// </summary>
        public PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch, bool alwaysTryInitializeBatch)
        {
            if (!alwaysTryInitializeBatch)
            {
                // Throws when the flags and the batch id disagree. Initializing needs no batch id,
                // and not initializing needs one. For example, initializeBatch true with batchId
                // "B1" throws, and so does initializeBatch false with an empty batchId.
                if ((initializeBatch && !String.IsNullOrEmpty(batchId)) || (!initializeBatch && String.IsNullOrEmpty(batchId)))
                {
                    throw new ArgumentException(ErrorStringResources.ArgumentException, "batchId");
                }
            }

            return alwaysTryInitializeBatch ? InternalSavePageImage(sessionId, batchId, data, mimeType).EncryptProperties(sessionId) :
                                                InternalSavePageImage2(sessionId, batchId, data, mimeType, initializeBatch).EncryptProperties(sessionId);
        }

/// <summary>
        /// Saves the image in the given batch, or in a new batch when none is given.
        /// </summary>
        private PageImageData InternalSavePageImage(string sessionId, string batchId, byte[] data, string mimeType)
        {
            // An empty string counts the same as null here, so "" also starts a new batch.
            return InternalSavePageImage2(sessionId, batchId, data, mimeType, string.IsNullOrEmpty(batchId));
        }

        /// <summary>
        /// Saves the image in the given batch; with initializeBatch a new batch is opened for it
        /// from the session's context.
        /// </summary>
        private PageImageData InternalSavePageImage2(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch)
        {
            ArgumentValidator.ValidateForNotNull("data", data);

            // The context is built from the session before the batch id is settled. Both paths
            // then set its BatchId, so the service always opens on the batch the image is saved
            // into.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo = PopulateCommonInfo(sessionId, new CommonInfo(), null, true);
            if (initializeBatch)
            {
                // The new id is a GUID in "N" format, 32 hex digits without hyphens, in upper
                // case, such as 3F2504E04F8911D39A0C0305E82C3301.
                batchId = Guid.NewGuid().ToString("N").ToUpperInvariant();
                contextInfo.BatchId = batchId;
                // Initialization uses its own service factory, which takes session data wrapping
                // the same context. The generated id is passed with the image so the saved image
                // reports that batch.
                using (IThinClientService service = CaptureDsUtility.GetThinClientServiceForBatchInitialization(new Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData(contextInfo) { CommonInfo = contextInfo }))
                {
                    return InternalSavePageImageImpl(service, data, mimeType, batchId);
                }
            }

            // For an existing batch the caller's id is used as given.
            contextInfo.BatchId = batchId;
            using (IThinClientService service = CaptureDsUtility.GetThinClientServices(contextInfo))
            {
                return InternalSavePageImageImpl(service, data, mimeType, batchId);
            }
        }

        /// <summary>
        /// Maps the six listed capture field types one to one onto the data-layer field types. Any
        /// other value falls through to default(FieldType), which is the enum's zero value, and no
        /// error is raised.
        /// </summary>
        public FieldType GetFieldTypeForCaptureFieldType(CaptureFieldType captureFieldType)
        {
            switch (captureFieldType)
            {
                case CaptureFieldType.Date:
                    return FieldType.Date;
                case CaptureFieldType.List:
                    return FieldType.List;
                case CaptureFieldType.Number:
                    return FieldType.Number;
                case CaptureFieldType.TextBlock:
                    return FieldType.TextBlock;
                case CaptureFieldType.Text:
                    return FieldType.Text;
                case CaptureFieldType.Boolean:
                    return FieldType.Boolean;
                default:
                    return default(FieldType);
            }
        }

        /// <summary>
        /// Loads the document type from configuration. When it names a template image with a
        /// non-empty id, the method loads that asset and returns its raw bytes. Otherwise it
        /// returns null, which here means the type has no template image.
        /// </summary>
        public byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            var captureConfigurationReader = new CaptureConfigurationReader();
            var docType = captureConfigurationReader.GetDocumentType(documentTypeIdentity);

            if (docType.TemplateImage != null && !string.IsNullOrEmpty(docType.TemplateImage.Id))
            {
                var assetReader = new AssetReader();
                var asset = assetReader.GetAsset(docType.TemplateImage);

                return asset.AssetData;
            }
            return null;
        }

        /// <summary>
        /// Returns the requested fields of a document with their values and system properties. When
        /// the list is empty, or any field lacks an id, ids are first filled in from the document's
        /// type. Each field is paired with a set of system property ids, and all are read in one
        /// call to GetDocumentFieldPropertyValues. The results are folded back into one
        /// RuntimeField2 per field id, with table cells collected under their field.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is the way it is.")]
        public RuntimeField2Collection GetDocumentFieldsProperties(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection fields)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentId", captureObject);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);

            // The batch id is read from CaptureContextData.Current, not from the arguments, so the
            // result depends on the context active for the calling code.
            var batchId = DalsaTix.Common.CaptureContext.CaptureContextData.Current.BatchId;

            // A null list is treated as empty, which sends it through the PopulateFieldIds step
            // below.
            fields = fields ?? new RuntimeFieldIdentityCollection();

            // Every field must pass IsValidField before any service call is made. A single invalid
            // entry rejects the whole request.
            if (fields.FirstOrDefault(x => !x.IsValidField()) != null)
            {
                throw new ArgumentException(ErrorStringResources.InvalidRuntimeFieldInput, "fields");
            }

            var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), null);
            commonInfo.BatchId = batchId;

            // The document type is fetched only when needed, that is, when the list is empty or at
            // least one field has no id.
            if (fields.Count == 0 || (fields.FirstOrDefault(x => string.IsNullOrEmpty(x.Id)) != null))
            {
                var documentType = GetDocumentType(captureObject, commonInfo);

                PopulateFieldIds(fields, documentType);
            }

            // Each of the two id sets is built once and shared by every FieldPropertiesIdentity
            // below. Every plain field therefore requests the same properties, and every table
            // cell requests the same cell properties.
            var plainSystemFieldIdentities = new FieldSystemPropertyIdentityCollection();
            var tableCellSystemFieldIdentities = new FieldSystemPropertyIdentityCollection();

            var fieldPropertiesIdentities = new FieldPropertiesIdentityCollection();

            FieldSystemProperties.GetFieldSystemFieldIds().ToList()
                .ForEach(x => plainSystemFieldIdentities.Add(new FieldSystemPropertyIdentity { Id = x }));

            FieldSystemProperties.GetTableCellFieldSystemFieldIds().ToList()
                .ForEach(x => tableCellSystemFieldIdentities.Add(new FieldSystemPropertyIdentity { Id = x }));

            foreach (var field in fields)
            {
                // Both branches copy the same four identity values. They differ only in which
                // system property set is attached.
                var fieldPropertiesIdentity = field.IsTableCell()
                    ? new FieldPropertiesIdentity
                    {
                        Identity = new RuntimeFieldIdentity
                        {
                            Id = field.Id,
                            Name = field.Name,
                            TableRow = field.TableRow,
                            TableColumn = field.TableColumn
                        },
                        SystemProperties = tableCellSystemFieldIdentities
                    }
                    : new FieldPropertiesIdentity
                    {
                        Identity = new RuntimeFieldIdentity
                        {
                            Id = field.Id,
                            Name = field.Name,
                            TableRow = field.TableRow,
                            TableColumn = field.TableColumn
                        },
                        SystemProperties = plainSystemFieldIdentities
                    };

                fieldPropertiesIdentities.Add(fieldPropertiesIdentity);
            }

            // Null reporting data is passed here, and the read uses the same conversion that
            // outside callers of GetDocumentFieldPropertyValues get.
            var fieldProperties = GetDocumentFieldPropertyValues(sessionId, null, captureObject.DocumentId, fieldPropertiesIdentities);

            var runtimeFields = new RuntimeField2Collection();

            foreach (var field in fieldProperties)
            {
                // The property with this fixed system id is taken as the value of the field or
                // cell. When no such property is returned, the value stays null.
                var valueProperty = field.PropertyCollection.FirstOrDefault(fieldSystemProperty =>
                    fieldSystemProperty.SystemFieldIdentity.Id ==
                    "0B8889DC16EA4F32AFFED1A48E49A720");

                // Cells of one table come back as separate entries. The existing RuntimeField2
                // found through GetId() is reused so the cells gather on it, and a new one is
                // created only for the first entry of an id.
                var runtimeField = runtimeFields.FirstOrDefault(rf => rf.Id == field.GetId()) ??
                                   new RuntimeField2
                                   {
                                       Id = field.Identity.Id,
                                       Name = field.Identity.Name
                                   };

                // Only an entry that is not a table cell sets the field's own value. For a table,
                // the value is kept on each cell.
                if (!field.Identity.IsTableCell())
                    runtimeField.Value = valueProperty?.Value;

                var systemProperties = new FieldSystemProperties();
                // Every returned property, the value property included, is copied into
                // FieldSystemProperties under its system id.
                field.PropertyCollection.ForEach(x => systemProperties.SetSystemProperty(x.SystemFieldIdentity.Id, x.Value));

                if (field.Identity.IsTableCell())
                {
                    var cell = new RuntimeTableCell2
                    {
                        Column = field.Identity.TableColumn,
                        Row = field.Identity.TableRow,
                        SystemProperties = systemProperties,
                        Value = valueProperty?.Value
                    };

                    runtimeField.TableCells = runtimeField.TableCells ?? new RuntimeTableCell2Collection();
                    // The cell collection is created on the first cell of a field, and later cells
                    // of the same field are added to it.
                    runtimeField.TableCells.AddUnique(cell);
                }
                else
                {
                    runtimeField.SystemProperties = systemProperties;
                }

                // A reused field is already in runtimeFields, so it goes through AddUnique rather
                // than Add.
                runtimeFields.AddUnique(runtimeField);
            }

            return runtimeFields;
        }

        /// <summary>
        /// Copies a document with its pages through the SDK service, inserting the copy at
        /// insertIndex, and returns the string the service returns.
        /// </summary>
        public string CopyDocumentWithPages(string sessionId, string documentId, int insertIndex)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", documentId);

            using (var connection = GetSdkDocumentServices(sessionId, null, null, true))
                return connection.CopyDocument(documentId, insertIndex);
        }

        /// <summary>
        /// Reads the requested system properties for fields of the object with this id. Each
        /// requested field becomes a service FieldProperties carrying its row and column, with one
        /// pair per system property id. All fields are sent in a single GetDocumentFieldProperties
        /// call. Each non-null result is turned back into core FieldProperties, and every value is
        /// converted with ConvertTcToCoreModelObject.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "As Designed")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required Parameter")]
        public FieldPropertiesCollection GetDocumentFieldPropertyValues(
            string sessionId,
            ReportingData reportingData,
            string id,
            FieldPropertiesIdentityCollection fieldPropertyValues)
        {
            ArgumentValidator.ValidateForNotNull("fieldPropertyValues", fieldPropertyValues);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("id", id);

            FieldPropertiesCollection fieldPropertiesCollection = new FieldPropertiesCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(
                System.Transactions.TransactionScopeOption.Suppress))
            {
                IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties> docFieldProperties = null;
                List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties> fields =
                    new List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties>();

                foreach (FieldPropertiesIdentity fieldsProperties in fieldPropertyValues)
                {
                    Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties field = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties(fieldsProperties.Identity.Id, fieldsProperties.Identity.TableRow, fieldsProperties.Identity.TableColumn, null);
                    List<FieldIdentitySystemPropertyPair> systempropertylist = new List<FieldIdentitySystemPropertyPair>();
                    foreach (Model.Capture.FieldSystemPropertyIdentity systemPropertyIdentity in fieldsProperties.SystemProperties)
                    {
                        // The request pairs name only the system property, with -1 for row and
                        // column and a null value. Values are read from the returned pairs below.
                        Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentitySystemPropertyPair systemProperty =
                            new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentitySystemPropertyPair(
                                systemPropertyIdentity.Id, -1, -1, null);

                        systempropertylist.Add(systemProperty);
                    }
                    field.Properties = systempropertylist;
                    fields.Add(field);
                }

                // The results are enumerated only after this using block has disposed the service.
                using (ISdkService sdkService = GetSdkDocumentServices(sessionId, reportingData))
                {
                    docFieldProperties = sdkService.GetDocumentFieldProperties(id, fields);
                }

                foreach (Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties field in docFieldProperties)
                {
                    // Null entries in the results are skipped, so the returned collection can hold
                    // fewer entries than were requested.
                    if (field != null)
                    {
                        FieldIdentity fieldIdentity = field.FieldIdentity;

                        // The identity is rebuilt from the field id, row and column that were
                        // returned, not from the request.
                        RuntimeFieldIdentity validatedFieldIdentity = new RuntimeFieldIdentity(fieldIdentity.FieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                        FieldSystemPropertyCollection fieldSystemPropertyCollection = new FieldSystemPropertyCollection();
                        foreach (
                            Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentitySystemPropertyPair keyValuePair in
                                field.Properties)
                        {
                            FieldSystemProperty propperty = new FieldSystemProperty(
                                keyValuePair.FieldIdentity.FieldId,
                                ConvertTcToCoreModelObject(keyValuePair.Value));
                            fieldSystemPropertyCollection.Add(propperty);
                            // When a returned property has this fixed system id, its value
                            // converted to a string becomes the identity's Name. Without that
                            // property the name stays unset.
                            if (keyValuePair.FieldIdentity.FieldId == "AC1929D2A30444979E0E2205BCC5F533")
                            {
                                validatedFieldIdentity.Name = propperty.Value.ToString();
                            }
                        }

                        FieldProperties fProperties = new FieldProperties(validatedFieldIdentity, fieldSystemPropertyCollection);
                        fieldPropertiesCollection.Add(fProperties);
                    }
                }

                // Complete is reached only when every step has succeeded. An exception leaves the
                // scope without it.
                scope.Complete();
            }

            return fieldPropertiesCollection;
        }

        /// <summary>
        /// Converts each core FieldProperties into a service FieldProperties, with one pair per
        /// system property carrying its value. It then passes the original collection, the
        /// converted list and isFolder to InternalSetFolderOrDocumentFieldPropertyValues.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required Parameter")]
        public void SetFolderOrDocumentFieldPropertyValues(
            string sessionId,
            ReportingData reportingData,
            string objectId,
            bool isFolder,
            FieldPropertiesCollection fieldPropertyValues)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("objectId", objectId);
            ArgumentValidator.ValidateForNotNull("fieldPropertyValues", fieldPropertyValues);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(
                System.Transactions.TransactionScopeOption.Suppress))
            {
                List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties> fieldproperties =
                    new List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties>();

                foreach (var fieldProperty in fieldPropertyValues)
                {
                    // Only table cells keep their row and column. Every other field is sent with
                    // -1 for both, whatever its identity holds.
                    var field = fieldProperty.Identity.IsTableCell()
                        ? new Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties(fieldProperty.Identity.Id, fieldProperty.Identity.TableRow, fieldProperty.Identity.TableColumn, null)
                        : new Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties(fieldProperty.Identity.Id, -1, -1, null);

                    List<FieldIdentitySystemPropertyPair> systempropertylist = new List<FieldIdentitySystemPropertyPair>();
                    foreach (FieldSystemProperty property in fieldProperty.PropertyCollection)
                    {
                        // Unlike a read request, each pair here carries the property's value, and
                        // row and column are again -1.
                        var systemProperty = new FieldIdentitySystemPropertyPair(property.SystemFieldIdentity.Id, -1, -1, property.Value);

                        systempropertylist.Add(systemProperty);
                    }

                    field.Properties = systempropertylist;
                    fieldproperties.Add(field);
                }

                InternalSetFolderOrDocumentFieldPropertyValues(sessionId, reportingData, objectId, isFolder, fieldPropertyValues, fieldproperties);

                scope.Complete();
            }
        }

        /// <summary>
        /// Turns each WordUpdate into a Word, addressed by its line index and its index within the
        /// line and holding the new text. All words for the page are sent in one UpdateWords call.
        /// The context is built from the session and reporting data before the transaction scope
        /// opens.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required Parameter")]
        public void UpdateWords(string sessionId, ReportingData reportingData, string documentId, string pageId, WordUpdateCollection wordUpdates)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateForNotNull("wordUpdates", wordUpdates);

            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo context = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData);

            if (documentId != null && wordUpdates != null)
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction(
                    System.Transactions.TransactionScopeOption.Suppress))
                {
                    List<Word> words = new List<Word>();
                    foreach (WordUpdate update in wordUpdates)
                    {
                        Word word = new Word()
                            {
                                LineIndex = update.LineIndex,
                                IndexInTextLine = update.IndexInTextLine,
                                Text = update.Text
                            };
                        words.Add(word);
                    }

                    using (ISdkService sdkService = GetSdkDocumentServices(context))
                    {
                        sdkService.UpdateWords(documentId, pageId, words);
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Removes the named extension of the document through a service opened on a context that
        /// PopulateCommonInfo fills from the session and reporting data.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required")]
        public void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            CommonInfo context = new CommonInfo();

            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, context, reportingData)))
            {
                sdkService.DeleteDocumentExtension(documentId, name);
            }
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream and saves them with the MIME type as a named document
        /// extension. The stream is disposed as soon as the save call returns. A null array throws
        /// from the MemoryStream constructor before the service is used.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required")]
        public void SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name, string mimeType, byte[] data)
        {
            CommonInfo context = new CommonInfo();

            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, context, reportingData)))
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    sdkService.SaveDocumentBinaryExtension(documentId, name, new Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData() { Data = ms, MimeType = mimeType });
                }
            }
        }

        /// <summary>
        /// Reads the named document extension and copies its stream into a byte array with
        /// ConvertStreamToArray. The service's stream is disposed in finally, even when the copy
        /// throws. When the service returns null, a BinaryExtensionNotFound user exception naming
        /// the extension is thrown.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Required")]
        public BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            CommonInfo context = new CommonInfo();

            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, context, reportingData)))
            {   
                Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData galtarixData = sdkService.GetDocumentBinaryExtension(documentId, name);

                if (galtarixData != null)
                {
                    try
                    {
                        return new BinaryData
                        {
                            Data = ConvertStreamToArray(galtarixData.Data),
                            MimeType = galtarixData.MimeType
                        };
                    }
                    finally
                    {
                        galtarixData.Data.Dispose();
                    }
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.BinaryExtensionNotFound, null, name);
            }
        }

        /// <summary>
        /// Works like SaveBinaryExtension at page level, except that the MIME type and stream go to
        /// the service as separate arguments.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Because I want so.")]
        public void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string mimeType, byte[] data)
        {
            CommonInfo context = new CommonInfo();

            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, context, reportingData)))
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    sdkService.SavePageBinaryExtension(documentId, pageId, name, mimeType, ms);
                }
            }
        }

        /// <summary>
        /// Reads the page extension's stream, and its MIME type through an out parameter. The
        /// service is disposed before the stream is copied, and the stream itself is disposed in
        /// finally. A null stream throws BinaryExtensionNotFound, and the finally then has nothing
        /// to dispose.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Because I want so.")]
        public BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name)
        {
            BinaryData agilityBinaryData = new BinaryData();

            Stream stream = null;
            string mimeType = string.Empty;
            CommonInfo context = new CommonInfo();
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tsContext = this.PopulateCommonInfo(sessionId, context, reportingData);

            try
            {
                using (ISdkService sdkService = GetSdkDocumentServices(tsContext))
                {
                    stream = sdkService.GetPageBinaryExtension(documentId, pageId, name, out mimeType);
                }

                if (stream != null)
                {
                    agilityBinaryData.Data = ConvertStreamToArray(stream);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.BinaryExtensionNotFound, null, name);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }

            // MimeType is set only after a successful read, because a null stream has already
            // thrown.
            agilityBinaryData.MimeType = mimeType;

            return agilityBinaryData;
        }

        /// <summary>
        /// Stores the text under the given name on the page through the SDK service. Unlike the
        /// binary saves, no stream is needed.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "reportingData",
            Justification = "Because I want so.")]
        public void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string text)
        {
            CommonInfo context = new CommonInfo();

            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, context, reportingData)))
            {
                sdkService.SavePageTextExtension(documentId, pageId, name, text);
            }
        }
    }
}
