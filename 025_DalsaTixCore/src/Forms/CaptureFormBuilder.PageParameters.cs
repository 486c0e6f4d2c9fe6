/*
 * Builds the Parameter descriptors that describe how the arguments and return values of
 * server-side method calls are bound to a capture form, plus the load-batch action that uses them.
 * Most single-parameter factories take a form control and format a field path from its Name, such
 * as "{Name}.batchEditOperation.currentDocument", pairing it with Source "form", a direction ("in"
 * or "ret") and a type-name string. Others leave Source and Field empty, so the parameter is tied
 * to no form field. The collection builders call these factories and the class's other helpers,
 * then add the results to a ParameterCollection in a fixed order, with the return parameter added
 * after the inputs. CreateLoadBatchAction wraps CreateLoadBatchParameters in a DotNetAction, and
 * CreateBatchSettingsParameter nests member bindings inside one complex parameter.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Globalization;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Processes;
    using Agility.Common.Validation;

    /// <summary>
    /// This class contains the helper methods to create objects using CaptureFormBuilder.Initialize() method.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Creates Parameter with isFolder.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIsFolderParameter.</returns>
        protected Parameter CreateIsFolderParameter(FormControl formControl)
        {
            // The control is validated against null before its Name is read. The Name is the
            // prefix of the field path, so a control named "cap" binds this argument to
            // "cap.fieldEditOperation.isFolder".
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            // Value is left as an empty string because the argument's value is read from the form
            // field named in Field, not supplied inline.
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.isFolder", formControl.Name),
                DataType = "System.Boolean",
                Name = "isFolder",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with isVerified.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIsVerifiedParameter.</returns>
        protected Parameter CreateIsVerifiedParameter(FormControl formControl)
        {
            // Same null check as the folder flag. Only the final path segment differs, so "cap"
            // gives "cap.fieldEditOperation.isVerified".
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            // The flag is passed in as a Boolean read from the control's field edit operation.
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.isVerified", formControl.Name),
                DataType = "System.Boolean",
                Name = "isVerified",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with isFolder.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIsFolderParameter.</returns>
        protected Parameter CreateSaveChangesIsFolderParameter(FormControl formControl)
        {
            // The control is validated but not otherwise used. Unlike CreateIsFolderParameter,
            // this parameter has the same name "isFolder" but empty Source and Field and a null
            // Value, so it is bound to no form field.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            // Keep Name and DataType in step with CreateIsFolderParameter, because both describe
            // the same "isFolder" argument and differ only in whether it is bound to the form.
            return new Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "System.Boolean",
                Name = "isFolder",
                Value = null,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with id.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIdParameter.</returns>
        protected Parameter CreateIdParameter(FormControl formControl)
        {
            // The validator is given the label "captureControl" while the method's argument is
            // formControl. The path segment is "id" under the field edit operation, so "cap" gives
            // "cap.fieldEditOperation.id".
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            // The id is passed as a String, not as a Boolean like the two flag parameters above.
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.id", formControl.Name),
                DataType = "System.String",
                Name = "id",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with id.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIdParameter.</returns>
        protected Parameter CreateBatchEditDocumentIdParameter(FormControl formControl)
        {
            // The argument name is fixed to "id", but the value comes from the batch edit
            // operation's current document. This is the same Field that
            // CreateParameterForAccessingCurrentDocument uses with a caller-chosen name.
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            // Apart from the fixed Name, this returns the same binding as
            // CreateParameterForAccessingCurrentDocument(control, "id").
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentDocument", formControl.Name),
                DataType = "System.String",
                Name = "id",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with id.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateIdParameter.</returns>
        protected Parameter CreateSaveChangesIdParameter(FormControl formControl)
        {
            // An unbound variant of the id parameter: Source and Field are empty and Value is
            // null, so nothing from the form fills it.
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            return new Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "System.String",
                Name = "id",
                Value = null,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with validation data container.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <param name="isFieldEditOperation">Defines the isFieldEditOperation.</param>
        /// <returns>Returns CreateGetPostValidationUpdatesReturnParameter.</returns>
        protected Parameter CreateGetPostValidationUpdatesReturnParameter(
            FormControl formControl,
            bool isFieldEditOperation)
        {
            // isFieldEditOperation picks which result field on the control's taData receives the
            // returned container.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            // Example: with true and a control "cap", the Field becomes
            // "cap.taData.fieldEditOperationResult"; with false it becomes
            // "cap.taData.batchEditOperationResult".
            var resultField = isFieldEditOperation ? "taData.fieldEditOperationResult" : "taData.batchEditOperationResult";
            // Direction "ret" marks this as the call's return value, written into the form field
            // rather than read from it.
            return new Parameter()
            {
                Direction = "ret",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", formControl.Name, resultField),
                DataType = "Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer",
                Value = string.Empty,
                Name = "Return Parameter",
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with validation data container.
        /// </summary>
        /// <returns>Returns CreateValidationDataContainerReturnParameter.</returns>
        protected Parameter CreateValidationDataContainerReturnParameter()
        {
            // Takes no control. The return value is routed to Source "inlinescript" with the fixed
            // Field "INLINESCRIPT" instead of to a control's field path.
            return new Parameter()
            {
                Direction = "ret",
                Source = "inlinescript",
                Field = "INLINESCRIPT",
                DataType = "Galtarix.CEBPM.ThinClient.DocumentServices.ValidationDataContainer",
                Value = string.Empty,
                Name = "Return Parameter",
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with entity type.
        /// </summary>
        /// <returns>Returns CreateEntityTypeParameter.</returns>
        protected Parameter CreateEntityTypeParameter()
        {
            // An inline parameter: the value is the literal string in Value, converted to the
            // Int16 named in DataType. Field is empty because nothing is read from the form.
            return new Parameter()
            {
                Direction = "in",
                Source = "inline",
                Field = string.Empty,
                DataType = "System.Int16",
                Name = "entityType",
                Value = "2",
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with rotation type.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns CreateRotationTypeParameter.</returns>
        protected Parameter CreateRotationTypeParameter(FormControl captureControl)
        {
            // The rotation option is read from the control's batch edit operation as an Int16,
            // e.g. "cap.batchEditOperation.rotationOption".
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.rotationOption", captureControl.Name),
                DataType = "System.Int16",
                Name = "rotationType",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with reportingData.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns reportingDataParameter.</returns>
        protected Parameter CreateReportingDataParameter(FormControl captureControl)
        {
            // The control is validated but not used. The reportingData argument is an Object with
            // empty Source and Field and a null Value, so no form data is bound to it.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "System.Object",
                Name = "reportingData",
                Value = null,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter to documentId parameter.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <param name="parameterName">Defines the  parameterName.</param>
        /// <returns>Returns CreateParameterForAccessingCurrentDocument.</returns>
        protected Parameter CreateParameterForAccessingCurrentDocument(FormControl captureControl, string parameterName)
        {
            // parameterName lets each caller choose the argument name over a shared binding. For
            // example, the reject and unreject builders pass "documentId", while the Field stays
            // "{Name}.batchEditOperation.currentDocument".
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentDocument", captureControl.Name),
                DataType = "System.String",
                Name = parameterName,
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter to pageIndexes.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <param name="parameterName">Defines the ParameterName.</param>
        /// <returns>Returns ParameterForAccessingSelectedPages.</returns>
        protected Parameter CreateParameterForAccessingSelectedPages(FormControl captureControl, string parameterName)
        {
            // Reads the selected pages of the batch edit operation as an Object, under a name
            // chosen by the caller.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // CreatePageIndexesParameter and CreatePageImagesParameter use this same selectedPages
            // Field and differ only in their fixed argument names.
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.selectedPages", captureControl.Name),
                DataType = "System.Object",
                Name = parameterName,
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with pageIndexes.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns pageIndexesParameter.</returns>
        protected Parameter CreatePageIndexesParameter(FormControl captureControl)
        {
            // Same binding as CreateParameterForAccessingSelectedPages(control, "pageIndexes"),
            // with the name fixed.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // CreateMovePagesIndexesParameter also uses the name "pageIndexes" but reads a
            // different field, batchEditOperation.pageIndexes. Check which of the two a call needs
            // before swapping them.
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.selectedPages", captureControl.Name),
                DataType = "System.Object",
                Name = "pageIndexes",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with pageIndex.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns pageIndexParameter.</returns>
        protected Parameter CreatePageIndexParameter(FormControl captureControl)
        {
            // Reads the single current page from "{Name}.batchEditOperation.currentPage", typed as
            // Object like the page lists.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.currentPage", captureControl.Name),
                DataType = "System.Object",
                Name = "pageIndex",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with page indexes.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns movePagesIndexesParameter.</returns>
        protected Parameter CreateMovePagesIndexesParameter(FormControl captureControl)
        {
            // Uses the argument name "pageIndexes" but binds to
            // "{Name}.batchEditOperation.pageIndexes" rather than to selectedPages.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.pageIndexes", captureControl.Name),
                DataType = "System.Object",
                Name = "pageIndexes",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with pageImages.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns pageImagesParameter.</returns>
        protected Parameter CreatePageImagesParameter(FormControl captureControl)
        {
            // Supplies the selected pages again, this time under the argument name "pageImages".
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.selectedPages", captureControl.Name),
                DataType = "System.Object",
                Name = "pageImages",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with insert index.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns InsertIndexParameter.</returns>
        protected Parameter CreateInsertIndexParameter(FormControl captureControl)
        {
            // The insert position is read from "{Name}.batchEditOperation.insertIndex" and typed
            // as Object, not as a numeric type.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.insertIndex", captureControl.Name),
                DataType = "System.Object",
                Name = "insertIndex",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with documentIds.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <returns>Returns DocumentIdsParameter.</returns>
        protected Parameter CreateDocumentIdsParameter(FormControl captureControl)
        {
            // Reads the list of selected documents from the batch edit operation as an Object
            // named "documentIds". CreateMergeDocumentsParameters uses it.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.selectedDocuments", captureControl.Name),
                DataType = "System.Object",
                Name = "documentIds",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter to rejectionNote.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <param name="parameterName">Defines the ParameterName.</param>
        /// <returns>Returns ParameterForAccessingRejectionNote.</returns>
        protected Parameter CreateParameterForAccessingRejectionNote(FormControl formControl, string parameterName)
        {
            // Reads the batch edit operation's rejectionNote as a String under a caller-chosen
            // name. CreateRejectPagesParameters passes "reason".
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.rejectionNote", formControl.Name),
                DataType = "System.String",
                Name = parameterName,
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates a reason parameter.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <returns>Returns CreateReasonParameter.</returns>
        protected Parameter CreateReasonParameter(FormControl formControl)
        {
            // Has the same argument name "reason" as the rejection-note binding used by
            // CreateRejectPagesParameters, but reads a different field:
            // "{Name}.batchEditOperation.reason".
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new Parameter()
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.batchEditOperation.reason", formControl.Name),
                DataType = "System.String",
                Name = "reason",
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with MergeDocumentParameters.
        /// </summary>
        /// <param name="captureControl">Defines the FormControl.</param>
        /// <param name="commonInfo">Represents the Common info.</param>
        /// <returns>Returns MergeDocumentParameters.</returns>
        protected ParameterCollection CreateMergeDocumentParameters(
            FormControl captureControl,
            CommonInfo commonInfo)
        {
            // Builds the argument list for merging one document into another: the session, common
            // info, reporting data, source and destination document ids, parent folder id,
            // change-container flag and the batch-edit return parameter.
            var parameters = new ParameterCollection();

            // The parameters are created first and added afterwards. The sequence of the Add calls
            // below, not of these creations, sets their order in the collection.
            var sessionIdParameter = CreateSessionIdParameter();
            var captureParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
            var reportingDataParameter = CreateReportingDataParameter(captureControl);
            var sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
            var destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
            var parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);

            //// createChangeContainer parameter
            var createChangeContainerParameter = CreateChangeContainerParameter(captureControl, false);

            //// postBatchEditUpdates return parameter
            var postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

            // The Add order sets the position of each parameter in the collection. Inputs go
            // first, in call-argument order, and the return parameter is added last.
            parameters.Add(sessionIdParameter);
            parameters.Add(captureParameter);
            parameters.Add(reportingDataParameter);
            parameters.Add(sourceDocumentIdParameter);
            parameters.Add(destinationDocumentIdParameter);
            parameters.Add(parentFolderIdParameter);
            parameters.Add(createChangeContainerParameter);
            parameters.Add(postBatchEditUpdatesReturnParameter);

            // The caller receives a new collection on each call, so changes to it do not affect
            // other built actions.
            return parameters;
        }

        /// <summary>
        /// Creates Parameter with RejectPagesParameters.
        /// </summary>
        /// <param name="captureControl">Defines the FormControl.</param>
        /// <param name="commonInfo">Represents the Common info.</param>
        /// <returns>Returns RejectPagesParameters.</returns>
        protected ParameterCollection CreateRejectPagesParameters(
            FormControl captureControl,
            CommonInfo commonInfo)
        {
            // Builds the reject-pages arguments: the current document as "documentId", the
            // selected pages as "pageIndexes" and the rejection note as "reason".
            var parameters = new ParameterCollection();

            var sessionIdParameter = CreateSessionIdParameter();
            var captureParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
            var currentDocumentIdParameter = CreateParameterForAccessingCurrentDocument(captureControl, "documentId");
            var selectedPagesParameter = CreateParameterForAccessingSelectedPages(captureControl, "pageIndexes");
            // The "reason" argument is filled from the rejectionNote field through
            // CreateParameterForAccessingRejectionNote, not from CreateReasonParameter, which
            // reads batchEditOperation.reason.
            var rejectionNoteParameter = CreateParameterForAccessingRejectionNote(captureControl, "reason");

            //// createChangeContainer parameter
            var createChangeContainerParameter = CreateChangeContainerParameter(captureControl, false);

            //// postBatchEditUpdates return parameter
            var postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

            // Same layout as the other batch-edit lists: session and common info first, the
            // operation-specific inputs next, then the change container and finally the return
            // parameter.
            parameters.Add(sessionIdParameter);
            parameters.Add(captureParameter);
            parameters.Add(currentDocumentIdParameter);
            parameters.Add(selectedPagesParameter);
            parameters.Add(rejectionNoteParameter);
            parameters.Add(createChangeContainerParameter);
            parameters.Add(postBatchEditUpdatesReturnParameter);

            return parameters;
        }

        /// <summary>
        /// Creates Parameter with UnrejectPagesParameters.
        /// </summary>
        /// <param name="captureControl">Defines the FormControl.</param>
        /// <param name="commonInfo">Represents the Common info.</param>
        /// <returns>Returns UnrejectPagesParameters.</returns>
        protected ParameterCollection CreateUnrejectPagesParameters(
            FormControl captureControl,
            CommonInfo commonInfo)
        {
            // Unreject mirrors reject without the reason argument: the current document and the
            // selected pages only.
            var parameters = new ParameterCollection();

            var sessionIdParameter = CreateSessionIdParameter();
            var captureParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
            var currentDocumentIdParameter = CreateParameterForAccessingCurrentDocument(captureControl, "documentId");
            // Although the variable is named for a page number, it binds the selected-pages list
            // under the argument name "pageIndexes".
            var pageNumberParameter = CreateParameterForAccessingSelectedPages(captureControl, "pageIndexes");

            //// createChangeContainer parameter
            var createChangeContainerParameter = CreateChangeContainerParameter(captureControl, false);

            //// postBatchEditUpdates return parameter
            var postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

            // Six parameters are added here, one fewer than in the reject list because no reason
            // is passed.
            parameters.Add(sessionIdParameter);
            parameters.Add(captureParameter);
            parameters.Add(currentDocumentIdParameter);
            parameters.Add(pageNumberParameter);
            parameters.Add(createChangeContainerParameter);
            parameters.Add(postBatchEditUpdatesReturnParameter);

            return parameters;
        }

        /// <summary>
        /// Creates Parameter with MergeDocumentsParameters.
        /// </summary>
        /// <param name="captureControl">Defines the FormControl.</param>
        /// <param name="commonInfo">Represents the Common info.</param>
        /// <returns>Returns MergeDocumentsParameters.</returns>
        protected ParameterCollection CreateMergeDocumentsParameters(
            FormControl captureControl,
            CommonInfo commonInfo)
        {
            // Merging several documents differs from CreateMergeDocumentParameters: the
            // documentIds list from selectedDocuments takes the place of the destination document
            // id. Like the other collection builders in this file, it passes true and false to
            // CreateCommonInfoParameter and false to CreateChangeContainerParameter.
            var parameters = new ParameterCollection();

            //// sessionId
            var sessionIdParameter = CreateSessionIdParameter();

            //// commonInfo
            var commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);

            //// reportingData
            var reportingDataParameter = CreateReportingDataParameter(captureControl);

            //// documentId
            var currentDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);

            ////// parentFolderId
            var parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);

            ////// documentIds
            var documentIdsParameter = CreateDocumentIdsParameter(captureControl);

            //// createChangeContainer
            var createChangeContainerParameter = CreateChangeContainerParameter(captureControl, false);

            ////// postBatcheditUpdates return parameter
            var postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

            // The current-document entry here is the source document id parameter. The order is
            // the session, common info, reporting data, source id, parent folder, document list,
            // change container, then the return value.
            parameters.Add(sessionIdParameter);
            parameters.Add(commonInfoParameter);
            parameters.Add(reportingDataParameter);
            parameters.Add(currentDocumentIdParameter);
            parameters.Add(parentFolderIdParameter);
            parameters.Add(documentIdsParameter);
            parameters.Add(createChangeContainerParameter);
            parameters.Add(postBatchEditUpdatesReturnParameter);

            // Eight parameters are returned, the same count as in CreateMergeDocumentParameters,
            // but the sixth differs.
            return parameters;
        }

        /// <summary>
        /// Creates empty valued form variabale.
        /// </summary>
        /// <param name="variableName">Defines the  variableName.</param>
        /// <returns>Returns emptyFormVariable.</returns>
        protected FormVariable CreateEmptyFormVariable(string variableName)
        {
            // Creates a String form variable with an empty value. variableName is stored as the
            // identity name as given, with no check.
            var emptyFormVariable = new FormVariable();
            // The identity object is created before its Name is assigned, because the new
            // FormVariable is not given one here.
            emptyFormVariable.Identity = new FormVariableIdentity();
            emptyFormVariable.Identity.Name = variableName;
            emptyFormVariable.VariableType = "String";
            emptyFormVariable.Value = string.Empty;
            return emptyFormVariable;
        }

        /// <summary>
        /// Creates load batch action.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <param name="currentProcessIdentity">Represents the ProcessIdentity.</param>
        /// <param name="activityType">Represents the ActivityType.</param>
        /// <param name="useProcessInfo">Represents the process info.</param>
        /// <param name="useVersion">Represents the useVersion.</param>
        /// <returns>Returns DotnetAction.</returns>
        protected DotNetAction CreateLoadBatchAction(FormControl captureControl, ProcessIdentity currentProcessIdentity, ThinClientActivityType activityType, bool useProcessInfo, bool useVersion)
        {
            // Builds the load-batch action for a capture control. The action targets a method by
            // assembly, class and method name, and its parameters come from
            // CreateLoadBatchParameters.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // Identity is used straight after construction and is not assigned here, so this
            // relies on DotNetAction creating its own Identity.
            var dotNetAction = new DotNetAction();

            // A new Id is generated on each call, while the Name depends only on the control. A
            // control "cap" yields "capLoadBatchAction" every time, with a different Id each time.
            dotNetAction.Identity.Id = BinaryConverter.GenerateGuid();
            dotNetAction.Identity.Name = captureControl.Name + "LoadBatchAction";
            dotNetAction.Identity.ActionType = FormActionType.DotNet;
            dotNetAction.Method = new Method();
            // With AssemblyLoadType "Gac", both AssemblyName and AssemblyFilePath hold the same
            // strong-name display string instead of a file system path.
            dotNetAction.Method.AssemblyName = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
            dotNetAction.Method.AssemblyLoadType = "Gac";
            dotNetAction.Method.AssemblyFilePath = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
            // DupMethodNo is paired with its companion flag DupMethodNoSpecified, set to true so
            // the number is marked as specified.
            dotNetAction.Method.DupMethodNo = 1;
            dotNetAction.Method.DupMethodNoSpecified = true;
            // Argument order differs between the two methods: this method takes the process
            // identity before the activity type, but CreateLoadBatchParameters takes the activity
            // type first. The call passes them in the swapped order.
            dotNetAction.Method.Parameters = CreateLoadBatchParameters(captureControl, activityType, currentProcessIdentity, useProcessInfo, useVersion);
            // A single language entry with Id and Language "Default" is attached.
            dotNetAction.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            dotNetAction.Languages.Add(eventLanguage);
            // These four flags are fixed for every load-batch action built here.
            // CreateUnloadBatchAction also sets ExcludeFromVariablesDeployedForm explicitly.
            dotNetAction.IsReadOnly = true;
            dotNetAction.IsCapture = true;
            dotNetAction.ExcludeFromVariablesDeployedForm = true;
            dotNetAction.ReturnOutputsWithoutProcessing = true;
            // The target class and method name are set last. Together with the assembly fields
            // above, they complete the method reference.
            dotNetAction.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            dotNetAction.Method.Name = "LoadBatch3";
            return dotNetAction;
        }

        /// <summary>
        /// This method returns the parameters of DotnetAction.
        /// </summary>
        /// <param name="formControl">Defines the FormControl.</param>
        /// <param name="currentProcessIdentity">Represents the ProcessIdentity.</param>
        /// <param name="activityType">Represents the ActivityType.</param>
        /// <param name="useProcessInfo">Represents the process info.</param>
        /// <param name="useVersion">Represents the useVersion.</param>
        /// <returns>Returns DotnetMethodParameters.</returns>
        protected ParameterCollection CreateLoadBatchParameters(FormControl formControl, ThinClientActivityType activityType, ProcessIdentity currentProcessIdentity, bool useProcessInfo, bool useVersion)
        {
            // Assembles the six LoadBatch arguments. The activity type decides both whether a job
            // activity identity is passed and how the batch settings bind the available volume.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            var dotNetMethodParameters = new ParameterCollection();

            //// sessionId parameter
            var sessionIdParameter = CreateSessionIdParameter();

            //// activityType parameter
            var activityTypeParameter = CreateActivityTypeParameter(activityType);

            ////// jobActivityIdentity parameter
            Parameter jobActivityIdentityParameter;

            //// projectIdentity parameter
            var processIdentityParameter = CreateProcessIdentityParameter(currentProcessIdentity, useProcessInfo, useVersion);

            // For ScanJob the job activity identity is passed as an explicit null "in" parameter
            // of the named type. Any other activity type links to the existing job activity
            // identity instead.
            if (activityType == ThinClientActivityType.ScanJob)
            {
                //// if new batch, not available yet
                jobActivityIdentityParameter = CreateNullParameter("jobActivityIdentity", "Agility.Sdk.Model.Activities.JobActivityIdentity", "in");
            }
            else
            {
                //// link with jobActivityIdentity;
                jobActivityIdentityParameter = CreateJobActivityIdentityParameter();
            }

            //// batchSettings parameter
            var batchSettingsParameter = CreateBatchSettingsParameter(formControl.Name, activityType == ThinClientActivityType.ScanJob);

            //// initializeData return parameter
            var initializeDataReturnParameter = CreateInitializeDataReturnParameter(formControl);

            // Order: session, activity type, job activity identity, process identity, batch
            // settings, then the initialization-data return parameter last.
            dotNetMethodParameters.Add(sessionIdParameter);
            dotNetMethodParameters.Add(activityTypeParameter);
            dotNetMethodParameters.Add(jobActivityIdentityParameter);
            dotNetMethodParameters.Add(processIdentityParameter);
            dotNetMethodParameters.Add(batchSettingsParameter);
            dotNetMethodParameters.Add(initializeDataReturnParameter);

            return dotNetMethodParameters;
        }

        /// <summary>
        /// Creates Parameter with initializeData return parameter.
        /// </summary>
        /// <param name="formControl">Defines the form control.</param>
        /// <returns>Returns InitializeDataReturnParameter.</returns>
        protected Parameter CreateInitializeDataReturnParameter(FormControl formControl)
        {
            // The returned initialization data is written to "{Name}.taData.initializationData".
            // Unlike most return parameters in this file, its Value is null rather than an empty
            // string.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            return new Parameter()
            {
                Direction = "ret",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.taData.initializationData", formControl.Name),
                DataType = "Agility.Sdk.Model.Capture.ScanCNJInitializationData",
                Name = "ReturnParameter",
                Value = null,
                Selection = false
            };
        }

        /// <summary>
        /// Creates Parameter with volume return 
        /// </summary>
        /// <returns>Returns Return Parameter</returns>
        protected Parameter CreateAvailableVolumeReturnParameter()
        {
            // The return value goes to the form variable named by AvailableVolume. With Source
            // "formvariable", Field holds a variable name, not a control field path.
            return new Parameter { Direction = "ret", Source = "formvariable", Field = AvailableVolume, DataType = "System.String", Name = "ReturnParameter", Value = string.Empty, Selection = false };
        }

        /// <summary>
        /// Creates BatchSettings parameter.
        /// </summary>
        /// <param name="controlName">control name used to create the complext type.</param>
        /// <param name="isScan">Defines whether the batch is loaded for scanning.</param>
        /// <returns>Returns BatchSettingsParameter.</returns>
        protected Parameter CreateBatchSettingsParameter(string controlName, bool isScan)
        {
            //// parameter
            var batchSettingsParameter = new Parameter() { Direction = "in", Source = string.Empty, Field = string.Empty, DataType = "Agility.Sdk.Model.Capture.BatchSettings", Name = "batchSettings", Value = string.Empty, Selection = false };

            //// member
            var batchSettingsMemberList = new MemberCollection();

            //// availableVolume member
            var availableVolumeMember = this.CreateBasicMember();
            // When scanning, the availableVolume member is bound to the form variable
            // AvailableVolume. Otherwise its Source and Field are empty, so only the name is
            // passed.
            if (isScan)
            {
                availableVolumeMember.Source = "formvariable";
                availableVolumeMember.Field = AvailableVolume;
                availableVolumeMember.Name = AvailableVolume;
                availableVolumeMember.Value = null;
                availableVolumeMember.Selection = false;
            }
            else
            {
                // This branch does not set Selection, so the member keeps whatever value
                // CreateBasicMember gave it.
                availableVolumeMember.Source = string.Empty;
                availableVolumeMember.Field = string.Empty;
                availableVolumeMember.Name = AvailableVolume;
                availableVolumeMember.Value = null;
            }

            // The members are added in the order availableVolume, DocumentVariant,
            // ActivityVariant.
            batchSettingsMemberList.Add(availableVolumeMember);

            //// DocumentVariant
            var docVariantMember = this.CreateBasicMember();
            docVariantMember.Name = "DocumentVariant";
            docVariantMember.Source = "form";
            // controlName is used directly, with no check, so a control "cap" gives
            // "cap.DocumentVariantName".
            docVariantMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.DocumentVariantName", controlName);
            docVariantMember.Value = string.Empty;

            batchSettingsMemberList.Add(docVariantMember);

            ////ActivityVariant
            var actVariantMember = this.CreateBasicMember();
            actVariantMember.Name = "ActivityVariant";
            actVariantMember.Source = "form";
            // Built like the document variant member, e.g. "cap.ActivityVariantName".
            actVariantMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.ActivityVariantName", controlName);
            actVariantMember.Value = string.Empty;

            batchSettingsMemberList.Add(actVariantMember);
            // The member collection is attached only after all three members have been added.
            batchSettingsParameter.Member = batchSettingsMemberList;

            return batchSettingsParameter;
        }

        /// <summary>
        /// Creates unload batch action.
        /// </summary>
        /// <param name="captureControl">Defines the Capture FormControl.</param>
        /// <param name="actionName">Represents the ActionName.</param>
        /// <param name="activityType">Represents the ActivityType.</param>
        /// <param name="sessionState">Represents the SessionState.</param>
        /// <returns>Returns UnloadAction.</returns>
        protected DotNetAction CreateUnloadBatchAction(FormControl captureControl, string actionName, ThinClientActivityType activityType, ThinClientSessionState sessionState)
        {
            // This overload validates the control and delegates to the three-argument
            // CreateUnloadBatchAction. It then replaces the Name with the control name plus
            // actionName, e.g. "cap" and "Unload" give "capUnload", and sets
            // ExcludeFromVariablesDeployedForm to true.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            var unloadAction = CreateUnloadBatchAction(captureControl, activityType, sessionState);
            unloadAction.Identity.Name = captureControl.Name + actionName;
            unloadAction.ExcludeFromVariablesDeployedForm = true;
            return unloadAction;
        }
    }
}
