using System;
using System.Collections.Generic;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Helpers;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;
using ClassificationResult = Galtarix.CEBPM.DataLayer.Api.ClassificationResult;

namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document
{
  using Field = Galtarix.CEBPM.ThinClient.DocumentServices.Field;

  /// <summary>
  /// Provides document convenience methods.
  /// </summary>
  internal static class DocumentLogic
  {




    /// <summary>
    /// Gets a document property.
    /// 
    /// See: <see cref="IDocumentApi.GetDocumentProperties" />
    /// </summary>
    /// <remarks>
    /// This method is private as is specialized in order to cache the field array locally.
    /// </remarks>
    /// <param name="dlDoc">The data layer document from which the property is to be retrieved.</param>
    /// <param name="fieldIdentity">The property identity to be retrieved.</param>
    /// <param name="fields">The field collection cache.  This method sets this value if not already set, so
    /// that a caller may use multiple calls to this method while caching the field collection retrieval.</param>
    /// <returns>The property value or null if not found.</returns>
    internal static PropertyData GetDocumentProperty(IDocumentInfo dlDoc, FieldIdentity fieldIdentity, ref Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields)
    {
      var prop = new PropertyData(fieldIdentity);
      object value;
      Type systemType;
      // System properties are resolved first; table and field lookup only runs when the identity
      // does not name a system property.
      if (Galtarix.CEBPM.ThinClient.DocumentServices.Document.GetSystemPropertyValue(dlDoc, fieldIdentity.FieldId, out value, out systemType))
      {
      }
      else
      {
        // Fields are loaded at most once across repeated calls that share the same cache variable.
        fields = fields ?? dlDoc.LoadFields();
        var dlField = Field.GetDataLayerFieldByIdOrName(fields, fieldIdentity.FieldId, true);
        if (dlField != null)
        {
          prop.Name = dlField.Name;
          if (dlField.FieldType == FieldType.Table)
          {
            var table = dlField.Table;
            // A negative row returns the whole table, a negative column returns the whole row, and
            // both non-negative return a single cell.
            if (fieldIdentity.TableRow >= 0)
            {
              var row = table.Rows[fieldIdentity.TableRow];
              if (fieldIdentity.TableColumn >= 0)
              {
                var col = table.Columns[fieldIdentity.TableColumn];
                value = FieldLogic.GetFieldValue(row[fieldIdentity.TableColumn], col.ColumnType);
              }
              else
              {
                var tableRow = new object[row.Cells.Count];
                for (var cellIndex = 0; cellIndex < row.Cells.Count; cellIndex++)
                {
                  var col = table.Columns[cellIndex];
                  tableRow[cellIndex] = FieldLogic.GetFieldValue(row[cellIndex], col.ColumnType);
                }
                value = tableRow;
              }
            }
            else
            {
              // An empty table yields a null value rather than an empty array.
              object[][] tableValue = null;
              if (table.Rows.Count > 0)
              {
                var rows = table.Rows;
                var columns = table.Columns;
                var rc = rows.Count;
                tableValue = new object[rc][];
                for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
                {
                  tableValue[rowIndex] = new object[columns.Count];
                  for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                  {
                    var cell = rows[rowIndex][columnIndex];
                    tableValue[rowIndex][columnIndex] = FieldLogic.GetFieldValue(cell, columns[columnIndex].ColumnType);
                  }
                }
              }
              value = tableValue;
            }
          }
          else
          {
            value = FieldLogic.GetFieldValue(dlField);
          }
        }
      }
      // When no type was reported the runtime type of the value is used, so a null value leaves
      // Type null.
      if (systemType == null && value != null)
      {
        systemType = value.GetType();
      }
      prop.Value = value;
      prop.Type = systemType;
      return prop;
    }

    /// <summary>
    /// Gets a document's properties.
    /// 
    /// See: <see cref="IDocumentApi.GetDocumentProperties" />
    /// </summary>
    /// <param name="dlDoc">The data layer document from which the properties are to be retrieved.</param>
    /// <param name="fieldIdentities">The collection of property identities to be retrieved.</param>
    /// <returns>The retrieved document field property values.</returns>
    internal static PropertyData[] GetDocumentProperties(IDocumentInfo dlDoc, IEnumerable<FieldIdentity> fieldIdentities)
    {
      IList<PropertyData> props = new List<PropertyData>();
      var fields = dlDoc.LoadFields();
      foreach (var fieldIdentity in fieldIdentities)
      {
        try
        {
          props.Add(GetDocumentProperty(dlDoc, fieldIdentity, ref fields));
        }
        catch (DocumentServicesException)
        {
          props.Add(null);
        }
      }
      return props.ToArray();
    }

    /// <summary>
    /// Updates a documents property.
    /// 
    /// See: <see cref="IDocumentApi.SetDocumentProperty" />
    /// </summary>
    /// <param name="dlDoc">The data layer document for which the property is to be updated.</param>
    /// <param name="fieldIdentity">The identity of the property being updated.</param>
    /// <param name="propertyValue">The property value for the update.</param>
    /// <param name="textValue">Optional text value of the property used for saving an empty child table.(Used for property set in pre-submit rules).</param>
    internal static void UpdateDocumentPropertyValue(IDocument dlDoc, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
    {
      // The text value stands in for a null property value only for system properties; other
      // fields receive both values separately.
      if (Galtarix.CEBPM.ThinClient.DocumentServices.Document.SetSystemPropertyValue(dlDoc, fieldIdentity.FieldId, propertyValue ?? textValue))
      {
      }
      else
      {
        var dlField = Field.GetDataLayerFieldById(dlDoc.Fields, fieldIdentity.FieldId, true);
        if (dlField.FieldType == FieldType.Table)
        {
          var table = dlField.Table;
          if (fieldIdentity.TableRow >= 0)
          {
            var row = table.Rows[fieldIdentity.TableRow];
            if (fieldIdentity.TableColumn >= 0)
            {
              //Update a single cell.
              var col = table.Columns[fieldIdentity.TableColumn];
              FieldLogic.UpdateFieldValue(row[fieldIdentity.TableColumn], col.ColumnType, propertyValue, textValue);
            }
            else
            {
              //Update a complete row.
              object[] add = propertyValue as object[];
              if (add == null)
              {
                throw new System.ArgumentException("propertyValue does not contain values representing a table row.");
              }
              // The row must be supplied complete: the value count must equal the existing cell
              // count.
              if (add.Length != row.Cells.Count)
              {
                throw new System.ArgumentException("propertyValue row cell count does not match the row cell count.");
              }
              for (var cellIndex = 0; cellIndex < add.Length; cellIndex++)
              {
                FieldLogic.UpdateFieldValue(row[cellIndex], table.Columns[cellIndex].ColumnType, add[cellIndex], null);
              }
            }
          }
          else
          {
            //Update the complete table.
            if (propertyValue != null && !(propertyValue is object[][]))
            {
              throw new System.ArgumentException("propertyValue does not contain values representing a table.");
            }
            table.Rows.Clear();
            // Rows are cleared before row validation, so a null value empties the table, and an
            // unbalanced row fails with the earlier rows already rebuilt.
            if (propertyValue != null)
            {
              object[][] newTable = propertyValue as object[][];
              var cc = table.Columns.Count;
              var len = newTable.GetLength(0);
              for (var rowIndex = 0; rowIndex < len; rowIndex++)
              {
                var row = table.AddNewRow();
                // The row is added before its width is checked, so a mismatching input leaves an
                // empty row in place when the exception is thrown.
                if (newTable[rowIndex].Length != table.Columns.Count)
                {
                  //unbalanced table.
                  throw new System.ArgumentException("propertyValue table column count does not match the column cell count.");
                }
                for (var cellIndex = 0; cellIndex < cc; cellIndex++)
                {
                  FieldLogic.UpdateFieldValue(row[cellIndex], table.Columns[cellIndex].ColumnType, newTable[rowIndex][cellIndex], null);
                }
              }
            }
          }
        }
        else
        {
          FieldLogic.UpdateFieldValue(dlField, propertyValue, textValue);
        }
      }
    }

    /// <summary>
    /// See: <see cref="IDocumentApi.SetReviewValidState" />
    /// </summary>
    internal static void SetReviewValidState(IDocument dlDoc, bool flag, string errorDescription = null)
    {
      dlDoc.ReviewValid = flag;
      dlDoc.ErrorDescription = errorDescription;
    }

    /// <summary>
    /// See: <see cref="IDocumentApi.SetDocumentFieldState" />
    /// </summary>
    /// <param name="dlDoc"><see cref="IDocumentApi.SetDocumentFieldState" /></param>
    /// <param name="fieldIdentity"><see cref="IDocumentApi.SetDocumentFieldState" /></param>
    /// <param name="activity"><see cref="IDocumentApi.SetDocumentFieldState" /></param>
    /// <param name="flag"><see cref="IDocumentApi.SetDocumentFieldState" /></param>
    /// <param name="errorMsg"><see cref="IDocumentApi.SetDocumentFieldState" /></param>
    internal static void SetDocumentFieldState(IDocument dlDoc, FieldIdentity fieldIdentity, ActivityType activity, bool flag, string errorMsg = "")
    {
      // A verification activity only toggles the verified flag and records no validity or error
      // text.
      if (activity == ActivityType.VerificationActivity)
      {
        SetFieldVerifiedFlag(dlDoc, fieldIdentity.FieldId, verified: flag);
        return;
      }

      var fieldId = fieldIdentity.FieldId;
      var field = FieldLogic.GetDataLayerFieldByIdOrName(dlDoc.Fields, fieldId, throwException: true);
      // The identity may hold a name; the data layer calls below need the resolved id.
      fieldId = field.Id;  //Get the real field id.
      if (fieldIdentity.IsTableCell())
      {
        if (flag)
          LogicalLayerApi.SetTableCellValid(dlDoc, fieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
        else
          LogicalLayerApi.SetTableCellInvalid(dlDoc, fieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn, errorMsg);
        return;
      }

      var isExtractionMode = (activity == ActivityType.Extraction || activity == ActivityType.NewScanningAndExtraction);
      if (flag)
      {
        //Call the data layer setValid\Invalid for the field and table cells.
        //Must save previous ExtractionConfident value as SetField\CellValid wipes it.
        var ec = field.ExtractionConfident;
        var validState = field.Valid;
        var dirty = field.Dirty;
        LogicalLayerApi.SetFieldValid(dlDoc, fieldId);
        if (isExtractionMode) field.ExtractionConfident = ec; //restore ExtractionConfident
        // The dirty flag is restored only when the validity did not actually change, so a no-op
        // revalidation does not mark the field modified.
        if (field.Valid == validState && field.Dirty)
          field.Dirty = dirty;
      }
      else
      {
        LogicalLayerApi.SetFieldInvalid(dlDoc, fieldId, errorMsg);
      }

    } //SetDocumentFieldState()

    /// <summary>
    /// Sets verified flag.
    /// </summary>
    /// <param name="dlDoc">The document data layer object.</param>
    /// <param name="fieldId">The field id.</param>
    /// <param name="verified">The verified flag is set.</param>
    internal static void SetFieldVerifiedFlag(IDocument dlDoc, string fieldId, bool verified)
    {
      var dlField = FieldLogic.GetDataLayerFieldByIdOrName(dlDoc.Fields, fieldId, throwException: true);
      fieldId = dlField.Id; //Get the real field id.
      if (verified)
        LogicalLayerApi.SetFieldVerified(dlDoc, fieldId);
      else
        LogicalLayerApi.SetFieldNotVerified(dlDoc, fieldId);
    }
    /// <summary>
    /// Call field manager specialization.
    /// 
    /// Updates the changed field in memory for retrieval by subsequent activities.
    /// </summary>
    /// <param name="dlDoc">The document fields DLL wrapper.</param>
    /// <param name="fieldIdentity">The field identity being set.</param>
    /// <param name="dlField">The document field being set.</param>
    /// <param name="changedField">The changed field manipulated in memory.</param>
    /// <param name="fieldAction">The field action.</param>
    /// <param name="activityType">The value indicating whether we are in scanning mode or extraction mode.</param>
    internal static void UpdateFieldInMemory(IDocument dlDoc, FieldIdentity fieldIdentity, IField dlField, BaseField changedField, UpdateFieldAction fieldAction, ActivityType activityType)
    {
      var isTableCell = fieldIdentity.TableColumn >= 0;
      var isVerify = (activityType == ActivityType.VerificationActivity || fieldAction == UpdateFieldAction.SetVerified || fieldAction == UpdateFieldAction.ClearVerified);
      // Read-only fields are skipped entirely, both in memory and in field action processing.
      if (!dlField.IsReadOnly)
      {
        FieldLogic.UpdateFieldInMemory(fieldIdentity, dlField, changedField, fieldAction, activityType);
        FieldActionHelper.ProcessFieldAction(fieldAction, null, dlDoc, false, fieldIdentity, dlField, changedField, isTableCell, isVerify);
      }
    }

    /// <summary>
    /// Updates the data layer with field validation notices.
    /// 
    /// Called by: <see cref="IDocumentApi.UpdateDocumentsValidationData" />
    /// </summary>
    /// <remarks>
    /// Performs these operations:
    /// -- Updates doc field states.
    /// -- Sets doc validity and error description.
    /// -- Updates extraction confidence.
    /// -- Updates/sets extracted values if instructed to do so.
    /// -- Saves field validation results.
    /// -- Updates memory values           
    /// </remarks>
    /// <param name="doc">The data layer document</param>
    /// <param name="fieldValidationData">The field validation data.</param>
    /// <param name="activityType">The extraction.verification.scanning activity.</param>
    internal static void UpdateDocumentFieldValidationData(IDocument doc, FieldValidationData fieldValidationData, ActivityType activityType)
    {
      //Update extracted fields.

      var fields = doc.Fields;
      // Items are grouped per field so one memory copy of the field serves all of its cell
      // updates.
      var fieldValidationDataItemsGroups = from f in fieldValidationData.FieldValidationDataItems group f by f.FieldIdentity.FieldId;
      foreach (var fieldValidationDataItemGroup in fieldValidationDataItemsGroups)
      {
        var dlField = FieldLogic.GetDataLayerFieldById(fields, fieldValidationDataItemGroup.Key, throwException: true);
        Field mdField = new Field(dlField, false, false, null); // memory document field copy for caching queried field values. 
        foreach (var senderField in fieldValidationDataItemGroup)
        {
          var fieldIdentity = senderField.FieldIdentity;
          var fieldIsValid = senderField.IsValid;
          SetDocumentFieldState(doc, fieldIdentity, activityType, fieldIsValid, fieldIsValid ? "" : senderField.ErrorDescription);
          if (senderField.UpdateValue)
          {
            BaseField changedSenderField;
            Galtarix.CEBPM.DataLayer.Api.FieldType type;
            if (fieldIdentity.IsTableCell())
            {
              var dlTable = dlField.Table;
              changedSenderField = mdField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn];
              type = dlTable.Columns[fieldIdentity.TableColumn].ColumnType;
            }
            else
            {
              changedSenderField = mdField;
              type = mdField.Type;
            }
            //Update doc memory and then data layer field.
            FieldManager.UpdateFieldValue(changedSenderField, type, senderField.FieldValue, senderField.FieldTextValue); //update memory.
            UpdateFieldInMemory(doc, fieldIdentity, dlField, changedSenderField, UpdateFieldAction.SetValue, activityType); //update for field.
          }
          if (senderField.SetExtractionConfident) //set extraction confidence flag if required.
          {
            if (fieldIdentity.IsTableCell())  //cast as cell to enable table cell extraction confidence flag.
              ((ICellData)dlField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn]).ExtractionConfident = true;
            else
              ((ICellData)dlField).ExtractionConfident = true;
          }
        } //fieldValidationDataItemGroup
      } //fieldValidationDataItemGroups
      // Validation results and variant states are saved after every per-field state change above.
      FieldLogic.SaveFieldValidationData(doc, fieldValidationData);
      LogicalLayerApi.SetActivityVariantValidityStates(doc, fieldValidationData.ActivityVariantValidityStates);
      LogicalLayerApi.SetActivityVariantVerificationStates(doc, fieldValidationData.ActivityVariantVerificationStates);

      // Verified flags from the input are applied only when the document ended up valid.
      if (doc.Valid && fieldValidationData.FieldsVerified != null)
      {
        foreach (var verifiedEntry in fieldValidationData.FieldsVerified)
        {
          SetDocumentFieldState(doc, verifiedEntry.Key, ActivityType.VerificationActivity, verifiedEntry.Value, "");
        }
      }
    }

    /// <summary>
    /// See: <see cref="IDocumentApi.GetDocumentValidationSummary" />
    /// </summary>
    /// <param name="doc">The data layer document.</param>
    /// <param name="getFieldValidationResults">The flag indicating whether to get field validation results.</param>
    /// <param name="activityType">The type of activity.</param>
    /// <returns>The document validation result.</returns>
    internal static DocumentValidationSummary GetDocumentValidationSummary(IDocument doc, bool getFieldValidationResults, ActivityType activityType)
    {
      var retVal = new DocumentValidationSummary(doc, activityType);
      if (getFieldValidationResults)
      {
        var results = FieldLogic.GetValidationResults(doc);
        retVal.ValidationResults = results.BinaryResults;
        retVal.TextValidationResults = results.TextResults;
      }
      return retVal;
    }

    /// <summary>
    /// Helper method for updating document type data from a container.
    /// 
    /// Executes the following operations:
    /// -- Set document type.
    /// -- Clear document variant state.
    /// -- Set classification confident.
    /// -- Set classification results.
    /// -- Set document variant id.
    /// -- Report.
    /// </summary>
    /// <param name="doc">The document</param>
    /// <param name="documentTypeXml">The document type Xml.</param>
    /// <param name="variantId">The variant data (set if this is document type variant).</param>
    /// <param name="confidenceLevel">The confidence level for the document.</param>
    /// <param name="classificationConfident">The classification confident flag.</param>
    /// <param name="reporting">The reporting commands sink.</param>
    /// <param name="activityType">The activity type for which this operation is being executed.</param>
    internal static void UpdateDocumentType(
      IDocument doc,
      string documentTypeXml,
      VariantInfo variantId,
      double confidenceLevel,
      bool classificationConfident,
      Galtarix.CEBPM.ThinClient.DocumentServices.Reporting.IGaltarixReporting reporting,
      Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType activityType)
    {
      if (variantId != null && !string.IsNullOrEmpty(variantId.Name) && doc.DocumentTypeVariantName != variantId.Name)
      {
        throw new System.ArgumentException(string.Format("variantId parameter name does not match the document's existing variant name."));
      }
      // Captured before the type changes, so the report reflects the classification state prior to
      // this update.
      var reviewRecommended = doc.ClassificationUnconfident;

      doc.SetDocumentTypeFromXml(documentTypeXml);
      DocumentManager.ClearActivityVariantStates(doc);

      doc.ClassificationUnconfident = !classificationConfident;
      var classificationResults = doc.ClassificationResults != null ? doc.ClassificationResults.ToList() : new List<ClassificationResult>();
      var classificationResultCount = classificationResults.Count();
      bool isClassificationSet = false;
      // Every other candidate result is zeroed, so the new type carries the only non-zero
      // confidence.
      for (var index = 0; index < classificationResultCount; index++)
      {
        if (doc.DocumentType.Id == classificationResults.ElementAt(index).DocumentTypeId)
        {
          classificationResults.ElementAt(index).Confidence = confidenceLevel;
          isClassificationSet = true;
        }
        else
        {
          classificationResults.ElementAt(index).Confidence = 0;
        }
      }

      // A text result is added when the new type had no entry, so the chosen type always appears
      // among the results.
      if (!isClassificationSet)
      {
        var classificationResult = new ClassificationResult
        {
          DocumentTypeId = doc.DocumentType.Id,
          Confidence = confidenceLevel,
          ResultType = Galtarix.CEBPM.DataLayer.Api.ClassificationResultType.Text
        };
        classificationResults.Add(classificationResult);
      }

      doc.SetClassificationResults(classificationResults);


      if (variantId != null && !string.IsNullOrEmpty(variantId.Name))
      {
        //Update the document type variant.
        doc.SetDocumentTypeVariantIdentity(variantId.Id, variantId.Version);
      }
      // An unconfident classification always forces review; a confident one leaves the review flag
      // as it was.
      if (!classificationConfident)
      {
        doc.ReviewValid = false;
      }
      LogicalLayerApi.EnsureConsistency(doc);
      reporting.ReportUpdateDocumentType(doc.Id, reviewRecommended);
    }

    /// <summary>
    /// Creates a new document.
    /// </summary>
    /// <param name="accessor">The data accessor.</param>
    /// <param name="sessionData">The session data.</param>
    /// <param name="folder">The parent folder.</param>
    /// <param name="parentId">The parent document id.  This may be null. This can also refer to the database id of an already
    /// saved but not yet updated document (for this method case, setting state documents enclosed within a parent document).</param>
    /// <param name="docData">The document creation data.</param>
    /// <param name="delayedReports">The reports to be run later.</param>
    /// <param name="checkLicense">When true, check if adding pages will exceed Page Volume Capacity.</param>
    /// <param name="insertIndex">Specifies where to insert into the document index in the associated document collection</param>
    /// <returns>The data layer created document and the invalid pages (if any)</returns>
    internal static System.Tuple<IDocument, IList<Page>> CreateDocument(IDataAccessor accessor, InternalSessionData sessionData, IFolder folder, string parentId, DocumentDataInput docData, IList<System.Action<IGaltarixReporting>> delayedReports, bool checkLicense, int insertIndex)
    {
      var repository = accessor.GetRepository();
      var isDataLayer = accessor is DataLayerAccessor;
      var document = new Galtarix.CEBPM.ThinClient.DocumentServices.Document(null, string.IsNullOrWhiteSpace(parentId) ? (string)null : parentId, null, null, null);
      IList<Page> invalid;
      // The file stream is disposed right after the page data is set, before the data layer
      // document is created.
      using (InitDocumenFileData(docData))
      {
        invalid = DocumentManager.SetDocumentData(repository, document, docData.StreamData, docData.PageDataList, docData.Properties, docData.MimeType, docData.GenerateThumbnails, docData.FieldProperties);
      }
      if (docData.VariantInfo != null)
      {
        document.VariantInfo = docData.VariantInfo;
      }

      // Page volume capacity is checked only when some pages came back invalid and the caller
      // asked for the check.
      if (checkLicense && invalid.Any())
      {
        LicensingManager.Instance.CheckAvailablePageVolume();
      }

      var dlDoc = insertIndex < 0 ? folder.CreateDocument() : folder.CreateDocument(insertIndex);
      // Deferred, so the report reads the created document's pages when the reports run later.
      delayedReports.Add((r) => { r.ReportCreateDocument(dlDoc.Id, dlDoc.Pages.Select(page => page.Id)); });
      try
      {
        dlDoc = DataLayerManager.UpdateDataLayerDocument(isDataLayer, repository, sessionData, dlDoc, document, delayedReports);
      }
      catch
      {
        // A document whose data cannot be set (a field its type lacks) is taken out of the folder
        // again, so a failed create leaves no document behind.
        folder.Documents.Remove(dlDoc);
        throw;
      }

      LogicalLayerApi.EnsureConsistency(dlDoc);
      return Tuple.Create(dlDoc, invalid);
    }

    /// <summary>
    /// Splits the document in to multiple documents.
    /// </summary>
    /// <param name="dlDoc">The document which needs to be split.</param>
    /// <param name="documentSplittingInfo">The document splitting information.</param>
    /// <param name="accessor">The data accessor.</param>
    /// <param name="reportingSession">The reporting session.</param>
    /// <returns>The document split results (edit results).</returns>
    internal static IEnumerable<BatchEditResults> SplitDocumentAndClassify(IDocument dlDoc, IEnumerable<SplitDocumentInfo> documentSplittingInfo, IDataAccessor accessor, IGaltarixReporting reportingSession)
    {
      IList<BatchEditResults> results = new List<BatchEditResults>();

      if (documentSplittingInfo != null)
      {

        try
        {
          var parentFolder = dlDoc.ParentFolder;
          var batchAccessor = accessor as BatchDataAccessor;

          // Save the previous changes that have been made to document (changes till now are in the context of the new child document that is the context of current call).
          if (batchAccessor != null) //Updates context in session for reporting updates.
          {
            var updatedFields = FieldManager.GetUpdatedFields(batchAccessor.Session, parentFolder.Fields, isFolder: true);
            string documentChangesContextId = (parentFolder).Id;
            batchAccessor.Session.Changes = new ChangeContainer(documentChangesContextId, updatedFields, null, null);
          }

          var numDocsToCreate = documentSplittingInfo.Count();
          var pages = dlDoc.Pages;
          var remainingPageCount = pages.Count;
          
          var splitDocPageIndices = new List<IEnumerable<int>>();
          var dataLayerSplitDocs = new List<IDocument>();
          IDocument templateDoc = null;

          var xmlMap = accessor.ContextInfo.DocumentTypeXmlMap;

          // Remove invalid split indices (Providing 0 as the split index is invalid)
          var filteredDocSplitInfos = documentSplittingInfo.Where(splitDocInfo => splitDocInfo.SplitIndex > 0 && splitDocInfo.SplitIndex < remainingPageCount).Distinct().OrderByDescending(splitDocInfo => splitDocInfo.SplitIndex).ToList();

          // When there were invalid or duplicate split indices number of 'valid' split indices will be less than numOfDocsToCreate
          if (filteredDocSplitInfos.Count != numDocsToCreate)
          {
            throw new ArgumentException("Invalid or duplicate split index found.");
          }

          // Never reached with a non-positive index, because such an entry is already dropped by
          // the filter above and the count check has thrown; this kept ArgumentOutOfRange wrapping
          // only applies if that filter changes.
          if (documentSplittingInfo.Any (s => s.SplitIndex <= 0))
          {
            var argEx = new ArgumentOutOfRangeException("documentSplittingInfo",
                                          "SplitIndex must be greater than 0.");
            throw new DocumentServicesException(DSErrorCode.ERROR_SPLIT_DOCUMENT, "ERROR_SPLIT_DOCUMENT", argEx);
          }

          List<string> fieldsAssociatedWithPagesMovedOut = null;
          //Next the pages are moved based on the split indices from the last page.
          for (int totalDocCount = 0; totalDocCount < numDocsToCreate; totalDocCount++)
          {
            SplitDocumentInfo splitDocumentInfo = filteredDocSplitInfos[totalDocCount];

            var splitIndex = splitDocumentInfo.SplitIndex;

            // determine the range of pages to move to the document.
            var rangeOfPagesToMove = Enumerable.Range(0, remainingPageCount).Where(b => b >= splitIndex).ToList();

            splitDocPageIndices.Add(rangeOfPagesToMove);

            if (splitDocumentInfo.InheritData)
            {
              // One hidden template document holds a snapshot of the source fields; it is created
              // on the first inheriting split only and removed from the folder after the loop.
              if (templateDoc == null)
              {
                templateDoc = parentFolder.CreateDocument();
                if (xmlMap != null && xmlMap.ContainsKey(dlDoc.DocumentType.Name))
                {
                  templateDoc.SetDocumentTypeFromXml(xmlMap[dlDoc.DocumentType.Name]);
                  DocumentManager.UpdateDataLayerVariant(accessor.ContextInfo, templateDoc);
                }
              }

              // Copy all fields at this point
              CopyFields(dlDoc.Fields, templateDoc.Fields, null, pageIndexOffset: 0);

              // Get fields that are associated with pages moved out (these fields will remain in 'MovedOut' state in source document)
              fieldsAssociatedWithPagesMovedOut = GetFieldsAssociatedWithPageIndexes(dlDoc.Fields, splitIndex);
            }

            // After this call the source keeps pages 0..splitIndex-1 and the new document gets the
            // rest.
            var newDoc = dlDoc.Split(splitIndex);

            // avoid dangling references
            // if last page does not exist then reset sheetId
            if (dlDoc.Pages.Last().Side == PageSide.Front)
            {
              dlDoc.Pages.Last().SheetId = null;
            }

            // if first page of dataLayerSplitDoc is back then reset sheetId
            if (newDoc.Pages.First().Side == PageSide.Back)
            {
              newDoc.Pages.First().SheetId = null;
              newDoc.Pages.First().Side = PageSide.Front;
            }

            if (splitDocumentInfo.InheritData)
            {
              CopyDocumentAttributes(accessor, dlDoc, newDoc, new List<string>(),
                xmlMap != null && xmlMap.ContainsKey(dlDoc.DocumentType.Name) ? CopyOptions.All : CopyOptions.DocumentProperties);

              // Page indices are shifted by -splitIndex so field positions refer to the new
              // document's pages. Example: splitIndex 4 and a field on page 6 give page 2; a field
              // on page 1 would give -3 and keeps no position.
              CopyFields(templateDoc.Fields, newDoc.Fields, null, pageIndexOffset: splitIndex * -1);

              // pass dlDoc here since it's our original doc. This has the fields that will be 'MovedOut'
              CopyFields(templateDoc.Fields, dlDoc.Fields, fieldsAssociatedWithPagesMovedOut, pageIndexOffset: 0, copyOnlyIfNoPageIndex: true, newPageIndexMax: dlDoc.Pages.Count - 1);
              IDocumentTypeVariantIdentity variantInfo = dlDoc.DocumentTypeVariantIdentity;
              if (variantInfo != null)
              {
                newDoc.SetDocumentTypeVariantIdentity(variantInfo.Id, variantInfo.Version);
              }
            }

            if (splitDocumentInfo.TypeXml != null)
            {
              newDoc.SetDocumentTypeFromXml(splitDocumentInfo.TypeXml);
              DocumentManager.UpdateDataLayerVariant(accessor.ContextInfo, newDoc);
            }
            else if (!splitDocumentInfo.InheritData && xmlMap != null && xmlMap.ContainsKey(""))
            {
              newDoc.SetDocumentTypeFromXml(xmlMap[""]);
              DocumentManager.UpdateDataLayerVariant(accessor.ContextInfo, newDoc);
            }

            if (splitDocumentInfo.ClassificationConfident.HasValue)
            {
              newDoc.ClassificationUnconfident = !splitDocumentInfo.ClassificationConfident.Value;
            }

            if (splitDocumentInfo.ConfidenceLevel.HasValue)
            {
              var classificationResults = new List<ClassificationResult>();
              var classificationResult = new ClassificationResult
                                          {
                                            DocumentTypeId = newDoc.DocumentType.Id,
                                            Confidence = splitDocumentInfo.ConfidenceLevel.Value,
                                            ResultType = Galtarix.CEBPM.DataLayer.Api.ClassificationResultType.Text
                                          };
              classificationResults.Add(classificationResult);
              newDoc.SetClassificationResults(classificationResults);
            }
            if (splitDocumentInfo.ReviewValid.HasValue)
            {
              newDoc.ReviewValid = splitDocumentInfo.ReviewValid.Value;
            }
            if (accessor.ContextInfo.ActivityType == ActivityType.VerificationActivity)
            {
              LogicalLayerApi.EnsureConsistency(newDoc);
            }
            // remove pages from top
            remainingPageCount = splitIndex;
            dataLayerSplitDocs.Add(newDoc);
          }


          // Remove the template document that houses fields associated for first of the snippet
          if (templateDoc != null)
          {
            parentFolder.Documents.Remove(templateDoc);
          }

          // Called once after all splits so the folder is made consistent over the final set of
          // documents.
          LogicalLayerApi.EnsureConsistency(parentFolder);

          {
            // Every result reports the same source document snapshot, and the page indices it
            // moved are added to it in split order.
            var editResultOrg = new Galtarix.CEBPM.ThinClient.DocumentServices.Document(dlDoc, accessor.ContextInfo.ActivityType, Galtarix.CEBPM.ThinClient.DocumentServices.DocumentLoadOptions.DocumentProperties, true);
            int count = dataLayerSplitDocs.Count;
            for (var index = 0; index < count; index++)
            {
              var editResult = new BatchEditResults()
              {
                SourceResult = { Document = editResultOrg }
              };
              editResult.SourceResult.MovedPageIndexes.AddRange(splitDocPageIndices[index]);
              results.Add(editResult);
            }
          }
        }
        catch (DocumentServicesExceptionEx ex)
        {
          // Both handlers wrap any failure with the split error code; this one keeps the inner
          // user message, the general one uses the exception text.
          throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SPLIT_DOCUMENT, "ERROR_SPLIT_DOCUMENT", ex) { UserMessage = ex.UserMessage };
        }
        catch (Exception ex)
        {
          throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_SPLIT_DOCUMENT, "ERROR_SPLIT_DOCUMENT", ex) { UserMessage = ex.Message };
        }
      }
      else
      {
        // A null split list is rejected outright, without the split error wrapping.
        throw new ArgumentOutOfRangeException();
      }

      return results;

    }


    /// <summary>
    /// Copies document attributes to a new document from a reference document or vice versa.
    /// </summary>
    /// <param name="accessor">The accessor.</param>
    /// <param name="sourceDocument">The source document.</param>
    /// <param name="destinationDocument">The destination document.</param>
    /// <param name="fieldsToCopy">The fields to copy.</param>
    /// <param name="copyOptions">The copy options.</param>
    internal static void CopyDocumentAttributes(IDataAccessor accessor, IDocument sourceDocument, IDocument destinationDocument, IEnumerable<string> fieldsToCopy, CopyOptions copyOptions)
    {
      if (copyOptions.HasFlag(CopyOptions.DocumentType) ||
          copyOptions.HasFlag(CopyOptions.All))
      {
        // Throws when the source type name has no entry in the type map, because the indexer is
        // used without a check.
        destinationDocument.SetDocumentTypeFromXml(accessor.ContextInfo.DocumentTypeXmlMap[sourceDocument.DocumentType.Name]);
        DocumentManager.UpdateDataLayerVariant(accessor.ContextInfo, destinationDocument);
      }

      if (copyOptions.HasFlag(CopyOptions.DocumentProperties) || copyOptions.HasFlag(CopyOptions.All))
      {
        if (sourceDocument.ClassificationResults != null)
        {
          destinationDocument.SetClassificationResults(sourceDocument.ClassificationResults);
        }
        destinationDocument.ClassificationUnconfident = sourceDocument.ClassificationUnconfident;
        destinationDocument.ErrorDescription = sourceDocument.ErrorDescription;
        destinationDocument.Indivisible = sourceDocument.Indivisible;
        destinationDocument.OnlineLearningComments = sourceDocument.OnlineLearningComments;
        destinationDocument.OnlineLearningOptions = sourceDocument.OnlineLearningOptions;
        destinationDocument.Rejected = sourceDocument.Rejected;
        destinationDocument.RejectionReason = sourceDocument.RejectionReason;
        destinationDocument.ReviewForceValid = sourceDocument.ReviewForceValid;
        destinationDocument.ReviewValid = sourceDocument.ReviewValid;
        destinationDocument.Valid = sourceDocument.Valid;
        destinationDocument.Verified = sourceDocument.Verified;

        var extensionNames = sourceDocument.ExtensionNames;
        foreach (var extensionName in extensionNames)
        {
          // The statistics extensions are never copied.
          if (extensionName == "Galtarix.CEBPM.ThinClient.DocumentStats" || extensionName == "Galtarix.CEBPM.ThinClient.FieldsStats")
          {
            //skip the statistics extensions
            continue;
          }

          var textData = sourceDocument.GetTextExtension(extensionName);
          if (textData != null)
          {
            destinationDocument.SetTextExtension(extensionName, textData);
          }
          else
          {
            var binaryData = sourceDocument.GetBinaryDataExtension(extensionName);
            if (binaryData != null)
            {
              // Binary data is copied into storage, so the destination gets its own data rather
              // than the source's.
              var newBinaryData = accessor.GetRepository().BinaryStorage.Copy(binaryData);
              destinationDocument.SetBinaryExtension(extensionName, newBinaryData);
            }
          }
        }

        CopyFields(sourceDocument.Fields, destinationDocument.Fields, fieldsToCopy, pageIndexOffset: 0);
      }
    }

    /// <summary>
    /// Copies fields to a new document from a reference document or vice versa.
    /// </summary>
    /// <param name="sourceFields">The source document fields.</param>
    /// <param name="destinationFields">The destination document fields.</param>
    /// <param name="fieldsToCopy">The fields to copy.</param>
    /// <param name="pageIndexOffset">An optional an amount to add or subtract from existing the page indices of the fields</param>
    /// <param name="copyOnlyIfNoPageIndex">if true, copy fields only if the field.PageIndex is less than 0</param>
    /// <param name="newPageIndexMax">Used to ensure that adjusted pageIndex is does n ot exceed this value. If not, then do not copy the field</param>
    internal static void CopyFields(IFieldCollection sourceFields, IFieldCollection destinationFields, IEnumerable<string> fieldsToCopy = null, int? pageIndexOffset = null, bool copyOnlyIfNoPageIndex = false, int? newPageIndexMax = null)
    {
      var fieldsCount = destinationFields.Count;
      // An empty name list copies nothing, while null copies every matching field.
      if (fieldsToCopy == null || fieldsToCopy.Any())
      {
        for (var fieldIndex = 0; fieldIndex < fieldsCount; fieldIndex++)
        {
          var destField = destinationFields.ElementAt(fieldIndex);
          // Fields are matched by name and copied only when the type is the same on both sides.
          var sourceField = sourceFields[destField.Name];

          if (sourceField != null && destField.FieldType == sourceField.FieldType)
          {
            if (fieldsToCopy == null || fieldsToCopy.Contains(destField.Name))
            {
              CopyBaseFieldProperties(sourceField, destField, pageIndexOffset, copyOnlyIfNoPageIndex, newPageIndexMax);
              destField.Confidence = sourceField.Confidence;
              destField.StringTag = sourceField.StringTag;
              destField.SuppressTraining = sourceField.SuppressTraining;
              destField.Tag = sourceField.Tag;
              destField.TrainingNeeded = sourceField.TrainingNeeded;
              destField.UseForStatistics = sourceField.UseForStatistics;
              destField.ValidatedText = sourceField.ValidatedText;

              if (sourceField.FieldType == FieldType.Table && destField.FieldType == FieldType.Table)
              {
                var sourceTable = sourceField.Table;
                var destTable = destField.Table;
                var destRows = destField.Table.Rows;
                var rows = sourceField.Table.Rows;
                var rowCount = rows.Count;
                int destColCount = sourceField.Table.Columns.Count;
                // Table cells are copied only when the column count and every column type match;
                // otherwise the destination rows are left untouched.
                if (destColCount == destTable.Columns.Count)
                {
                  var destCols = destTable.Columns;
                  var cols = sourceTable.Columns;
                  var match = true;
                  for (int c = 0; c < destColCount && match != false; c++)
                  {
                    match = destCols[c].ColumnType == cols[c].ColumnType;
                  }
                  if (match)
                  {
                    // Existing destination rows are discarded, so the row count always equals the
                    // source's.
                    destRows.Clear();      //aggressive new table
                    for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
                    {
                      var sourceRow = rows[rowIndex];
                      var destRow = destTable.AddNewRow();
                      for (var colIndex = 0; colIndex < destColCount; colIndex++)
                      {
                        var sourceCell = sourceRow[colIndex];
                        var destCell = destRow[colIndex];
                        CopyBaseFieldProperties(sourceCell, destCell, pageIndexOffset, copyOnlyIfNoPageIndex, newPageIndexMax);
                        destCell.StringTag = sourceCell.StringTag;
                        destCell.Tag = sourceCell.Tag;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies field cell properties to a new document from a reference document or vice versa.
    /// </summary>
    /// <param name="sourceCell">The source cell.</param>
    /// <param name="destinationCell">The destination cell.</param>
    /// <param name="pageIndexOffset">An optional an amount to add or subtract from existing the page indices of the fields</param>
    /// <param name="copyOnlyIfNoPageIndex">if true, copy fields only if the field.PageIndex is less than 0</param>
    /// <param name="newPageIndexMax">Used to ensure that adjusted pageIndex is does n ot exceed this value. If not, then do not copy the cell</param>
    internal static void CopyBaseFieldProperties(ICellData sourceCell, ICellData destinationCell, int? pageIndexOffset = null, bool copyOnlyIfNoPageIndex = false, int? newPageIndexMax = null)
    {
      // With copyOnlyIfNoPageIndex, only destination cells that have no page position are
      // overwritten.
      if (!copyOnlyIfNoPageIndex || destinationCell.PageIndex < 0)
      {
        destinationCell.DateValue = sourceCell.DateValue;
        destinationCell.DoubleValue = sourceCell.DoubleValue;
        destinationCell.ErrorDescription = sourceCell.ErrorDescription;
        destinationCell.ExtractionConfident = sourceCell.ExtractionConfident;
        destinationCell.ForcedValid = sourceCell.ForcedValid;
        destinationCell.Text = sourceCell.Text;
        destinationCell.Valid = sourceCell.Valid;
        destinationCell.Verified = sourceCell.Verified;
        if (sourceCell.PageIndex >= 0 && pageIndexOffset != null)
        {
          var pageIndex = sourceCell.PageIndex + (int)pageIndexOffset;
          // A position is copied only when the shifted page index is non-negative and not past the
          // maximum; otherwise the value is copied without a location.
          if (pageIndex >= 0 && (newPageIndexMax == null || pageIndex <= newPageIndexMax.Value))
          {
            destinationCell.PageIndex = pageIndex;
            destinationCell.Top = sourceCell.Top;
            destinationCell.Left = sourceCell.Left;
            destinationCell.Height = sourceCell.Height;
            destinationCell.Width = sourceCell.Width;
          }
        }
      }
    }

    /// <summary>
    /// Returns fields whose page, a table row's start page or any cell's page is at or after
    /// startingPageIndex; fields with no page index (negative) are never included.
    /// </summary>
    internal static List<string> GetFieldsAssociatedWithPageIndexes(IFieldCollection fields, int startingPageIndex)
    {
      var toDeleteFieldNames = new List<string>();
      var numOfFields = fields.Count;
      for (int i = 0; i < numOfFields; i++)
      {
        var field = fields.ElementAt(i);
        if (field.PageIndex >= startingPageIndex)
        {
          toDeleteFieldNames.Add(field.Name);
        }
        else if (field.FieldType == Galtarix.CEBPM.DataLayer.Api.FieldType.Table)
        {
          var rows = field.Table.Rows;
          var numOfRows = field.Table.Rows.Count;
          var rowIndexFound = false;
          for (int rowIndex = 0; rowIndex < numOfRows && !rowIndexFound; rowIndex++)
          {
            var row = rows[rowIndex];

            if (row.StartPage >= startingPageIndex)
            {
              rowIndexFound = true;
            }
            else
            {
              var numOfColumns = field.Table.Columns.Count;
              for (int columnIndex = 0; columnIndex < numOfColumns && !rowIndexFound; columnIndex++)
              {
                if (row[columnIndex].PageIndex >= startingPageIndex)
                {
                  rowIndexFound = true;
                }
              }
            }
          }

          if (rowIndexFound)
          {
            toDeleteFieldNames.Add(field.Name);
          }
        }
      }
      return toDeleteFieldNames;
    }

    /// <summary>
    /// Get the stream to the document file.
    /// </summary>
    /// <param name="docData">The document data</param>
    internal static System.IO.Stream InitDocumenFileData(DocumentDataInput docData)
    {
      return DocumentManager.InitDocumenFileData(docData);
    }

    internal static void UpdateDocumentNamePattern(IDictionary<string, string> nameTemplates, IDocument document)
    {
      string newTemplate;
      if (document != null &&
        !document.IsReadOnly &&
        document.DocumentType != null &&
        nameTemplates != null &&
        nameTemplates.TryGetValue(document.DocumentType.Id, out newTemplate) &&
        document.DocumentType.NameTemplate != newTemplate)
      {
        document.LoadPartialDocument();
        document.SetNamingTemplate(newTemplate);
      }
    }

    internal static void SetRejectionStatus(IDocument doc, bool isRejected, string rejectionNote)
    {
      // Setting or clearing rejection always drops tracking history and the failure rejection flag
      // first.
      ClearTrackingHistory(doc);
      doc.RejectedByFailure = false;
      doc.Rejected = isRejected;
      doc.RejectionReason = rejectionNote;
    }

    internal static T UpdateRejectionStates<T>(IDataAccessor dataAccessor, IList<string> docIds, bool isRejected, string rejectionNote, Action<IGaltarixReporting, string> reportAction, Func<IFolder, T> returnFunc)
    {
      // Rejects an empty id list before the first id is used to find the folder.
      Check.Parameter<IEnumerable<string>>(docIds, "docIds").IsNotEmpty();
      // The folder of the first document is used for all ids; an id in another folder fails the
      // found check inside the operation.
      var documentId = docIds.First();
      var document = dataAccessor.GetDocumentInformation(documentId);
      ApiBuilder.DocumentScopeBase<ApiBuilder.ActionDocumentScope, object>.CheckDocumentIsFound(document, documentId);
      var folderId = document.ParentFolderId;

      var dsErrorCode = isRejected ? DSErrorCode.ERROR_UPDATE_REJECTION_STATUS : DSErrorCode.ERROR_CLEAR_REJECTION_STATUS;

      return ApiBuilder
        .DefineFolderOperation<T>(dataAccessor, dsErrorCode, "UpdateRejectionStates with rejected = {0} and rejectionNote '{1}' for docIds '{2}'.", isRejected, rejectionNote, Utils.ToString(docIds))
        .WithReporting()
        .ForDocuments(docIds)
        .WithBatchSaveOptions(true, false, true, null)
        .ProcessFolder(
          folderId,
          folder =>
            {
              foreach (var id in docIds)
              {
                var doc = folder.FindDocument(id);
                ApiBuilder.DocumentScopeBase<ApiBuilder.ActionDocumentScope, object>.CheckDocumentIsFound(doc, id);
                SetRejectionStatus(doc, isRejected, rejectionNote);
              }
              LogicalLayerApi.EnsureConsistency(folder);
              return default(T);
            })
        .WithPostSaveProcess(
          (folder, reporting) =>
            {
              foreach (var id in docIds)
              {
                // Reports run after the save, one per id, before the caller's result is built from
                // the folder.
                reportAction(reporting, id);
              }
              return returnFunc(folder);
            })
        .Run();
    }

    /// <summary>
    /// Clears the tracking history for a document.
    /// </summary>
    /// <param name="document">The document to update.</param>
    internal static void ClearTrackingHistory(IDocument document)
    {
      // the document might be partially loaded, so check the extension before
      // attempting to delete
      if (!document.IsPartial)
      {
        var trackingHistoryData = document.GetTextExtension("Galtarix.TaldeRo.ExecutionTrackingData");
        if (trackingHistoryData != null)
        {
          document.DeleteExtension("Galtarix.TaldeRo.ExecutionTrackingData");
        }
      }
    }

  } //DocumentLogic
}
