/*
 * Builds the DotNet form actions a capture control uses to save field changes, delete pages,
 * documents or folders, reject or unreject documents, and create or move folders. Each factory
 * returns a new DotNetAction that names its target method through strings: an assembly file, the
 * class TaldeRo.Sdk.CaptureRuntimeService and a method name. Every action gets a fresh GUID. Every
 * action except the save action is named after the control's name plus a fixed suffix. Parameter
 * lists come from helper methods of this builder. The two list helpers here fix the order of the
 * session, common-info, reporting, document-id, change-container and post-batch-edit parameters.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Forms
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
	public partial class CaptureFormBuilder : FormBuilder
	{

		/// <summary>
		/// Builds the action that targets SaveChanges2. It takes no control, so its name is always
		/// the fixed "SaveFieldChanges". Its commonInfo is passed to the parameter helper without a
		/// null check here.
		/// </summary>
		protected DotNetAction CreateSaveFieldChangesAction(CommonInfo commonInfo)
		{
			DotNetAction action = new DotNetAction();

			// A new GUID is generated on each call, so two actions built for the same control get
			// distinct ids even when their names match.
			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = "SaveFieldChanges";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			// The assembly is referenced by the same bare file name in both AssemblyName and
			// AssemblyFilePath, with load type "File". Each factory that builds its action inline
			// repeats these values, so changing the assembly means editing each of them.
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			// DupMethodNo and its Specified flag are set as a pair, with the same value 1, in
			// every inline-built action in this file.
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = CreateSaveChangesParameters(commonInfo);
			// Each inline-built action carries exactly one language entry, whose id and language
			// are both "Default".
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "SaveChanges2";
			// This action sets IsCapture false and ReturnOutputsWithoutProcessing true. Every
			// other factory in this file sets IsCapture true and ReturnOutputsWithoutProcessing
			// false.
			action.IsReadOnly = true;
			action.IsCapture = false;
			action.ReturnOutputsWithoutProcessing = true;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Only captureControl is validated, and commonInfo goes to the parameter helper unchecked.
		/// The two delete-document factories below do the same.
		/// </summary>
		protected DotNetAction CreateDeletePagesAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			// The name joins the control's name and a suffix, so a control named "Capture1" gives
			// "Capture1DeletePagesAction". A null Name leaves only the suffix, because C# string
			// concatenation treats null as empty.
			action.Identity.Name = captureControl.Name + "DeletePagesAction";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = CreateDeletePagesParameters(captureControl, commonInfo);
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "DeletePages2";
			action.IsReadOnly = true;
			action.IsCapture = true;
			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Has the same layout as the delete-pages action. Only the name suffix, the parameter
		/// helper and the target method DeleteDocument2 differ.
		/// </summary>
		protected DotNetAction CreateDeleteDocumentAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = captureControl.Name + "DeleteDocumentAction";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = CreateDeleteDocumentParameters(captureControl, commonInfo);
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "DeleteDocument2";
			action.IsReadOnly = true;
			action.IsCapture = true;
			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Targets DeleteDocuments, which, unlike the other delete targets here, has no trailing 2.
		/// Its six parameters come from CreateDeleteDocumentsParameters below.
		/// </summary>
		protected DotNetAction CreateDeleteDocumentsAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = captureControl.Name + "DeleteDocumentsAction";
			action.Identity.ActionType = FormActionType.DotNet;

			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = CreateDeleteDocumentsParameters(captureControl, commonInfo);

			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);

			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "DeleteDocuments";

			action.IsReadOnly = true;
			action.IsCapture = true;

			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Starts from CreateBasicAction with the suffix "RejectDocumentsAction" instead of filling
		/// the identity, assembly and language fields inline. It then sets the class, method,
		/// parameters and flags itself.
		/// </summary>
		protected DotNetAction CreateRejectDocumentsAction(FormControl control, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", control);

			DotNetAction action = CreateBasicAction(control, "RejectDocumentsAction");
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "RejectDocuments";

			// Passing true puts the reason parameter into the list, giving seven parameters in
			// all.
			action.Method.Parameters = this.CreateRejectUnrejectDocumentsParameters(control, commonInfo, true);

			action.IsReadOnly = true;
			action.IsCapture = true;

			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;
			return action;
		}

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "ok")]
		protected DotNetAction CreateUnrejectDocumentsAction(FormControl control, CommonInfo commonInfo)
		{
			// Mirrors the reject factory but targets UnrejectDocuments.
			ArgumentValidator.ValidateForNotNull("captureControl", control);

			DotNetAction action = CreateBasicAction(control, "UnrejectDocumentsAction");
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "UnrejectDocuments";
			// Passing false leaves out the reason parameter, so this list has the same six
			// entries, in the same order, as the delete-documents list.
			action.Method.Parameters = this.CreateRejectUnrejectDocumentsParameters(control, commonInfo, false);
			action.IsReadOnly = true;
			action.IsCapture = true;
			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;
			return action;
		}

		/// <summary>
		/// Adds six parameters in a fixed order: session id, common info, reporting data, document
		/// ids, change container and post-batch-edit updates return. The order of the Add calls is
		/// the order the collection carries.
		/// </summary>
		protected ParameterCollection CreateDeleteDocumentsParameters(FormControl captureControl, CommonInfo commonInfo)
		{
			ParameterCollection parameters = new ParameterCollection();

			Parameter sessionIdParameter = this.CreateSessionIdParameter();
			// The flags true and false match those in the reject/unreject helper, so both
			// document-list actions build their common-info parameter the same way.
			Parameter commonInfoParameter = this.CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingParameter = this.CreateReportingDataParameter(captureControl);
			Parameter documentIdsParameter = this.CreateDocumentIdsParameter(captureControl);
			// The change container is created with false here and in the reject/unreject helper
			// alike.
			Parameter changeContainerParameter = this.CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = this.CreatePostBatchEditUpdatesReturnParameter(captureControl);

			parameters.Add(sessionIdParameter);
			parameters.Add(commonInfoParameter);
			parameters.Add(reportingParameter);
			parameters.Add(documentIdsParameter);
			parameters.Add(changeContainerParameter);
			parameters.Add(postBatchEditUpdatesReturnParameter);

			return parameters;
		}

		/// <summary>
		/// Builds the same six parameters as the delete-documents list and can add a reason
		/// parameter among them.
		/// </summary>
		protected ParameterCollection CreateRejectUnrejectDocumentsParameters(FormControl captureControl, CommonInfo commonInfo, bool useReason)
		{
			ParameterCollection parameters = new ParameterCollection();

			Parameter sessionIdParameter = this.CreateSessionIdParameter();
			Parameter commonInfoParameter = this.CreateCommonInfoParameter(captureControl, commonInfo, true, false);
			Parameter reportingParameter = this.CreateReportingDataParameter(captureControl);
			Parameter documentIdsParameter = this.CreateDocumentIdsParameter(captureControl);
			Parameter reasonParameter = this.CreateReasonParameter(captureControl);
			Parameter changeContainerParameter = this.CreateChangeContainerParameter(captureControl, false);
			Parameter postBatchEditUpdatesReturnParameter = this.CreatePostBatchEditUpdatesReturnParameter(captureControl);

			parameters.Add(sessionIdParameter);
			parameters.Add(commonInfoParameter);
			parameters.Add(reportingParameter);
			parameters.Add(documentIdsParameter);
			// With useReason true, the reason goes fifth, between document ids and change
			// container, for seven entries. With false, the reason parameter created above stays
			// out of the list and six entries remain.
			if (useReason)
			{
				parameters.Add(reasonParameter);
			}
			parameters.Add(changeContainerParameter);
			parameters.Add(postBatchEditUpdatesReturnParameter);

			return parameters;
		}

		/// <summary>
		/// Unlike the document factories, the folder factories validate both captureControl and
		/// commonInfo before building. A null commonInfo therefore fails here, not later inside the
		/// parameter helper.
		/// </summary>
		protected DotNetAction CreateDeleteFolderAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
			ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = captureControl.Name + "DeleteFolderAction";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = this.CreateDeleteFolderParameters(captureControl, commonInfo);
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			// Targets DeleteFolder2, with parameters from CreateDeleteFolderParameters, which
			// takes the control and common info.
			action.Method.Name = "DeleteFolder2";

			action.IsReadOnly = true;
			action.IsCapture = true;

			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Has the same layout and checks as the delete-folder factory. Only the suffix
		/// "CreateFolderAction", the parameter helper and the target CreateFolder2 differ.
		/// </summary>
		protected DotNetAction CreateCreateFolderAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
			ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			// A control named "Capture1" yields "Capture1CreateFolderAction". Each folder action
			// gets its own suffix, so the actions built for one control keep distinct names.
			action.Identity.Name = captureControl.Name + "CreateFolderAction";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = this.CreateCreateFolderParameters(captureControl, commonInfo);
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "CreateFolder2";

			action.IsReadOnly = true;
			action.IsCapture = true;

			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}

		/// <summary>
		/// Has the same layout and checks as the other folder factories. Only the suffix
		/// "MoveFolderAction", its parameter helper and the target MoveFolder2 differ.
		/// </summary>
		protected DotNetAction CreateMoveFolderAction(FormControl captureControl, CommonInfo commonInfo)
		{
			ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
			ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

			DotNetAction action = new DotNetAction();

			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = captureControl.Name + "MoveFolderAction";
			action.Identity.ActionType = FormActionType.DotNet;
			action.Method = new Method();
			action.Method.AssemblyName = "TaldeRo.Sdk.dll";
			action.Method.AssemblyLoadType = "File";
			action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			action.Method.DupMethodNo = 1;
			action.Method.DupMethodNoSpecified = true;
			action.Method.Parameters = this.CreateMoveFolderParameters(captureControl, commonInfo);
			action.Languages = new EventLanguageCollection();
			EventLanguage defaultLanguage = new EventLanguage();
			defaultLanguage.Id = "Default";
			defaultLanguage.Language = "Default";
			action.Languages.Add(defaultLanguage);
			action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
			action.Method.Name = "MoveFolder2";

			// IsReadOnly is true in every factory in this file, and IsCapture is true here as in
			// all but the save action.
			action.IsReadOnly = true;
			action.IsCapture = true;

			action.ReturnOutputsWithoutProcessing = false;
			action.ExcludeFromVariablesDeployedForm = true;

			return action;
		}
	}
}
