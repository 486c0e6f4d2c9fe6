/*
 * Builds the event actions, parameters, members and form variables that the job-creation forms use
 * for next-activity handling and scanning. The redirect action sends the browser to the
 * take-activity page, using the builder's JobId, Epc and NodeId in the query string. The begin and
 * end condition actions are built separately, and each gets a fresh GUID and a fixed name. The
 * process-initialization action is added to the form only once; if the form already has one, its
 * parameters are rebuilt and the old bindings are merged in through RetainEventParameters. The
 * remaining helpers create the members and parameters that these DotNet actions use.
 */
namespace DalsaTix.Core.Forms
{
    using Model;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;
    using Model.Forms;
    using Model.Forms.Events;
    using Model.DotNet;
    using Model.Enumerations;
    using Model.Processes;
    using Model.Variables;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using ParameterTypeEvaluator = DalsaTix.FormsServer.Html.Deployer.Events.ParameterTypeEvaluator;
    using FormDataType = DalsaTix.Core.Model.Enumerations.FormVariableType;

    /// <summary>
    /// This class is used to create forms to be deployed when a new job is created.
    /// </summary>
    public partial class FormBuilder
    {
        #region Protected Methods
        /// <summary>
        /// Helper method to create the NextActivity page redirect action.
        /// </summary>
        /// <returns>The redirect action.</returns>
        protected RedirectAction RedirectToGenericNextActivityAction()
        {
            // Every action built in this file that sets Languages gets exactly one entry, whose Id
            // and Language are both "Default"; the same five-line block recurs in each method.
            RedirectAction action = new RedirectAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Redirect = new Redirect();
            action.Redirect.IsModalWindow = false;
            // The invariant culture keeps the formatting of JobId, Epc and NodeId independent of
            // the server culture. For example, JobId "J1", Epc "7" and NodeId "N3" give
            // "TakeActivity.form?jobid=J1&epc=7&nodeid=N3".
            string takeActivityForm = String.Format( CultureInfo.InvariantCulture, "TakeActivity.form?jobid={0}&epc={1}&nodeid={2}", JobId, Epc, NodeId );
            action.Redirect.Page = takeActivityForm;
            // Together with IsModalWindow false and IgnoreRedirectConfirmation true, this makes
            // the redirect replace the current page without a popup or a confirmation step.
            action.Redirect.Target = "SameWindow";
            action.Redirect.RedirectType = "Dynamic";
            // A new GUID is generated on every call, so two redirect actions built by this method
            // have different ids but share the fixed name.
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "redirectToGenericTakeActivity";
            action.Identity.ActionType = FormActionType.Redirect;
            // The redirect and condition helpers in this file all set this flag; the two DotNet
            // actions built further down do not.
            action.ExcludeFromVariablesDeployedForm = true;
            action.Redirect.IgnoreRedirectConfirmation = true;
            return action;
        }

        /// <summary>
        /// Helper method to create the BeginConditional.
        /// </summary>
        /// <returns>The BeginConditional.</returns>
        protected BeginConditionAction BeginFoundNextAssociatedFileAction()
        {
            BeginConditionAction action = new BeginConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "beginNextAssociatedFileFound";
            action.Identity.ActionType = FormActionType.BeginCondition;

            // The condition reads the AssociatedFile value and compares it with an inline string
            // value, so the branch that follows fires when the file name differs from the quoted
            // literal.
            Condition condition = new Condition();
            condition.Id = "AssociatedFile";
            condition.Operator = "NOT EQUALS";
            // The value is the two-character text of a pair of double quotes, written as a string
            // literal, not an empty C# string.
            condition.Value = "\"\"";
            condition.Source = ValueSource.Inline;
            condition.ControlType = SourceControlType.String;
            condition.FieldType = SourceDataType.System_String;
            action.FiringCondition = new ConditionCollection();
            action.FiringCondition.Add( condition );
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the EndConditional.
        /// </summary>
        /// <returns>The EndConditional.</returns>
        protected EndConditionAction EndFoundNextAssociatedFileAction()
        {
            // This end action matches beginNextAssociatedFileFound only by position in the action
            // list; it carries no condition of its own.
            EndConditionAction action = new EndConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "endNextAssociatedFileFound";
            action.Identity.ActionType = FormActionType.EndCondition;
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the BeginConditional.
        /// </summary>
        /// <returns>The BeginConditional.</returns>
        protected BeginConditionAction BeginNotFoundNextAssociatedFileAction()
        {
            // This mirrors BeginFoundNextAssociatedFileAction exactly except for the operator. The
            // two begin actions therefore cover the complementary cases of the same AssociatedFile
            // comparison.
            BeginConditionAction action = new BeginConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "beginNextAssociatedFileNotFound";
            action.Identity.ActionType = FormActionType.BeginCondition;
            Condition condition = new Condition();
            condition.Id = "AssociatedFile";
            // EQUALS here against the same quoted literal makes this branch fire exactly when the
            // found-file branch does not.
            condition.Operator = "EQUALS";
            condition.Value = "\"\"";
            condition.Source = ValueSource.Inline;
            condition.ControlType = SourceControlType.String;
            condition.FieldType = SourceDataType.System_String;
            action.FiringCondition = new ConditionCollection();
            action.FiringCondition.Add( condition );
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the EndConditional.
        /// </summary>
        /// <returns>The EndConditional.</returns>
        protected EndConditionAction EndNotFoundNextAssociatedFileAction()
        {
            // This closes the beginNextAssociatedFileNotFound block. Like the other end actions,
            // it only needs an identity and the EndCondition action type.
            EndConditionAction action = new EndConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "endNextAssociatedFileNotFound";
            action.Identity.ActionType = FormActionType.EndCondition;
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the NextActivity EndConditional.
        /// </summary>
        /// <returns>The EndConditional.</returns>
        protected EndConditionAction EndFoundNextActivityAction()
        {
            // This end action is named endFoundNextAction and closes the branch taken when a next
            // activity was found.
            EndConditionAction action = new EndConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "endFoundNextAction";
            action.Identity.ActionType = FormActionType.EndCondition;
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the NextActivity not found BeginConditional.
        /// </summary>
        /// <returns>The BeginConditional.</returns>
        protected BeginConditionAction BeginNextActivityNotFoundAction()
        {
            BeginConditionAction action = new BeginConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            // Unlike the other helpers, the name comes from the localized Strings resource rather
            // than a literal, so it can change with the resource.
            action.Identity.Name = Strings.GetString( StringName.NextActivityNotFoundActionName );
            action.Identity.ActionType = FormActionType.BeginCondition;
            Condition condition = new Condition();
            // FoundActivity is tested against the text "false". The field type is Boolean while
            // the control type is String, so the comparison value is written as text.
            condition.Id = "FoundActivity";
            condition.Operator = "EQUALS";
            condition.Value = "false";
            condition.Source = ValueSource.Inline;
            condition.ControlType = SourceControlType.String;
            condition.FieldType = SourceDataType.System_Boolean;
            action.FiringCondition = new ConditionCollection();
            action.FiringCondition.Add( condition );
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the NextActivity not found EndConditional.
        /// </summary>
        /// <returns>The EndConditional.</returns>
        protected EndConditionAction EndNextActivityNotFoundAction()
        {
            // This closes the block opened by BeginNextActivityNotFoundAction. Its fixed name
            // endNextActivityNotFound is what distinguishes it from the other end actions.
            EndConditionAction action = new EndConditionAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "endNextActivityNotFound";
            action.Identity.ActionType = FormActionType.EndCondition;
            action.ExcludeFromVariablesDeployedForm = true;

            return action;
        }

        /// <summary>
        /// Helper method to create the Initialization DotNet action.
        /// </summary>
        /// <param name="createNewJobForm">The create new job form.</param>
        /// <param name="initVariables">The initialization variables.</param>
        /// <param name="processIdentity">The proces identityt.</param>
        /// <param name="useVersion">if set to <c>true</c> [use version].</param>
        /// <returns>
        /// The newly created dot net action.  It is added to the form if the form has no such action yet.
        /// </returns>
        protected DotNetAction GetProcessInitializationAction( Form createNewJobForm, JobVariableCollection initVariables, ProcessIdentity processIdentity, bool useVersion)
        {
            // The form is both searched and possibly modified below, so a null form is rejected
            // before any action is built.
            ArgumentValidator.ValidateForNotNull( "createNewJobForm", createNewJobForm );

            // The parameter builder receives this flag so that CaptureScanCNJForm forms get their
            // own parameter set.
            bool isCaptureForm = createNewJobForm is CaptureScanCNJForm;

            DotNetAction action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "getinitvarlist";
            action.Identity.ActionType = FormActionType.DotNet;
            action.Method = new Model.DotNet.Method();
            action.Method.Name = "GetProcessInitialization";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            // DupMethodNo is paired with DupMethodNoSpecified set to true, which marks the method
            // number as explicitly given.
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ProcessService";
            // The parameters are built fresh on every call. When the form already holds this
            // action, they are only the template into which the old bindings are merged below.
            action.Method.Parameters = CreateGetInitVarListEventParameters( initVariables, processIdentity, useVersion, isCaptureForm );
            action.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add( language );

            // The existing action is looked up by the fixed name "getinitvarlist" and the DotNet
            // type. The "as" cast yields null both when no action is found and when the found
            // action is not a DotNetAction.
            DotNetAction actionFoundInForm = createNewJobForm.GetFormAction( "getinitvarlist", FormActionType.DotNet ) as DotNetAction;
            // This branch keeps the form at a single getinitvarlist action. A new form gets the
            // freshly built action, and an existing one keeps its instance while only its
            // parameter collection is replaced.
            if (actionFoundInForm == null)
            {
                createNewJobForm.Actions.Add( action );
            }
            else
            {
                // The new parameters are merged with the old ones so that bindings configured
                // earlier survive a rebuild. false is passed because the Return Parameter handling
                // belongs only to take-pending-activity actions.
                actionFoundInForm.Method.Parameters = RetainEventParameters( action.Method.Parameters, actionFoundInForm.Method.Parameters, false );
            }

            // The freshly built action is returned even when the form kept its existing one. In
            // that case the returned object is not the instance held by the form.
            return action;
        }

        /// <summary>
        /// Helper method to create the initial member, which might have updated attributes.
        /// </summary>
        /// <returns>The initial member.</returns>
        protected Member CreateBasicMember()
        {
            // The starting member is a form-variable string with an empty value at index 0;
            // callers can change its attributes afterwards.
            return new Member { Source = "formvariable", MemberType = "System.String", Value = string.Empty, Selection = false, Index = 0 };
        }

        /// <summary>
        /// Helper method to create the session ID parameter.
        /// </summary>
        /// <returns>The session ID parameter.</returns>
        protected Parameter CreateSessionIdParameter()
        {
            // The session id is an input string read from the SESSION_ID session field; its value
            // starts empty and is filled at run time.
            return new Parameter { Direction = "in", Source = "session", Field = "SESSION_ID", DataType = "System.String", Name = "sessionId", Value = string.Empty, Selection = false };
        }

        /// <summary>
        /// Helper method to retain the values from the event parameter collection.
        /// </summary>
        /// <param name="newParameterCollection">The new collection just created.</param>
        /// <param name="oldParameterCollection">The old collection with old values that should be retained.</param>
        /// <param name="isTakePendingActivityAction">if true, some special code is to be executed.</param>
        /// <returns>Final parameters to use.</returns>
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok" )]
        protected ParameterCollection RetainEventParameters( ParameterCollection newParameterCollection, ParameterCollection oldParameterCollection, Boolean isTakePendingActivityAction )
        {
            // Both collections are required. The new collection is changed in place and then
            // returned, so no copy is made.
            ArgumentValidator.ValidateForNotNull( "newParameterCollection", newParameterCollection );
            ArgumentValidator.ValidateForNotNull( "oldParameterCollection", oldParameterCollection );

            // Every old parameter is compared with every new one by Name. If several new
            // parameters share a name, each receives the old values; if several old ones match the
            // same new one, the later old parameter is written last.
            foreach (Parameter oldParameter in oldParameterCollection)
            {
                foreach (Parameter newParameter in newParameterCollection)
                {
                    if (oldParameter.Name == newParameter.Name)
                    {
                        // Old parameters with a FieldType are handled by type kind. Old ones
                        // without a FieldType go first to the Return Parameter case, then to the
                        // Field copy, then to the member merge. If the FieldType matches none of
                        // the four kinds, nothing is carried over.
                        if (oldParameter.FieldType != null)
                        {
                            if (ParameterTypeEvaluator.IsSimpleDataType(oldParameter.FieldType))
                            {
                                // A blank old Field is skipped, so it never wipes out the field
                                // binding that the new parameter was created with.
                                if (!String.IsNullOrEmpty(oldParameter.Field))
                                {
                                    newParameter.Field = oldParameter.Field;
                                }
                                // Source is copied whenever the matched name is non-empty, so it
                                // is carried over even when the old Field was blank and left
                                // unchanged.
                                if (!String.IsNullOrEmpty(oldParameter.Name))
                                {
                                    newParameter.Source = oldParameter.Source;
                                }
                            }
                            else if (ParameterTypeEvaluator.IsSimpleArrayType(oldParameter.FieldType) ||
                                     ParameterTypeEvaluator.IsComplexArrayType(oldParameter.FieldType) ||
                                     ParameterTypeEvaluator.IsComplexType(oldParameter.FieldType))
                            {
                                // For array and complex types, the parameter's own Field and
                                // Source are left as built and only the member tree is merged.
                                RetainMembers(newParameter.Member, oldParameter.Member);
                            }                           
                        }
                        else if (isTakePendingActivityAction && oldParameter.Name == "Return Parameter" && (oldParameter.Member != null) && (newParameter.Member != null))
                        {
                            // The top-level members are merged first. After that, the
                            // InputVariables and OutputVariables members are looked up by name on
                            // both sides and their sub-member lists are merged separately.
                            RetainMembers(newParameter.Member, oldParameter.Member);

                            Member newMember = GetNamedMember(newParameter.Member, "InputVariables");
                            Member oldMember = GetNamedMember(oldParameter.Member, "InputVariables");

                            // Each nested merge is skipped unless both the new and the old named
                            // member exist and both have a SubMember collection.
                            if ((newMember != null) && (oldMember != null))
                            {
                                if ((newMember.SubMember != null) && (oldMember.SubMember != null))
                                {
                                    RetainSubMembers(newMember.SubMember, oldMember.SubMember);
                                }
                            }

                            newMember = GetNamedMember(newParameter.Member, "OutputVariables");
                            oldMember = GetNamedMember(oldParameter.Member, "OutputVariables");

                            if ((newMember != null) && (oldMember != null))
                            {
                                if ((newMember.SubMember != null) && (oldMember.SubMember != null))
                                {
                                    RetainSubMembers(newMember.SubMember, oldMember.SubMember);
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(oldParameter.Field))
                        {
                            newParameter.Field = oldParameter.Field;
                            if (!String.IsNullOrEmpty(oldParameter.Name))
                            {
                                newParameter.Source = oldParameter.Source;
                            }
                        }
                        else if ((oldParameter.Member != null) && (newParameter.Member != null))
                        {
                            RetainMembers(newParameter.Member, oldParameter.Member);
                        }
                    }
                }
            }

            // Example: an old parameter named "sessionId" with no FieldType, Field "SID2" and
            // Source "form" makes the new "sessionId" parameter end with Field "SID2" and Source
            // "form". Old parameters whose name matches no new parameter are dropped.
            return newParameterCollection;
        }

        /// <summary>
        /// Helper method to create an event parameter.
        /// </summary>
        /// <param name="direction">The parameter direction.</param>
        /// <param name="source">The parameter source.</param>
        /// <param name="field">The source file.</param>
        /// <param name="fieldType">The field data type.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="prelimDataType">The preliminary data type if applicable; e.g. parameter is a form variable with a multi-value control type.</param>
        /// <param name="subfieldSource">The parameter source.</param>
        /// <param name="subfield">The subfield name.</param>
        /// <param name="name">The parameter name.</param>
        /// <param name="selection">if set to <c>true</c> [selection].</param>
        /// <returns>
        /// The new event parameter.
        /// </returns>
        protected Parameter CreateEventParameter(string direction, string source, string field, string fieldType, string value, string prelimDataType, string subfieldSource, string subfield, string name, bool selection)
        {
            // The fieldType argument is stored in DataType. FieldType is not assigned here, so
            // RetainEventParameters sees such a parameter as untyped unless FieldType is set
            // later.
            return new Parameter { Direction = direction, Source = source, Field = field, DataType = fieldType, Name = name, PrelimDataType = prelimDataType, Value = value, SubfieldSource = subfieldSource, Subfield = subfield, Selection = selection };
        }

        /// <summary>
        /// Helper method to create process identity event members.
        /// </summary>
        /// <param name="processIdentity">Process identity object.</param>
        /// <param name="useVersion">Flag indicating whether to use the process version in the member.</param>
        /// <returns>
        /// The member collection.
        /// </returns>
        [SuppressMessage( "Microsoft.Globalization", "CA1305", Justification = "This is needed for us" )]
        protected MemberCollection CreateProcessIdentityMember( ProcessIdentity processIdentity, bool useVersion )
        {
            // The identity's Id, Version and Name are all read below, so a null identity is
            // rejected first.
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            MemberCollection idMembers = new MemberCollection();

            // Three inline members are added in the order Id, Version, Name, each carrying a
            // literal value rather than a form binding.
            Member memberId = new Member();
            memberId.Source = "inline";
            memberId.Name = "Id";
            memberId.MemberType = "String";
            memberId.Value = processIdentity.Id;
            idMembers.Add( memberId );

            Member memberVersion = new Member();
            memberVersion.Source = "inline";
            memberVersion.Name = "Version";
            memberVersion.MemberType = "Double";
            // When useVersion is false, the version is the fixed text "0.0". Otherwise
            // Convert.ToString formats the version with the current culture, which is what the
            // CA1305 suppression covers.
            memberVersion.Value = useVersion ? Convert.ToString( processIdentity.Version ) : "0.0";
            idMembers.Add( memberVersion );

            Member memberName = new Member();
            memberName.Source = "inline";
            memberName.Name = "Name";
            memberName.MemberType = "String";
            memberName.Value = processIdentity.Name;
            idMembers.Add( memberName );

            return idMembers;
        }

        /// <summary>
        /// Helper method to create profile identity event members.
        /// </summary>
        /// <returns>
        /// The member collection.
        /// </returns>
        protected MemberCollection CreateProfileIdentityMember()
        {
            MemberCollection idMembers = new MemberCollection();

            // The Id member is bound to the ScanProfile form variable, the one that
            // AddMFPScanFormVariables creates.
            Member memberId = new Member();
            memberId.Source = "formvariable";
            memberId.Name = "Id";
            memberId.MemberType = "System.String";
            memberId.Field = "ScanProfile";
            idMembers.Add( memberId );

            Member memberName = new Member();
            memberName.Source = "formvariable";
            memberName.Name = "Name";
            memberName.MemberType = "System.String";
            // The Name member is a form variable with an empty Field and no Value set, so only the
            // id is bound.
            memberName.Field = string.Empty;
            idMembers.Add( memberName );

            return idMembers;
        }

        /// <summary>
        /// Helper method to create job identity event members.
        /// </summary>
        /// <returns>
        /// The member collection.
        /// </returns>
        protected MemberCollection CreateJobIdentityMember()
        {
            MemberCollection idMembers = new MemberCollection();

            // A single member binds the identity Id to the JobId form variable, starting with an
            // empty value.
            Member memberId = new Member();
            memberId.Source = "formvariable";
            memberId.Name = "Id";
            memberId.MemberType = "System.String";
            memberId.Field = "JobId";
            memberId.Value = string.Empty;
            idMembers.Add( memberId );

            return idMembers;
        }

        /// <summary>
        /// Helper method to create the Scanplugin form variables and adds them to the form.
        /// </summary>
        /// <param name="form">The form to add the variables to.</param>
        [SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Needed" )]
        protected void AddMFPScanFormVariables( Form form )
        {
            // A null form is rejected because its variable collection is written to.
            ArgumentValidator.ValidateForNotNull( "form", form );

            // The form's own scan profile id is used when it is present and non-empty; otherwise
            // the fixed default id literal is used.
            string profileId = form.ScanVrsProfileIdentity != null && !String.IsNullOrEmpty(form.ScanVrsProfileIdentity.Id)
                ? form.ScanVrsProfileIdentity.Id
                : "C525FA863EB74348961543C740ED00A0";

            FormVariable scanProfileVariable = CreateFormVariable( "ScanProfile", FormDataType.String, profileId );
            // Each variable goes through AddOrUpdateFormVariable rather than a plain Add.
            form.FormVariables.AddOrUpdateFormVariable( scanProfileVariable );

            // The four scan settings (Resolution, ColorMode, SideMode, PaperSize) are integers,
            // and each starts at 0.
            FormVariable resolutionVariable = CreateFormVariable( "Resolution", FormDataType.Integer, 0 );
            form.FormVariables.AddOrUpdateFormVariable( resolutionVariable );

            FormVariable colorModeVariable = CreateFormVariable( "ColorMode", FormDataType.Integer, 0 );
            form.FormVariables.AddOrUpdateFormVariable( colorModeVariable );

            FormVariable sideModeVariable = CreateFormVariable( "SideMode", FormDataType.Integer, 0 );
            form.FormVariables.AddOrUpdateFormVariable( sideModeVariable );

            FormVariable paperSizeVariable = CreateFormVariable( "PaperSize", FormDataType.Integer, 0 );
            form.FormVariables.AddOrUpdateFormVariable( paperSizeVariable );
        }
        #region CreateGetScanVrsProfileAction

        /// <summary>
        /// Helper method to create the retrieve scan vrs profile action.
        /// </summary>
        /// <returns>The created action.</returns>
        [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Needed" )]
        protected DotNetAction CreateGetScanVrsProfileAction()
        {
            // The base action comes from CreateDotNetAction. This method then sets the assembly,
            // the class, the method name and the parameters for the scan profile lookup.
            DotNetAction action = CreateDotNetAction();

            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            // The identity name is set to match the method name GetScanVrsProfile.
            action.Identity.Name = "GetScanVrsProfile";
           
            action.Method.Parameters = CreateGetScanVrsProfileParameters();
            action.Method.ClassName = "TaldeRo.Sdk.CaptureConfigurationService";
            action.Method.Name = "GetScanVrsProfile";

            return action;
        }

        #endregion CreateGetScanVrsProfileAction

        /// <summary>
        /// Helper method to create an event member.
        /// </summary>
        /// <param name="variableId">The variable Id.</param>
        /// <param name="controlId">The control id.</param>
        /// <returns>
        /// The event member.
        /// </returns>
        [SuppressMessage( "Microsoft.Globalization", "CA1305", Justification = "This is needed for us" )]
        protected Member CreateEventMember( string variableId, string controlId )
        {
            // The result is a member typed as an input variable with exactly two sub-members: an
            // inline Id and a Value. Sub-members are added directly, so SubMember must already
            // exist on a new Member.
            Member variableEditBox = new Member();
            variableEditBox.MemberType = "Agility.Sdk.Model.Variables.InputVariable";

            Member variableIdMember = new Member();
            variableIdMember.Name = "Id";
            variableIdMember.MemberType = "System.String";
            variableIdMember.Value = variableId;
            variableIdMember.Source = "inline";
            variableIdMember.Selection = false;
            variableEditBox.SubMember.Add( variableIdMember );

            Member variableValueMember = new Member();
            variableValueMember.Name = "Value";
            // Source "form" with Field set to controlId makes the value come from that form
            // control when the event runs, not from an inline literal.
            variableValueMember.Source = "form";
            variableValueMember.MemberType = "System.Object";
            variableValueMember.Field = controlId;
            variableValueMember.Selection = false;
            variableEditBox.SubMember.Add( variableValueMember );

            return variableEditBox;
        }

        /// <summary>
        /// Helper method to create a "scanned" event member.  This means that it is used after INTLOGIN is first called.
        /// </summary>
        /// <param name="variableId">The variable id</param>
        /// <returns>The "scanned" event member.</returns>
        protected Member CreateScannedEventUsedMember(string variableId)
        {
            // This has the same shape as CreateEventMember, but the Value sub-member is inline.
            Member variableEditBox = new Member();
            variableEditBox.MemberType = "Agility.Sdk.Model.Variables.InputVariable";

            Member variableIdMember = new Member();
            variableIdMember.Name = "Id";
            variableIdMember.MemberType = "System.String";
            variableIdMember.Value = variableId;
            variableIdMember.Source = "inline";
            variableIdMember.Selection = false;
            variableEditBox.SubMember.Add( variableIdMember );

            Member variableValueMember = new Member();
            variableValueMember.Name = "Value";
            // The value is the fixed inline text "1" with an empty Field, so no form control is
            // read for it.
            variableValueMember.Source = "inline";
            variableValueMember.MemberType = "System.Object";
            variableValueMember.Field = string.Empty;
            variableValueMember.Value = "1";
            variableValueMember.Selection = false;
            variableEditBox.SubMember.Add( variableValueMember );

            return variableEditBox;
        }
        #endregion Protected Methods
    }
}
