/*
 * Converts the events of a legacy sfdl form definition into form actions on a Form. Unsupported
 * events and redirects to unknown forms are reported as warnings in the import output.
 * UpgradeEvents drives the work: it maps each event's type label to an action type and copies the
 * common method, parameter, language and control data. It then hands the event to a per-type
 * converter, which often rebuilds the method as a fixed SDK call. Three static fields carry state
 * through one pass: the legacy form info used to classify field names, and the ids of display and
 * calculation rules consumed by events. Rules that no event consumed are appended as standalone
 * actions at the end. PopulateEventsUsingTheControl is a separate lookup that lists the events
 * that reference a control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Utilities.Upgrade;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core.Upgrade.Forms
{

    /// <summary>
    /// Class that converts form events from legacy sfdl to respective TaldeRo events.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required.")]
    public static class EventConverter
    {

        /// <summary>
        /// Rebuilds form.Actions from sfdl.events, then fills the first form event's action list
        /// with a summary for each OnLoad event. Every supported event goes through the same steps
        /// in order: resolve its action type, register a server reference for a new .Net method
        /// assembly, copy the shared data, and apply the per-type converter in the switch. OnLoad
        /// summaries look actions up by name, so they can only be built after the loop. The
        /// used-rule lists are complete only after the loop, so the unused-rule conversion must
        /// also run last.
        /// </summary>
        [SuppressMessage(
           "Microsoft.Naming",
           "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "legacyform",
           Justification = "this is valid")]
        [SuppressMessage(
          "Microsoft.Maintainability",
          "CA1505:AvoidUnmaintainableCode", Justification = "This is ok")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily", Justification = "this si ok for now ")]
        [SuppressMessage("Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sfdl", Justification = "This is ok for now")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling", Justification = "this is ok")]
        public static void UpgradeEvents(DalsaTix.Core.Model.DAS.SfdlEntity sfdl, Form form, LegacyFormInfo legacyformInfo, FormsImportOutput formsImportOutput)
        {
            // Only form, sfdl and formsImportOutput are checked here; legacyformInfo is stored as
            // given and is read later through the static formInfo field.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("sfdl", sfdl);
            ArgumentValidator.ValidateForNotNull("formsImportOutput", formsImportOutput);

            // These lists are static and are reset at the start of every call. Rule ids recorded
            // while converting an earlier form therefore cannot stop this form's unreferenced
            // rules from being appended at the end.
            usedDisplayRules = new List<string>();
            usedCalculationRules = new List<string>();
            // Stored in a static field because GetControlType and DetermineFieldType consult its
            // GlobalVariables without receiving it as an argument.
            formInfo = legacyformInfo;

            // Gathers the names of events whose type maps to Unsupported. After the loop they are
            // joined into one warning instead of being converted.
            StringCollection unSupportedEventsList = new StringCollection();

            // The filter's fixed category and resource ids select which existing .Net references
            // are read from the server. The result is used only to detect assembly paths that are
            // already registered.
            DotNetReferenceFilter dotNetReferenceFilter = new DotNetReferenceFilter();
            dotNetReferenceFilter.Category = new CategoryIdentity { Id = "DF6F07856D1D47BBB68F35901162EAD1" };
            dotNetReferenceFilter.ResourceIdentity = new Model.Resources.ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };

            ServerReader serverReader = new ServerReader();
            // This collection also grows during the loop, because each newly created reference is
            // added to it. Two events that point at the same assembly path therefore produce only
            // one new reference.
            DotNetReferenceCollection dotNetReferencesInServer = serverReader.GetDotNetReferences(dotNetReferenceFilter);
            // Holds only the references created in this call. They are written to the server in
            // one batch after every event has been processed.
            DotNetReferenceCollection newDotNetReferences = new DotNetReferenceCollection();

            // Any actions already on the form are discarded. The form ends up with the actions
            // built in the loop, followed by the standalone rule actions added at the end.
            form.Actions = new FormActionCollection();

            // Events are processed in document order, and form.Actions keeps that order.
            foreach (DalsaTix.Core.Model.DAS.@event singlesppFormEvnet in sfdl.events.ToList())
            {
                string eventType = singlesppFormEvnet.eventtype;

                // An event without an eventtype is given one only in a specific case. Otherwise
                // the null or empty type falls through GetFormActionType's default case and the
                // event is reported as unsupported.
                if (string.IsNullOrEmpty(eventType))
                {
                    // A TableCommand event, or any untyped event without a method, is treated as a
                    // redirect. Example: an untyped event with a method and type Button stays
                    // untyped and is listed as unsupported.
                    if (singlesppFormEvnet.type == "TableCommand" || singlesppFormEvnet.method == null)
                    {
                        eventType = "Redirect";
                    }
                }

                // The mapping is an exact, case-sensitive match on the legacy label, so ".NET
                // Method" would not match ".Net Method".
                FormActionType actionType = GetFormActionType(eventType);

                // An unsupported event is only recorded for the warning. No action is created for
                // it, and none of the steps below run.
                if (actionType == FormActionType.Unsupported)
                {
                    unSupportedEventsList.Add(singlesppFormEvnet.name);

                    continue;
                }

                // A .Net method event gets a server reference record for its assembly, keyed by
                // the assembly file path. The record is kept only when no known reference has the
                // same path, compared case-insensitively.
                if (actionType == FormActionType.DotNetMethod && singlesppFormEvnet.method != null)
                {
                    DotNetReference tempReference = new DotNetReference();
                    // The new reference is filed under the form's own category, not under the
                    // category used by the lookup filter above.
                    tempReference.Category = new CategoryIdentity { Id = form.CategoryId };
                    tempReference.LastModifiedDate = DateTime.Now;
                    tempReference.LastModifiedUser = "TaldeRo";
                    tempReference.ServerId = GlobalSettings.ServerId;
                    tempReference.ServerRef = 1;
                    // LoadAssemblyType stays 0 for every load type except Gac, which sets it to 1.
                    tempReference.LoadAssemblyType = 0;
                    if (singlesppFormEvnet.method.assemblyloadtype == "Gac")
                    {
                        tempReference.LoadAssemblyType = 1;
                    }
                    tempReference.ReferenceInfo = new DotNetReferenceIdentity();
                    // Each candidate reference gets a freshly generated id, so IsExistingReference
                    // compares paths, not ids.
                    tempReference.ReferenceInfo.ReferenceId = BinaryConverter.GenerateGuid();
                    tempReference.ReferenceInfo.ReferencePath = singlesppFormEvnet.method.assemblyfilepath;

                    if (IsExistingReference(dotNetReferencesInServer, tempReference) == false)
                    {
                        newDotNetReferences.Add(tempReference);
                        dotNetReferencesInServer.Add(tempReference);
                    }
                }

                // The factory returns the action subclass that matches actionType. The casts in
                // the switch below depend on that.
                FormAction action = FormActionFactory.CreateFormAction(actionType);

                action.Identity = new FormActionIdentity();
                action.Identity.ActionType = actionType;
                // The legacy event's name and id become the action identity. The OnLoad pass and
                // the standalone rule actions both rely on this name for lookups.
                action.Identity.Name = singlesppFormEvnet.name;
                action.Identity.Id = singlesppFormEvnet.id;
                action.Description = singlesppFormEvnet.description;

                // The method block is copied for any action type that has one. Several converters
                // in the switch replace action.Method afterwards: RESTful service, entity instance
                // and attribute, table row, business rule, find entity and DB query.
                if (singlesppFormEvnet.method != null)
                {
                    action.Method = new Method();
                    action.Method.Name = singlesppFormEvnet.method.name;
                    action.Method.ClassName = singlesppFormEvnet.method.@class;
                    action.Method.AssemblyName = singlesppFormEvnet.method.assemblyname;
                    action.Method.AssemblyLoadType = singlesppFormEvnet.method.assemblyloadtype;

                    // For GAC loads the assembly name is used as the file path. Every other load
                    // type keeps the legacy assemblyfilepath.
                    if (action.Method.AssemblyLoadType == "Gac")
                    {
                        action.Method.AssemblyFilePath = singlesppFormEvnet.method.assemblyname;
                    }
                    else
                    {
                        action.Method.AssemblyFilePath = singlesppFormEvnet.method.assemblyfilepath;
                    }
                    // DupMethodNo and its Specified flag are copied together, so the new method
                    // records whether the legacy number was present.
                    action.Method.DupMethodNo = singlesppFormEvnet.method.dupmethodno;
                    action.Method.DupMethodNoSpecified = singlesppFormEvnet.method.dupmethodnoSpecified;

                    // Each legacy param is mirrored into a Parameter together with its array
                    // elements and members. Complex array parameters may then be rebound to a
                    // whole table or dropdown.
                    if (singlesppFormEvnet.method.parameters != null)
                    {
                        action.Method.Parameters = new ParameterCollection();

                        foreach (DalsaTix.Core.Model.DotNetController.param sppParam in singlesppFormEvnet.method.parameters)
                        {
                            Parameter parameter = new Parameter();
                            parameter.DataType = sppParam.datatype;
                            parameter.Direction = sppParam.direction;
                            parameter.Field = sppParam.field;
                            parameter.FieldType = sppParam.fieldtype;
                            parameter.Name = sppParam.name;
                            parameter.Selection = sppParam.selection;
                            parameter.Source = sppParam.source;
                            parameter.Subfield = sppParam.subfield;
                            parameter.SubfieldSource = sppParam.subfieldsource;
                            parameter.Value = sppParam.value;
                            parameter.PrelimDataType = sppParam.prelimdatatype;

                            // Array elements carry their fields only one level deep. Each field
                            // copies its field, type, name, source and value.
                            if (sppParam.arrayelement != null)
                            {
                                parameter.ArrayElement = new ArrayElementCollection();

                                foreach (DalsaTix.Core.Model.DotNetController.arrayelement sppArrayelement in sppParam.arrayelement)
                                {
                                    ArrayElement arrayElement = new ArrayElement();
                                    arrayElement.ElementType = sppArrayelement.type;

                                    if (sppArrayelement.arrayelementfield != null)
                                    {
                                        arrayElement.ArrayElementFieldCollection = new ArrayElementFieldCollection();

                                        foreach (DalsaTix.Core.Model.DotNetController.arrayelementfield sppArrayElementfield in sppArrayelement.arrayelementfield)
                                        {
                                            ArrayElementField arrayElementField = new ArrayElementField();
                                            arrayElementField.Field = sppArrayElementfield.field;
                                            arrayElementField.FieldType = sppArrayElementfield.type;
                                            arrayElementField.Name = sppArrayElementfield.name;

                                            arrayElementField.Source = sppArrayElementfield.source;
                                            arrayElementField.Value = sppArrayElementfield.value;

                                            arrayElement.ArrayElementFieldCollection.Add(arrayElementField);
                                        }
                                    }

                                    parameter.ArrayElement.Add(arrayElement);
                                }
                            }

                            // Top-level members are converted here. Deeper levels go through
                            // ConvertSubMember, which recurses.
                            if (sppParam.member != null)
                            {
                                parameter.Member = new MemberCollection();

                                foreach (DalsaTix.Core.Model.DotNetController.member sppMember in sppParam.member)
                                {
                                    Member member = new Member();
                                    member.Field = sppMember.field;
                                    member.Index = sppMember.index;
                                    member.MemberType = sppMember.type;
                                    member.Name = sppMember.name;
                                    member.Selection = sppMember.selection;
                                    member.Source = sppMember.source;
                                    member.Value = sppMember.value;

                                    // Every top-level member gets a non-null SubMember collection,
                                    // possibly empty. ConvertSubMember replaces it when the legacy
                                    // member has children.
                                    member.SubMember = new MemberCollection();

                                    if (sppMember.member1 != null)
                                    {
                                        member.SubMember = ConvertSubMember(sppMember);
                                    }

                                    // A member without a type defaults to String. ConvertSubMember
                                    // applies the same default to nested members.
                                    if (string.IsNullOrEmpty(member.MemberType))
                                    {
                                        member.MemberType = "String";
                                    }

                                    parameter.Member.Add(member);
                                }
                            }

                            // Rebinds a complex array parameter to the control itself when its
                            // single member points at a table or dropdown. Example: one member
                            // whose field is a table's id moves that id up to parameter.Field,
                            // clears the converted member's field, and moves the member's
                            // selection flag onto the parameter.
                            if (DataTypeHelper.IsComplexArrayType(parameter.DataType) && sppParam.member != null)
                            {
                                if (sppParam.member.Length == 1)
                                {
                                    if (DetermineFieldType(sppParam.member[0].field, sfdl) == "table" || DetermineFieldType(sppParam.member[0].field, sfdl) == "dropdown")
                                    {
                                        parameter.Field = sppParam.member[0].field;
                                        parameter.Member[0].Field = string.Empty;
                                        parameter.Selection = sppParam.member[0].selection;
                                        // The legacy member's selection flag is cleared as well.
                                        // This changes the input sfdl, not just the converted
                                        // copy.
                                        sppParam.member[0].selection = false;
                                    }
                                }

                                // When no direct binding was found, SetParameterDetails searches
                                // the nested members instead. It blanks Source and Field before it
                                // searches.
                                if (sppParam.member.Length >= 1 && string.IsNullOrEmpty(parameter.Field))
                                {
                                    SetParameterDetails(parameter, sppParam.member, sfdl);
                                }
                            }

                            // Source is kept only when a field is set or when the source is inline
                            // in any casing. Example: source "form" with an empty field becomes an
                            // empty source, while "Inline" with an empty field is kept.
                            if (string.IsNullOrEmpty(parameter.Field) && !string.IsNullOrEmpty(parameter.Source)
                                && !parameter.Source.Equals("inline", StringComparison.OrdinalIgnoreCase))
                            {
                                parameter.Source = string.Empty;
                            }

                            action.Method.Parameters.Add(parameter);
                        }
                    }
                }

                if (singlesppFormEvnet.controls != null)
                {
                    // Action types that list controls (Clear, ClearSelection, FileUpload, SetFocus
                    // and ResetFormVariables) replace this collection in the switch below. Their
                    // replacement is built from the same control names.
                    action.Controls = new ControlIdentityCollection();

                    foreach (var controlName in singlesppFormEvnet.controls)
                    {
                        ControlIdentity controlIdentity = new ControlIdentity();
                        controlIdentity.ControlName = controlName;
                    }
                }

                // Each legacy language entry becomes an EventLanguage with the same id and
                // language.
                if (singlesppFormEvnet.languageeventdata != null && singlesppFormEvnet.languageeventdata.eventdata != null)
                {
                    action.Languages = new EventLanguageCollection();

                    foreach (DalsaTix.Core.Model.DAS.eventdata sppLanguage in singlesppFormEvnet.languageeventdata.eventdata)
                    {
                        EventLanguage language = new EventLanguage();
                        language.Id = sppLanguage.id;
                        language.Language = sppLanguage.language;
                        action.Languages.Add(language);
                    }
                }
                else
                {
                    // An event without language data gets a single entry whose id and language are
                    // both Default. The standalone rule actions created at the end get the same
                    // entry.
                    action.Languages = new EventLanguageCollection();
                    EventLanguage language = new EventLanguage();
                    language.Id = "Default";
                    language.Language = "Default";
                    action.Languages.Add(language);
                }

                // Most cases build a separate action with a converter and copy selected properties
                // onto the factory-made action. FindEntity and DBQuery instead fill in the
                // factory-made action and return it.
                switch (actionType)
                {
                    case FormActionType.SamePage:
                        // SamePage keeps the copied method and recomputes each parameter's source
                        // from the form definition. This needs action.Method, which is set only
                        // when the event had a method.
                        CorrectSamePageValues(action, sfdl);

                        break;

                    // A web service method drops its load type, takes the service name as its
                    // assembly name, and keeps only the part of the path after the last backslash.
                    // Example: C:\svc\Orders.dll becomes Orders.dll. A path without a backslash is
                    // kept whole, because LastIndexOf returns -1 and Substring(0) starts at the
                    // beginning.
                    case FormActionType.WebService:
                        WebServiceAction webServiceAction = action as WebServiceAction;

                        if (webServiceAction.Method != null)
                        {
                            webServiceAction.Method.AssemblyLoadType = null;
                            webServiceAction.Method.AssemblyName = singlesppFormEvnet.webservicename;
                            webServiceAction.Method.AssemblyFilePath = webServiceAction.Method.AssemblyFilePath.Substring(webServiceAction.Method.AssemblyFilePath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1);
                        }

                        // The service id and name are copied whether or not the event had a
                        // method.
                        webServiceAction.Id = singlesppFormEvnet.webserviceid;
                        webServiceAction.Name = singlesppFormEvnet.webservicename;
                        break;

                    case FormActionType.RestfulWebService:
                        // The whole method comes from ConvertRestfulWebservice, which replaces the
                        // method copied above.
                        RestfulServiceAction restfulWebServiceAction = action as RestfulServiceAction;
                        restfulWebServiceAction.Id = singlesppFormEvnet.webserviceid;
                        restfulWebServiceAction.Name = singlesppFormEvnet.webservicename;
                        restfulWebServiceAction.Method = ConvertRestfulWebservice(singlesppFormEvnet).Method;

                        break;

                    case FormActionType.Redirect:
                        // Only Redirect and ProcessReturnData are taken from the converted action.
                        // The identity, description and languages set above stay on the
                        // factory-made one.
                        RedirectAction redirectAction = ConvertToRedirectAction(singlesppFormEvnet, legacyformInfo, formsImportOutput);
                        (action as RedirectAction).Redirect = redirectAction.Redirect;
                        (action as RedirectAction).ProcessReturnData = redirectAction.ProcessReturnData;

                        break;

                    // Converting the rule also records its id as used. This keeps
                    // ConvertUnusedDispalyRules from adding a second action for the same rule.
                    case FormActionType.DisplayRule:
                        (action as DisplayRuleAction).Rule = ConvertToDisplayRuleAction(singlesppFormEvnet, sfdl).Rule;

                        break;

                    case FormActionType.Clear:

                        (action as ClearAction).Controls = ConvertToClearAction(singlesppFormEvnet).Controls;

                        break;

                    case FormActionType.CreateEntityInstance:
                        (action as CreateEntityInstanceAction).Method = ConvertToCreateEntityInstanceAction(singlesppFormEvnet).Method;

                        break;

                    // Set Attributes and Get Attributes also carry the legacy entity definition id
                    // on the action itself, in addition to the rebuilt method.
                    case FormActionType.SetEntityAttributes:
                        (action as SetEntityAttributesAction).Method = ConvertToSetEntityAttributeAction(singlesppFormEvnet).Method;
                        (action as SetEntityAttributesAction).EntityDefinitionId = singlesppFormEvnet.entitydefinitionid;

                        break;

                    case FormActionType.GetEntityAttributes:
                        (action as GetEntityAttributesAction).Method = ConvertToGetEntityAttributeAction(singlesppFormEvnet).Method;
                        (action as GetEntityAttributesAction).EntityDefinitionId = singlesppFormEvnet.entitydefinitionid;

                        break;

                    case FormActionType.ClearSelection:
                        (action as ClearSelectionAction).Controls = ConvertToClearSelectionAction(singlesppFormEvnet).Controls;

                        break;

                    case FormActionType.FileUpload:
                        (action as FileUploadAction).Controls = ConvertToFileUploadAction(singlesppFormEvnet).Controls;

                        break;

                    case FormActionType.SetFocus:
                        (action as SetFocusAction).Controls = ConvertToSetFocusAction(singlesppFormEvnet).Controls;

                        break;

                    case FormActionType.AddTableRow:
                        (action as AddTableRowAction).Method = ConvertToAddTableRowAction(singlesppFormEvnet).Method;

                        break;

                    case FormActionType.UpdateTableRow:
                        (action as UpdateTableRowAction).Method = ConvertToUpdateTableRowAction(singlesppFormEvnet).Method;

                        break;

                    case FormActionType.ResetFormVariables:
                        (action as ResetFormVariableAction).Controls = ConvertToResetFormVariableAction(singlesppFormEvnet).Controls;

                        break;

                    case FormActionType.CalculationRule:
                        // As with display rules, converting records the calculation rule id as
                        // used, so the rule is not appended again at the end.
                        CalculationRuleAction calculationRuleAction = ConvertToCalculationRuleAction(singlesppFormEvnet, sfdl);
                        (action as CalculationRuleAction).CalculationRule = calculationRuleAction.CalculationRule;

                        break;

                    case FormActionType.BusinessRule:
                        (action as BusinessRuleAction).Method = ConvertToBusinessRuleAction(singlesppFormEvnet).Method;

                        break;

                    case FormActionType.FindEntity:
                        // The converter fills the given action in place and returns it. The action
                        // is therefore reassigned here instead of having properties copied over.
                        action = ConvertToFindEntityAction(singlesppFormEvnet, action as FindEntityAction);
                        break;

                    case FormActionType.DBQuery:
                        action = ConvertToDBQueryAction(singlesppFormEvnet, action as DBQueryAction, sfdl);
                        break;

                    case FormActionType.BeginCondition:
                        (action as BeginConditionAction).FiringCondition = ConvertToBeginConditionAction(singlesppFormEvnet).FiringCondition;
                        break;

                    // These types need nothing beyond the identity, method, controls and languages
                    // already set.
                    case FormActionType.Close:
                    case FormActionType.EndCondition:
                    case FormActionType.RefreshPageRendition:
                        break;

                    // DotNetMethod keeps the method and parameters copied above unchanged.
                    case FormActionType.DotNetMethod:
                        break;
                }

                // The two reassigning cases return the instance they were given, so every
                // supported event adds one action here.
                if (action != null)
                {
                    form.Actions.Add(action);
                }
            }

            // This runs as a second pass because GetFormActionIdentity searches form.Actions,
            // which is complete only after the first loop. Each OnLoad event becomes a summary on
            // form.FormEvents[0] that carries the legacy onloaddisabled flag.
            foreach (DalsaTix.Core.Model.DAS.@event singlesppFormEvnet in sfdl.events)
            {
                if (singlesppFormEvnet.type == "OnLoad")
                {
                    FormActionSummary formActionSummary = new FormActionSummary();
                    formActionSummary.Identity = GetFormActionIdentity(form, singlesppFormEvnet.name);
                    formActionSummary.Disabled = singlesppFormEvnet.onloaddisabled;

                    // An OnLoad event whose name matches no action, such as an unsupported one, is
                    // skipped. Names are compared ignoring case, and the first matching action
                    // wins.
                    if (formActionSummary.Identity != null)
                    {
                        form.FormEvents[0].Actions.Add(formActionSummary);
                    }
                }
            }

            // New references are written in one call, and only when at least one was created.
            if (newDotNetReferences.Count > 0)
            {
                ServerWriter serverWriter = new ServerWriter();
                serverWriter.AddDotNetReferences(newDotNetReferences, false, false);
            }

            // Builds a single comma-separated warning. Example: unsupported events A and B give
            // "UnSupported Action : A, B". The separator is appended after every name except the
            // last.
            if (unSupportedEventsList != null && unSupportedEventsList.Count > 0)
            {
                string message = "UnSupported Action : ";
                int count = 0;

                foreach (string eventName in unSupportedEventsList)
                {
                    message += eventName;

                    if (count < unSupportedEventsList.Count - 1)
                    {
                        message += ", ";
                    }

                    count++;
                }

                formsImportOutput.FormActionsWarningsCollection.Add(message);
            }

            // These calls must stay after the loop, because only then do the used-rule lists hold
            // every rule id that an event consumed.
            ConvertUnusedDispalyRules(form, sfdl);
            ConvertUnusedCalculationRules(form, sfdl);
        }

        /// <summary>
        /// Returns the identity of the first action whose name equals actionName ignoring case. It
        /// returns null when the form, its actions or a match is missing.
        /// </summary>
        public static FormActionIdentity GetFormActionIdentity(Form form, string actionName)
        {
            if (form != null)
            {
                if (form.Actions != null)
                {
                    foreach (FormAction action in form.Actions)
                    {
                        if (string.Compare(actionName, action.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return action.Identity;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the names of events in sfdl that reference controlName, with case-sensitive
        /// matching. One event can appear several times: once for each matching control entry, and
        /// once more for each rule, redirect, condition or parameter check that matches. The
        /// calculation, redirect, begin-condition and parameter checks form one if/else chain, so
        /// events of every other type, display rules included, also go through the parameter check.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "This is ok",
            MessageId = "sfdl")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "This is ok")]
        public static ArrayList PopulateEventsUsingTheControl(DalsaTix.Core.Model.DAS.SfdlEntity sfdl, string controlName)
        {
            ArgumentValidator.ValidateForNotNull("sfdl", sfdl);
            ArrayList eventList = new ArrayList();
            // GetAllActions returns null rather than an empty list when sfdl has no events. The
            // result list then stays empty.
            ArrayList allActions = GetAllActions(sfdl);

            if (allActions != null)
            {
                foreach (DalsaTix.Core.Model.DAS.@event eventDetails in allActions)
                {
                    if (eventDetails.controls != null)
                    {
                        foreach (string controlInEvent in eventDetails.controls)
                        {
                            // Each control entry equal to the name adds the event once, so
                            // repeated entries give repeated names.
                            if (controlInEvent.Equals(controlName, StringComparison.Ordinal))
                            {
                                eventList.Add(eventDetails.name);
                            }
                        }
                    }

                    // A display rule event is matched through the rule it points at. The rule's
                    // condition ids, its form or form-variable condition values, and both of its
                    // settings lists are checked.
                    if (string.Compare(eventDetails.eventtype, "Display Rule", StringComparison.Ordinal) == 0)
                    {
                        DalsaTix.Core.Model.DAS.displayrule rule = GetDisplayRule(sfdl, eventDetails.displayrule);

                        if (IsFieldIncludedInDisplayRule(controlName, rule))
                        {
                            eventList.Add(eventDetails.name);
                        }
                    }

                    if (string.Compare(eventDetails.eventtype, "Calculation Rule", StringComparison.Ordinal) == 0)
                    {
                        DalsaTix.Core.Model.DAS.calculationrule calRule = GetCalculationRule(sfdl, eventDetails.calculationrule);

                        if (IsFieldIncludedInCalculationRule(controlName, calRule))
                        {
                            eventList.Add(eventDetails.name);
                        }
                    }
                    else if (string.Compare(eventDetails.eventtype, "Redirect", StringComparison.Ordinal) == 0)
                    {
                        bool isRedirectSetToControl = false;

                        // A page that starts with the form's own name matches when the control
                        // name appears anywhere after position 0. Any other page matches only on
                        // "=" followed by the name. Example: "Other.aspx?id=Txt1" matches control
                        // Txt1, but "Other.aspx?Txt1=5" does not.
                        if (eventDetails.redirect != null && eventDetails.redirect.page != null)
                        {
                            string formName = sfdl.formname;

                            if (eventDetails.redirect.page.StartsWith(formName, StringComparison.Ordinal))
                            {
                                if (eventDetails.redirect.page.IndexOf(controlName, StringComparison.Ordinal) > 0)
                                {
                                    isRedirectSetToControl = true;
                                }
                            }
                            else
                            {
                                if (eventDetails.redirect.page.IndexOf("=" + controlName, StringComparison.Ordinal) > 0)
                                {
                                    isRedirectSetToControl = true;
                                }
                            }
                        }

                        if (isRedirectSetToControl)
                        {
                            eventList.Add(eventDetails.name);
                        }
                    }
                    else if (string.Compare(eventDetails.eventtype, "Begin Condition", StringComparison.Ordinal) == 0)
                    {
                        // A begin-condition event matches when a condition's id is the control, or
                        // when a form-sourced condition compares against it. Each matching
                        // condition adds the event again.
                        if (eventDetails.firingcondition != null && eventDetails.firingcondition.condition != null)
                        {
                            foreach (DalsaTix.Core.Model.DAS.condition condition in eventDetails.firingcondition.condition)
                            {
                                if (string.Compare(condition.id, controlName, StringComparison.Ordinal) == 0 ||
                                    (string.Compare(condition.source, "form", StringComparison.Ordinal) == 0 &&
                                        string.Compare(condition.value, controlName, StringComparison.Ordinal) == 0))
                                {
                                    eventList.Add(eventDetails.name);
                                }
                            }
                        }
                    }
                    else
                    {
                        // All remaining types, including display rule events, are checked for
                        // method parameters and return-data mappings that use the control.
                        if (IsFormParamUsedInEvent(controlName, eventDetails))
                        {
                            eventList.Add(eventDetails.name);
                        }
                    }
                }
            }

            return eventList;
        }

        /// <summary>
        /// Walks down the chain of first members of a complex array parameter. It looks for a child
        /// that binds a table or dropdown without selection, and binds the parameter to that
        /// control instead. Source and Field are blanked first, so when nothing matches the
        /// parameter ends with neither. Example: members[0].field is empty and its first child's
        /// field is "Status.Value", where Status is a dropdown; Field becomes "Status", the first
        /// converted member's field is cleared, and Source comes from that child.
        /// </summary>
        private static void SetParameterDetails(Parameter parameter, DalsaTix.Core.Model.DotNetController.memberCollection members, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            //Reset the values unless the field is known. That will be set later.
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;

            if (string.IsNullOrEmpty(members[0].field))
            {
                // Only the first child is tested, and DetermineFieldType must report it as table
                // or dropdown. The part of its field before the first dot becomes the parameter's
                // field.
                if (members[0].member1.Length >= 1 && !members[0].member1[0].selection &&
                    (DetermineFieldType(members[0].member1[0].field, sfdl) == "table" ||
                        DetermineFieldType(members[0].member1[0].field, sfdl) == "dropdown"))
                {
                    parameter.Field = members[0].member1[0].field.Split('.')[0];
                    parameter.Member[0].Field = string.Empty;
                    parameter.Selection = false;
                    parameter.Source = members[0].member1[0].source;
                }
            }
            else
            {
                // A first member that has its own field is not a binding target, so the search
                // moves one level down into its children. The recursion ends at a member that has
                // a field but no children.
                if (members[0].member1 != null)
                {
                    SetParameterDetails(parameter, members[0].member1, sfdl);
                }
            }
        }

        /// <summary>
        /// Converts a legacy member's children into a MemberCollection recursively, and returns
        /// null when there are none. When the member itself is a complex array type with a field, a
        /// parent element of the element type is inserted first, and all children go under it.
        /// Example: a member of type X[] with field F and children a and b yields one parent of
        /// type X with field F whose SubMember holds a and b.
        /// </summary>
        private static MemberCollection ConvertSubMember(DalsaTix.Core.Model.DotNetController.member sppMember)
        {
            MemberCollection memberCollection = null;

            if (sppMember.member1 != null)
            {
                memberCollection = new MemberCollection();

                if (DataTypeHelper.IsComplexArrayType(sppMember.type) && !string.IsNullOrEmpty(sppMember.field))
                {
                    Member parentObject = new Member();
                    parentObject.Field = sppMember.field;
                    parentObject.Index = sppMember.index;

                    if (!string.IsNullOrEmpty(sppMember.type))
                    {
                        //Remove [] from the type name
                        parentObject.MemberType = sppMember.type.Remove(sppMember.type.Length - 2, 2);
                    }

                    parentObject.Selection = sppMember.selection;
                    parentObject.Source = sppMember.source;
                    parentObject.Value = sppMember.value;

                    parentObject.SubMember = new MemberCollection();

                    memberCollection.Add(parentObject);
                }

                foreach (var subMember in sppMember.member1)
                {
                    Member member = new Member();
                    member.Field = subMember.field;
                    member.Index = subMember.index;
                    member.MemberType = subMember.type;
                    member.Name = subMember.name;
                    member.Selection = subMember.selection;
                    member.Source = subMember.source;
                    member.Value = subMember.value;

                    if (string.IsNullOrEmpty(member.MemberType))
                    {
                        member.MemberType = "String";
                    }

                    // A child with an empty member1 array is left without a SubMember. This
                    // differs from the top-level members in UpgradeEvents, which always start with
                    // an empty collection.
                    if (subMember.member1 != null && subMember.member1.Length > 0)
                    {
                        member.SubMember = ConvertSubMember(subMember);
                    }

                    // The same test as above decides where each child goes: under the parent at
                    // index 0, or directly into the result.
                    if (DataTypeHelper.IsComplexArrayType(sppMember.type) && !string.IsNullOrEmpty(sppMember.field))
                    {
                        memberCollection[0].SubMember.Add(member);
                    }
                    else
                    {
                        memberCollection.Add(member);
                    }
                }
            }

            return memberCollection;
        }

        /// <summary>
        /// Maps the legacy event type label to an action type. The match is exact and
        /// case-sensitive, so any other spelling, an empty string or null yields Unsupported.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private static FormActionType GetFormActionType(string eventType)
        {
            switch (eventType)
            {
                case "Same Page":
                    return FormActionType.SamePage;

                case ".Net Method":
                    return FormActionType.DotNetMethod;

                case "RESTful Service":
                    return FormActionType.RestfulWebService;

                case "Web Service":
                    return FormActionType.WebService;

                case "Redirect":
                    return FormActionType.Redirect;

                case "Display Rule":
                    return FormActionType.DisplayRule;

                case "Clear":
                    return FormActionType.Clear;

                case "Create Instance":
                    return FormActionType.CreateEntityInstance;

                case "Set Attributes":
                    return FormActionType.SetEntityAttributes;

                case "Get Attributes":
                    return FormActionType.GetEntityAttributes;

                case "Clear Selection":
                    return FormActionType.ClearSelection;

                case "Set Focus":
                    return FormActionType.SetFocus;

                case "File Upload":
                    return FormActionType.FileUpload;

                case "Add Row":
                    return FormActionType.AddTableRow;

                case "Update Row":
                    return FormActionType.UpdateTableRow;

                case "Reset Form Variables":
                    return FormActionType.ResetFormVariables;

                case "Calculation Rule":
                    return FormActionType.CalculationRule;

                case "Business Rule":
                    return FormActionType.BusinessRule;

                case "Find Entity":
                    return FormActionType.FindEntity;

                case "DB Query":
                    return FormActionType.DBQuery;

                case "Close":
                    return FormActionType.Close;

                case "Begin Condition":
                    return FormActionType.BeginCondition;

                case "End Condition":
                    return FormActionType.EndCondition;

                case "Refresh Page Rendition":
                    return FormActionType.RefreshPageRendition;

                default:
                    return FormActionType.Unsupported;
            }
        }

        /// <summary>
        /// Recomputes the sources of a SamePage action's parameters. The previous Source becomes a
        /// ParameterSource name stored in SubfieldSource. Source is then derived from the field:
        /// GetControlType classifies it, and GetParameterSourceIndicator converts that class to a
        /// ParameterSource name. Example: a parameter whose field is a data element ends with
        /// Source "Form". The caller must ensure Method is set.
        /// </summary>
        private static void CorrectSamePageValues(FormAction formAction, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity)
        {
            if (formAction.Method.Parameters != null && formAction.Method.Parameters.Count > 0)
            {
                foreach (Parameter eachParameter in formAction.Method.Parameters)
                {
                    string source = eachParameter.Source;
                    eachParameter.Source = eachParameter.SubfieldSource;
                    eachParameter.SubfieldSource = GetParameterSourceIndicator(source);
                    eachParameter.Source = GetControlType(eachParameter.Field, sfdlEntity);
                    eachParameter.Source = GetParameterSourceIndicator(eachParameter.Source);
                }
            }
        }

        /// <summary>
        /// Builds a redirect from the event's redirect element, which must be present together with
        /// its size. The page is rewritten according to the redirect type. Internal pages lose
        /// their last five characters before any query string and are resolved to a form identity.
        /// Dynamic pages lose a leading formvariable. or session. prefix. Other types keep the page
        /// as is.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Scope = "member",
            Target = "DalsaTix.Core.Upgrade.Forms.EventConverter.#ConvertToDBQueryAction(DalsaTix.Core.Model.DAS.event,DalsaTix.Core.Model.Forms.Events.DBQueryAction)",
            Justification = "this is ok")]
        private static RedirectAction ConvertToRedirectAction(DalsaTix.Core.Model.DAS.@event redirectAction, LegacyFormInfo legacyFormInfo, FormsImportOutput formsImportOutput)
        {
            RedirectAction redirectActionObj = new RedirectAction();
            redirectActionObj.Redirect = new Redirect { IsModalWindow = redirectAction.redirect.isModal, PopupHeight = redirectAction.redirect.size.height, PopupWidth = redirectAction.redirect.size.width };

            if (!string.IsNullOrEmpty(redirectAction.redirect.page))
            {
                if (redirectAction.redirect.RedirectType == "internal")
                {
                    // Example without a query string: "Orders.aspx" gives the page and form name
                    // "Orders".
                    if (redirectAction.redirect.page.IndexOf('?') == -1)
                    {
                        //InternalRedirect, but no query string.
                        redirectActionObj.Redirect.Page = redirectAction.redirect.page.Substring(0, redirectAction.redirect.page.Length - 5);

                        redirectActionObj.Redirect.InternalRedirectFormIdentity = new FormIdentity { Name = redirectActionObj.Redirect.Page, AutomaticallyPopulate = false };

                        redirectActionObj.Redirect.InternalRedirectFormIdentity = RaisewarningIfFormDoesNotExist(legacyFormInfo, redirectActionObj.Redirect.InternalRedirectFormIdentity, redirectAction.name, formsImportOutput);
                    }
                    else
                    {
                        //InternalRedirect, query string exists.
                        string[] temppage = redirectAction.redirect.page.Split('?');
                        // Example with a query string: "Orders.aspx?id=session.SESSION_ID" gives
                        // the page "Orders?id=SESSION_ID" and the form name "Orders". Only the
                        // text between the first and second "?" is kept as the query, because
                        // Split produces further parts that are not used.
                        string tmpRedirectPage = temppage[0].Substring(0, temppage[0].Length - 5);

                        // A position greater than 0 is required, so a token at the very start of
                        // the query is left untouched.
                        if (temppage[1].IndexOf("session.SESSION_ID", StringComparison.Ordinal) > 0)
                        {
                            temppage[1] = temppage[1].Replace("session.SESSION_ID", "SESSION_ID");
                        }

                        redirectActionObj.Redirect.Page = tmpRedirectPage + "?" + temppage[1];

                        redirectActionObj.Redirect.InternalRedirectFormIdentity = new FormIdentity { Name = tmpRedirectPage, AutomaticallyPopulate = false };

                        redirectActionObj.Redirect.InternalRedirectFormIdentity = RaisewarningIfFormDoesNotExist(legacyFormInfo, redirectActionObj.Redirect.InternalRedirectFormIdentity, redirectAction.name, formsImportOutput);
                    }
                }
                else if (redirectAction.redirect.RedirectType == "dynamic")
                {
                    // Unlike the internal case, this rewrites the event's own page string, so the
                    // legacy redirect is changed in place.
                    if (redirectAction.redirect.page.IndexOf("session.SESSION_ID", StringComparison.Ordinal) > 0)
                    {
                        // Supporting both the session variables.
                        redirectAction.redirect.page = redirectAction.redirect.page.Replace("session.SESSION_ID", "SESSION_ID");
                    }

                    // A prefix is stripped only at position 0: "formvariable." is 13 characters
                    // and "session." is 8. Example: "formvariable.NextPage" becomes "NextPage",
                    // and "session.UserPage" becomes "UserPage".
                    if (redirectAction.redirect.page.IndexOf("formvariable.", StringComparison.Ordinal) == 0)
                    {
                        redirectActionObj.Redirect.Page = redirectAction.redirect.page.Substring(13, redirectAction.redirect.page.Length - 13);
                    }
                    else if (redirectAction.redirect.page.IndexOf("session.", StringComparison.Ordinal) == 0)
                    {
                        redirectActionObj.Redirect.Page = redirectAction.redirect.page.Substring(8, redirectAction.redirect.page.Length - 8);
                    }
                    else
                    {
                        redirectActionObj.Redirect.Page = redirectAction.redirect.page;
                    }
                }
                else
                {
                    redirectActionObj.Redirect.Page = redirectAction.redirect.page;
                }
            }
            else
            {
                // An empty or missing page becomes an empty string. The redirect type, target and
                // return data are still converted.
                redirectActionObj.Redirect.Page = string.Empty;
            }

            // An unknown redirect type or target leaves RedirectFormType or Target as the Redirect
            // constructor set it.
            if (!string.IsNullOrEmpty(redirectAction.redirect.RedirectType))
            {
                switch (redirectAction.redirect.RedirectType)
                {
                    case "internal":
                        redirectActionObj.Redirect.RedirectFormType = RedirectEventType.Internal;
                        break;

                    case "external":
                        redirectActionObj.Redirect.RedirectFormType = RedirectEventType.External;
                        break;

                    case "origin":
                        redirectActionObj.Redirect.RedirectFormType = RedirectEventType.Origin;
                        break;

                    case "dynamic":
                        redirectActionObj.Redirect.RedirectFormType = RedirectEventType.Dynamic;
                        break;
                }
            }

            if (!string.IsNullOrEmpty(redirectAction.redirect.target))
            {
                switch (redirectAction.redirect.target)
                {
                    case "Same Window":
                        redirectActionObj.Redirect.Target = "SameWindow";
                        break;

                    case "New Window":
                        redirectActionObj.Redirect.Target = "NewWindow";
                        break;

                    // Both legacy spellings of the popup target map to PopupWindow.
                    case "Popup Window":
                    case "Pop Up Window":
                        redirectActionObj.Redirect.Target = "PopupWindow";
                        break;
                }
            }

            // Only one control and one ReturnData collection survive. Each redirectreturns entry
            // overwrites both, so the last entry wins. Return rows that lack a child or parent
            // control are dropped.
            if (redirectAction.processreturndata != null)
            {
                redirectActionObj.ProcessReturnData = new ProcessReturnData();
                redirectActionObj.ProcessReturnData.RedirectReturns = new RedirectReturns();
                ReturnDataCollection returnData = null;

                if (redirectAction.processreturndata.redirectreturns != null)
                {
                    foreach (DalsaTix.Core.Model.DAS.redirectreturns redirectReturn in redirectAction.processreturndata.redirectreturns)
                    {
                        redirectActionObj.ProcessReturnData.RedirectReturns.Control = redirectReturn.control;
                        returnData = new ReturnDataCollection();

                        foreach (DalsaTix.Core.Model.DAS.returndata sppreturnData in redirectReturn.returndata)
                        {
                            if (!string.IsNullOrEmpty(sppreturnData.childcontrol) &&
                                !string.IsNullOrEmpty(sppreturnData.parentcontrol))
                            {
                                ReturnData newReturnData = new ReturnData();
                                newReturnData.ChildControl = sppreturnData.childcontrol;
                                newReturnData.ChildType = sppreturnData.childtype;
                                newReturnData.ParentControl = sppreturnData.parentcontrol;
                                newReturnData.ParentType = sppreturnData.parenttype;

                                returnData.Add(newReturnData);
                            }
                        }

                        redirectActionObj.ProcessReturnData.RedirectReturns.ReturnData = returnData;
                    }
                }
            }

            return redirectActionObj;
        }

        /// <summary>
        /// Resolves the redirect target form by name through FormReader. If the lookup throws a
        /// UserException with one particular error code, the identity gets a fixed id. If no legacy
        /// form being imported has that name (ignoring case), AutomaticallyPopulate is set to false
        /// and the redirect event's name is added to the redirect warnings. Any other UserException
        /// is rethrown.
        /// </summary>
        private static FormIdentity RaisewarningIfFormDoesNotExist(LegacyFormInfo legacyFormInfo, FormIdentity internalRedirectFormIdentity, string redirectEventName, FormsImportOutput formsImportOutput)
        {
            try
            {
                FormReader formReader = new FormReader();
                internalRedirectFormIdentity = formReader.GetFormIdentity(internalRedirectFormIdentity);
            }
            catch (Common.ErrorHandling.UserException userException)
            {
                if ((int)userException.ErrorCode == -2147199917)
                {
                    internalRedirectFormIdentity.Id = "AD0B6CF4EAE135E24E766D998478E27E";

                    bool isExisting = false;

                    foreach (FormIdentity formInfo in legacyFormInfo.Forms)
                    {
                        if (string.Compare(formInfo.Name, internalRedirectFormIdentity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            isExisting = true;
                        }
                    }

                    if (isExisting == false)
                    {
                        string message = redirectEventName;
                        internalRedirectFormIdentity.AutomaticallyPopulate = false;
                        formsImportOutput.RedirectFormWarningsCollection.Add(message);
                    }
                }
                else
                {
                    throw;
                }
            }

            return internalRedirectFormIdentity;
        }

        /// <summary>
        /// Converts the display rule whose id equals the event's displayrule, ignoring case, and
        /// records that id as used. With no match, or no displayrule id, an empty DisplayRuleAction
        /// is returned, and the caller still copies its Rule.
        /// </summary>
        private static DisplayRuleAction ConvertToDisplayRuleAction(DalsaTix.Core.Model.DAS.@event displayRuleAction, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            DisplayRuleAction displayRuleActionObj = new DisplayRuleAction();

            if (displayRuleAction != null && !string.IsNullOrEmpty(displayRuleAction.displayrule))
            {
                foreach (DalsaTix.Core.Model.DAS.displayrule displayRule in sfdl.displayrules.ToList())
                {
                    if (displayRule.id.Equals(displayRuleAction.displayrule, StringComparison.OrdinalIgnoreCase))
                    {
                        displayRuleActionObj = (DisplayRuleAction)GetDisplayRuleAction(displayRule);

                        usedDisplayRules.Add(displayRule.id);

                        break;
                    }
                }
            }

            return displayRuleActionObj;
        }

        /// <summary>
        /// Appends a standalone display rule action for each rule that no event consumed. The
        /// action is named after the rule id and gets a new id, an empty Method and the Default
        /// language. The used check compares ids exactly, and ConvertToDisplayRuleAction records
        /// the rule's own id, so a consumed rule is never appended again.
        /// </summary>
        private static void ConvertUnusedDispalyRules(Form form, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            if (sfdl.displayrules != null)
            {
                foreach (DalsaTix.Core.Model.DAS.displayrule rule in sfdl.displayrules.ToList())
                {
                    if (usedDisplayRules.FirstOrDefault(item => item == rule.id) == null)
                    {
                        FormAction displayRuleAction = FormActionFactory.CreateFormAction(FormActionType.DisplayRule);
                        displayRuleAction.Identity = new FormActionIdentity();
                        displayRuleAction.Identity.ActionType = FormActionType.DisplayRule;
                        displayRuleAction.Identity.Name = rule.id;
                        displayRuleAction.Identity.Id = BinaryConverter.GenerateGuid();
                        displayRuleAction.Description = rule.description;

                        displayRuleAction.Method = new Method();

                        displayRuleAction.Languages = new EventLanguageCollection();
                        EventLanguage language = new EventLanguage();
                        language.Id = "Default";
                        language.Language = "Default";
                        displayRuleAction.Languages.Add(language);

                        (displayRuleAction as DisplayRuleAction).Rule = GetDisplayRuleAction(rule).Rule;

                        // Standalone rule actions follow the event actions, in the order of
                        // sfdl.displayrules.
                        form.Actions.Add(displayRuleAction);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each control name into the Clear action. The list is empty rather than unset when
        /// the event has no controls.
        /// </summary>
        private static ClearAction ConvertToClearAction(DalsaTix.Core.Model.DAS.@event clearAction)
        {
            ClearAction actionObj = new ClearAction();
            actionObj.Controls = new ControlIdentityCollection();

            if (clearAction != null && clearAction.controls != null)
            {
                foreach (string control in clearAction.controls.ToList())
                {
                    actionObj.Controls.Add(new ControlIdentity { ControlName = control });
                }
            }

            return actionObj;
        }

        /// <summary>
        /// Control names are tagged as Form sources. Controls is not assigned when the event lists
        /// no controls.
        /// </summary>
        private static ClearSelectionAction ConvertToClearSelectionAction(DalsaTix.Core.Model.DAS.@event clearSelectionEvent)
        {
            ClearSelectionAction actionObj = new ClearSelectionAction();
            if (clearSelectionEvent != null && clearSelectionEvent.controls != null)
            {
                actionObj.Controls = new ControlIdentityCollection();
                foreach (string control in clearSelectionEvent.controls.ToList())
                {
                    actionObj.Controls.Add(new ControlIdentity { ControlName = control, ControlType = ParameterSource.Form });
                }
            }

            return actionObj;
        }

        /// <summary>
        /// Same handling as ConvertToClearSelectionAction: names are tagged as Form sources, and
        /// Controls stays unassigned when there are none.
        /// </summary>
        private static FileUploadAction ConvertToFileUploadAction(DalsaTix.Core.Model.DAS.@event fileUploadEvent)
        {
            FileUploadAction actionObj = new FileUploadAction();
            if (fileUploadEvent != null && fileUploadEvent.controls != null)
            {
                actionObj.Controls = new ControlIdentityCollection();
                foreach (string control in fileUploadEvent.controls.ToList())
                {
                    actionObj.Controls.Add(new ControlIdentity { ControlName = control, ControlType = ParameterSource.Form });
                }
            }

            return actionObj;
        }

        /// <summary>
        /// Converts the calculation rule whose id equals the event's calculationrule, ignoring
        /// case, and records the id as used. With no match, an empty CalculationRuleAction is
        /// returned.
        /// </summary>
        private static CalculationRuleAction ConvertToCalculationRuleAction(DalsaTix.Core.Model.DAS.@event fileUploadEvent, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            CalculationRuleAction calAction = new CalculationRuleAction();

            if (sfdl.calculationrules != null)
            {
                foreach (DalsaTix.Core.Model.DAS.calculationrule rule in sfdl.calculationrules)
                {
                    if (string.Compare(rule.id, fileUploadEvent.calculationrule, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Only the first rule with a matching id is converted, because the loop
                        // breaks on it.
                        calAction = (CalculationRuleAction)GetCalculationRuleAction(sfdl, rule);

                        usedCalculationRules.Add(rule.id);

                        break;
                    }
                }
            }

            return calAction;
        }

        /// <summary>
        /// Mirrors ConvertUnusedDispalyRules for calculation rules. Each rule id missing from
        /// usedCalculationRules becomes a standalone calculation rule action with a new id and the
        /// Default language, appended after all other actions.
        /// </summary>
        private static void ConvertUnusedCalculationRules(Form form, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            if (sfdl.calculationrules != null)
            {
                foreach (DalsaTix.Core.Model.DAS.calculationrule rule in sfdl.calculationrules.ToList())
                {
                    if (usedCalculationRules.FirstOrDefault(item => item == rule.id) == null)
                    {
                        FormAction displayRuleAction = FormActionFactory.CreateFormAction(FormActionType.CalculationRule);
                        displayRuleAction.Identity = new FormActionIdentity();
                        displayRuleAction.Identity.ActionType = FormActionType.CalculationRule;
                        displayRuleAction.Identity.Name = rule.id;
                        displayRuleAction.Identity.Id = BinaryConverter.GenerateGuid();
                        displayRuleAction.Description = rule.description;

                        displayRuleAction.Method = new Method();

                        displayRuleAction.Languages = new EventLanguageCollection();
                        EventLanguage language = new EventLanguage();
                        language.Id = "Default";
                        language.Language = "Default";
                        displayRuleAction.Languages.Add(language);

                        (displayRuleAction as CalculationRuleAction).CalculationRule = GetCalculationRuleAction(sfdl, rule).CalculationRule;

                        form.Actions.Add(displayRuleAction);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the calculation model. The target field's data type and source come from the
        /// form's definitions, and each element becomes one Calculation. Operators are kept on
        /// every element except the last, and "x" becomes "*". Example: a x b + c is stored as a
        /// with "*", b with "+", and c without an operator.
        /// </summary>
        private static CalculationRuleAction GetCalculationRuleAction(DalsaTix.Core.Model.DAS.SfdlEntity sfdl, DalsaTix.Core.Model.DAS.calculationrule calRule)
        {
            CalculationRuleAction calculationRuleAction = new CalculationRuleAction();

            Model.Forms.CalculationRule calculationRule = new Model.Forms.CalculationRule();
            calculationRule.Target = calRule.calculatedfieldid;
            // GetFieldType yields a legacy type name such as "Numeric", which GetSourceFieldType
            // maps. Any name outside that method's list maps to Array.
            calculationRule.TargetDataType = GetSourceFieldType(GetFieldType(calRule.calculatedfieldid, sfdl));
            // GetControlType's lower-case class (form, session, formvariable or inline) is mapped
            // to a ValueSource. Example: "session" becomes SessionVariable.
            calculationRule.TargetSource = GetConditionValueSource(GetControlType(calRule.calculatedfieldid, sfdl));

            if (calRule.calculationelements != null)
            {
                int elementCount = calRule.calculationelements.Length;
                int counter = 0;

                foreach (DalsaTix.Core.Model.DAS.calculationelement element in calRule.calculationelements)
                {
                    // Id holds the element's value, which is a field id or an inline literal
                    // depending on the element's source.
                    Model.Forms.Calculation calculation = new Model.Forms.Calculation();
                    calculation.Id = element.value;
                    calculation.Source = GetConditionValueSource(element.source);
                    calculation.ControlType = GetSourceControlType(element.type);
                    calculation.FieldType = GetSourceFieldType(element.fieldtype);

                    if (counter < elementCount - 1)
                    {
                        calculation.Operator = element.@operator;

                        if (element.@operator == "x")
                        {
                            calculation.Operator = "*";
                        }
                    }

                    calculation.StartParenthesis = element.startparenthesis;
                    calculation.EndParenthesis = element.endparenthesis;

                    // Inline values wrapped in <Start> and <End> markers are unwrapped. Example:
                    // "<Start>42<End>" gives "42". The start is the first <Start> and the end is
                    // the last <End>, both found ignoring case.
                    if (calculation.Source == ValueSource.Inline && calculation.Id.IndexOf("<Start>", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        int startIndex = calculation.Id.IndexOf("<Start>", StringComparison.OrdinalIgnoreCase) + "<Start>".Length;
                        int endIndex = calculation.Id.LastIndexOf("<End>", StringComparison.OrdinalIgnoreCase);
                        calculation.Id = calculation.Id.Substring(startIndex, endIndex - startIndex);
                    }

                    calculationRule.Calculations.Add(calculation);

                    counter++;
                }
            }

            calculationRuleAction.CalculationRule = calculationRule;

            return calculationRuleAction;
        }

        /// <summary>
        /// Converts a legacy display rule into a DisplayRuleAction holding its conditions and the
        /// settings for the true and false outcomes. Conditions get normalized operators and
        /// values, and every condition except the last keeps its logical operator. A rule with no
        /// conditions gets one placeholder condition whose value is true.
        /// </summary>
        private static DisplayRuleAction GetDisplayRuleAction(DalsaTix.Core.Model.DAS.displayrule rule)
        {
            DisplayRuleAction displayRule = new DisplayRuleAction();

            displayRule.Rule = new Model.Forms.DisplayRule();

            ConditionCollection condition = null;

            if (rule.condition != null)
            {
                condition = new ConditionCollection();

                int counter = 0;

                foreach (DalsaTix.Core.Model.DAS.condition singleCondition in rule.condition.ToList())
                {
                    Condition conditionInfo = new Model.Forms.Condition();
                    conditionInfo.EndParenthesis = singleCondition.endparenthesis;
                    conditionInfo.Id = singleCondition.id;
                    conditionInfo.Operator = GetDisplayRuleOperator(singleCondition.@operator);
                    conditionInfo.StartParenthesis = singleCondition.startparenthesis;

                    // Boolean values are lower-cased, so any casing of true or false is stored the
                    // same way. An empty value becomes the two characters "", a quoted empty
                    // string.
                    if (!string.IsNullOrEmpty(singleCondition.value))
                    {
                        conditionInfo.Value = singleCondition.value;

                        if (singleCondition.value.Equals("true", StringComparison.OrdinalIgnoreCase))
                        {
                            conditionInfo.Value = "true";
                        }
                        else if (singleCondition.value.Equals("false", StringComparison.OrdinalIgnoreCase))
                        {
                            conditionInfo.Value = "false";
                        }
                    }
                    else
                    {
                        conditionInfo.Value = "\"\"";
                    }

                    // Control type and field type are set only when the legacy condition names
                    // one. Otherwise they keep the Condition defaults.
                    if (!string.IsNullOrEmpty(singleCondition.type))
                    {
                        conditionInfo.ControlType = GetSourceControlType(singleCondition.type);
                    }

                    // The last condition's logical operator is dropped. Example: with three
                    // conditions, only the first two keep their logicalop.
                    if (counter < rule.condition.Length - 1)
                    {
                        if (!string.IsNullOrEmpty(singleCondition.logicalop))
                        {
                            conditionInfo.LogicalOperator = singleCondition.logicalop;
                        }
                    }

                    if (!string.IsNullOrEmpty(singleCondition.fieldtype))
                    {
                        conditionInfo.FieldType = GetSourceFieldType(singleCondition.fieldtype);
                    }

                    // Source is always mapped, and an empty source becomes Inline through
                    // GetConditionValueSource.
                    conditionInfo.Source = GetConditionValueSource(singleCondition.source);

                    condition.Add(conditionInfo);

                    counter++;
                }

                displayRule.Rule.Conditions = condition;
            }
            else
            {
                // The placeholder has an empty id and operator, value true, a NotSet source, an
                // inline control type and a string field type. It is added to the Conditions
                // collection the new Rule already holds.
                Condition condition1 = new Condition { Id = string.Empty, Operator = string.Empty, Value = "true", Source = ValueSource.NotSet, ControlType = SourceControlType.Inline, FieldType = SourceDataType.String };
                displayRule.Rule.Conditions.Add(condition1);
            }

            // The same local variable is reused for the false settings. Each branch assigns a new
            // collection, so DisplaySettings and DisplaySettingsFalse never share one.
            DisplaySettingCollection displaySetting = null;

            if (rule.displaysetting != null)
            {
                displaySetting = new DisplaySettingCollection();

                foreach (DalsaTix.Core.Model.DAS.displaysetting setting in rule.displaysetting)
                {
                    // An unknown control type becomes InvalidFormControl, and an unknown setting
                    // becomes Visible.
                    DisplaySetting newSetting = new DisplaySetting { ControlType = GetFormControlType(setting.controltype), Id = setting.id, Setting = GetDisplayRuleSetting(setting.setting) };
                    displaySetting.Add(newSetting);
                }

                displayRule.Rule.DisplaySettings = displaySetting;
            }

            if (rule.displaysettingFalse != null)
            {
                displaySetting = new DisplaySettingCollection();

                foreach (DalsaTix.Core.Model.DAS.displaysetting setting in rule.displaysettingFalse)
                {
                    DisplaySetting newSetting = new DisplaySetting { ControlType = GetFormControlType(setting.controltype), Id = setting.id, Setting = GetDisplayRuleSetting(setting.setting) };
                    displaySetting.Add(newSetting);
                }

                displayRule.Rule.DisplaySettingsFalse = displaySetting;
            }

            return displayRule;
        }

        /// <summary>
        /// Maps a legacy source name, in either of its two listed casings, to a ValueSource. Empty
        /// or null gives Inline, and an unlisted name falls back to Form. Both SiteVariable and
        /// session give SessionVariable.
        /// </summary>
        private static ValueSource GetConditionValueSource(string conditionSource)
        {
            ValueSource valueSource = ValueSource.Form;

            if (string.IsNullOrEmpty(conditionSource))
            {
                return ValueSource.Inline;
            }

            switch (conditionSource)
            {
                case "Form":
                case "form":
                    valueSource = ValueSource.Form;
                    break;

                case "FormVariable":
                case "formvariable":
                    valueSource = ValueSource.FormVariable;
                    break;

                case "Inline":
                case "inline":
                    valueSource = ValueSource.Inline;
                    break;

                case "NotSet":
                    valueSource = ValueSource.NotSet;
                    break;

                case "SiteVariable":
                case "session":
                    valueSource = ValueSource.SessionVariable;
                    break;
            }

            return valueSource;
        }

        /// <summary>
        /// Maps a legacy field type name to SourceDataType, case-sensitively. "Date" becomes
        /// DateTime, and any unlisted name, including null, yields Array.
        /// </summary>
        private static SourceDataType GetSourceFieldType(string conditionFieldType)
        {
            SourceDataType type = SourceDataType.Array;

            switch (conditionFieldType)
            {
                case "Array":
                    type = SourceDataType.Array;
                    break;

                case "Boolean":
                    type = SourceDataType.Boolean;
                    break;

                case "Currency":
                    type = SourceDataType.Currency;
                    break;

                case "Date":
                    type = SourceDataType.DateTime;
                    break;

                case "Decimal":
                    type = SourceDataType.Decimal;
                    break;

                case "Numeric":
                    type = SourceDataType.Numeric;
                    break;

                case "Password":
                    type = SourceDataType.Password;
                    break;

                case "String":
                    type = SourceDataType.String;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Maps a control type name, in either listed casing, to SourceControlType. SiteVariable,
        /// session and SolutionVariable all give SolutionVariable, and any unlisted name, including
        /// null, yields Button.
        /// </summary>
        private static SourceControlType GetSourceControlType(string conditionType)
        {
            SourceControlType type = SourceControlType.Button;

            switch (conditionType)
            {
                case "Button":
                case "button":
                    type = SourceControlType.Button;
                    break;

                case "Calendar":
                case "calendar":
                    type = SourceControlType.Calendar;
                    break;

                case "CheckBox":
                case "checkbox":
                    type = SourceControlType.Checkbox;
                    break;

                case "DropDown":
                case "dropdown":
                    type = SourceControlType.DropDown;
                    break;

                case "Edit":
                case "edit":
                    type = SourceControlType.Edit;
                    break;

                case "FormVariable":
                case "formvariable":
                    type = SourceControlType.FormVariable;
                    break;

                case "Hyperlink":
                case "hyperlink":
                    type = SourceControlType.Hyperlink;
                    break;

                case "Image":
                case "image":
                    type = SourceControlType.Image;
                    break;

                case "Inline":
                case "inline":
                    type = SourceControlType.Inline;
                    break;

                case "Label":
                case "label":
                    type = SourceControlType.Label;
                    break;

                case "Panel":
                case "panel":
                    type = SourceControlType.Panel;
                    break;

                case "RadioButtonList":
                case "radiobuttonlist":
                    type = SourceControlType.RadioButtonList;
                    break;

                case "ResourceTree":
                    type = SourceControlType.ResourceTree;
                    break;

                case "SiteVariable":
                case "session":
                case "SolutionVariable":
                    type = SourceControlType.SolutionVariable;
                    break;

                case "Table":
                case "table":
                    type = SourceControlType.Table;
                    break;

                case "Tab":
                case "tab":
                    type = SourceControlType.Tab;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Turns a legacy operator label into upper-case operator text. Example: "Less Than"
        /// becomes "LESSER THAN". Any other label, including null, gives an empty string.
        /// </summary>
        private static string GetDisplayRuleOperator(string conditionOperatorType)
        {
            string conditionOperator = string.Empty;

            switch (conditionOperatorType)
            {
                case "Equals":
                    conditionOperator = "EQUALS";
                    break;

                case "Less Than":
                    conditionOperator = "LESSER THAN";
                    break;

                case "Greater Than":
                    conditionOperator = "GREATER THAN";
                    break;

                case "Not Equal To":
                    conditionOperator = "NOT EQUALS";
                    break;
            }

            return conditionOperator;
        }

        /// <summary>
        /// Maps a legacy display setting name. "Disabled", "Enabled" and "ReadOnly" map to their
        /// Editing variants, and any unknown name defaults to Visible.
        /// </summary>
        private static DisplayRuleSetting GetDisplayRuleSetting(string ruleSetting)
        {
            switch (ruleSetting)
            {
                case "Collapse":
                    return DisplayRuleSetting.Collapse;

                case "Disabled":
                    return DisplayRuleSetting.DisabledEditing;

                case "Enabled":
                    return DisplayRuleSetting.EnabledEditing;

                case "Expand":
                    return DisplayRuleSetting.Expand;

                case "Hidden":
                    return DisplayRuleSetting.Hidden;

                case "Mandatory":
                    return DisplayRuleSetting.Mandatory;

                case "Optional":
                    return DisplayRuleSetting.Optional;

                case "ReadOnly":
                    return DisplayRuleSetting.ReadOnlyEditing;

                case "Visible":
                    return DisplayRuleSetting.Visible;

                default:
                    return DisplayRuleSetting.Visible;
            }
        }

        /// <summary>
        /// Rebuilds a Create Instance event as a call to AddEntityInstance2 on the SDK entity
        /// service. Legacy parameters are read by position: 0 is the session id, 1 the field list,
        /// 2 the entity definition id and 4 the returned identity. Index 3 is not read; a fixed
        /// inline language parameter fills the fourth slot. The legacy method must have at least
        /// five parameters, and each field member at least three children.
        /// </summary>
        private static CreateEntityInstanceAction ConvertToCreateEntityInstanceAction(DalsaTix.Core.Model.DAS.@event createEntityInstanceAction)
        {
            //Start-create the new method
            CreateEntityInstanceAction createEntityInstanceMethod = new CreateEntityInstanceAction();
            createEntityInstanceMethod.Method = new Method();
            createEntityInstanceMethod.Method.Name = "AddEntityInstance2";
            createEntityInstanceMethod.Method.ClassName = "TaldeRo.Sdk.EntityService";
            createEntityInstanceMethod.Method.AssemblyName = "TaldeRo.Sdk.dll";
            createEntityInstanceMethod.Method.AssemblyLoadType = "File";
            createEntityInstanceMethod.Method.DupMethodNo = 1;
            createEntityInstanceMethod.Method.DupMethodNoSpecified = true;
            ParameterCollection parameters = new ParameterCollection();

            // The session id keeps its legacy binding. Its name and type are fixed, its value and
            // subfield data are cleared, "form" becomes "Form", and other sources go through
            // ConvertSource.
            Parameter parameter1 = GetUpdatedParameter(createEntityInstanceAction.method.parameters[0]);
            parameter1.Name = "sessionId";
            parameter1.DataType = "System.String";
            parameter1.Value = null;
            parameter1.Subfield = parameter1.SubfieldSource = string.Empty;
            parameter1.Source = parameter1.Source == "form" ? "Form" : ConvertSource(parameter1.Source);
            parameters.Add(parameter1);

            Parameter parameter2 = new Parameter();
            parameter2.Direction = "in";
            parameter2.DataType = "Agility.Sdk.Model.Entities.EntityDefinitionIdentity";
            parameter2.Name = "entityDefinitionIdentity";
            parameter2.Selection = false;
            parameter2.Source = string.Empty;
            parameter2.Field = string.Empty;
            parameter2.Member = new MemberCollection();
            // The entity definition id is passed as an inline literal taken from legacy parameter
            // 2.
            parameter2.Member.Add(new Member { Name = "EntityDefinitionId", Source = "inline", MemberType = "System.String", Value = createEntityInstanceAction.method.parameters[2].value, Selection = createEntityInstanceAction.method.parameters[2].selection });

            parameters.Add(parameter2);

            Parameter parameter3 = new Parameter();
            parameter3.Direction = "in";
            parameter3.DataType = "Agility.Sdk.Model.Entities.EntityInstanceField[]";
            parameter3.Name = "entityInstanceFields";
            parameter3.Selection = createEntityInstanceAction.method.parameters[1].selection;
            parameter3.Source = string.Empty;
            parameter3.Field = string.Empty;
            parameter3.Member = new MemberCollection();

            // Each legacy field member becomes an EntityInstanceField whose children are copied in
            // order. A fourth child is copied only when it is present.
            foreach (DalsaTix.Core.Model.DotNetController.member member in createEntityInstanceAction.method.parameters[1].member)
            {
                Member member1 = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityInstanceField", Selection = member.selection };
                member1.SubMember = new MemberCollection();

                // This renames the legacy child itself to Id, so the input sfdl is changed as a
                // side effect.
                member.member1[0].name = "Id";
                member1.SubMember.Add((GetUpdatedMember(member.member1[0])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[1])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[2])));

                if (member.member1.Length > 3)
                {
                    member1.SubMember.Add((GetUpdatedMember(member.member1[3])));
                }

                parameter3.Member.Add(member1);
            }

            parameters.Add(parameter3);

            parameters.Add(new Parameter
            {
                Direction = "in",
                Source = "inline",
                DataType = "System.String",
                Name = "language",
                Selection = false,
            });

            Parameter parameter4 = new Parameter();
            parameter4.Direction = "ret";
            parameter4.DataType = "Agility.Sdk.Model.Entities.EntityInstanceIdentity";
            parameter4.Name = createEntityInstanceAction.method.parameters[4].name;
            parameter4.Selection = createEntityInstanceAction.method.parameters[4].selection;
            parameter4.Source = string.Empty;
            parameter4.Value = string.Empty;
            parameter4.Field = string.Empty;
            parameter4.Member = new MemberCollection();
            // The returned identity is delivered through an Id member that points at the legacy
            // return parameter's field, with its source converted.
            parameter4.Member.Add(new Member { Name = "Id", Source = createEntityInstanceAction.method.parameters[4].source == "form" ? "Form" : ConvertSource(createEntityInstanceAction.method.parameters[4].source), Field = createEntityInstanceAction.method.parameters[4].field, MemberType = "System.String", Selection = createEntityInstanceAction.method.parameters[4].selection });
            parameters.Add(parameter4);

            createEntityInstanceMethod.Method.Parameters = parameters;

            return createEntityInstanceMethod;
        }

        /// <summary>
        /// Normalizes a legacy source name, case-insensitively, to a ParameterSource name. Example:
        /// "FORMVARIABLE" gives "FormVariable" and "session" gives "Session". Empty and unknown
        /// names give "NotSet".
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private static string ConvertSource(string sppsource)
        {
            switch (sppsource.ToLowerInvariant())
            {
                case "formvariable":
                    return ParameterSource.FormVariable.ToString();

                case "inline":
                    return ParameterSource.Inline.ToString();

                case "customsession":
                    return ParameterSource.CustomSession.ToString();

                case "session":
                    return nameof(ParameterSource.Session);

                case "form":
                    return nameof(ParameterSource.Form);

                case "":
                    return ParameterSource.NotSet.ToString();

                default:
                    return ParameterSource.NotSet.ToString();
            }
        }

        /// <summary>
        /// Converts a Begin Condition's firing conditions the same way as display rule conditions:
        /// normalized operator and values, a mapped source, and a logical operator on every
        /// condition except the last. Unlike display rules, control type and field type are mapped
        /// even when empty, which yields Button and Array. Without conditions, one placeholder
        /// condition with value true is used.
        /// </summary>
        private static BeginConditionAction ConvertToBeginConditionAction(DalsaTix.Core.Model.DAS.@event beginConditionEvent)
        {
            BeginConditionAction beginConditionAction = new BeginConditionAction();
            beginConditionAction.FiringCondition = new ConditionCollection();

            if (beginConditionEvent.firingcondition != null && beginConditionEvent.firingcondition.condition != null)
            {
                int singleCondtionCount = 1;

                foreach (DalsaTix.Core.Model.DAS.condition condition in beginConditionEvent.firingcondition.condition)
                {
                    Condition sppCondition = new Condition();
                    sppCondition.StartParenthesis = condition.startparenthesis;
                    sppCondition.Id = condition.id;
                    sppCondition.Operator = GetDisplayRuleOperator(condition.@operator);

                    if (!string.IsNullOrEmpty(condition.value))
                    {
                        sppCondition.Value = condition.value;

                        if (condition.value.Equals("true", StringComparison.OrdinalIgnoreCase))
                        {
                            sppCondition.Value = "true";
                        }
                        else if (condition.value.Equals("false", StringComparison.OrdinalIgnoreCase))
                        {
                            sppCondition.Value = "false";
                        }
                    }
                    else
                    {
                        sppCondition.Value = "\"\"";
                    }

                    sppCondition.Source = GetConditionValueSource(condition.source);
                    sppCondition.EndParenthesis = condition.endparenthesis;
                    sppCondition.ControlType = GetSourceControlType(condition.type);
                    sppCondition.FieldType = GetSourceFieldType(condition.fieldtype);

                    // singleCondtionCount starts at 1, so this test excludes only the last
                    // condition. Example: with three conditions, counts 1 and 2 keep their logical
                    // operators and count 3 does not.
                    if (singleCondtionCount < beginConditionEvent.firingcondition.condition.Length)
                    {
                        sppCondition.LogicalOperator = condition.logicalop;
                    }

                    beginConditionAction.FiringCondition.Add(sppCondition);
                    singleCondtionCount++;
                }
            }
            else
            {
                Condition condition1 = new Condition { Id = string.Empty, Operator = string.Empty, Value = "true", Source = ValueSource.NotSet, ControlType = SourceControlType.Inline, FieldType = SourceDataType.String };
                beginConditionAction.FiringCondition.Add(condition1);
            }

            return beginConditionAction;
        }

        /// <summary>
        /// Copies the scalar fields of a legacy param into a new Parameter. Array elements and
        /// members are not copied.
        /// </summary>
        private static Parameter GetUpdatedParameter(DalsaTix.Core.Model.DotNetController.param param)
        {
            return new Parameter
            {
                Direction = param.direction,
                Source = param.source,
                Field = param.field,
                DataType = param.datatype,
                PrelimDataType = param.prelimdatatype,
                Subfield = param.subfield,
                SubfieldSource = param.subfieldsource,
                Name = param.name,
                Selection = param.selection,
                Value = param.value
            };
        }

        /// <summary>
        /// Copies a legacy member's scalar fields without its children, and turns an empty source
        /// into null.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "this is ok")]
        private static Member GetUpdatedMember(DalsaTix.Core.Model.DotNetController.member member)
        {
            return new Member
            {
                Name = member.name,
                Source = member.source == string.Empty ? null : member.source,
                Value = member.value,
                MemberType = member.type,
                Field = member.field,
                Selection = member.selection,
                Index = member.index
            };
        }

        /// <summary>
        /// Rebuilds a Set Attributes event as a call to SetEntityInstanceFields on the SDK entity
        /// service. Parameter 0 gives the session id, parameter 1 the entity instance id, and
        /// parameter 2 the fields to set. Each field member must have at least four children; all
        /// four are copied, with the first renamed Id in the legacy data.
        /// </summary>
        private static SetEntityAttributesAction ConvertToSetEntityAttributeAction(DalsaTix.Core.Model.DAS.@event setEntityAttributesAction)
        {
            SetEntityAttributesAction action = new SetEntityAttributesAction();
            action.Method = new Method();
            action.Method.Name = "SetEntityInstanceFields";
            action.Method.ClassName = "TaldeRo.Sdk.EntityService";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;

            ParameterCollection parameters = new ParameterCollection();

            Parameter parameter1 = GetUpdatedParameter(setEntityAttributesAction.method.parameters[0]);
            parameter1.Name = "sessionId";
            parameter1.DataType = "System.String";
            // Same session id handling as in ConvertToCreateEntityInstanceAction. Example: a
            // legacy source "formvariable" becomes "FormVariable".
            parameter1.Source = parameter1.Source == "form" ? "Form" : ConvertSource(parameter1.Source);
            parameter1.Subfield = parameter1.SubfieldSource = string.Empty;
            parameters.Add(parameter1);

            Parameter parameter2 = new Parameter();
            parameter2.Direction = "in";
            parameter2.DataType = "Agility.Sdk.Model.Entities.EntityInstanceIdentity";
            parameter2.Name = "entityInstance";
            parameter2.Source = string.Empty;
            parameter2.Field = string.Empty;
            parameter2.Value = string.Empty;
            parameter2.Selection = false;
            parameter2.Member = new MemberCollection();

            // The instance Id member keeps legacy parameter 1's binding: its source is converted,
            // and its field, value and selection are copied.
            parameter2.Member.Add(new Member { Name = "Id", Source = setEntityAttributesAction.method.parameters[1].source == "form" ? "Form" : ConvertSource(setEntityAttributesAction.method.parameters[1].source), MemberType = "System.String", Field = setEntityAttributesAction.method.parameters[1].field, Value = setEntityAttributesAction.method.parameters[1].value, Selection = setEntityAttributesAction.method.parameters[1].selection });

            parameters.Add(parameter2);

            Parameter parameter3 = new Parameter();
            parameter3.Direction = "in";
            parameter3.DataType = "Agility.Sdk.Model.Entities.EntityInstanceField[]";
            parameter3.Name = "requiredFields";
            parameter3.Source = string.Empty;
            parameter3.Field = string.Empty;
            // The selection flag for the field list comes from legacy parameter 1, not from
            // parameter 2, which supplies the members.
            parameter3.Selection = setEntityAttributesAction.method.parameters[1].selection;
            parameter3.Member = new MemberCollection();

            // Unlike the create and find converters, this reads a fourth child from every field
            // member, with no length check.
            foreach (DalsaTix.Core.Model.DotNetController.member member in setEntityAttributesAction.method.parameters[2].member)
            {
                Member member1 = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityInstanceField", Selection = member.selection };
                member1.SubMember = new MemberCollection();

                member.member1[0].name = "Id";
                member1.SubMember.Add((GetUpdatedMember(member.member1[0])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[1])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[2])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[3])));

                parameter3.Member.Add(member1);
            }

            parameters.Add(parameter3);

            action.Method.Parameters = parameters;

            return action;
        }

        /// <summary>
        /// Rebuilds a Get Attributes event as GetEntityInstanceFields. Parameter 2 lists the
        /// requested field ids, and parameter 3 lists where each returned value goes. The two lists
        /// are paired by position: the nth return member takes its Id value, and the value of an
        /// optional fourth child, from the first child of the nth requested field. Parameter 3 must
        /// therefore not have more members than parameter 2.
        /// </summary>
        private static GetEntityAttributesAction ConvertToGetEntityAttributeAction(DalsaTix.Core.Model.DAS.@event getEntityAttributesAction)
        {
            GetEntityAttributesAction action = new GetEntityAttributesAction();
            action.Method = new Method();
            action.Method.Name = "GetEntityInstanceFields";
            action.Method.ClassName = "TaldeRo.Sdk.EntityService";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;

            ParameterCollection parameters = new ParameterCollection();

            Parameter parameter1 = GetUpdatedParameter(getEntityAttributesAction.method.parameters[0]);
            parameter1.Name = "sessionId";
            parameter1.DataType = "System.String";
            parameter1.Source = parameter1.Source == "form" ? "Form" : ConvertSource(parameter1.Source);
            parameter1.Subfield = parameter1.SubfieldSource = string.Empty;
            parameters.Add(parameter1);

            Parameter parameter2 = new Parameter();
            parameter2.Direction = "in";
            parameter2.DataType = "Agility.Sdk.Model.Entities.EntityInstanceIdentity";
            parameter2.Name = "entityInstance";
            parameter2.Source = string.Empty;
            parameter2.Field = string.Empty;
            parameter2.Value = string.Empty;
            parameter2.Selection = false;
            parameter2.Member = new MemberCollection();

            parameter2.Member.Add(new Member { Name = "Id", Source = getEntityAttributesAction.method.parameters[1].source == "form" ? "Form" : ConvertSource(getEntityAttributesAction.method.parameters[1].source), MemberType = "System.String", Field = getEntityAttributesAction.method.parameters[1].field, Value = getEntityAttributesAction.method.parameters[1].value, Selection = getEntityAttributesAction.method.parameters[1].selection });

            parameters.Add(parameter2);

            Parameter parameter3 = new Parameter();
            parameter3.Direction = "in";
            parameter3.DataType = "Agility.Sdk.Model.Entities.EntityFieldIdentity[]";
            parameter3.Name = "requiredFields";
            parameter3.Selection = getEntityAttributesAction.method.parameters[1].selection;
            parameter3.Source = string.Empty;
            parameter3.Field = string.Empty;
            parameter3.Value = string.Empty;
            parameter3.Member = new MemberCollection();

            foreach (DalsaTix.Core.Model.DotNetController.member member in getEntityAttributesAction.method.parameters[2].member)
            {
                Member member1 = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityFieldIdentity", Selection = member.selection };
                member1.SubMember = new MemberCollection();

                member.member1[0].name = "Id";
                member1.SubMember.Add((GetUpdatedMember(member.member1[0])));

                parameter3.Member.Add(member1);
            }

            parameters.Add(parameter3);

            Parameter parameter4 = new Parameter();
            parameter4.Direction = "ret";
            parameter4.DataType = "Agility.Sdk.Model.Entities.EntityInstanceField[]";
            parameter4.Name = getEntityAttributesAction.method.parameters[3].name;
            parameter4.Source = string.Empty;
            parameter4.Field = string.Empty;
            parameter4.Value = string.Empty;
            parameter4.Selection = getEntityAttributesAction.method.parameters[1].selection;
            parameter4.Member = new MemberCollection();

            // returnValCount starts at -1 and is incremented first, so the first return member
            // pairs with index 0.
            int returnValCount = -1;
            foreach (DalsaTix.Core.Model.DotNetController.member member in getEntityAttributesAction.method.parameters[3].member)
            {
                returnValCount++;

                Member member1 = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityFieldIdentity", Selection = member.selection };
                member1.SubMember = new MemberCollection();

                member.member1[0].name = "Id";
                Member member2 = GetUpdatedMember(member.member1[0]);
                member2.Value = getEntityAttributesAction.method.parameters[2].member[returnValCount].member1[0].value;
                // The paired field id is passed as an inline string, so each returned field is
                // identified by a literal id rather than by a binding.
                member2.Source = "inline";
                member2.MemberType = "System.String";

                member1.SubMember.Add(member2);
                member1.SubMember.Add((GetUpdatedMember(member.member1[1])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[2])));

                if (member.member1.Length > 3)
                {
                    Member member3 = GetUpdatedMember(member.member1[3]);
                    member3.Value = getEntityAttributesAction.method.parameters[2].member[returnValCount].member1[0].value;

                    member1.SubMember.Add(member3);
                }

                parameter4.Member.Add(member1);
            }

            parameters.Add(parameter4);

            action.Method.Parameters = parameters;

            return action;
        }

        /// <summary>
        /// Controls is assigned only when the event lists controls. Names are copied without a
        /// control type.
        /// </summary>
        private static SetFocusAction ConvertToSetFocusAction(DalsaTix.Core.Model.DAS.@event setFocusAction)
        {
            SetFocusAction setFocus = new SetFocusAction();
            if (setFocusAction != null && setFocusAction.controls != null)
            {
                setFocus.Controls = new ControlIdentityCollection();
                foreach (string control in setFocusAction.controls.ToList())
                {
                    setFocus.Controls.Add(new ControlIdentity { ControlName = control });
                }
            }

            return setFocus;
        }

        /// <summary>
        /// Each legacy param becomes an input bound to a form field. Source is forced to Form, the
        /// converted legacy source moves into SubfieldSource, and DataType, PrelimDataType and Name
        /// are cleared. When the event has no method or parameters, Method is left unassigned, and
        /// UpgradeEvents copies that over action.Method.
        /// </summary>
        private static AddTableRowAction ConvertToAddTableRowAction(DalsaTix.Core.Model.DAS.@event addTableRowAction)
        {
            AddTableRowAction addTableRowObj = new AddTableRowAction();
            if (addTableRowAction != null && addTableRowAction.method != null)
            {
                if (addTableRowAction.method.parameters != null)
                {
                    addTableRowObj.Method = new Method();
                    addTableRowObj.Method.Parameters = new Model.DotNet.ParameterCollection();
                    foreach (DalsaTix.Core.Model.DotNetController.param param in addTableRowAction.method.parameters)
                    {
                        Parameter converted = GetUpdatedParameter(param);
                        converted.Direction = "in";
                        converted.DataType = converted.PrelimDataType = converted.Name = null;
                        converted.Source = "Form";
                        converted.SubfieldSource = param.source == "form" ? "Form" : ConvertSource(param.source);
                        addTableRowObj.Method.Parameters.Add(converted);
                    }
                }
            }

            return addTableRowObj;
        }

        /// <summary>
        /// Applies the same mapping as ConvertToAddTableRowAction, for an Update Row event.
        /// </summary>
        private static UpdateTableRowAction ConvertToUpdateTableRowAction(DalsaTix.Core.Model.DAS.@event updateTableRowAction)
        {
            UpdateTableRowAction updateTableRowObj = new UpdateTableRowAction();
            if (updateTableRowAction != null && updateTableRowAction.method != null)
            {
                if (updateTableRowAction.method.parameters != null)
                {
                    updateTableRowObj.Method = new Method();
                    updateTableRowObj.Method.Parameters = new Model.DotNet.ParameterCollection();
                    foreach (DalsaTix.Core.Model.DotNetController.param param in updateTableRowAction.method.parameters)
                    {
                        Parameter converted = GetUpdatedParameter(param);
                        converted.Direction = "in";
                        converted.DataType = converted.PrelimDataType = converted.Name = null;
                        converted.Source = "Form";
                        converted.SubfieldSource = param.source == "form" ? "Form" : ConvertSource(param.source);
                        updateTableRowObj.Method.Parameters.Add(converted);
                    }
                }
            }

            return updateTableRowObj;
        }

        /// <summary>
        /// Control names are tagged as FormVariable sources. Controls stays unassigned when the
        /// event lists none.
        /// </summary>
        private static ResetFormVariableAction ConvertToResetFormVariableAction(DalsaTix.Core.Model.DAS.@event resetFormVariableAction)
        {
            ResetFormVariableAction resetFormVariable = new ResetFormVariableAction();
            if (resetFormVariableAction != null && resetFormVariableAction.controls != null)
            {
                resetFormVariable.Controls = new ControlIdentityCollection();
                foreach (string control in resetFormVariableAction.controls.ToList())
                {
                    resetFormVariable.Controls.Add(new ControlIdentity { ControlName = control, ControlType = ParameterSource.FormVariable });
                }
            }

            return resetFormVariable;
        }

        /// <summary>
        /// Rebuilds a Business Rule event as EvaluateBusinessRule on the SDK business rule service.
        /// Legacy parameters are read by position: 0 is the rule id, 1 its version, 2 the inputs
        /// and 3 the outputs. A fixed inline true is passed as the fourth argument. Each input and
        /// output member must have at least three children.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private static BusinessRuleAction ConvertToBusinessRuleAction(DalsaTix.Core.Model.DAS.@event getBusinessRuleAction)
        {
            //Start-create the new method
            BusinessRuleAction newMethod = new BusinessRuleAction();
            newMethod.Method = new Method();
            newMethod.Method.Name = "EvaluateBusinessRule";
            newMethod.Method.ClassName = "TaldeRo.Sdk.BusinessRuleService";
            newMethod.Method.AssemblyName = "TaldeRo.Sdk.dll";
            newMethod.Method.AssemblyLoadType = "File";
            newMethod.Method.DupMethodNo = 1;
            newMethod.Method.DupMethodNoSpecified = true;
            ////Add the parameters for the method
            ParameterCollection parameters = new ParameterCollection();

            Parameter param1 = new Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Source = "Session";
            // Field and Value both name the SESSION_ID session value. No legacy parameter is read
            // for the session id here, unlike the entity converters.
            param1.Field = param1.Value = "SESSION_ID";
            param1.Selection = false;
            parameters.Add(param1);

            // Second parameter.
            Parameter param2 = new Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity";
            param2.Name = "businessRuleIdentity";
            param2.Selection = false;
            param2.Member = new MemberCollection();
            // The rule id's source is normalized and then lower-cased, so "Form" becomes "form".
            // The Name member is left empty, and the version is passed as an inline double.
            param2.Member.Add(new Member { Name = "Id", Source = ConvertSource(getBusinessRuleAction.method.parameters[0].source).ToLowerInvariant(), MemberType = "System.String", Value = getBusinessRuleAction.method.parameters[0].value, Selection = getBusinessRuleAction.method.parameters[0].selection });

            param2.Member.Add(new Member { Name = "Name", Source = "inline", MemberType = "System.String", Value = string.Empty, Selection = false });

            param2.Member.Add(new Member { Name = "Version", Source = "inline", MemberType = "System.Double", Value = getBusinessRuleAction.method.parameters[1].value, Selection = getBusinessRuleAction.method.parameters[1].selection });
            parameters.Add(param2);

            // Third parameter.
            Parameter param3 = new Parameter();
            param3.Direction = "in";
            param3.DataType = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]";
            param3.Name = "ruleInputs";
            param3.Selection = getBusinessRuleAction.method.parameters[2].selection;
            param3.Source = string.Empty;
            param3.Member = new MemberCollection();

            if (getBusinessRuleAction.method.parameters[2].member != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.member sppmember in getBusinessRuleAction.method.parameters[2].member)
                {
                    Member member = new Member { MemberType = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput", Selection = sppmember.selection };
                    member.SubMember = new MemberCollection();
                    member.SubMember.Add((GetUpdatedMember(sppmember.member1[0])));
                    member.SubMember.Add((GetUpdatedMember(sppmember.member1[1])));
                    Member member2 = ((GetUpdatedMember(sppmember.member1[2])));

                    // An inline input with no field gets its value copied into Field as well. The
                    // source comparison ignores case.
                    if (member2.Source.ToUpperInvariant() == "INLINE" && string.IsNullOrEmpty(member2.Field))
                    {
                        member2.Field = member2.Value;
                    }

                    member.SubMember.Add(member2);
                    param3.Member.Add(member);
                }
            }

            parameters.Add(param3);

            // Fourth Parameter
            Parameter param4 = new Parameter();
            param4.Direction = "in";
            param4.Source = "inline";
            param4.DataType = "System.Boolean";
            param4.Name = "verifyReleasedStatus";
            // verifyReleasedStatus is passed as an inline true whatever the legacy event holds.
            param4.Value = "true";
            param4.Selection = false;
            parameters.Add(param4);

            // Fifth parameter.
            Parameter param5 = new Parameter();
            param5.Direction = "ret";
            param5.DataType = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput[]";
            param5.Name = "ruleOutputs";
            param5.Selection = getBusinessRuleAction.method.parameters[3].selection;
            param5.Source = string.Empty;
            param5.Value = string.Empty;
            param5.Field = string.Empty;
            param5.Member = new MemberCollection();

            if (getBusinessRuleAction.method.parameters[3].member != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.member sppmember in getBusinessRuleAction.method.parameters[3].member)
                {
                    Member member = new Member { MemberType = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput", Selection = sppmember.selection };
                    member.SubMember = new MemberCollection();
                    member.SubMember.Add((GetUpdatedMember(sppmember.member1[0])));
                    member.SubMember.Add((GetUpdatedMember(sppmember.member1[1])));
                    member.SubMember.Add((GetUpdatedMember(sppmember.member1[2])));
                    param5.Member.Add(member);
                }
            }

            parameters.Add(param5);
            newMethod.Method.Parameters = parameters;
            ////End-convert the new method.

            return newMethod;
        }

        /// <summary>
        /// Fills the given FindEntity action with a call that looks entities up by key fields. The
        /// single-instance legacy method maps to GetEntityInstanceUsingKeyFields, and every other
        /// method name maps to the plural variant. Legacy parameters are read by position: 0 is the
        /// session, 1 the entity definition id, 2 the key fields and 3 the return target.
        /// </summary>
        private static FindEntityAction ConvertToFindEntityAction(DalsaTix.Core.Model.DAS.@event findEntityAction, FindEntityAction findEntAction)
        {
            //Start-create the new method
            findEntAction.Method = new Method();

            if (findEntityAction.method.name == "GetSPPEntityDefinitionSingleInstance")
            {
                findEntAction.Method.Name = "GetEntityInstanceUsingKeyFields";
            }
            else
            {
                findEntAction.Method.Name = "GetEntityInstancesUsingKeyFields";
            }

            findEntAction.Method.ClassName = "TaldeRo.Sdk.EntityService";
            findEntAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            findEntAction.Method.AssemblyLoadType = "File";
            findEntAction.Method.DupMethodNo = 1;
            findEntAction.Method.DupMethodNoSpecified = true;
            ////Add the parameters for the method
            ParameterCollection parameters = new ParameterCollection();

            Parameter parameter1 = GetUpdatedParameter(findEntityAction.method.parameters[0]);
            parameter1.Name = "sessionId";
            parameter1.DataType = "System.String";
            parameter1.Source = parameter1.Source == "form" ? "Form" : ConvertSource(parameter1.Source);
            parameter1.Subfield = parameter1.SubfieldSource = string.Empty;
            parameters.Add(parameter1);

            // Second parameter.
            Parameter parameter2 = new Parameter();
            parameter2.Direction = "in";
            parameter2.DataType = "Agility.Sdk.Model.Entities.EntityDefinitionIdentity";
            parameter2.Name = "entityDefinitionIdentity";
            // The definition id appears twice: as the parameter's value, taken from the event, and
            // as an inline member, taken from legacy parameter 1.
            parameter2.Value = findEntityAction.entitydefinitionid;
            parameter2.Selection = false;
            parameter2.Member = new MemberCollection();
            parameter2.Member.Add(new Member { Name = "EntityDefinitionId", Source = "inline", MemberType = "System.String", Value = findEntityAction.method.parameters[1].value, Selection = findEntityAction.method.parameters[1].selection });

            // A Name member without a value accompanies the id and shares its selection flag.
            parameter2.Member.Add(new Member { Name = "Name", Source = "inline", MemberType = "System.String", Selection = findEntityAction.method.parameters[1].selection });

            parameters.Add(parameter2);

            Parameter parameter3 = new Parameter();
            parameter3.Direction = "in";
            parameter3.DataType = "Agility.Sdk.Model.Entities.EntityInstanceField[]";
            parameter3.Name = "keyFields";
            parameter3.Selection = findEntityAction.method.parameters[2].selection;
            parameter3.Source = string.Empty;
            parameter3.Field = string.Empty;
            parameter3.Member = new MemberCollection();

            // Key field members are copied like the fields in the create converter: at least three
            // children, the first renamed Id, and a fourth copied only when present.
            foreach (DalsaTix.Core.Model.DotNetController.member member in findEntityAction.method.parameters[2].member)
            {
                Member member1 = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityInstanceField", Selection = member.selection };
                member1.SubMember = new MemberCollection();

                member.member1[0].name = "Id";
                member1.SubMember.Add((GetUpdatedMember(member.member1[0])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[1])));
                member1.SubMember.Add((GetUpdatedMember(member.member1[2])));

                if (member.member1.Length > 3)
                {
                    member1.SubMember.Add((GetUpdatedMember(member.member1[3])));
                }

                parameter3.Member.Add(member1);
            }

            parameters.Add(parameter3);

            parameters.Add(GetFindEntityActionReturnParameter(findEntityAction));

            findEntAction.Method.Parameters = parameters;

            ////End-convert the new method.
            return findEntAction;
        }

        /// <summary>
        /// Builds the return parameter for FindEntity. A single-instance lookup returns an identity
        /// whose Id is written to legacy parameter 3's field. A multi-instance lookup returns one
        /// summary per legacy member, mapping its second child to the instance id and its first
        /// child to an object value.
        /// </summary>
        private static Parameter GetFindEntityActionReturnParameter(DalsaTix.Core.Model.DAS.@event findEntityAction)
        {
            Parameter returnParam = new Parameter();
            returnParam.Direction = "ret";
            returnParam.Name = findEntityAction.method.parameters[3].name;
            returnParam.Selection = findEntityAction.method.parameters[3].selection;
            returnParam.Member = new MemberCollection();

            if (findEntityAction.method.name == "GetSPPEntityDefinitionSingleInstance")
            {
                returnParam.DataType = "Agility.Sdk.Model.Entities.EntityInstanceIdentity";
                returnParam.Source = string.Empty;
                returnParam.Field = string.Empty;

                Member member = new Member { Name = "Id", Source = ConvertSource(findEntityAction.method.parameters[3].source), MemberType = "System.String", Field = findEntityAction.method.parameters[3].field, Selection = findEntityAction.method.parameters[3].selection };
                returnParam.Member.Add(member);
            }
            else
            {
                returnParam.DataType = "Agility.Sdk.Model.Entities.EntityInstanceSummary[]";
                returnParam.Source = findEntityAction.method.parameters[3].source;
                // The multi-instance return parameter is bound to the field of the first legacy
                // member, which must exist.
                returnParam.Field = findEntityAction.method.parameters[3].member[0].field;

                foreach (DalsaTix.Core.Model.DotNetController.member sppmember in findEntityAction.method.parameters[3].member)
                {
                    Member member = new Member { MemberType = "Agility.Sdk.Model.Entities.EntityInstanceSummary", Selection = findEntityAction.method.parameters[3].selection, Source = string.Empty, Field = string.Empty };
                    member.SubMember = new MemberCollection();

                    // The instance id member comes first, built from the legacy second child. The
                    // first child follows as a generic object value.
                    Member innerMember2 = new Member { Name = "EntityInstanceIdentity.Id", Source = sppmember.member1[1].source, MemberType = "System.String", Field = sppmember.member1[1].field, Selection = sppmember.member1[1].selection };
                    member.SubMember.Add(innerMember2);

                    Member innerMember1 = new Member { Name = sppmember.member1[0].name, Source = sppmember.member1[0].source, MemberType = "System.Object", Field = sppmember.member1[0].field, Selection = sppmember.member1[0].selection };
                    member.SubMember.Add(innerMember1);

                    returnParam.Member.Add(member);
                }
            }

            return returnParam;
        }

        /// <summary>
        /// Fills the given DBQuery action with a data access call. The XML statement in legacy
        /// parameter 0 picks the method: sqloperationtype "4" gives ExecuteStoredProcedure, "0"
        /// gives ExecuteQuery, and anything else gives ExecuteNonQuery. The emitted parameters are
        /// always session id, query text, parameter values and return value, in that order. Legacy
        /// parameter 1 supplies the input values, and the last legacy parameter describes the
        /// outputs.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Scope = "member",
            Target = "DalsaTix.Core.Upgrade.Forms.EventConverter.#ConvertToDBQueryAction(DalsaTix.Core.Model.DAS.event,DalsaTix.Core.Model.Forms.Events.DBQueryAction)",
            Justification = "this is ok")]
        private static DBQueryAction ConvertToDBQueryAction(DalsaTix.Core.Model.DAS.@event databaseQueryAction, DBQueryAction databaseQryAction, DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            databaseQryAction.Method = new Method();

            // The operation type is read from the statement as it stands, before CorrectDasQuery
            // rewrites it below.
            XmlDocument xmlDocument = XmlHelper.GetXmlDocument(databaseQueryAction.method.parameters[0].value);
            XmlNode sqlType = xmlDocument.SelectSingleNode("datamanipulationstmt/sqloperationtype");

            string operator1 = string.Empty;

            // A missing or empty sqloperationtype is treated as "0".
            if (sqlType != null && !string.IsNullOrEmpty(sqlType.InnerText))
            {
                operator1 = sqlType.InnerText;
            }
            else
            {
                operator1 = "0";
            }

            if (operator1 == "4")
            {
                databaseQryAction.Method.Name = "ExecuteStoredProcedure";
            }
            else if (operator1 == "0")
            {
                databaseQryAction.Method.Name = "ExecuteQuery";
            }
            else
            {
                databaseQryAction.Method.Name = "ExecuteNonQuery";
            }

            databaseQryAction.Method.ClassName = "TaldeRo.Sdk.DataAccessService";
            // The assembly name and file path are both set to the same dll name.
            databaseQryAction.Method.AssemblyName = databaseQryAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            databaseQryAction.Method.AssemblyLoadType = "File";

            ParameterCollection parameters = new ParameterCollection();

            //// Session Id
            Parameter parameter1 = new Parameter { Direction = "in", Source = "session", Field = "SESSION_ID", DataType = "System.String", Value = string.Empty, PrelimDataType = string.Empty, SubfieldSource = string.Empty, Name = "sessionId", Selection = false };
            // The session id always comes from the SESSION_ID session value, whatever the legacy
            // event holds.
            parameters.Add(parameter1);

            ////Values in First Parameter
            if (!string.IsNullOrEmpty(databaseQueryAction.method.parameters[0].value))
            {
                // The corrected statement is written back into the legacy parameter and then used
                // as the query value. An empty statement is passed through unchanged.
                DasConvertor dasConv = new DasConvertor();
                databaseQueryAction.method.parameters[0].value = dasConv.CorrectDasQuery(databaseQueryAction.method.parameters[0].value);
            }

            //// Query String
            Parameter parameter2 = new Parameter { Direction = databaseQueryAction.method.parameters[0].direction, Source = databaseQueryAction.method.parameters[0].source, DataType = "System.String", Value = databaseQueryAction.method.parameters[0].value };
            // The query parameter keeps the legacy direction and source but has no name. Its value
            // is the statement after correction.
            parameters.Add(parameter2);

            ////Create parameter values array
            Parameter parameter3 = new Parameter { Direction = "in", Source = string.Empty, Field = string.Empty, DataType = "Agility.Sdk.Model.DataAccess.DASParamValue[]", Value = string.Empty, PrelimDataType = string.Empty, SubfieldSource = string.Empty, Name = "parametersValueCollection", Selection = false };

            //// Output Paramater, it can be DataSet ( in ORD Dataset is being referred as Return ) or a StoredProcResults ( SPP has as Ret as prefex before the name of Dataset)
            Parameter parameter4 = new Parameter { Direction = "ret", Field = string.Empty, Value = string.Empty, PrelimDataType = string.Empty, SubfieldSource = string.Empty, Subfield = string.Empty, Name = "Return Parameter", Selection = false };

            // noOfparameters indexes the last legacy parameter, which is read as the description
            // of the outputs.
            int noOfparameters = databaseQueryAction.method.parameters.Length;

            // For queries and non-queries, a ret output with members becomes a DataSet whose
            // members bind to fields, while a ret output without members becomes Int32. Stored
            // procedures skip this branch and are handled below.
            if (operator1 != "4" && databaseQueryAction.method.parameters[noOfparameters - 1].direction == "ret")
            {
                if (databaseQueryAction.method.parameters[noOfparameters - 1].member != null && databaseQueryAction.method.parameters[noOfparameters - 1].member.Length > 0)
                {
                    parameter4.DataType = "DataSet";
                    parameter4.Member = new MemberCollection();

                    foreach (DalsaTix.Core.Model.DotNetController.member member in databaseQueryAction.method.parameters[noOfparameters - 1].member)
                    {
                        Member innerMember1 = new Member { Name = member.name, Source = ConvertSource(member.source), MemberType = "System.String", Field = member.field, Value = member.value, Selection = member.selection, Index = member.index };

                        // The converted source is replaced at once by GetControlType's class for
                        // the member's field.
                        innerMember1.Source = GetControlType(innerMember1.Field, sfdl);

                        parameter4.Member.Add(innerMember1);
                    }
                }
                else
                {
                    parameter4.DataType = "System.Int32";
                }
            }

            // Stored procedures return StoredProcResults with two members. Resultset binds to a
            // form field when the first output member is named ResultSet and has a field.
            // OutParamInfo holds one DASParamValue for each remaining output member, with its
            // name, its type and the field that receives its value.
            if (operator1 == "4")
            {
                parameter4.DataType = "Agility.Sdk.Model.DataAccess.StoredProcResults";

                MemberCollection members = new MemberCollection();
                Member returnResultset = new Member();
                returnResultset.Name = "Resultset";
                returnResultset.MemberType = "DataSet";
                returnResultset.Source = string.Empty;

                // The ResultSet test compares the first output member's name exactly. An empty
                // field keeps Source empty, and a non-empty field sets it to form.
                if (databaseQueryAction.method.parameters[noOfparameters - 1] != null && databaseQueryAction.method.parameters[noOfparameters - 1].member != null && databaseQueryAction.method.parameters[noOfparameters - 1].member.Length >= 1 && databaseQueryAction.method.parameters[noOfparameters - 1].member[0].name == "ResultSet")
                {
                    returnResultset.Field = databaseQueryAction.method.parameters[noOfparameters - 1].member[0].field;
                    returnResultset.Selection = databaseQueryAction.method.parameters[noOfparameters - 1].member[0].selection;

                    if (string.IsNullOrEmpty(returnResultset.Field))
                    {
                        returnResultset.Field = string.Empty;
                    }
                    else
                    {
                        returnResultset.Source = "form";
                    }
                }

                members.Add(returnResultset);

                Member outParamInfo = new Member();
                outParamInfo.Name = "OutParamInfo";
                outParamInfo.MemberType = "Agility.Sdk.Model.DataAccess.DASParamValue[]";

                // paramcounter is the index of the first output member treated as an out
                // parameter: 1 when member 0 is the ResultSet and more members follow, otherwise
                // 0. Example: [ResultSet, p1, p2] gives p1 and p2; [p1, p2] gives both;
                // [ResultSet] alone gives none.
                int paramcounter = 0;
                bool isdataset = false;
                if (databaseQueryAction.method.parameters[noOfparameters - 1] != null && databaseQueryAction.method.parameters[noOfparameters - 1].member != null && databaseQueryAction.method.parameters[noOfparameters - 1].member[0] != null
                    && databaseQueryAction.method.parameters[noOfparameters - 1].member[0].name == "ResultSet")
                {
                    isdataset = true;
                    if (databaseQueryAction.method.parameters[noOfparameters - 1].member.Length >= 2)
                    {
                        paramcounter = 1;
                    }
                }

                MemberCollection paramInfocollection = new MemberCollection();

                if (databaseQueryAction.method.parameters[noOfparameters - 1] != null && databaseQueryAction.method.parameters[noOfparameters - 1].member != null && databaseQueryAction.method.parameters[noOfparameters - 1].member.Length > 0)
                {
                    if (isdataset && paramcounter == 1 || !isdataset)
                    {
                        for (int counter = paramcounter; counter < databaseQueryAction.method.parameters[noOfparameters - 1].member.Length; counter++)
                        {
                            Member innerMember1 = new Member();
                            innerMember1.MemberType = "Agility.Sdk.Model.DataAccess.DASParamValue";
                            innerMember1.Source = string.Empty;
                            MemberCollection submembers = new MemberCollection();
                            Member name = new Member();
                            name.Field = string.Empty;
                            name.MemberType = "System.String";
                            name.Name = "Name";
                            name.Source = "inline";
                            // Name and type are passed as inline literals from the legacy output
                            // member.
                            name.Value = databaseQueryAction.method.parameters[noOfparameters - 1].member[counter].name;
                            submembers.Add(name);
                            Member type = new Member();
                            type.Field = string.Empty;
                            type.MemberType = "System.Int16";
                            type.Name = "Type";
                            type.Source = "inline";
                            // The type is copied as the legacy member gives it. Input values, in
                            // contrast, go through GetDASFieldType.
                            type.Value = databaseQueryAction.method.parameters[noOfparameters - 1].member[counter].type;
                            submembers.Add(type);
                            Member value = new Member();
                            value.Field = databaseQueryAction.method.parameters[noOfparameters - 1].member[counter].field;
                            value.MemberType = "System.Object";
                            value.Name = "Value";
                            value.Source = databaseQueryAction.method.parameters[noOfparameters - 1].member[counter].source;

                            value.Value = string.Empty;
                            value.Selection = databaseQueryAction.method.parameters[noOfparameters - 1].member[counter].selection;
                            // The value's legacy source is replaced by GetControlType's class for
                            // its field.
                            value.Source = GetControlType(value.Field, sfdl);
                            submembers.Add(value);
                            innerMember1.SubMember = submembers;
                            paramInfocollection.Add(innerMember1);
                        }
                    }
                }

                outParamInfo.SubMember = paramInfocollection;

                members.Add(outParamInfo);

                parameter4.Member = members;
            }

            // Input values come from legacy parameter 1's array elements. Only the first field of
            // each element is read: its name becomes the value name, its type goes through
            // GetDASFieldType, and the value is bound to the field itself.
            if (databaseQueryAction.method.parameters[1].direction != "ret" && databaseQueryAction.method.parameters[1].arrayelement != null && databaseQueryAction.method.parameters[1].arrayelement.Length > 0)
            {
                parameter3.Member = new MemberCollection();

                foreach (DalsaTix.Core.Model.DotNetController.arrayelement arrayElementParam in databaseQueryAction.method.parameters[1].arrayelement)
                {
                    // Each input becomes a DASParamValue with Name, Type and Value children, all
                    // at index 0.
                    Member innerMember = new Member { Source = string.Empty, MemberType = "Agility.Sdk.Model.DataAccess.DASParamValue", Selection = false, Index = 0 };
                    innerMember.SubMember = new MemberCollection();

                    Member innerMember1 = new Member { Name = "Name", Source = "inline", MemberType = "System.String", Value = arrayElementParam.arrayelementfield[0].field, Field = string.Empty, Selection = false, Index = 0 };
                    innerMember.SubMember.Add(innerMember1);

                    // The numeric type code is stored as an invariant-culture string. Example:
                    // "integer" becomes "9".
                    Member innerMember2 = new Member { Name = "Type", Source = "inline", MemberType = "System.Int16", Value = Convert.ToString(GetDASFieldType(arrayElementParam.arrayelementfield[0].type), CultureInfo.InvariantCulture), Field = string.Empty, Selection = false, Index = 0 };
                    innerMember.SubMember.Add(innerMember2);

                    bool flag = false;
                    // Selection is set when the field name contains a dot, as in a table and
                    // column reference.
                    if (arrayElementParam.arrayelementfield[0].field.IndexOf(".", StringComparison.Ordinal) > -1)
                    {
                        flag = true;
                    }

                    Member innerMember3 = new Member { Name = "Value", Source = arrayElementParam.arrayelementfield[0].source, MemberType = "System.Object", Value = string.Empty, Field = arrayElementParam.arrayelementfield[0].field, Selection = flag, Index = 0 };

                    innerMember3.Source = GetControlType(innerMember3.Field, sfdl);

                    innerMember.SubMember.Add(innerMember3);

                    parameter3.Member.Add(innerMember);
                }
            }

            // parameter3 is added even when there are no input values. Its Member is then left
            // unassigned.
            parameters.Add(parameter3);
            parameters.Add(parameter4);

            databaseQryAction.Method.Parameters = parameters;

            return databaseQryAction;
        }

        /// <summary>
        /// Maps a legacy DAS field type name to its numeric code, case-sensitively. Unknown names
        /// and null give 0, the same code as "string".
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required.")]
        private static short GetDASFieldType(string type)
        {
            switch (type)
            {
                case "string":
                    return 0;

                case "datetime":
                    return 1;

                case "numeric":
                    return 2;

                case "binary":
                    return 3;

                case "boolean":
                    return 4;

                case "text":
                    return 6;

                case "other":
                    return 5;

                case "guid":
                    return 7;

                case "smallint":
                    return 8;

                case "integer":
                    return 9;

                case "single":
                    return 10;

                case "double":
                    return 11;

                case "money":
                    return 12;

                case "bstr":
                    return 13;

                case "decimal":
                    return 14;

                case "tinyint":
                    return 15;

                case "utinyint":
                    return 16;

                case "usmallint":
                    return 17;

                case "uint":
                    return 18;

                case "bigint":
                    return 19;

                case "ubigint":
                    return 20;

                case "wstring":
                    return 21;

                case "dbdatetime":
                    return 22;

                case "dbtime":
                    return 23;

                case "dbtimestamp":
                    return 24;

                case "varnumeric":
                    return 25;

                case "lvarchar":
                    return 26;

                case "varwchar":
                    return 27;

                case "lvarwchar":
                    return 28;

                case "varbinary":
                    return 29;

                case "lvarbinary":
                    return 30;

                case "float":
                    return 31;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps a lower-case legacy control type to FormControlType. "imagebutton" shares Button,
        /// "panel" maps to Label and "tab" maps to Attachment. Unknown names give
        /// InvalidFormControl.
        /// </summary>
        private static FormControlType GetFormControlType(string controlType)
        {
            switch (controlType)
            {
                case "label":
                    return FormControlType.Label;

                case "edit":
                    return FormControlType.Edit;

                case "calendar":
                    return FormControlType.Calendar;

                case "button":
                case "imagebutton":
                    return FormControlType.Button;

                case "image":
                    return FormControlType.Image;

                case "dropdown":
                    return FormControlType.DropDown;

                case "checkbox":
                    return FormControlType.Checkbox;

                case "table":
                    return FormControlType.Table;

                case "gridview":
                    return FormControlType.Gridview;

                case "radiobuttonlist":
                    return FormControlType.RadioButtonList;

                case "panel":
                    return FormControlType.Label;

                case "tab":
                    return FormControlType.Attachment;

                case "hyperlink":
                    return FormControlType.HyperLink;

                case "horizontalrule":
                    return FormControlType.HorizontalRule;

                case "embedwebpage":
                    return FormControlType.EmbedWebPage;

                case "reportviewer":
                    return FormControlType.ReportViewer;

                case "sppentityinstance":
                    return FormControlType.EntityInstance;

                case "dashboard":
                    return FormControlType.Dashboard;

                default:
                    return FormControlType.InvalidFormControl;
            }
        }

        /// <summary>
        /// Classifies a field name as "form", "session", "formvariable" or "inline", for the source
        /// mappers. Reads the static formInfo set by UpgradeEvents. Example: "Grid.Col1" is classed
        /// as form even when no such field exists.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is Ok", MessageId = "sfdl")]
        private static string GetControlType(string fieldName, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity)
        {
            ArgumentValidator.ValidateForNotNull("sfdl", sfdlEntity);
            string controlType = string.Empty;

            // Data element ids are checked first. A name that matches none but contains a dot
            // still counts as form.
            if (GetFieldFromID(fieldName, sfdlEntity.dataelements) != null)
            {
                controlType = "form";
            }
            else
            {
                char[] split = new char[] { '.' };

                if (string.IsNullOrEmpty(controlType))
                {
                    if (fieldName.IndexOf(".", StringComparison.Ordinal) > -1)
                    {
                        controlType = "form";
                    }
                }
            }

            if (string.IsNullOrEmpty(controlType))
            {
                // A global variable takes precedence over a form variable with the same name. A
                // name that is neither is treated as inline.
                if (formInfo.GlobalVariables != null && IsSolutionVariable(formInfo.GlobalVariables, fieldName))
                {
                    controlType = "session";
                }
                else if (sfdlEntity.formproperties.formvariables != null && IsFormVariable(sfdlEntity.formproperties.formvariables, fieldName))
                {
                    controlType = "formvariable";
                }
                else
                {
                    controlType = "inline";
                }
            }

            return controlType;
        }

        /// <summary>
        /// Returns true when a session variable's identity name equals the field name exactly, case
        /// included.
        /// </summary>
        private static bool IsSolutionVariable(Model.Variables.SessionVariableCollection sessionVariableCollection, string fieldName)
        {
            bool returnVal = false;

            foreach (Model.Variables.SessionVariable sessionVariable in sessionVariableCollection)
            {
                if (sessionVariable.Identity.Name == fieldName)
                {
                    returnVal = true;
                    break;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Returns a field's legacy type name: a data element's properties.fieldtype, else the
        /// vartype of the first form variable with that id, else "string".
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is Ok", MessageId = "sfdl")]
        private static string GetFieldType(string fieldName, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity)
        {
            ArgumentValidator.ValidateForNotNull("sfdl", sfdlEntity);
            string returnVal = string.Empty;
            DalsaTix.Core.Model.DAS.field field = GetFieldFromID(fieldName, sfdlEntity.dataelements);

            if (field != null)
            {
                returnVal = field.properties.fieldtype;
            }
            else if (sfdlEntity.formproperties.formvariables != null && IsFormVariable(sfdlEntity.formproperties.formvariables, fieldName))
            {
                foreach (DalsaTix.Core.Model.DAS.formvar formvar in sfdlEntity.formproperties.formvariables)
                {
                    if (formvar.varid == fieldName)
                    {
                        returnVal = formvar.vartype;
                        break;
                    }
                }
            }
            else
            {
                // A name that is neither a data element nor a form variable is reported as
                // "string".
                returnVal = "string";
            }

            return returnVal;
        }

        /// <summary>
        /// Flattens every field of every field group into one list, in group order and then field
        /// order. The array and each group's field list must be non-null.
        /// </summary>
        private static ArrayList GetAllFields(DalsaTix.Core.Model.DAS.fieldgroup[] fieldgroupArray)
        {
            ArrayList arrayOfFields = new ArrayList();
            foreach (DalsaTix.Core.Model.DAS.fieldgroup fieldgroup in fieldgroupArray)
            {
                foreach (DalsaTix.Core.Model.DAS.field field in fieldgroup.field)
                {
                    arrayOfFields.Add(field);
                }
            }

            return arrayOfFields;
        }

        /// <summary>
        /// Returns the first field whose fieldid equals the name exactly, or null when none
        /// matches.
        /// </summary>
        private static DalsaTix.Core.Model.DAS.field GetFieldFromID(string fieldName, DalsaTix.Core.Model.DAS.fieldgroup[] fieldgroupArray)
        {
            DalsaTix.Core.Model.DAS.field retField = null;
            foreach (DalsaTix.Core.Model.DAS.field field in GetAllFields(fieldgroupArray))
            {
                if (field.fieldid == fieldName)
                {
                    retField = field;
                    break;
                }
            }

            return retField;
        }

        /// <summary>
        /// Returns true when a form variable's varid equals the name exactly.
        /// </summary>
        private static bool IsFormVariable(DalsaTix.Core.Model.DAS.formvar[] formvariables, string fieldName)
        {
            bool returnVal = false;
            foreach (DalsaTix.Core.Model.DAS.formvar formvar in formvariables)
            {
                if (formvar.varid == fieldName)
                {
                    returnVal = true;
                    break;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Rebuilds a RESTful Service event as ExecuteRestfulWebService on the SDK server service.
        /// The first seven members of legacy parameter 0 give, in order: category id, web service
        /// id, HTTP verb, URI, request, request type and suspend-on-error flag. Parameters 1, 2 and
        /// 3 supply the inputs, the request expressions and the response targets. Parameters 1 and
        /// 2 may lack members; parameter 3 needs at least three.
        /// </summary>
        private static RestfulServiceAction ConvertRestfulWebservice(DalsaTix.Core.Model.DAS.@event restSetvicesppEvent)
        {
            ////Start-create the new method
            RestfulServiceAction restsetServiceMethod = new RestfulServiceAction();
            restsetServiceMethod.Method = new Method();
            restsetServiceMethod.Method.Name = "ExecuteRestfulWebService";
            restsetServiceMethod.Method.ClassName = "TaldeRo.Sdk.ServerService";
            restsetServiceMethod.Method.AssemblyName = "TaldeRo.Sdk.dll";
            restsetServiceMethod.Method.AssemblyLoadType = "File";
            restsetServiceMethod.Method.DupMethodNoSpecified = true;
            restsetServiceMethod.Method.DupMethodNo = 1;
            ////Add the parameters for the method
            ParameterCollection parameters = new ParameterCollection();

            // First parameter.
            Parameter param1 = new Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Field = param1.Value = "SESSION_ID";
            param1.Source = "Session";
            parameters.Add(param1);

            // Second parameter.
            Parameter param2 = new Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.References.WebServices.RestfulService";
            param2.Name = "restfulService";
            param2.Member = new MemberCollection();
            // CategoryId and WebServiceId are passed as inline literals taken from the first two
            // members.
            param2.Member.Add(new Member { MemberType = "System.String", Name = "CategoryId", Source = "inline", Value = restSetvicesppEvent.method.parameters[0].member[0].value });
            param2.Member.Add(new Member { MemberType = "System.String", Name = "WebServiceId", Source = "inline", Value = restSetvicesppEvent.method.parameters[0].member[1].value });

            Member newMemberForHttpVerb = new Member { MemberType = "System.Int16", Name = "HttpVerb", Source = "inline" };
            // The verb is matched, ignoring case, against the HttpVerb member names and encoded as
            // Get 0, Post 1, Put 2 and Delete 3. Any other value also gives 0.
            short httpVerb = 0;
            if (string.Compare(restSetvicesppEvent.method.parameters[0].member[2].value, HttpVerb.Get.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                httpVerb = 0;
            }
            else if (string.Compare(restSetvicesppEvent.method.parameters[0].member[2].value, HttpVerb.Post.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                httpVerb = 1;
            }
            else if (string.Compare(restSetvicesppEvent.method.parameters[0].member[2].value, HttpVerb.Put.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                httpVerb = 2;
            }
            else if (string.Compare(restSetvicesppEvent.method.parameters[0].member[2].value, HttpVerb.Delete.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                httpVerb = 3;
            }

            newMemberForHttpVerb.Value = httpVerb.ToString(CultureInfo.InvariantCulture);
            param2.Member.Add(newMemberForHttpVerb);

            param2.Member.Add(new Member { MemberType = "System.String", Name = "Uri", Source = "inline", Value = restSetvicesppEvent.method.parameters[0].member[3].value });

            param2.Member.Add(new Member { MemberType = "System.String", Name = "Request", Source = "inline", Value = restSetvicesppEvent.method.parameters[0].member[4].value });

            Member newMemberForRequestType = new Member { MemberType = "System.Int16", Name = "RequestType", Source = "inline" };
            // The request type is 1 when the legacy value equals the Xml format name ignoring
            // case, otherwise 0.
            short dataType = 0;

            if (string.Compare(restSetvicesppEvent.method.parameters[0].member[5].value, DataFormat.Xml.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                dataType = 1;
            }

            newMemberForRequestType.Value = dataType.ToString(CultureInfo.InvariantCulture);
            param2.Member.Add(newMemberForRequestType);
            // The suspend flag is passed as the legacy string value, typed Boolean.
            param2.Member.Add(new Member { MemberType = "System.Boolean", Name = "SuspendJobOnError", Source = "inline", Value = restSetvicesppEvent.method.parameters[0].member[6].value });

            parameters.Add(param2);

            // Third parameter.
            Parameter param3 = new Parameter();
            param3.DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]";
            param3.Name = "inputs";
            param3.Direction = "in";
            param3.Source = string.Empty;
            param3.Field = string.Empty;
            param3.Value = string.Empty;
            param3.Member = new MemberCollection();

            if (restSetvicesppEvent.method.parameters[1] != null && restSetvicesppEvent.method.parameters[1].member != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.member spp_member in restSetvicesppEvent.method.parameters[1].member)
                {
                    Member member1 = new Member();
                    member1.MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceInput";
                    MemberCollection submembers = new MemberCollection();
                    Member innerMember = new Member();
                    innerMember.MemberType = "System.String";
                    innerMember.Name = "Name";
                    innerMember.Source = "inline";
                    // Each input maps its three legacy children, in order, to Name, WebServiceType
                    // and Value.
                    innerMember.Value = spp_member.member1[0].value;
                    submembers.Add(innerMember);

                    Member innerMember1 = new Member();
                    innerMember1.MemberType = "System.Int16";
                    innerMember1.Name = "WebServiceType";
                    innerMember1.Source = "inline";
                    innerMember1.Value = spp_member.member1[1].value;
                    submembers.Add(innerMember1);

                    Member innerMember2 = new Member();
                    innerMember2.MemberType = "System.Object";
                    innerMember2.Name = "Value";
                    innerMember2.Source = "inline";
                    // Source, Value and Field all end up holding the third child's value, which
                    // replaces the inline source set on the line before.
                    innerMember2.Source = innerMember2.Value = innerMember2.Field = spp_member.member1[2].value;
                    submembers.Add(innerMember2);

                    member1.SubMember = submembers;

                    param3.Member.Add(member1);
                }
            }

            parameters.Add(param3);

            // fourth parameter

            Parameter param4 = new Parameter();
            param4.DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression[]";
            param4.Name = "expressions";
            param4.Direction = "in";
            param4.Source = string.Empty;
            param4.Field = string.Empty;
            param4.Value = string.Empty;
            param4.Member = new MemberCollection();

            if (restSetvicesppEvent.method.parameters[2] != null && restSetvicesppEvent.method.parameters[2].member != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.member sppMember in restSetvicesppEvent.method.parameters[2].member)
                {
                    Member member1 = new Member();
                    member1.MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression";
                    MemberCollection submembers = new MemberCollection();
                    Member innerMember = new Member();
                    innerMember.MemberType = "System.String";
                    innerMember.Name = "Path";
                    innerMember.Source = "inline";
                    innerMember.Value = sppMember.member1[0].value;
                    submembers.Add(innerMember);

                    Member innerMember1 = new Member();
                    innerMember1.MemberType = "System.Object";
                    innerMember1.Name = "Value";
                    // Each expression's path is inline, and its value keeps the legacy binding of
                    // the second child.
                    innerMember1.Source = sppMember.member1[1].source;
                    innerMember1.Value = sppMember.member1[1].value;
                    innerMember1.Field = sppMember.member1[1].field;
                    submembers.Add(innerMember1);

                    member1.SubMember = submembers;

                    param4.Member.Add(member1);
                }
            }

            parameters.Add(param4);

            // fifth parameter.
            Parameter param5 = new Parameter();
            param5.Direction = "ret";
            param5.DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceOutput";
            param5.Name = "restfulServiceOutputEntity";
            param5.Source = string.Empty;
            param5.Field = string.Empty;
            param5.Value = string.Empty;
            param5.Member = new MemberCollection();

            Member member = new Member();
            member.MemberType = "System.String";
            member.Name = "Response";
            // Response and ErrorCode point wherever the first two legacy output members point.
            member.Source = restSetvicesppEvent.method.parameters[3].member[0].source;
            member.Value = restSetvicesppEvent.method.parameters[3].member[0].value;
            member.Field = restSetvicesppEvent.method.parameters[3].member[0].field;
            param5.Member.Add(member);

            Member memberForErrorCode = new Member();
            memberForErrorCode.MemberType = "System.Int16";
            memberForErrorCode.Name = "ErrorCode";
            memberForErrorCode.Source = restSetvicesppEvent.method.parameters[3].member[1].source;
            memberForErrorCode.Value = restSetvicesppEvent.method.parameters[3].member[1].value;
            memberForErrorCode.Field = restSetvicesppEvent.method.parameters[3].member[1].field;
            param5.Member.Add(memberForErrorCode);

            Member newMemberExpressions = new Member();
            newMemberExpressions.MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression[]";
            newMemberExpressions.Name = "Expressions";
            newMemberExpressions.Source = "inline";

            // An output expression entry without children gets an empty Value and Field. Either
            // way, SubMember receives a collection, which is empty when there are no children.
            if (restSetvicesppEvent.method.parameters[3].member[2].member1 == null)
            {
                newMemberExpressions.Value = newMemberExpressions.Field = string.Empty;
            }

            MemberCollection newMemberExpressionsCollection = new MemberCollection();

            if (restSetvicesppEvent.method.parameters[3].member[2].member1 != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.member sppMember in restSetvicesppEvent.method.parameters[3].member[2].member1)
                {
                    Member member1 = new Member();
                    member1.MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression";
                    Member innerMember1 = new Member();
                    innerMember1.MemberType = "System.Object";
                    innerMember1.Name = "Value";
                    innerMember1.Source = sppMember.member1[0].source;
                    innerMember1.Value = sppMember.member1[0].value;
                    innerMember1.Field = sppMember.member1[0].field;
                    // An expression whose second child is form-bound takes that field and source,
                    // with an empty value. Otherwise Source, Value and Field are all set to the
                    // first child's field.
                    if (sppMember.member1[1].source == "form")
                    {
                        innerMember1.Field = sppMember.member1[1].field;
                        innerMember1.Source = sppMember.member1[1].source;
                        innerMember1.Value = string.Empty;
                    }
                    else
                    {
                        innerMember1.Source = innerMember1.Value = innerMember1.Field = sppMember.member1[0].field;
                    }

                    member1.SubMember.Add(innerMember1);

                    newMemberExpressionsCollection.Add(member1);
                }
            }

            newMemberExpressions.SubMember = newMemberExpressionsCollection;
            param5.Member.Add(newMemberExpressions);

            parameters.Add(param5);
            restsetServiceMethod.Method.Parameters = parameters;
            ////End-convert the new method.

            return restsetServiceMethod;
        }

        /// <summary>
        /// Returns true when any known reference has the same path, ignoring case. A null
        /// collection counts as no match.
        /// </summary>
        private static bool IsExistingReference(DotNetReferenceCollection dotNetReferences, DotNetReference selectedReference)
        {
            bool isExisting = false;

            if (dotNetReferences != null)
            {
                foreach (DotNetReference reference in dotNetReferences)
                {
                    if (string.Compare(reference.ReferenceInfo.ReferencePath, selectedReference.ReferenceInfo.ReferencePath, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isExisting = true;
                        break;
                    }
                }
            }

            return isExisting;
        }

        /// <summary>
        /// Determines a field's control type from the form definition. An exact id match returns
        /// that field's properties.type. Otherwise a dotted id is split into a table or control and
        /// a subfield, and the subfield is looked up in that order: Text or Value on a non-table
        /// control, a table column, a custom control or tab field, and finally the prefix control's
        /// type. Form variables give "formvariable" and global variables give "session". Anything
        /// else, including null, gives "inline".
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "This is Ok")]
        private static string DetermineFieldType(string fieldId, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity)
        {
            string fieldType = string.Empty;

            ArrayList arrFormFields = GetAllFields(sfdlEntity.dataelements);

            // A null id skips every lookup and ends as "inline".
            if (fieldId != null)
            {
                char[] splitFieldId = new char[] { '.' };

                foreach (DalsaTix.Core.Model.DAS.field field in arrFormFields)
                {
                    if (field.fieldid == fieldId)
                    {
                        fieldType = field.properties.type;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(fieldType))
                {
                    string subFieldId = fieldId;
                    string tableName = string.Empty;

                    if (fieldId.IndexOf(".", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        // Only the first two dot-separated parts are used. Example: "Orders.Qty"
                        // gives table "Orders" and subfield "Qty".
                        string[] components = fieldId.Split(splitFieldId);
                        subFieldId = components[1];
                        tableName = components[0];
                    }

                    foreach (DalsaTix.Core.Model.DAS.field field in arrFormFields)
                    {
                        // The Text and Value subfields of a non-table control report the control's
                        // own type. Example: "Status.Text" on a dropdown gives the dropdown's
                        // type.
                        if (field.fieldid == tableName && (field.properties.type != "table"))
                        {
                            if (subFieldId == "Text" || subFieldId == "Value")
                            {
                                fieldType = field.properties.type;
                                break;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(fieldType))
                    {
                        // An undotted id arrives here with an empty table name, so
                        // RetrieveFieldType skips the column search.
                        RetrieveFieldType(subFieldId, ref fieldType, tableName, arrFormFields);
                    }

                    if (string.IsNullOrEmpty(fieldType))
                    {
                        // Falls back to the prefix control's type whatever the subfield is.
                        // Example: "Status.Other" on a dropdown Status gives the dropdown's type.
                        foreach (DalsaTix.Core.Model.DAS.field field in arrFormFields)
                        {
                            if (field.fieldid == tableName && (field.properties.type != "table"))
                            {
                                fieldType = field.properties.type;
                                break;
                            }
                        }
                    }

                    // Variables are looked up by the full id, dots included.
                    if (string.IsNullOrEmpty(fieldType) && sfdlEntity.formproperties.formvariables != null && IsFormVariable(sfdlEntity.formproperties.formvariables, fieldId))
                    {
                        fieldType = "formvariable";
                    }

                    // Here form variables are checked before global variables, the reverse of the
                    // order in GetControlType.
                    if (string.IsNullOrEmpty(fieldType) && formInfo.GlobalVariables != null && IsSolutionVariable(formInfo.GlobalVariables, fieldId))
                    {
                        fieldType = "session";
                    }
                }
            }

            if (string.IsNullOrEmpty(fieldType))
            {
                fieldType = "inline";
            }

            return fieldType;
        }

        /// <summary>
        /// Sets fieldType when the subfield id is a column of the named table ("column", or
        /// "ButtonColumn" for a button column), a custom control with that id, or a field with that
        /// id placed on a tab ("tab"). It stops after the first hit. It does nothing for a blank
        /// id, and fieldType may stay empty.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "This is Ok")]
        private static void RetrieveFieldType(string fieldId, ref string fieldType, string tableName, System.Collections.ArrayList formFields)
        {
            if (fieldId.Trim() == string.Empty)
            {
                return;
            }

            foreach (DalsaTix.Core.Model.DAS.field field in formFields)
            {
                // The test sits at the top of each iteration, so the loop ends on the iteration
                // after a match. A fieldType that was already set on entry also ends it at once.
                if (!string.IsNullOrEmpty(fieldType))
                {
                    return;
                }

                if (field.properties != null)
                {
                    // The subfield is compared exactly with column titles, not with column ids.
                    if (field.properties.type == "table" && field.fieldid == tableName && !string.IsNullOrEmpty(tableName))
                    {
                        if (field.columns != null)
                        {
                            int columnNumber = 0;

                            foreach (DalsaTix.Core.Model.DAS.column column in field.columns)
                            {
                                if (column.title == fieldId)
                                {
                                    if (column.type != "ButtonColumn")
                                    {
                                        fieldType = "column";
                                    }
                                    else
                                    {
                                        fieldType = "ButtonColumn";
                                    }

                                    break;
                                }

                                columnNumber++;
                            }
                        }
                    }
                    else if (field.properties.type == "formcustomcontrol")
                    {
                        // A custom control matches on its id and reports its own type,
                        // formcustomcontrol.
                        if (fieldId == field.fieldid)
                        {
                            fieldType = field.properties.type;
                        }
                    }
                    else if (field.fieldid == fieldId && !string.IsNullOrEmpty(field.properties.tabname))
                    {
                        // A field with that id and a non-empty tabname is reported as "tab".
                        fieldType = "tab";
                    }
                }
            }
        }

        /// <summary>
        /// Maps a source name to a ParameterSource name. Empty or null gives "Inline", SiteVariable
        /// and session give "Session", and unknown names fall back to "Form". Example:
        /// GetControlType's "formvariable" becomes "FormVariable".
        /// </summary>
        private static string GetParameterSourceIndicator(string source)
        {
            ParameterSource parameterSource = ParameterSource.Form;

            if (string.IsNullOrEmpty(source))
            {
                return Convert.ToString(ParameterSource.Inline, CultureInfo.InvariantCulture);
            }

            switch (source)
            {
                case "Form":
                case "form":
                    parameterSource = ParameterSource.Form;
                    break;

                case "FormVariable":
                case "formvariable":
                    parameterSource = ParameterSource.FormVariable;
                    break;

                case "Inline":
                case "inline":
                    parameterSource = ParameterSource.Inline;
                    break;

                case "NotSet":
                    parameterSource = ParameterSource.NotSet;
                    break;

                case "SiteVariable":
                case "session":
                    parameterSource = ParameterSource.Session;
                    break;
            }

            return Convert.ToString(parameterSource, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies the events into an ArrayList, or returns null when there are none.
        /// </summary>
        private static ArrayList GetAllActions(DalsaTix.Core.Model.DAS.SfdlEntity sfdl)
        {
            ArrayList actions = null;

            if (sfdl.events != null && sfdl.events.Length > 0)
            {
                actions = new ArrayList();

                foreach (DalsaTix.Core.Model.DAS.@event action in sfdl.events.ToList())
                {
                    actions.Add(action);
                }
            }

            return actions;
        }

        /// <summary>
        /// Returns the display rule whose id equals the given id exactly, or null when none
        /// matches.
        /// </summary>
        private static DalsaTix.Core.Model.DAS.displayrule GetDisplayRule(DalsaTix.Core.Model.DAS.SfdlEntity sfdl, string displayRule)
        {
            if (sfdl.displayrules != null && sfdl.displayrules.Length > 0)
            {
                foreach (DalsaTix.Core.Model.DAS.displayrule rule in sfdl.displayrules.ToList())
                {
                    if (string.Compare(rule.id, displayRule, StringComparison.Ordinal) == 0)
                    {
                        return rule;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true when the field is a condition's id, the value of a form or form-variable
        /// condition, or the id of a setting in either the true or the false settings list.
        /// Comparisons are exact, and a null rule gives false.
        /// </summary>
        private static bool IsFieldIncludedInDisplayRule(string fieldName, DalsaTix.Core.Model.DAS.displayrule displayRule)
        {
            if (displayRule != null)
            {
                if (displayRule.condition != null)
                {
                    foreach (DalsaTix.Core.Model.DAS.condition condition in displayRule.condition)
                    {
                        if (string.Compare(condition.id, fieldName, StringComparison.Ordinal) == 0)
                        {
                            return true;
                        }
                        else if (string.Compare(condition.value, fieldName, StringComparison.Ordinal) == 0)
                        {
                            if (string.Compare(condition.source, "form", StringComparison.Ordinal) == 0 ||
                                string.Compare(condition.source, "formvariable", StringComparison.Ordinal) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (displayRule.displaysetting != null)
                {
                    foreach (DalsaTix.Core.Model.DAS.displaysetting setting in displayRule.displaysetting)
                    {
                        if (string.Compare(setting.id, fieldName, StringComparison.Ordinal) == 0)
                        {
                            return true;
                        }
                    }
                }

                if (displayRule.displaysettingFalse != null)
                {
                    foreach (DalsaTix.Core.Model.DAS.displaysetting setting in displayRule.displaysettingFalse)
                    {
                        if (string.Compare(setting.id, fieldName, StringComparison.Ordinal) == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the calculation rule whose id equals the given id exactly, or null when none
        /// matches.
        /// </summary>
        private static DalsaTix.Core.Model.DAS.calculationrule GetCalculationRule(DalsaTix.Core.Model.DAS.SfdlEntity sfdl, string calculationRule)
        {
            if (sfdl.calculationrules != null && sfdl.calculationrules.Length > 0)
            {
                foreach (DalsaTix.Core.Model.DAS.calculationrule rule in sfdl.calculationrules.ToList())
                {
                    if (string.Compare(rule.id, calculationRule, StringComparison.Ordinal) == 0)
                    {
                        return rule;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true when the field is the rule's calculated target or any element's value,
        /// compared exactly. The rule must be non-null.
        /// </summary>
        private static bool IsFieldIncludedInCalculationRule(string fieldName, DalsaTix.Core.Model.DAS.calculationrule calculationRule)
        {
            if (string.Compare(calculationRule.calculatedfieldid, fieldName, StringComparison.Ordinal) == 0)
            {
                return true;
            }

            if (calculationRule.calculationelements != null)
            {
                foreach (DalsaTix.Core.Model.DAS.calculationelement element in calculationRule.calculationelements)
                {
                    if (string.Compare(element.value, fieldName, StringComparison.Ordinal) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether a control is used by an event's method parameters or by its return-data
        /// mappings. Field references are compared on the part before the first dot. Example:
        /// "Orders.Qty" matches control "Orders".
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        private static bool IsFormParamUsedInEvent(string controlName, DalsaTix.Core.Model.DAS.@event eventDetails)
        {
            char[] split = new char[] { '.' };

            if (eventDetails.method != null)
            {
                foreach (DalsaTix.Core.Model.DotNetController.param parameter in eventDetails.method.parameters)
                {
                    // Parameters with a form, form-variable or empty source are searched through
                    // their array elements, or else through their field and subfield, and also
                    // through nested members. For any other source, including null, only the
                    // prefix of the field is compared.
                    if (string.Compare(parameter.source, "form", StringComparison.Ordinal) == 0 || string.Compare(parameter.source, string.Empty, StringComparison.Ordinal) == 0 || string.Compare(parameter.source, "formvariable", StringComparison.Ordinal) == 0)
                    {
                        if (parameter.arrayelement != null)
                        {
                            foreach (DalsaTix.Core.Model.DotNetController.arrayelement arrayElement in parameter.arrayelement)
                            {
                                // Array elements of the variable element type named in the string
                                // are skipped.
                                if (arrayElement.type != "Singularity.Spp.Variable")
                                {
                                    foreach (DalsaTix.Core.Model.DotNetController.arrayelementfield arrayelementField in arrayElement.arrayelementfield)
                                    {
                                        // Only form-sourced array fields count, and each is
                                        // compared on the part before its first dot.
                                        if (string.Compare(arrayelementField.field.Split(split)[0], controlName, StringComparison.Ordinal) == 0 && string.Compare(arrayelementField.source, "form", StringComparison.Ordinal) == 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        else if (parameter.field != null)
                        {
                            string fieldName = string.Empty;
                            string subFieldName = string.Empty;
                            if (parameter.field != null)
                            {
                                fieldName = parameter.field.Split(split)[0];
                            }

                            if (parameter.subfield != null)
                            {
                                subFieldName = parameter.subfield.Split(split)[0];
                            }

                            if (string.Compare(fieldName, controlName, StringComparison.Ordinal) == 0 || string.Compare(subFieldName, controlName, StringComparison.Ordinal) == 0)
                            {
                                return true;
                            }
                        }

                        if (parameter.member != null)
                        {
                            if (IsFieldExistsInMember(controlName, parameter.member))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // For other sources the field prefix is compared regardless of what the
                        // source is.
                        if (parameter != null && parameter.field != null)
                        {
                            if (string.Compare(parameter.field.Split(split)[0], controlName, StringComparison.Ordinal) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // A return-data mapping matches when its control name equals the control exactly.
            if (eventDetails.processreturndata != null && eventDetails.processreturndata != null && eventDetails.processreturndata.datatocontrols != null)
            {
                foreach (DalsaTix.Core.Model.DAS.datatocontrols datatocontroller in eventDetails.processreturndata.datatocontrols)
                {
                    if (datatocontroller.mapping != null)
                    {
                        foreach (DalsaTix.Core.Model.DAS.mapping mapping in datatocontroller.mapping)
                        {
                            if (mapping != null)
                            {
                                if (string.Compare(mapping.controlname, controlName, StringComparison.Ordinal) == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches members recursively for a form or form-variable member whose field, before its
        /// first dot, is the control. The first hit anywhere in the tree returns true.
        /// </summary>
        private static bool IsFieldExistsInMember(string controlName, DalsaTix.Core.Model.DotNetController.memberCollection memberDetails)
        {
            char[] split = new char[] { '.' };
            foreach (DalsaTix.Core.Model.DotNetController.member member in memberDetails)
            {
                if (member != null)
                {
                    if (member.field != null)
                    {
                        string fieldName = member.field.Split(split)[0];
                        // The mixed and/or test is equivalent to: the prefix equals the control,
                        // and the source is form or formvariable.
                        if (string.Compare(fieldName, controlName, StringComparison.Ordinal) == 0 && string.Compare(member.source, "form", StringComparison.Ordinal) == 0 || string.Compare(fieldName, controlName, StringComparison.Ordinal) == 0 && string.Compare(member.source, "formvariable", StringComparison.Ordinal) == 0)
                        {
                            return true;
                        }
                    }

                    // Children are searched even when the member's own field did not match.
                    if (member.member1 != null)
                    {
                        bool isFoundInSubmember = IsFieldExistsInMember(controlName, member.member1);
                        if (isFoundInSubmember)
                        {
                            return isFoundInSubmember;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Static state shared by all calls. UpgradeEvents sets it at the start of each run, and
        /// GetControlType and DetermineFieldType read its GlobalVariables when classifying names.
        /// The initializer provides an empty LegacyFormInfo before the first run.
        /// </summary>
        private static LegacyFormInfo formInfo = new LegacyFormInfo();
        /// <summary>
        /// Ids of display rules consumed by events in the current UpgradeEvents run. The list is
        /// reset at the start of each run and read by ConvertUnusedDispalyRules.
        /// </summary>
        private static List<string> usedDisplayRules = new List<string>();
        /// <summary>
        /// Ids of calculation rules consumed by events in the current UpgradeEvents run. The list
        /// is reset at the start of each run and read by ConvertUnusedCalculationRules.
        /// </summary>
        private static List<string> usedCalculationRules = new List<string>();
    }
}
