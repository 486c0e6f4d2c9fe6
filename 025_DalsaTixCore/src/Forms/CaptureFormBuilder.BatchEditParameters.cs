/*
 * Builds the descriptors for the parameters of calls made from capture forms. Each
 * Create…Parameters method creates the descriptors for one operation in a set order and adds them
 * to a ParameterCollection. The per-parameter factories below produce one Parameter each. Most
 * read a dotted path rooted at the form control's Name, under batchEditOperation,
 * fieldEditOperation or taData. The rest take a Member list, an inline script expression or a form
 * variable instead. The only state shared between methods is the control, the CommonInfo and the
 * class's variable-name members, so the factories can be called in any order.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.Forms
{
    using System;
    using System.Web.UI;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using System.ServiceModel;

    using Control = System.Web.UI.Control;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;

    #region  [ Public CaptureFormBuilder Class Description ]
    /// <summary>
    /// Helper function to generate Capture Forms.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    #endregion
    {
        /// <summary>
        /// Gathers nine descriptors for posting batch edit updates: session id, common info, the
        /// batch edit result, source and destination document and folder ids, the parent folder,
        /// and a return descriptor typed as BatchEditResults. The last one has Direction "ret".
        /// Every factory except the session and common-info ones validates captureControl before
        /// reading its Name. So a null control reaches CreateCommonInfoParameter unchecked, and the
        /// first check that sees it is in CreateBatchEditOperationResultParameter.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateGetPostBatchEditUpdatesParameters(
            FormControl captureControl, CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            // Unlike the table-row builders below, which pass false, this passes true for
            // useFormVariableForBatchId. The flag is forwarded unchanged to
            // CreateCommonInfoParameterMembers.
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true);
            DalsaTix.Core.Model.DotNet.Parameter batchEditOperationResultParameter = CreateBatchEditOperationResultParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

            // The collection is filled in Add order, not in creation order. Moving an Add line
            // changes the position that parameter occupies in the list.
            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(batchEditOperationResultParameter);
            list.Add(sourceDocumentIdParameter);
            list.Add(sourceFolderIdParameter);
            list.Add(destinationDocumentIdParameter);
            list.Add(destinationFolderIdParameter);
            list.Add(parentFolderIdParameter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Builds the parameters for interpolating table rows. Two indexes are included, rowIndex
        /// and endIndex, both read from the table's fieldEditOperation. They give the start and end
        /// of the row range. The change container is built with true, so it reads
        /// "{table}.fieldEditOperation.changes" rather than the batchEditOperation path.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateCaptureTableInterpolateRowParameters(
            DalsaTix.Core.Model.Forms.Controls.FormControl table, DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(table, commonInfo, false);
            DalsaTix.Core.Model.DotNet.Parameter reportingDataParameter = CreateReportingDataParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter fieldIdentityParameter = CreateFieldIdentityParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter rowIndexParameter = CreateRowIndexParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter endIndexParameter = CreateEndIndexParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter idParameter = CreateIdParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter changeContainerParameter = CreateChangeContainerParameter(table, true);
            // Every table-row builder in this file gets its return descriptor from
            // CreateGetPostValidationUpdatesReturnParameter with true. Changing that argument here
            // would make this operation differ from the others.
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(table, true);

            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(reportingDataParameter);
            list.Add(fieldIdentityParameter);
            list.Add(rowIndexParameter);
            list.Add(endIndexParameter);
            list.Add(idParameter);
            list.Add(changeContainerParameter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Builds the parameters for inserting a row. It has the same leading parameters as
        /// interpolation, but takes no endIndex. It adds the column definitions instead, placed
        /// after the changes descriptor and just before the return descriptor.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateCaptureTableInsertRowParameters(DalsaTix.Core.Model.Forms.Controls.FormControl table, DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(table, commonInfo, false);
            DalsaTix.Core.Model.DotNet.Parameter reportingDataParameter = CreateReportingDataParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter fieldIdentityParameter = CreateFieldIdentityParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter rowIndexParameter = CreateRowIndexParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter idParameter = CreateIdParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter changeContainerParameter = CreateChangeContainerParameter(table, true);
            DalsaTix.Core.Model.DotNet.Parameter columnDefinitionsParamter = CreateColumnDefinitionsParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(table, true);

            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(reportingDataParameter);
            list.Add(fieldIdentityParameter);
            list.Add(rowIndexParameter);
            list.Add(idParameter);
            list.Add(changeContainerParameter);
            list.Add(columnDefinitionsParamter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Builds the parameters for inserting a row with data already filled in. There is no row
        /// index; the data descriptor carries the row content. In the list, id is added before
        /// fieldIdentity, which is the reverse of the insert, interpolate and delete builders,
        /// where fieldIdentity precedes id.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateCaptureTableInsertPopulatedRowParameters(
            DalsaTix.Core.Model.Forms.Controls.FormControl control, DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(control, commonInfo, false);
            DalsaTix.Core.Model.DotNet.Parameter reportingDataParameter = CreateReportingDataParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter fieldIdentityParameter = CreateFieldIdentityParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter idParameter = CreateIdParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter dataParameter = CreateDataParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter changeContainerParameter = CreateChangeContainerParameter(control, true);
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(control, true);

            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(reportingDataParameter);
            // Added ahead of fieldIdentityParameter even though it was created after it. The Add
            // sequence, not the creation sequence, sets the list position.
            list.Add(idParameter);
            list.Add(fieldIdentityParameter);
            list.Add(dataParameter);
            list.Add(changeContainerParameter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Builds the parameters for adding several populated rows. It matches the single
        /// populated-row builder, including id before fieldIdentity. It adds the replace flag
        /// directly after data, giving nine entries ending in changes and the return descriptor.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateCaptureTableAddPopulatedRowsParameters(
            DalsaTix.Core.Model.Forms.Controls.FormControl control, DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(control, commonInfo, false);
            DalsaTix.Core.Model.DotNet.Parameter reportingDataParameter = CreateReportingDataParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter idParameter = CreateIdParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter fieldIdentityParameter = CreateFieldIdentityParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter dataParameter = CreateDataParameter(control);
            // The replace flag is read from a path nested inside the data object,
            // "{control}.fieldEditOperation.data.replaceData". It therefore comes from the same
            // form object as the data descriptor.
            DalsaTix.Core.Model.DotNet.Parameter replaceParameter = CreateReplaceParameter(control);
            DalsaTix.Core.Model.DotNet.Parameter changeContainerParameter = CreateChangeContainerParameter(control, true);
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(control, true);

            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(reportingDataParameter);
            list.Add(idParameter);
            list.Add(fieldIdentityParameter);
            list.Add(dataParameter);
            list.Add(replaceParameter);
            list.Add(changeContainerParameter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Builds the parameters for deleting rows. No row index is sent. The rows to remove come
        /// from the rows descriptor, read at "{table}.fieldEditOperation.rows", which sits between
        /// id and changes in the list.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.ParameterCollection CreateCaptureTableDeleteRowParameters(
            DalsaTix.Core.Model.Forms.Controls.FormControl table, DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            ParameterCollection list = new ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter sessionIdParameter = CreateSessionIdParameter();
            DalsaTix.Core.Model.DotNet.Parameter commonInfoParameter = CreateCommonInfoParameter(table, commonInfo, false);
            DalsaTix.Core.Model.DotNet.Parameter reportingDataParameter = CreateReportingDataParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter fieldIdentityParameter = CreateFieldIdentityParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter idParameter = CreateIdParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter tableRowsParameter = CreateTableRowsParameter(table);
            DalsaTix.Core.Model.DotNet.Parameter changeContainerParameter = CreateChangeContainerParameter(table, true);
            DalsaTix.Core.Model.DotNet.Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(table, true);

            list.Add(sessionIdParameter);
            list.Add(commonInfoParameter);
            list.Add(reportingDataParameter);
            list.Add(fieldIdentityParameter);
            list.Add(idParameter);
            list.Add(tableRowsParameter);
            list.Add(changeContainerParameter);
            list.Add(returnParameter);

            return list;
        }

        /// <summary>
        /// Reads the batch edit result from the control's taData object, not from
        /// batchEditOperation like the other batch descriptors. For a control named "capture1" the
        /// Field becomes "capture1.taData.batchEditOperationResult". InvariantCulture keeps the
        /// path independent of the server's culture.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateBatchEditOperationResultParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            // The validation runs before captureControl.Name is read in the format call below.
            // This keeps a null control from reaching the Name access.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.taData.batchEditOperationResult", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "batchEditResults",
                Selection = false
            };
        }

        /// <summary>
        /// Points at the document currently selected in the control's batch edit operation. For a
        /// control named "capture1" the Field is "capture1.batchEditOperation.currentDocument",
        /// sent under the name "sourceDocumentId".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateSourceDocumentIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentDocument", formControl.Name),
                DataType = "System.String",
                Name = "sourceDocumentId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the same path, "{control}.batchEditOperation.currentFolder", as
        /// CreateFolderIdParameter further down. The two differ only in the parameter Name:
        /// "sourceFolderId" here, "folderId" there.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateSourceFolderIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentFolder", formControl.Name),
                DataType = "System.String",
                Name = "sourceFolderId",
                Value = string.Empty,
                Selection = false,
            };
        }



        /// <summary>
        /// Reads the sheet id from the control's batch edit operation as a string. The Field path
        /// and the Name use the same word, "sheetId".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateSheetIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.sheetId", formControl.Name),
                DataType = "System.String",
                Name = "sheetId",
                Value = string.Empty,
                Selection = false,
            };
        }

        protected DalsaTix.Core.Model.DotNet.Parameter CreateDestinationDocumentIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.toDocId", formControl.Name),
                DataType = "System.String",
                Name = "destinationDocId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// As with the document id, the form key "toFolderId" is sent under the parameter name
        /// "destinationFolderId".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateDestinationFolderIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.toFolderId", formControl.Name),
                DataType = "System.String",
                Name = "destinationFolderId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the parent folder id from "{control}.batchEditOperation.parentFolder". It is added
        /// last before the return descriptor in the batch edit builder.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateParentFolderIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.parentFolder", formControl.Name),
                DataType = "System.String",
                Name = "parentFolderId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Describes the call's result rather than an input: Direction is "ret" and Source is
        /// "inlinescript". The Field is the fixed text "INLINESCRIPT". The control's Name is not
        /// used in any property, so every control gets an identical descriptor once validation
        /// passes. DataType is the full type name of BatchEditResults as a string.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreatePostBatchEditUpdatesReturnParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "ret",
                Source = "inlinescript",
                Field = "INLINESCRIPT",
                DataType = "Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults",
                Value = string.Empty,
                Name = "Return Parameter",
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the identity of the edited field from the control's fieldEditOperation. The
        /// DataType is "System.Object", so the descriptor states no narrower type for the identity.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateFieldIdentityParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.fieldIdentity", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "fieldIdentity",
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the row content for the populated-row operations from
        /// "{control}.fieldEditOperation.data". The replace flag is read from a child of this same
        /// object.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateDataParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.data", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "data",
                Selection = false,
            };
        }

        /// <summary>
        /// Declared as System.Boolean but given an empty string Value, like the other form-sourced
        /// descriptors. Only the preserve-flag factories below start with the text "false".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateReplaceParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.data.replaceData", captureControl.Name),
                DataType = "System.Boolean",
                Value = string.Empty,
                Name = "replace",
                Selection = false,
            };
        }

        /// <summary>
        /// DataType "System.Int16" describes the row index as a 16-bit signed integer. That type
        /// holds values from -32768 to 32767, so larger indexes do not fit the declared type.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateRowIndexParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.rowIndex", captureControl.Name),
                DataType = "System.Int16",
                Value = string.Empty,
                Name = "rowIndex",
                Selection = false,
            };
        }

        /// <summary>
        /// Uses the same Int16 type as rowIndex. It is read from
        /// "{control}.fieldEditOperation.endIndex" and is used only by the interpolation builder in
        /// this file.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateEndIndexParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.endIndex", captureControl.Name),
                DataType = "System.Int16",
                Value = string.Empty,
                Name = "endIndex",
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the set of rows to act on from "{control}.fieldEditOperation.rows". The delete-row
        /// builder uses it in place of a single row index.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateTableRowsParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.rows", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "rows",
                Selection = false,
            };
        }

        /// <summary>
        /// The parameter is named "baseField" but reads the form key "fieldEditOperation.field".
        /// For a control named "grid" the Field is "grid.fieldEditOperation.field".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateBaseFieldParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.field", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "baseField",
                Selection = false,
            };
        }

        /// <summary>
        /// Reads the rendition name as a string from the control's batch edit operation. It follows
        /// the same batchEditOperation prefix as the document and folder ids.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateRenditionNameParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.renditionName", captureControl.Name),
                DataType = "System.String",
                Value = string.Empty,
                Name = "renditionName",
                Selection = false,
            };
        }

        /// <summary>
        /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol. The #define at the
        /// top of the file is what keeps this attribute, and the one on CreateCommonInfoParameter,
        /// in the compiled code.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not know 'OCR'")]
        protected DalsaTix.Core.Model.DotNet.Parameter CreatePreserveOcrDataParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // Starts with the Value "false" instead of an empty string, so the descriptor carries
            // a ready Boolean default.
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.preserveOcrData", captureControl.Name),
                DataType = "System.Boolean",
                Value = "false",
                Name = "preserveOcrData",
                Selection = false,
            };
        }

        /// <summary>
        /// The parameter is named "preserveDocumentType" but reads the form key "inheritData". Like
        /// the OCR flag, it starts with the Value "false".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreatePreserveDocumentTypeParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.inheritData", captureControl.Name),
                DataType = "System.Boolean",
                Value = "false",
                Name = "preserveDocumentType",
                Selection = false,
            };
        }

        /// <summary>
        /// Builds the changes descriptor through property assignments so the Field can be chosen by
        /// a branch. The flag picks which edit-operation object supplies the changes. For a control
        /// named "tbl", true gives "tbl.fieldEditOperation.changes" and false gives
        /// "tbl.batchEditOperation.changes". Every builder in this file passes true.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateChangeContainerParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl, bool isFieldEditOperation)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DalsaTix.Core.Model.DotNet.Parameter parameter = new DalsaTix.Core.Model.DotNet.Parameter();
            parameter.Direction = "in";
            parameter.Source = "form";
            if (isFieldEditOperation)
            {
                parameter.Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.changes", captureControl.Name);
            }
            else
            {
                parameter.Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.changes", captureControl.Name);
            }
            // Apart from Field, the remaining properties match the other form-sourced descriptors:
            // an object type, an empty Value and Selection off.
            parameter.DataType = "System.Object";
            parameter.Value = string.Empty;
            parameter.Name = "changes";
            parameter.Selection = false;
            return parameter;
        }

        protected DalsaTix.Core.Model.DotNet.Parameter CreateColumnDefinitionsParameter(DalsaTix.Core.Model.Forms.Controls.FormControl captureControl)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.columnDefinitions", captureControl.Name),
                DataType = "System.Object",
                Value = string.Empty,
                Name = "columnDefinitions",
                Selection = false,
            };
        }

        /// <summary>
        /// Needs no control. The Field holds a script expression instead of a form path, and Source
        /// is "inlinescript". So the changes come from "CEBPM.controller.BatchData.getChanges()"
        /// rather than from a control's edit-operation object.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateInlineChangeContainerParameter()
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "inlinescript",
                Field = "CEBPM.controller.BatchData.getChanges()",
                DataType = "System.Object",
                Value = string.Empty,
                Name = "changes",
                Selection = false,
            };
        }

        /// <summary>
        /// The only factory here whose Value is null rather than an empty string. Source and Field
        /// are empty, and Direction, type and name all come from the caller. The descriptor
        /// therefore names a parameter without pointing at any form data.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateNullParameter(string parameterName, string parameterType, string direction)
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = direction,
                Source = string.Empty,
                Field = string.Empty,
                DataType = parameterType,
                Name = parameterName,
                Value = null,
                Selection = false,
            };
        }

        /// <summary>
        /// Source and Field are empty; the content is in Member, which
        /// CreateCommonInfoParameterMembers builds from all four arguments. No null check is made
        /// on formControl here. cancelChanges defaults to false, and no builder in this file passes
        /// it. The CA1026 suppression covers that optional argument.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required now")]
        protected DalsaTix.Core.Model.DotNet.Parameter CreateCommonInfoParameter(
            DalsaTix.Core.Model.Forms.Controls.FormControl formControl, DalsaTix.Core.Model.Capture.CommonInfo commonInfo, 
            bool useFormVariableForBatchId, bool cancelChanges = false)
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Capture.CommonInfo",
                Value = string.Empty,
                Name = "commonInfo",
                Selection = false,
                Member = CreateCommonInfoParameterMembers(formControl, commonInfo, useFormVariableForBatchId, cancelChanges),
            };
        }

        /// <summary>
        /// Has the same shape as CreateCommonInfoParameter, with the same DataType and name. It
        /// takes no control, and its members come from CreateInlineCommonInfoParameterMembers using
        /// only the CommonInfo.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateInlineCommonInfoParameter(DalsaTix.Core.Model.Capture.CommonInfo commonInfo)
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Capture.CommonInfo",
                Value = string.Empty,
                Name = "commonInfo",
                Selection = false,
                Member = CreateInlineCommonInfoParameterMembers(commonInfo),
            };
        }

        /// <summary>
        /// Reads the id of the newly chosen document type through a nested path. For a control
        /// named "capture1" the Field is "capture1.batchEditOperation.docType.Identity.Id".
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateChangedDocumentTypeIdParameter(
            DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.docType.Identity.Id", formControl.Name),
                DataType = "System.String",
                Name = "documentTypeId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Takes a name string instead of a control, so there is no null check. If the name is
        /// null, string.Format formats the null argument as an empty string and the Field becomes
        /// ".batchEditOperation.docType.Identity.Version". The version is declared as
        /// System.Double.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateChangedDocumentTypeVersionParameter(string formControlName)
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.docType.Identity.Version", formControlName),
                DataType = "System.Double",
                Name = "documentTypeVersion",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Source "formvariable" makes the Field the variable name held in DocumentVariableName,
        /// not a control path. It is sent under the same parameter name, "documentTypeId", as
        /// CreateChangedDocumentTypeIdParameter.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateDocTypeIdParameter()
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "formvariable",
                Field = DocumentVariableName,
                DataType = "System.String",
                Name = "documentTypeId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Like the document type factory, it reads a form variable whose name is held in
        /// FolderVariableName. No control argument is involved.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateFolderTypeIdParameter()
        {
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "formvariable",
                Field = FolderVariableName,
                DataType = "System.String",
                Name = "folderTypeId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// Shares the path "{control}.batchEditOperation.currentFolder" with
        /// CreateSourceFolderIdParameter. Only the Name differs, "folderId" here.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateFolderIdParameter(DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new DalsaTix.Core.Model.DotNet.Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentFolder", formControl.Name),
                DataType = "System.String",
                Name = "folderId",
                Value = string.Empty,
                Selection = false,
            };
        }
    }
}
