/*
 * Builds the parameter lists for server calls made from capture forms, and the members that
 * describe the batch id and activity type. Each Create...Parameters method starts with
 * CreateSessionIdParameter, calls per-parameter helpers, and adds the results to a new
 * ParameterCollection in a fixed order. That order is the order of the returned collection, so
 * moving an Add call changes the list that callers receive. The field-level lists, the
 * save-changes lists and the folder or document lists differ mainly in which id parameters they
 * include and in the flags they pass to the common-info and change-container helpers. The two
 * member builders return MemberCollections that pair a batch id member with an ActivityType
 * member, each member naming the source and field its value is taken from.
 */
namespace DalsaTix.Core.Forms
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.DotNet;
	using DalsaTix.Core.Model.Forms.Controls;

	public partial class CaptureFormBuilder : FormBuilder
	{
		/// <summary>
		/// Returns the batch id member, then the ActivityType member, and adds a CancelingActivity
		/// member as a third entry only when cancelChanges is true. The CA1062 suppression covers
		/// argument 0, formControl, which this method checks for null only on the branch where
		/// useFormVariableForBatchId is false.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is ok for now")]
		protected MemberCollection CreateCommonInfoParameterMembers(FormControl formControl, CommonInfo commonInfo, bool useFormVariableForBatchId, bool cancelChanges)
		{
			// commonInfo is checked before any branch because ActivityType is read from it on
			// every path.
			ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

			MemberCollection result = new MemberCollection();

			Member batchIdMember = new Member();
			batchIdMember.Name = CaptureFormBuilder.BatchId;
			batchIdMember.MemberType = "System.String";
			// The batch id is taken either from a form variable whose name equals
			// CaptureFormBuilder.BatchId, or from a path into the form control. For a control
			// named "capture1", the else branch gives the field
			// "capture1.fieldEditOperation.sessionId".
			if (useFormVariableForBatchId)
			{
				batchIdMember.Source = "formvariable";
				batchIdMember.Field = CaptureFormBuilder.BatchId;
			}
			else
			{
				// formControl is checked here because its Name is needed to build the field path.
				ArgumentValidator.ValidateForNotNull("formControl", formControl);
				batchIdMember.Source = "form";
				batchIdMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.fieldEditOperation.sessionId", formControl.Name);
			}
			// Value stays empty for this member; Source and Field say where the batch id is read
			// from.
			batchIdMember.Value = string.Empty;
			batchIdMember.Selection = false;
			batchIdMember.Index = 0;

			Member activityTypeMember = new Member();
			activityTypeMember.Name = "ActivityType";
			activityTypeMember.MemberType = "System.Int16";
			activityTypeMember.Source = "inline";
			activityTypeMember.Field = string.Empty;
			// Unlike the batch id, this member carries a literal value with source "inline" and an
			// empty field. The activity type is formatted with the invariant culture, so the text
			// does not depend on the server's regional settings.
			activityTypeMember.Value = commonInfo.ActivityType.ToString(CultureInfo.InvariantCulture);
			activityTypeMember.Selection = false;
			activityTypeMember.Index = 0;

			// Members are added batch id first and activity type second, and the optional cancel
			// member always comes last.
			result.Add(batchIdMember);
			result.Add(activityTypeMember);

			// Adds a Boolean member read from the control's "cancelingActivity" field, for example
			// "capture1.cancelingActivity". It uses formControl.Name just as the else branch above
			// does.
			if (cancelChanges)
			{
				Member cancelingActivityTypeMember = new Member();
				cancelingActivityTypeMember.Name = "CancelingActivity";
				cancelingActivityTypeMember.MemberType = "System.Boolean";
				cancelingActivityTypeMember.Source = "form";
				cancelingActivityTypeMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.cancelingActivity", formControl.Name);
				cancelingActivityTypeMember.Value = string.Empty;
				cancelingActivityTypeMember.Selection = false;
				cancelingActivityTypeMember.Index = 0;

				result.Add(cancelingActivityTypeMember);
			}

			return result;
		}

		/// <summary>
		/// Variant that needs no form control and has no cancel member. The batch id member uses
		/// the source "inlinescript" and an expression as its field instead of a form path. The
		/// ActivityType member is built exactly as in CreateCommonInfoParameterMembers.
		/// </summary>
		protected MemberCollection CreateInlineCommonInfoParameterMembers(CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

			MemberCollection result = new MemberCollection();

			Member batchIdMember = new Member();
			batchIdMember.Name = CaptureFormBuilder.BatchId;
			batchIdMember.MemberType = "System.String";
			batchIdMember.Source = "inlinescript";
			batchIdMember.Field = "CEBPM.controller.AppConfig.getMainView().sessionID";
			batchIdMember.Value = string.Empty;
			batchIdMember.Selection = false;
			batchIdMember.Index = 0;

			Member activityTypeMember = new Member();
			activityTypeMember.Name = "ActivityType";
			activityTypeMember.MemberType = "System.Int16";
			activityTypeMember.Source = "inline";
			activityTypeMember.Field = string.Empty;
			activityTypeMember.Value = commonInfo.ActivityType.ToString(CultureInfo.InvariantCulture);
			activityTypeMember.Selection = false;
			activityTypeMember.Index = 0;

			result.Add(batchIdMember);
			result.Add(activityTypeMember);

			return result;
		}


		// Methods

		protected ParameterCollection CreateSetFieldConfirmedParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			// Eight parameters in this order: session id, common info, id, is-folder, field
			// identity, base field, change container, and the validation data container return
			// parameter last.
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			// Both flags are false here and in the other field-level methods, while the save,
			// folder and document methods pass true as the first flag.
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, false, false);
			Parameter idParameter = CreateIdParameter(captureControl);
			Parameter isFolderParameter = CreateIsFolderParameter(captureControl);
			Parameter fieldIdentityParameter = CreateFieldIdentityParameter(captureControl);
			Parameter baseFieldParameter = CreateBaseFieldParameter(captureControl);
			// The true passed here matches what CreateGetPostValidationUpdatesParameters passes to
			// the same helper when isFieldEditOperation is true.
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, true);
			Parameter validationDataContainerParameter = CreateValidationDataContainerReturnParameter();

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(idParameter);
			result.Add(isFolderParameter);
			result.Add(fieldIdentityParameter);
			result.Add(baseFieldParameter);
			result.Add(changesParameter);
			result.Add(validationDataContainerParameter);

			return result;
		}

		/// <summary>
		/// Builds the same eight parameters in the same order as CreateSetFieldConfirmedParameters,
		/// so a change to one list is not reflected in the other.
		/// </summary>
		protected ParameterCollection CreateFieldForcedValidParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, false, false);
			Parameter idParameter = CreateIdParameter(captureControl);
			Parameter isFolderParameter = CreateIsFolderParameter(captureControl);
			Parameter fieldIdentityParameter = CreateFieldIdentityParameter(captureControl);
			Parameter baseFieldParameter = CreateBaseFieldParameter(captureControl);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, true);
			Parameter validationDataContainerParameter = CreateValidationDataContainerReturnParameter();

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(idParameter);
			result.Add(isFolderParameter);
			result.Add(fieldIdentityParameter);
			result.Add(baseFieldParameter);
			result.Add(changesParameter);
			result.Add(validationDataContainerParameter);

			return result;
		}

		/// <summary>
		/// Same as the set-field-confirmed list, except that an is-verified parameter is inserted
		/// directly after is-folder, which gives nine parameters.
		/// </summary>
		protected ParameterCollection CreateVerifyFieldParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, false, false);
			Parameter idParameter = CreateIdParameter(captureControl);
			Parameter isFolderParameter = CreateIsFolderParameter(captureControl);
			Parameter isVerifiedParameter = CreateIsVerifiedParameter(captureControl);
			Parameter fieldIdentityParameter = CreateFieldIdentityParameter(captureControl);
			Parameter baseFieldParameter = CreateBaseFieldParameter(captureControl);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, true);
			Parameter validationDataContainerParameter = CreateValidationDataContainerReturnParameter();

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(idParameter);
			result.Add(isFolderParameter);
			result.Add(isVerifiedParameter);
			result.Add(fieldIdentityParameter);
			result.Add(baseFieldParameter);
			result.Add(changesParameter);
			result.Add(validationDataContainerParameter);

			return result;
		}

		/// <summary>
		/// Carries no per-field id parameters: only session id, common info, change container and
		/// the validation return. It is the only method in this file that passes true as the second
		/// common-info flag, and the change container flag here is false.
		/// </summary>
		protected ParameterCollection CreateSaveChangesParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, true);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter validationDataContainerParameter = CreateValidationDataContainerReturnParameter();

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(changesParameter);
			result.Add(validationDataContainerParameter);

			return result;
		}

		/// <summary>
		/// Overload for callers without a form control. It keeps the same four positions as the
		/// control-based overload but uses the inline helpers for common info and changes.
		/// </summary>
		protected ParameterCollection CreateSaveChangesParameters(CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateInlineCommonInfoParameter(commonInfo);
			Parameter changesParameter = CreateInlineChangeContainerParameter();
			Parameter validationDataContainerParameter = CreateValidationDataContainerReturnParameter();

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(changesParameter);
			result.Add(validationDataContainerParameter);

			return result;
		}

		/// <summary>
		/// The flags follow isFieldEditOperation. For true, common info gets (false, false) and the
		/// change container gets true, which matches the field-level methods. For false, they get
		/// (true, false) and false, which matches the folder and document methods. The return
		/// parameter also receives the same flag.
		/// </summary>
		protected ParameterCollection CreateGetPostValidationUpdatesParameters(FormControl captureControl, bool isFieldEditOperation, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, !isFieldEditOperation, false);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, isFieldEditOperation);
			Parameter returnParameter = CreateGetPostValidationUpdatesReturnParameter(captureControl, isFieldEditOperation);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(changesParameter);
			result.Add(returnParameter);

			return result;
		}

		/// <summary>
		/// Ten parameters: session id and common info, then reporting data, the source and
		/// destination document and folder ids, the parent folder id, a change container built with
		/// false, and the post-batch-edit updates return parameter last.
		/// </summary>
		protected ParameterCollection CreateDeleteFolderParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(changesParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}

		/// <summary>
		/// Same as the delete-folder list without the change container, giving nine parameters,
		/// with the return parameter still last.
		/// </summary>
		protected ParameterCollection CreateCreateFolderParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}

		/// <summary>
		/// Create-folder list with an insert index added after the parent folder id and still no
		/// change container, giving ten parameters.
		/// </summary>
		protected ParameterCollection CreateMoveFolderParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter insertIndexParameter = CreateInsertIndexParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(insertIndexParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}

		/// <summary>
		/// Move-folder list plus a change container, built with false, between the insert index and
		/// the return parameter, giving eleven parameters.
		/// </summary>
		protected ParameterCollection CreateMoveDocumentParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter insertIndexParameter = CreateInsertIndexParameter(captureControl);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(insertIndexParameter);
			result.Add(changesParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}

		/// <summary>
		/// Like move-document, but a sheet id takes the place of the insert index, again giving
		/// eleven parameters.
		/// </summary>
		protected ParameterCollection CreateSwapFrontBackParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter sheetIdParameter = CreateSheetIdParameter(captureControl);
			Parameter changesParameter = CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(sheetIdParameter);
			result.Add(changesParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}

		/// <summary>
		/// The order differs from the other folder and document lists: the five id parameters come
		/// straight after the session id, followed by common info and reporting data. There is no
		/// change container. Nine parameters in all, with the post-batch-edit updates return last.
		/// </summary>
		protected ParameterCollection CreateOverrideDocumentProblemParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection result = new ParameterCollection();
			Parameter sessionIdParameter = CreateSessionIdParameter();
			Parameter sourceDocumentIdParameter = CreateSourceDocumentIdParameter(captureControl);
			Parameter sourceFolderIdParameter = CreateSourceFolderIdParameter(captureControl);
			Parameter destinationDocumentIdParameter = CreateDestinationDocumentIdParameter(captureControl);
			Parameter destinationFolderIdParameter = CreateDestinationFolderIdParameter(captureControl);
			Parameter parentFolderIdParameter = CreateParentFolderIdParameter(captureControl);
			Parameter commonInfoParameter = CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingDataParameter = CreateReportingDataParameter(captureControl);
			Parameter postBatchEditUpdatesReturnParameter = CreatePostBatchEditUpdatesReturnParameter(captureControl);

			result.Add(sessionIdParameter);
			result.Add(sourceDocumentIdParameter);
			result.Add(sourceFolderIdParameter);
			result.Add(destinationDocumentIdParameter);
			result.Add(destinationFolderIdParameter);
			result.Add(parentFolderIdParameter);
			result.Add(commonInfoParameter);
			result.Add(reportingDataParameter);
			result.Add(postBatchEditUpdatesReturnParameter);

			return result;
		}
	}
}
