/*
 * Builds the parameter lists that the capture form passes for document, folder and page
 * operations, with one protected method per operation, each returning a new ParameterCollection.
 * Every method works in two steps: it first asks the builder's Create*Parameter helpers for each
 * Parameter, then appends them to the collection in a fixed sequence. All methods but the last
 * share a core of session id, source and destination document and folder ids, parent folder id,
 * common info and the post-batch-edit return parameter, then add entries specific to their
 * operation. The batch-result update method instead uses a small five-entry set keyed by a
 * batch-edit document id. Nothing in this part keeps state between calls, so the methods can be
 * called in any order.
 */
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Forms
{
	public partial class CaptureFormBuilder : FormBuilder
	{
		#region Methods

		/// <summary>
		/// Builds the nine-entry list for restoring a document problem: the shared core plus
		/// reporting data. The method makes no null check of its own on captureControl or
		/// commonInfo and hands both straight to the helpers.
		/// </summary>
		protected ParameterCollection CreateRestoreDocumentProblemParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			// A new collection is created on each call, so two calls never return the same
			// collection instance.
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			// The flag pair true, false is passed the same way by every method in this file, so
			// changing it here alone would make this list differ from all its siblings.
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// The Add sequence decides the order in which entries are appended. In this method it
			// matches the creation sequence above, so a new parameter must be both created and
			// added to take part.
			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			// In every list that uses it, the post-batch-edit return parameter is appended last.
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the same nine parameters, in the same order, as the document-problem restore
		/// list. The two are separate methods, so a change to one does not carry over to the other.
		/// </summary>
		protected ParameterCollection CreateOverrideFolderProblemParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// The sequence matches the restore list entry for entry. Keep it aligned if the two
			// lists are meant to stay identical.
			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds a third copy of the same nine-entry list used for document-problem restore and
		/// folder-problem override, again with its own independent body.
		/// </summary>
		protected ParameterCollection CreateRestoreFolderProblemParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the twelve-entry list for changing a document's type. It adds the changed
		/// document type id, the changed type version and the change-container entry to the shared
		/// core and reporting data.
		/// </summary>
		protected ParameterCollection CreateChangeDocumentTypeParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			// This is the only method here that validates captureControl, because it reads
			// captureControl.Name below. The check reports a null control through the validator
			// before that read would throw a NullReferenceException.
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter changedDocumentTypeIdParameter = CreateChangedDocumentTypeIdParameter(captureControl);
			// Unlike its neighbours, the version parameter is built from the control's Name string
			// rather than from the control itself.
			Parameter changedDocumentTypeVersionParameter = CreateChangedDocumentTypeVersionParameter(captureControl.Name);
			// The change-container helper receives false at every call site in this file.
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// The three type-change entries sit between the parent folder id and common info,
			// keeping the core entries at the same positions as in the restore lists.
			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(changedDocumentTypeIdParameter);
			ret.Add(changedDocumentTypeVersionParameter);
			ret.Add(changeContainerParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the ten-entry list for confirming a document type. It is the type-change list
		/// without the changed type id and version; only the change-container entry is added to the
		/// core and reporting data.
		/// </summary>
		protected ParameterCollection CreateConfirmDocumentTypeParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(changeContainerParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the ten-entry list for deleting pages: the shared core, reporting data, and the
		/// page indexes to remove.
		/// </summary>
		protected ParameterCollection CreateDeletePagesParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			// This is the only entry specific to the operation, appended after the parent folder
			// id and before common info.
			Parameter pageIndexesParameter = CreatePageIndexesParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(pageIndexesParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the ten-entry list for deleting a whole document: the shared core, reporting data
		/// and the change-container entry, with no page-level entries.
		/// </summary>
		protected ParameterCollection CreateDeleteDocumentParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// The order here differs from the restore lists: common info and reporting data come
			// second and third, ahead of the document and folder ids.
			ret.Add(sessionIdParameter);
			ret.Add(commonInfoParameter);
			ret.Add(reportingDataParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(changeContainerParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the largest list, thirteen entries, for rotating pages. It adds page images,
		/// rotation type, change container, rendition name and OCR preservation to the shared core,
		/// and it is the only list with the shared core that carries no reporting data parameter.
		/// </summary>
		protected ParameterCollection CreateRotatePagesParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			// The page images and rotation type come right after common info, followed by the
			// change-container, rendition and OCR entries, so the core entries keep the same order
			// as in the restore lists.
			Parameter pageImagesParameter = CreatePageImagesParameter(captureControl);
			Parameter rotationTypeParameter = CreateRotationTypeParameter(captureControl);
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter renditionNameParameter = CreateRenditionNameParameter(captureControl);
			Parameter preserveOcrDataParameter = CreatePreserveOcrDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			ret.Add(sessionIdParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(commonInfoParameter);
			ret.Add(pageImagesParameter);
			ret.Add(rotationTypeParameter);
			ret.Add(changeContainerParameter);
			ret.Add(renditionNameParameter);
			ret.Add(preserveOcrDataParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the twelve-entry list for moving pages: the shared core, reporting data, the
		/// indexes of the pages to move, the insert index and the change-container entry.
		/// </summary>
		protected ParameterCollection CreateMovePagesParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			// The move indexes come from CreateMovePagesIndexesParameter, a different helper from
			// the CreatePageIndexesParameter used for deleting pages.
			Parameter movePageIndexesParameter = CreateMovePagesIndexesParameter(captureControl);
			Parameter insertIndexParameter = CreateInsertIndexParameter(captureControl);
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// As with document deletion, reporting data and common info are appended directly
			// after the session id, here with reporting data first.
			ret.Add(sessionIdParameter);
			ret.Add(reportingDataParameter);
			ret.Add(commonInfoParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(movePageIndexesParameter);
			ret.Add(insertIndexParameter);
			ret.Add(changeContainerParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds the twelve-entry list for splitting a document: the shared core, reporting data,
		/// one page index, the change-container entry and the preserve-document-type entry.
		/// </summary>
		protected ParameterCollection CreateSplitDocumentParameters(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);			
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			// A single page index is taken through CreatePageIndexParameter rather than
			// CreatePageIndexesParameter.
			Parameter pageIndexParameter = CreatePageIndexParameter(captureControl);
			Parameter changeContainerParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter preserveDocumentTypeParameter = CreatePreserveDocumentTypeParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			// The same leading order as the move list is used: session id, reporting data, then
			// common info, before the document and folder ids.
			ret.Add(sessionIdParameter);
			ret.Add(reportingDataParameter);
			ret.Add(commonInfoParameter);
			ret.Add(sourceDocumentIdParameter);
			ret.Add(sourceFolderIdParameter);
			ret.Add(destinationDocumentIdParameter);
			ret.Add(destinationFolderIdParameter);
			ret.Add(parentFolderIdParameter);
			ret.Add(pageIndexParameter);
			ret.Add(changeContainerParameter);
			ret.Add(preserveDocumentTypeParameter);
			ret.Add(postBatchEditUpdatesReturnParameter);

			return ret;
		}

		/// <summary>
		/// Builds a five-entry list that replaces the source, destination and parent ids with a
		/// batch-edit operation result and a batch-edit document id. It is the only list whose
		/// return parameter comes from CreateGetPostValidationUpdatesReturnParameter instead of the
		/// post-batch-edit helper.
		/// </summary>
		protected ParameterCollection  CreateUpdateDocumentParametersWithBatchResult(FormControl captureControl, Core.Model.Capture.CommonInfo commonInfo)
		{
			ParameterCollection ret = new ParameterCollection();

			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter batchEditResultParameter = CreateBatchEditOperationResultParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter batchEditDocumentIdParameter = CreateBatchEditDocumentIdParameter(captureControl);
			// false is passed to the post-validation return helper. This call site is the only
			// place in this file that sets that flag.
			Parameter postValidationUpdatesReturnParameter = CreateGetPostValidationUpdatesReturnParameter(captureControl, false);

			// The batch-edit result is appended second, ahead of common info, and the return
			// parameter again closes the list.
			ret.Add(sessionIdParameter);
			ret.Add(batchEditResultParameter);
			ret.Add(commonInfoParameter);
			ret.Add(batchEditDocumentIdParameter);
			ret.Add(postValidationUpdatesReturnParameter);

			return ret;
		}
		#endregion // Methods
	}
}
