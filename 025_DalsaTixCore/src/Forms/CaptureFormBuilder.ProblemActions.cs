/*
 * Builds system actions for a capture control, each one describing a call to a method of the
 * CaptureRuntimeService class in an assembly that is loaded from a file. The nine protected
 * factory methods share one template: check the arguments, create a DotNetAction, give it an id
 * and a name derived from the control, fill in the method target and its parameters, attach a
 * single default language, and set the same four flags. Between methods only the name suffix, the
 * parameter builder called, the target method name and, in the last two, the argument checks
 * differ. Nothing is cached or shared between calls, and each call returns a new action object.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Forms
{
  public partial class CaptureFormBuilder : FormBuilder
  {
    /// <summary>
    /// Returns an action that targets SwapFrontAndBackSides2. Both arguments go through
    /// ArgumentValidator before any part of the action is built.
    /// </summary>
    protected DotNetAction CreateSwapFrontBackAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      // Identity is written to below without being assigned here, so this relies on the
      // constructor having created it; if it were null, the next line would throw a
      // NullReferenceException.
      var action = new DotNetAction();

      // The id comes from BinaryConverter.GenerateGuid on every call, so building the same action
      // twice gives two actions with different ids.
      action.Identity.Id = BinaryConverter.GenerateGuid();
      // The name is the control's name plus a fixed suffix, so a control named "Scan1" gives
      // "Scan1SwapFrontAndBackAction". Two controls with the same name produce actions with the
      // same name, and only the id tells them apart. A null control name concatenates as empty,
      // which leaves just the suffix.
      action.Identity.Name = captureControl.Name + "SwapFrontAndBackAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      // Method has to be created here, before any of its properties are assigned in the lines that
      // follow.
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      // The load type is "File", and AssemblyName and AssemblyFilePath hold the same bare file
      // name with no directory part.
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      // The value and its Specified flag are set together in every factory here; if one is
      // changed, keep them paired.
      action.Method.DupMethodNoSpecified = true;
      // Parameters are built by the matching helper from the same control and commonInfo that were
      // checked above.
      action.Method.Parameters = CreateSwapFrontBackParameters(captureControl, commonInfo);
      // Each action gets a fresh collection with exactly one entry, whose Id and Language are both
      // "Default"; no other language is added.
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      // The class and method are named by string literals, so a misspelt or renamed target is not
      // caught when the code is compiled.
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "SwapFrontAndBackSides2";
      // These four flag values are the same in all nine factories, so changing one here makes this
      // action differ from its siblings.
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets OverrideDocumentProblem2, with the name suffix
    /// "OverrideDocumentProblemAction" and parameters from CreateOverrideDocumentProblemParameters.
    /// Apart from those, it follows the same steps as the swap factory.
    /// </summary>
    protected DotNetAction CreateOverrideDocumentProblemAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      // The suffix keeps this action's name apart from the other actions built for the same
      // control, for example "Scan1OverrideDocumentProblemAction" next to
      // "Scan1RestoreDocumentProblemAction".
      action.Identity.Name = captureControl.Name + "OverrideDocumentProblemAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      action.Method.Parameters = CreateOverrideDocumentProblemParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "OverrideDocumentProblem2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets RestoreDocumentProblem2, and pairs with the override factory
    /// above through the same control name and a different suffix. Both arguments are checked
    /// before building.
    /// </summary>
    protected DotNetAction CreateRestoreDocumentProblemAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      action.Identity.Name = captureControl.Name + "RestoreDocumentProblemAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      // The parameters come from CreateRestoreDocumentProblemParameters, not from the override
      // builder, even though the two actions look alike.
      action.Method.Parameters = CreateRestoreDocumentProblemParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "RestoreDocumentProblem2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets OverrideFolderProblem2; it is the folder-level counterpart of
    /// the document override, with its own suffix and parameter builder.
    /// </summary>
    protected DotNetAction CreateOverrideFolderProblemAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      action.Identity.Name = captureControl.Name + "OverrideFolderProblemAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      action.Method.Parameters = CreateOverrideFolderProblemParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      // The target name must match a method on CaptureRuntimeService exactly, including the
      // trailing 2.
      action.Method.Name = "OverrideFolderProblem2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets RestoreFolderProblem2, named with the suffix
    /// "RestoreFolderProblemAction", with parameters from CreateRestoreFolderProblemParameters.
    /// </summary>
    protected DotNetAction CreateRestoreFolderProblemAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      action.Identity.Name = captureControl.Name + "RestoreFolderProblemAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      action.Method.Parameters = CreateRestoreFolderProblemParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "RestoreFolderProblem2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets ChangeDocumentType2. Both arguments are checked, and the
    /// parameters come from CreateChangeDocumentTypeParameters.
    /// </summary>
    protected DotNetAction CreateChangeDocumentTypeAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      // For a control named "Scan1" this gives "Scan1ChangeDocumentTypeAction", which differs from
      // the confirm action built below only in its first word.
      action.Identity.Name = captureControl.Name + "ChangeDocumentTypeAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      action.Method.Parameters = CreateChangeDocumentTypeParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "ChangeDocumentType2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }
    
    /// <summary>
    /// Returns an action that targets ConfirmDocumentType2. It is built exactly like the change
    /// action above, except for the suffix, the parameter builder and the target name.
    /// </summary>
    protected DotNetAction CreateConfirmDocumentTypeAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
      ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      action.Identity.Name = captureControl.Name + "ConfirmDocumentTypeAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      // The parameters come from CreateConfirmDocumentTypeParameters with the same validated
      // control and commonInfo.
      action.Method.Parameters = CreateConfirmDocumentTypeParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      action.Method.Name = "ConfirmDocumentType2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets RotatePages4. Unlike the factories above, only captureControl
    /// is checked here, so commonInfo may be null and is passed on unchecked to
    /// CreateRotatePagesParameters, which is then left to cope with it.
    /// </summary>
    protected DotNetAction CreateRotatePagesAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      action.Identity.Name = captureControl.Name + "RotatePagesAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      // Because commonInfo was not validated, a null value reaches the parameter builder here
      // instead of being rejected at the top of the method.
      action.Method.Parameters = CreateRotatePagesParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      // This is the only target in the file whose name ends in 4 rather than 2.
      action.Method.Name = "RotatePages4";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

    /// <summary>
    /// Returns an action that targets MovePages2. As in the rotate factory, commonInfo is not
    /// checked and goes straight to CreateMovePagesParameters.
    /// </summary>
    protected DotNetAction CreateMovePagesAction(FormControl captureControl, CommonInfo commonInfo)
    {
      ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

      var action = new DotNetAction();

      action.Identity.Id = BinaryConverter.GenerateGuid();
      // For a control named "Scan1" the name is "Scan1MovePagesAction"; the id is still what tells
      // two such actions apart.
      action.Identity.Name = captureControl.Name + "MovePagesAction";
      action.Identity.ActionType = FormActionType.SystemAction;
      action.Method = new Method();
      action.Method.AssemblyName = "TaldeRo.Sdk.dll";
      action.Method.AssemblyLoadType = "File";
      action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
      action.Method.DupMethodNo = 1;
      action.Method.DupMethodNoSpecified = true;
      action.Method.Parameters = CreateMovePagesParameters(captureControl, commonInfo);
      action.Languages = new EventLanguageCollection();
      EventLanguage defaultEventLanguage;
      defaultEventLanguage = new EventLanguage();
      defaultEventLanguage.Id = "Default";
      defaultEventLanguage.Language = "Default";
      action.Languages.Add(defaultEventLanguage);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
      // The trailing 2 is part of the target method's name, so it must stay in step with the
      // method on CaptureRuntimeService.
      action.Method.Name = "MovePages2";
      action.IsReadOnly = true;
      action.IsCapture = true;
      action.ReturnOutputsWithoutProcessing = false;
      action.ExcludeFromVariablesDeployedForm = true;

      return action;
    }

  }
}
