using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Scripting;
using System;
using System.CodeDom;
using System.IO;


namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Contains functions for building different types of Capture forms
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        #region GetPostValidationUpdatesAction

        /// <summary>
        /// Generates the .Net action containing the parameters that are passed to call the GetPostValidationUpdates through XML.
        /// </summary>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="isFieldEditOperation">Is the field edit operation.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>
        /// The custom .Net action.
        /// </returns>
        protected DotNetAction CreateGetPostValidationUpdatesAction(FormControl captureControl, bool isFieldEditOperation, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // Only this builder validates commonInfo. The other builders pass it to their
            // parameter builders without checking it.
            ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

            DotNetAction action = new DotNetAction();
            // A new GUID is generated on every call, so building the same control twice yields two
            // distinct actions rather than one shared identity.
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // The action name is the control name plus a fixed suffix. Two controls on one form
            // therefore never collide, and one control can hold several capture actions because
            // each kind uses its own suffix. For example, a control named "Invoice" gets
            // "InvoiceGetPostValidationUpdatesAction".
            action.Identity.Name = captureControl.Name + "GetPostValidationUpdatesAction";
            action.Identity.ActionType = FormActionType.DotNet;

            // Every action binds by class and method name, not by signature. The class is set
            // after Parameters, and the method name too. The parameter list built here must
            // therefore match the parameters of the named runtime method. Renaming the method, for
            // example to a later numbered overload, means changing the parameter builder as well.
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            // DupMethodNo is 1 in every action built by this class, always paired with
            // DupMethodNoSpecified = true. It tells same-named methods apart on the runtime class.
            // If the value is set without the Specified flag, the number may not be carried with
            // the action.
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateGetPostValidationUpdatesParameters(captureControl, isFieldEditOperation, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "GetPostValidationUpdates";

            action.IsReadOnly = true;
            action.IsCapture = true;
            // Outputs go back to the form unprocessed. The merge and reject builders set this to
            // false, so their outputs are processed instead.
            action.ReturnOutputsWithoutProcessing = true;
            // Post-validation, merge and reject/unreject actions are left out of the variables of
            // the deployed form. The table row actions do not set this flag.
            action.ExcludeFromVariablesDeployedForm = true;
            #endregion

            return action;
        }

        #endregion // GetPostValidationUpdatesAction
        #region Table Actions
        /// <summary>
        /// Creates the capture table insert row action.
        /// </summary>
        /// <param name="tableControl">The tableControl.</param>
        /// <param name="commonInfo">The commonInfo.</param>
        /// <returns>the insert row action.</returns>
        protected DotNetAction CreateCaptureTableInsertRowAction(FormControl tableControl,  CommonInfo commonInfo)
        {
            // The parameter name reported on failure is "captureControl", even though the argument
            // here is tableControl. Failure messages name that string.
            ArgumentValidator.ValidateForNotNull("captureControl", tableControl);

            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = tableControl.Name + "CaptureTableInsertRowAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateCaptureTableInsertRowParameters(tableControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            // The table insert, delete and interpolate actions target numbered runtime methods.
            // The suffixes differ per operation (3, 2, 3), so each name must be kept in step with
            // its own parameter builder.
            action.Method.Name = "CaptureTableInsertRow3";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            #endregion

            return action;
        }
        /// <summary>
        /// Creates the capture table insert populated row action.
        /// </summary>
        /// <param name="control">The table control.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>the insert populated row action.</returns>
        protected DotNetAction CreateCaptureTableInsertPopulatedRowAction(FormControl control, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", control);
            // CreateBasicAction supplies the identity, the assembly binding and the default
            // language. The caller sets the parameters, class and method name, and the capture
            // flags.
            DotNetAction action = CreateBasicAction(control, "CaptureTableInsertPopulatedRowAction");
            action.Method.Parameters = this.CreateCaptureTableInsertPopulatedRowParameters(control, commonInfo);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "CaptureTableInsertPopulatedRow2";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;

            return action;
        }
        /// <summary>
        /// Creates the capture table add populated rows action.
        /// </summary>
        /// <param name="control">The table control.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>the add populated rows action.</returns>
        protected DotNetAction CreateCaptureTableAddPopulatedRowsAction(FormControl control, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", control);
            // The name suffix here has no "Action" ending, unlike the other builders. Anything
            // that looks actions up by name has to use this exact suffix.
            DotNetAction action = CreateBasicAction(control, "CaptureTableAddPopulatedRows");
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "CaptureTableAddPopulatedRows";
            // The parameters are set after the method name here. The order does not matter,
            // because each property is assigned independently on the same Method instance.
            action.Method.Parameters = this.CreateCaptureTableAddPopulatedRowsParameters(control, commonInfo);

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;

            return action;
        }
        /// <summary>
        /// creates the basic action.
        /// </summary>
        /// <param name="control">The table control.</param>
        /// <param name="value">String value representing the type of action being created.</param>
        /// <returns>the dot net action.</returns>
        protected DotNetAction CreateBasicAction(FormControl control, string value)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // The value is appended directly to the control name, so it must already include any
            // separator or suffix the caller wants.
            action.Identity.Name = control.Name + value;
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
			// This is the same single "Default" language entry that the other builders add inline.
			// Keep the two forms identical if the language setup changes.
			var eventLanguage = new EventLanguage();
			eventLanguage.Id = "Default";
			eventLanguage.Language = "Default";
			action.Languages.Add(eventLanguage);
            return action;
        }
        /// <summary>
        /// creates the capture table delete row action.
        /// </summary>
        /// <param name="tableControl">The tableControl.</param>
        /// <param name="commonInfo">The commonInfo.</param>
        /// <returns>the delete row action.</returns>
        protected DotNetAction CreateCaptureTableDeleteRowAction(FormControl tableControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", tableControl);

            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = tableControl.Name + "CaptureTableDeleteRowAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateCaptureTableDeleteRowParameters(tableControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "CaptureTableDeleteRow2";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            #endregion

            return action;
        }

        /// <summary>
        /// Creates the capture table interpolate action.
        /// </summary>
        /// <param name="tableControl">The tableControl.</param>
        /// <param name="commonInfo">The commonInfo.</param>
        /// <returns>the interpolate row action.</returns>
        protected DotNetAction CreateCaptureTableInterpolateAction(FormControl tableControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", tableControl);

            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = tableControl.Name + "CaptureTableInterpolateAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateCaptureTableInterpolateRowParameters(tableControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "CaptureTableInterpolate3";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            #endregion
            return action;
        }


        #endregion // Table Actions

        /// <summary>
        /// Generates the .Net action containing the parameters that are passed to call
        /// the MergeDocument2 method.
        /// </summary>
        /// <param name="captureControl"> The captureControl.</param>
        /// <param name="commonInfo"> The commonInfo.</param>
        /// <returns>The mergeDocument2 action.</returns>
        protected DotNetAction CreateMergeDocumentAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = captureControl.Name + "MergeDocumentAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateMergeDocumentParameters(captureControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "MergeDocument2";

            action.IsReadOnly = true;
            action.IsCapture = true;
            // Merge results are processed before they reach the form, unlike the table and
            // validation actions, which pass their outputs through unchanged.
            action.ReturnOutputsWithoutProcessing = false;
            action.ExcludeFromVariablesDeployedForm = true;
            #endregion

            return action;
        }

        /// <summary>
        /// Generates the .Net action containing the parameters that are passed to call
        /// the MergeDocuments2 method.
        /// </summary>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>The merged document action.</returns>
        /// <exception cref="System.ArgumentNullException">captureControl</exception>
        protected DotNetAction CreateMergeDocumentsAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = captureControl.Name + "MergeDocumentsAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateMergeDocumentsParameters(captureControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "MergeDocuments2";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = false;
            action.ExcludeFromVariablesDeployedForm = true;
            #endregion

            return action;
        }

        /// <summary>
        /// Generates the .Net action containing the parameters that are passed to call
        /// the RejectPages method.
        /// </summary>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>the reject pages action.</returns>
        /// <exception cref="System.ArgumentNullException">captureControl</exception>
        protected DotNetAction CreateRejectPagesAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = captureControl.Name + "RejectPagesAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateRejectPagesParameters(captureControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            // RejectPages and UnrejectPages are mirror actions. They differ only in name suffix,
            // parameter builder and method name. Keep their flags in step so a rejected page can
            // be restored through the same output handling.
            action.Method.Name = "RejectPages";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = false;
            action.ExcludeFromVariablesDeployedForm = true;
            #endregion

            return action;
        }

        /// <summary>
        /// Generates the .Net action containing the parameters that are passed to call
        /// the UnrejectPages method.
        /// </summary>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>the unreject pages action.</returns>
        /// <exception cref="System.ArgumentNullException">captureControl</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "ok")]
        protected DotNetAction CreateUnrejectPagesAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = captureControl.Name + "UnrejectPagesAction";
            action.Identity.ActionType = FormActionType.DotNet;

            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = (Int16)1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = this.CreateUnrejectPagesParameters(captureControl, commonInfo);

            #region Method Definition

            // Language codes are ignored on DotNet actions based on the distribution type, so hard-coding is ok
            action.Languages = new EventLanguageCollection();
            var eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "UnrejectPages";

            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = false;
            action.ExcludeFromVariablesDeployedForm = true;
            #endregion

            return action;
        }
    }
}
