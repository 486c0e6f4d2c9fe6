/*
 * Builds the method-call actions that a capture form runs for batch unload, batch cancel, taking a
 * pending activity and completing an activity. Each public-facing builder fills in a DotNetAction
 * naming an SDK assembly, a class and a method, and hands off to a companion method that assembles
 * the ParameterCollection for that call. Parameters are either inline literals, references to form
 * variables, or fields of a form control. The return parameter for taking an activity is a nested
 * member tree that routes the fields of the returned job activity back into form variables. No
 * state is kept between calls apart from inherited members such as BatchId, NodeId and the
 * variable postfixes.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Defines the <see cref="CaptureFormBuilder" />.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="captureControl">
        /// The capture control.
        /// </param>
        /// <param name="activityType">
        /// The activity Type.p.
        /// </param>
        /// <param name="sessionState">
        /// The session state.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateUnloadBatchAction(FormControl captureControl, ThinClientActivityType activityType, ThinClientSessionState sessionState)
        {
            // A null control is rejected up front because its Name is read both for the action
            // name and for the jsonData field reference.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // Only Completed selects the complete suffix; every other session state falls through
            // to the cancel suffix. For a control named "capture1", Completed gives
            // "capture1UnloadBatchCompleteAction" and any other state gives
            // "capture1UnloadBatchCancelAction".
            string eventSuffix = sessionState == ThinClientSessionState.Completed
                            ? "UnloadBatchCompleteAction"
                            : "UnloadBatchCancelAction";


            // Identity = { ... } has no new, so it fills in the Identity instance the DotNetAction
            // already holds rather than replacing it. The activity type drives two linked choices:
            // CaptureAndVerify calls UnloadBatch2 and requests the extra return parameter, while
            // any other type calls UnloadBatch with four inputs. The assembly is loaded from the
            // GAC by its full strong name.
            var dotNetAction = new DotNetAction
            {
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = captureControl.Name + eventSuffix,
                    ActionType = FormActionType.Method,
                },
                Method = new Method
                {
                    AssemblyName = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948",
                    AssemblyLoadType = "Gac",
                    AssemblyFilePath = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948",
                    DupMethodNo = 1,
                    DupMethodNoSpecified = true,
                    Parameters = CreateUnloadBatchParameters(captureControl.Name, sessionState, activityType == ThinClientActivityType.CaptureAndVerify),
                    ClassName = "TaldeRo.Sdk.CaptureRuntimeService",
                    Name = activityType == ThinClientActivityType.CaptureAndVerify ? "UnloadBatch2" : "UnloadBatch",
                },
                Languages = new EventLanguageCollection
                {
                    new EventLanguage
                    {
                        // The single Default language entry is the only language this action
                        // declares.
                        Id = "Default",
                        Language = "Default",
                    },
                },
                IsReadOnly = true,
                IsCapture = true,
                ExcludeFromVariablesDeployedForm = true,
            };

            return dotNetAction;
        }

        /// <summary>
        /// Creates the unload batch action parameters.
        /// </summary>
        /// <param name="controlName">
        /// The controlName.
        /// </param>
        /// <param name="sessionState">
        /// The sessionState.
        /// </param>
        /// <param name="createReturnParameter">
        /// The flag createReturnParameter.
        /// </param>
        /// <returns>
        /// The <see cref="ParameterCollection"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        protected ParameterCollection CreateUnloadBatchParameters(string controlName, ThinClientSessionState sessionState, bool createReturnParameter = false)
        {
            // The result holds session id, batch id, jsonData and session state, in that order,
            // plus a fifth return parameter only when requested. For example, CaptureAndVerify
            // unloads get five entries, while cancel calls made through CreateCancelBatchAction
            // get four.
            var parameters = new ParameterCollection();
            var sessionIdParameter = CreateSessionIdParameter();
            var batchIdParameter = CreateBatchIdParameter();
            var jsonDataParameter = CreateJsonDataParameter(controlName);
            var sessionStateParameter = CreateSessionStateParameter(sessionState);
            var avialableVolumeReturnParameter = CreateAvailableVolumeReturnParameter();
            parameters.Add(sessionIdParameter);
            parameters.Add(batchIdParameter);
            parameters.Add(jsonDataParameter);
            parameters.Add(sessionStateParameter);
            // The flag defaults to false, so callers that omit it, such as
            // CreateCancelBatchAction, get no return parameter.
            if (createReturnParameter)
            {
                parameters.Add(avialableVolumeReturnParameter);
            }

            return parameters;
        }

        /// <summary>
        /// Creates the inline activityType parameter: the activity type's Int16 code.
        /// </summary>
        protected Parameter CreateActivityTypeParameter(ThinClientActivityType activityType)
        {
            // The enum is cast to short so that its underlying number, not its name, becomes the
            // inline value, formatted with the invariant culture to match the System.Int16 data
            // type. An activity type whose underlying value is 2 produces the text "2".
            return new Parameter
            {
                Direction = "in",
                Source = "inline",
                Field = string.Empty,
                DataType = "System.Int16",
                Name = "activityType",
                Value = ((short)activityType).ToString(CultureInfo.InvariantCulture),
                Selection = false,
            };
        }

        /// <summary>
        /// Creates the inline sessionState parameter: the session state's Int16 code.
        /// </summary>
        protected Parameter CreateSessionStateParameter(ThinClientSessionState sessionState)
        {
            // This uses the same casting scheme as the activity type parameter: the session
            // state's underlying number is written as invariant text, so an underlying value of 1
            // gives "1". A value outside the Int16 range would wrap during the unchecked cast.
            return new Parameter
            {
                Direction = "in",
                Source = "inline",
                Field = string.Empty,
                DataType = "System.Int16",
                Name = "sessionState",
                Value = ((short)sessionState).ToString(CultureInfo.InvariantCulture),
                Selection = false,
            };
        }

        /// <summary>
        /// The CreateBatchIdParameter.
        /// </summary>
        /// <returns>
        /// The <see cref="Parameter"/>.
        /// </returns>
        protected Parameter CreateBatchIdParameter()
        {
            // Unlike the inline parameters, the batch id is not a literal. Its Value stays empty
            // and Field names the form variable held in BatchId, so the value is read from that
            // variable when the action runs.
            return new Parameter
            {
                Direction = "in",
                Source = "formvariable",
                Field = BatchId,
                DataType = "System.String",
                Name = "batchId",
                Value = string.Empty,
                Selection = false,
            };
        }

        /// <summary>
        /// The CreateJsonDataParameter.
        /// </summary>
        /// <param name="controlName">
        /// The controlName.
        /// </param>
        /// <returns>
        /// The <see cref="Parameter"/>.
        /// </returns>
        protected Parameter CreateJsonDataParameter(string controlName)
        {
            // The control name is required because it becomes the prefix of the field path. A
            // control named "scan" yields the field "scan.jsonData", read from the form with
            // source "form".
            ArgumentValidator.ValidateForNotNull("controlName", controlName);
            return new Parameter
            {
                Direction = "in",
                Source = "form",
                Field = string.Format(CultureInfo.InvariantCulture, "{0}.jsonData", controlName),
                DataType = "System.String",
                Value = string.Empty,
                Name = "jsonData",
                Selection = false,
            };
        }

        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="captureControl">
        /// The capture control.
        /// </param>
        /// <param name="actionName">
        /// The actionName.
        /// </param>
        /// <param name="sessionState">
        /// The session state.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateCancelBatchAction(FormControl captureControl, string actionName, ThinClientSessionState sessionState)
        {
            // This check is repeated by the overload it delegates to. Having it here means the
            // Name read two lines below is never reached with a null control.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // The base overload builds the whole action first, including its default name built
            // from the cancel suffix.
            DotNetAction dotNetAction = this.CreateCancelBatchAction(captureControl, sessionState);
            // Only the display name is replaced; the Id, method and parameters from the base
            // overload stay as they are. For a control "cap" and an actionName "Abort", the name
            // becomes "capAbort" instead of "capUnloadBatchCancelAction".
            dotNetAction.Identity.Name = captureControl.Name + actionName;
            return dotNetAction;
        }

        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="captureControl">
        /// The capture control.
        /// </param>
        /// <param name="sessionState">
        /// The session state.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateCancelBatchAction(FormControl captureControl, ThinClientSessionState sessionState)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            // The suffix is fixed here, whatever the session state, so the action name always ends
            // with the cancel suffix even though sessionState is still passed on as a parameter.
            string eventSuffix = "UnloadBatchCancelAction";

            // This matches the unload action except for three things: it always calls CancelBatch,
            // it never adds the return parameter, and it also sets ReturnOutputsWithoutProcessing.
            // The session state still travels as the fourth inline parameter.
            var dotNetAction = new DotNetAction
            {
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = captureControl.Name + eventSuffix,
                    ActionType = FormActionType.Method,
                },
                Method = new Method
                {
                    AssemblyName = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948",
                    AssemblyLoadType = "Gac",
                    AssemblyFilePath = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948",
                    DupMethodNo = 1,
                    DupMethodNoSpecified = true,
                    Parameters = CreateUnloadBatchParameters(captureControl.Name, sessionState),
                    ClassName = "TaldeRo.Sdk.CaptureRuntimeService",
                    Name = "CancelBatch",
                },
                Languages = new EventLanguageCollection
                {
                    new EventLanguage
                    {
                        Id = "Default",
                        Language = "Default",
                    },
                },
                IsReadOnly = true,
                IsCapture = true,
                ReturnOutputsWithoutProcessing = true,
                ExcludeFromVariablesDeployedForm = true,
            };

            return dotNetAction;
        }

        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="captureControl">
        /// The capture control.
        /// </param>
        /// <param name="variables">
        /// The variables.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateTakePendingActivityAction(FormControl captureControl, InputOutputVariables variables)
        {
            // The control is validated but not otherwise used: the action name is the fixed
            // "takependingactivity", and the parameters depend only on the variables.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            var defaultEventLanguage = new EventLanguage
            {
                Id = "Default",
                Language = "Default",
            };

            // Unlike the batch actions, this one loads the SDK from a DLL file rather than the
            // GAC, calls TakeActivity on the activity service, and leaves IsReadOnly, IsCapture
            // and ExcludeFromVariablesDeployedForm unset.
            var takePendingActivityAction = new DotNetAction
            {
                Languages = new EventLanguageCollection { defaultEventLanguage },
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = "takependingactivity",
                    ActionType = FormActionType.Method,
                },
                Method = new Method
                {
                    Name = "TakeActivity",
                    AssemblyFilePath = "TaldeRo.Sdk.dll",
                    AssemblyLoadType = "File",
                    AssemblyName = "TaldeRo.Sdk.dll",
                    ClassName = "TaldeRo.Sdk.ActivityService",
                    DupMethodNo = 1,
                    DupMethodNoSpecified = true,
                    Parameters = CreateTakePendingActivityActionParameters(variables),
                },
            };

            return takePendingActivityAction;
        }

        /// <summary>
        /// Creates the takePendingActivity action parameters.
        /// </summary>
        /// <param name="variables">
        /// The variables.
        /// </param>
        /// <returns>
        /// The <see cref="ParameterCollection"/>.
        /// </returns>
        protected ParameterCollection CreateTakePendingActivityActionParameters(InputOutputVariables variables)
        {
            // The parameters are, in order, the session id, the job activity identity and a return
            // parameter whose member tree maps the returned activity back into form variables.
            var parameters = new ParameterCollection();
            var sessionIdParameter = CreateSessionIdParameter();
            var jobActivityIdentityParameter = CreateJobActivityIdentityParameter();
            var returnparameter = CreateReturnParameter(variables);
            parameters.Add(sessionIdParameter);
            parameters.Add(jobActivityIdentityParameter);
            parameters.Add(returnparameter);

            return parameters;
        }

        /// <summary>
        /// Determines whether or not a Control is mappable to a given variable.
        /// </summary>
        /// <param name="variable"> The variable to check. </param>
        /// <returns>
        /// True if the control is mappable; otherwise false.
        /// </returns>
        protected override bool ControlAvailableForMapping(Variable variable)
        {
            // The override widens the base rule: a variable is mappable when the base class allows
            // it or when it is an Attachment. Attachment variables therefore get a form-bound
            // Value member in CreateReturnParameter.
            ArgumentValidator.ValidateForNotNull("variable", variable);
            return base.ControlAvailableForMapping(variable) || variable.VariableType == VariableType.Attachment;
        }

        /// <summary>
        /// Creates a Return Parameter for a .Net action. The return parameter contains fields which connect to the returned JobActivity.
        /// </summary>
        /// <param name="variables">Variables to insert</param>
        /// <returns>A Parameter.</returns>
        protected Parameter CreateReturnParameter(InputOutputVariables variables)
        {
            // The return parameter is named "ret" with an empty source and field. Everything it
            // maps comes from the member tree built below, whose order mirrors the returned job
            // activity's properties.
            Parameter returnParameter = this.CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivity", "Return Parameter");
            // Member starts as a new collection, so the Add calls that follow have somewhere to
            // go.
            returnParameter.Member = new MemberCollection();
            // The identity members are bound with source "formvariable". They write NodeId, Epc,
            // JobId and ActivityName into the form variables named by those inherited values, and
            // the return parameter sets nothing else. The calls follow one pattern: inline members
            // pass a literal in the fourth argument, while form and formvariable members pass a
            // field reference in the fifth.
            var identityMember = new Member { Name = "Identity", MemberType = "Agility.Sdk.Model.Activities.JobActivityIdentity", Selection = false, SubMember = new MemberCollection() };
            Member nodeIdMember = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            identityMember.SubMember.Add(nodeIdMember);
            Member embeddedProcessCountMember = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            identityMember.SubMember.Add(embeddedProcessCountMember);
            Member jobIdMember = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            identityMember.SubMember.Add(jobIdMember);
            Member activityNameMember = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, ActivityName);
            identityMember.SubMember.Add(activityNameMember);
            returnParameter.Member.Add(identityMember);

            // This container holds the InputVariables and OutputVariables arrays. Both are always
            // added, even when empty, so the shape of the return parameter stays fixed.
            Member identityMemberOutput = this.CreateMember("InputOutputVariables", string.Empty, "Agility.Sdk.Model.Variables.InputOutputVariables", string.Empty, string.Empty);
            identityMemberOutput.SubMember = new MemberCollection();

            var inputVariablesMember = this.CreateMember("InputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            inputVariablesMember.SubMember = new MemberCollection();

            // A null variables object, a null input list or an empty input list all leave
            // InputVariables as an empty member collection instead of failing.
            if (variables != null && variables.InputVariables != null && variables.InputVariables.Count > 0)
            {
                foreach (var variable in variables.InputVariables)
                {
                    // Variables rejected by IsValidVariableType are silently left out of the
                    // mapping.
                    if (IsValidVariableType(variable))
                    {
                        // Each JobVariable element has an empty Name, because array items are told
                        // apart by position, not by name. Its members are Id, VariableType, an
                        // optional Value and DisplayName.
                        var jobVariable = new Member { Name = string.Empty, MemberType = "Agility.Sdk.Model.Variables.JobVariable", Selection = false, SubMember = new MemberCollection() };

                        Member idMember = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                        jobVariable.SubMember.Add(idMember);

                        var typeMember = new Member { Name = "VariableType", MemberType = "Agility.Sdk.Model.Variables.VariableType", Selection = false, SubMember = new MemberCollection() };

                        // The variable type is converted with the invariant culture and placed
                        // under a nested VariableType member. FormattedAsText is left as an empty
                        // inline string.
                        Member valueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        typeMember.SubMember.Add(valueMember);

                        Member formattedAsTextmember = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                        typeMember.SubMember.Add(formattedAsTextmember);

                        jobVariable.SubMember.Add(typeMember);
                        // Only variables that pass the mapping check get a Value member bound to a
                        // form field. Other variables still list their id, type and display name
                        // but carry no value.
                        if (ControlAvailableForMapping(variable))
                        {
                            // The field name is the variable id followed by InputVarPostfix, so
                            // input and output copies of the same variable id map to different
                            // form fields.
                            Member jobVariableValueMember = this.CreateMember("Value", "form", "System.Object", string.Empty, variable.Identity.Id + InputVarPostfix);
                            jobVariable.SubMember.Add(jobVariableValueMember);
                        }

                        // The display name is sent inline from the variable's Identity.Name.
                        Member inputJobVariabledispayName = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                        jobVariable.SubMember.Add(inputJobVariabledispayName);

                        inputVariablesMember.SubMember.Add(jobVariable);
                    }
                }
            }

            identityMemberOutput.SubMember.Add(inputVariablesMember);

            // The outputs are built the same way as the inputs, with the same null and empty
            // handling and the same type filter.
            var outputVariablesMember = this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            outputVariablesMember.SubMember = new MemberCollection();

            if (variables != null && variables.OutputVariables != null && variables.OutputVariables.Count > 0)
            {
                foreach (var variable in variables.OutputVariables)
                {
                    if (IsValidVariableType(variable))
                    {
                        var jobVariable = new Member { Name = string.Empty, MemberType = "Agility.Sdk.Model.Variables.JobVariable", Selection = false, SubMember = new MemberCollection() };

                        Member idMember = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                        jobVariable.SubMember.Add(idMember);

                        var typeMember = new Member { Name = "VariableType", MemberType = "Agility.Sdk.Model.Variables.VariableType", Selection = false, SubMember = new MemberCollection() };

                        Member valueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        typeMember.SubMember.Add(valueMember);

                        Member formattedAsTextmember = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                        typeMember.SubMember.Add(formattedAsTextmember);

                        jobVariable.SubMember.Add(typeMember);
                        if (ControlAvailableForMapping(variable))
                        {
                            // Output values use OutputVarPostfix. For a variable id "v1", the
                            // field is "v1" followed by that postfix, which keeps it apart from
                            // the field used for the input copy.
                            Member jobVariableValueMember = this.CreateMember("Value", "form", "System.Object", string.Empty, variable.Identity.Id + OutputVarPostfix);
                            jobVariable.SubMember.Add(jobVariableValueMember);
                        }

                        Member outputJobVariabledispayName = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                        jobVariable.SubMember.Add(outputJobVariabledispayName);

                        outputVariablesMember.SubMember.Add(jobVariable);
                    }
                }
            }

            identityMemberOutput.SubMember.Add(outputVariablesMember);

            returnParameter.Member.Add(identityMemberOutput);

            // These trailing members have no source or field. They describe the rest of the
            // returned activity's shape without binding any of it to the form.
            Member threadpoolIdMember = this.CreateMember("ThreadpoolId", string.Empty, "System.Int16", string.Empty, string.Empty);
            returnParameter.Member.Add(threadpoolIdMember);

            Member settingsXmlMember = this.CreateMember("SettingsXml", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(settingsXmlMember);

            Member helpTextMember = this.CreateMember("HelpText", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(helpTextMember);

            Member priorityMemebr = this.CreateMember("Priority", string.Empty, "System.Int16", string.Empty, string.Empty);
            returnParameter.Member.Add(priorityMemebr);

            Member dueDateMember = this.CreateMember("DueDate", string.Empty, "System.DateTime", string.Empty, string.Empty);
            returnParameter.Member.Add(dueDateMember);

            // Process and ActivityType are nested members with their own sub-members, and like the
            // flat members above they are left unbound.
            var processMember = new Member { Name = "Process", MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity", Selection = false, SubMember = new MemberCollection() };

            Member processIdMember = this.CreateMember("Id", string.Empty, "System.String", string.Empty, string.Empty);
            processMember.SubMember.Add(processIdMember);

            Member processVersionMember = this.CreateMember("Version", string.Empty, "System.Double", string.Empty, string.Empty);
            processMember.SubMember.Add(processVersionMember);

            Member processNameMember = this.CreateMember("Name", string.Empty, "System.String", string.Empty, string.Empty);
            processMember.SubMember.Add(processNameMember);
            returnParameter.Member.Add(processMember);

            var activityTypeMember = new Member { Name = "ActivityType", MemberType = "Agility.Sdk.Model.Activities.ActivityType", Selection = false, SubMember = new MemberCollection() };

            Member activityTypeValueMember = this.CreateMember("Value", string.Empty, "System.Int16", string.Empty, string.Empty);
            activityTypeMember.SubMember.Add(activityTypeValueMember);
            returnParameter.Member.Add(activityTypeMember);

            Member associatedFileMember = this.CreateMember("AssociatedFile", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(associatedFileMember);

            Member customDataMember = this.CreateMember("CustomData", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(customDataMember);

            return returnParameter;
        }

        #region CreateActivityCompleteActions
        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="formControl">
        /// The capture control.
        /// </param>
        /// <param name="captureActivityOutputVars">
        /// The output vars.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateActivityCompleteAction(FormControl formControl, CaptureActivityOutputVars captureActivityOutputVars)
        {
            // The validator reports the argument as "captureControl" although the parameter is
            // named formControl.
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            string name = "activitycomplete";
            string methodName = "CompleteActivity";
            // Passing false means the parameters end after the output parameter and no return
            // value is expected.
            return this.CreateActivityComplete(formControl, name, methodName, captureActivityOutputVars, false);    
        }

        /// <summary>
        /// Creates a new instance of <see cref="DotNetAction"/> based on the given data.
        /// </summary>
        /// <param name="formControl">
        /// The capture control.
        /// </param>
        /// <param name="captureActivityOutputVars">
        /// The output variables collection.
        /// </param>
        /// <returns>
        /// The <see cref="DotNetAction"/>.
        /// </returns>
        protected DotNetAction CreateActivityCompleteAndProgressAction(FormControl formControl, CaptureActivityOutputVars captureActivityOutputVars)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            // The action name and the SDK method name are the same string here, while the plain
            // complete uses "activitycomplete" and "CompleteActivity".
            string name = "CompleteActivityAndProgress";
            string methodName = "CompleteActivityAndProgress";
            // Passing true adds the null return parameter that receives the progress output.
            return this.CreateActivityComplete(formControl, name, methodName, captureActivityOutputVars, true);
        }

        /// <summary>
        /// Creates an activity complete .Net action
        /// </summary>
        /// <param name="formControl">The form control that is being used to create the forms</param>
        /// <param name="eventName">The name of the action</param>
        /// <param name="methodName">The name of the TS API method</param>
        /// <param name="captureActivityOutputVars">The output vars collection.</param>
        /// <param name="callingCompleteAndProgress">Wether or not this is an activity complete and progress</param>
        /// <returns>The activity complete .Net Action</returns>
        protected DotNetAction CreateActivityComplete(FormControl formControl, string eventName, string methodName, CaptureActivityOutputVars captureActivityOutputVars, bool callingCompleteAndProgress)
        {
            // The control is needed because the parameter builder passes it to
            // CreateJobActivityOutputParameter.
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);
            var defaultEventLanguage = new EventLanguage
            {
                Id = "Default",
                Language = "Default",
            };

            // This action uses the same file-loaded activity service as the take action but sets
            // ExcludeFromVariablesDeployedForm. Only the event name, method name and the progress
            // flag vary between the two callers.
            var createActivityComplete = new DotNetAction
            {
                Languages = new EventLanguageCollection { defaultEventLanguage },
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = eventName,
                    ActionType = FormActionType.Method,
                },
                Method = new Method
                {
                    Name = methodName,
                    AssemblyFilePath = "TaldeRo.Sdk.dll",
                    AssemblyLoadType = "File",
                    AssemblyName = "TaldeRo.Sdk.dll",
                    ClassName = "TaldeRo.Sdk.ActivityService",
                    DupMethodNo = 1,
                    DupMethodNoSpecified = true,
                    Parameters = this.CreateActivityCompleteActionParameters(formControl, captureActivityOutputVars, callingCompleteAndProgress),
                },
                ExcludeFromVariablesDeployedForm = true,
            };
            return createActivityComplete;
        }

        /// <summary>
        /// Creates a new instance of <see cref="ParameterCollection"/> based on the given data.
        /// </summary>
        /// <param name="formControl">
        /// The form control.
        /// </param>
        /// <param name="captureActivityOutputVars">
        /// The output vars.
        /// </param>
        /// <param name="callingCompleteAndProgress">
        /// The calling complete and progress.
        /// </param>
        /// <returns>
        /// The <see cref="ParameterCollection"/>.
        /// </returns>
        protected ParameterCollection CreateActivityCompleteActionParameters(FormControl formControl, CaptureActivityOutputVars captureActivityOutputVars, bool callingCompleteAndProgress)
        {
            // The parameters are session id, job activity identity and the job activity output
            // built from the control and its output variables. A fourth return parameter is added
            // only for complete-and-progress.
            var parameters = new ParameterCollection();

            var sessionIdParameter = this.CreateSessionIdParameter();
            var jobActivityIdentityParameter = this.CreateJobActivityIdentityParameter();
            var jobActivityOutputParameter = this.CreateJobActivityOutputParameter(formControl, captureActivityOutputVars);

            parameters.Add(sessionIdParameter);
            parameters.Add(jobActivityIdentityParameter);
            parameters.Add(jobActivityOutputParameter);
            if (callingCompleteAndProgress)
            {
                // CreateNullParameter receives a display name, the job-progress output type and
                // the name "ret", which is the same return name used by CreateReturnParameter.
                var returnParameter = this.CreateNullParameter("Return Parameter", "Agility.Sdk.Model.Jobs.JobProgressOutput", "ret");
                parameters.Add(returnParameter);
            }

            return parameters;
        }
        #endregion CreateActivityCompleteActions
    }
}
