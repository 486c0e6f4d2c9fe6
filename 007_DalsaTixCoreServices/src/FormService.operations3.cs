/*
 * Builds, regenerates and looks up forms for the forms server, and runs a deployed form's
 * server-side events. Build operations get one FormBuilder per request from FormBuilderFactory and
 * collect what GenerateForm reports; regeneration reads the stored form and lets the builder for
 * its form type redo it. Runtime lookups take a RuntimeFormIdentity, fill in the default site
 * through SetDefaultSite, resolve the stored id and version through GetRuntimeFormIdentity, then
 * ask HtmlFormsServer for deployed file paths and FormReader for capture layouts. RunFormEvents
 * finds or builds the form's events assembly in the form assemblies folder, loads it and invokes a
 * method of the events executor class by reflection. Every public operation converts any exception
 * into the fault from ProcessExceptionAsFault.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Agility.Common.Validation;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Forms.CodeCompilation;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Common;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Processes;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Users;
using DalsaTix.FormsServer.Html;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.Core.Services
{
    using DataModel = DalsaTix.Core.Model.Server.DataModel;

    /// <summary>
    /// The form operations of the contract that build and regenerate forms through the form
    /// builders, run the deployed form events, and find the deployed form files of the forms
    /// server.
    /// </summary>
    public partial class FormService
    {
        /// <summary>
        /// The class that the forms server compiles the server-side events of a form into.
        /// </summary>
        private const string EventsExecutorClassName = "Galtarix.EventsExecutor";

        /// <summary>
        /// Each BuildFormInfo gets its own builder, chosen by its FormType and BuildFormData, and
        /// every result of every builder is appended in input order, so two infos that each
        /// generate three forms give six results. An exception from any builder ends the whole
        /// call, unlike BuildForms2.
        /// </summary>
        public BuildFormResultCollection BuildActivityForms(string sessionId, BuildFormInfoCollection buildFormInfoCollection)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                // A null collection goes to ArgumentValidator before any builder is made; an empty
                // one returns an empty result.
                ArgumentValidator.ValidateForNotNull("buildFormInfoCollection", buildFormInfoCollection);

                BuildFormResultCollection results = new BuildFormResultCollection();
                foreach (BuildFormInfo buildFormInfo in buildFormInfoCollection)
                {
                    FormBuilder formBuilder = FormBuilderFactory.CreateFormBuilder(buildFormInfo.FormType, buildFormInfo.BuildFormData);
                    foreach (BuildFormResult result in formBuilder.GenerateForm(sessionId))
                    {
                        results.Add(result);
                    }
                }

                return results;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public StringCollection BuildForms(string sessionId, FormType formType, BuildFormData buildFormData)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);

                FormBuilder formBuilder = FormBuilderFactory.CreateFormBuilder(formType, buildFormData);
                // The per-form results that GenerateForm returns are not kept here; only the
                // builder's identity is read afterwards.
                formBuilder.GenerateForm(sessionId);

                // The builder keeps the identity of the form it saved last.
                StringCollection formIds = new StringCollection();
                // A builder with no identity, or an empty Id, gives an empty collection rather
                // than an error, so the result holds zero or one id.
                if (formBuilder.FormIdentity != null && !string.IsNullOrEmpty(formBuilder.FormIdentity.Id))
                {
                    formIds.Add(formBuilder.FormIdentity.Id);
                }

                return formIds;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Unlike BuildActivityForms, the outcome is split into error messages and the identities
        /// of forms built, and every builder is given the optional process before it generates.
        /// </summary>
        public BuildFormResult2 BuildForms2(string sessionId, BuildFormInfoCollection buildFormInfoCollection, Process process = null)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("buildFormInfoCollection", buildFormInfoCollection);

                BuildFormResult2 result = new BuildFormResult2();
                foreach (BuildFormInfo buildFormInfo in buildFormInfoCollection)
                {
                    FormBuilder formBuilder = FormBuilderFactory.CreateFormBuilder(buildFormInfo.FormType, buildFormInfo.BuildFormData);
                    // A null process is passed on as is and leaves the builder's FormProcess null.
                    formBuilder.FormProcess = process;
                    // Only a UserException is caught per form; any other exception leaves the
                    // loop, and the whole call ends in a fault with no result returned.
                    try
                    {
                        foreach (BuildFormResult buildFormResult in formBuilder.GenerateForm(sessionId))
                        {
                            // A result with an empty message counts as success and adds nothing to
                            // Errors.
                            if (!string.IsNullOrEmpty(buildFormResult.ErrorMessage))
                            {
                                result.Errors.Add(buildFormResult.ErrorMessage);
                            }
                        }
                    }
                    catch (UserException userException)
                    {
                        // One form that cannot be built does not stop the others.
                        result.Errors.Add(userException.Message);
                        continue;
                    }

                    // A form whose results carried error messages is still listed when its builder
                    // holds an identity; only a thrown UserException skips this step through the
                    // continue above.
                    if (formBuilder.FormIdentity != null && !string.IsNullOrEmpty(formBuilder.FormIdentity.Id))
                    {
                        result.Forms.Add(formBuilder.FormIdentity);
                    }
                }

                return result;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public bool CheckDirectoryExists(string sessionId, string path)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Any validated session may ask; Directory.Exists returns false for a null, empty
                // or inaccessible path instead of throwing.
                return Directory.Exists(path);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void CreateDirectory(string sessionId, string path)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Only a valid session is required; the folder is made through FileAccessor, not
                // directly through Directory.
                FileAccessor.CreateDirectory(path);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes no session id; it compiles the source text to an assembly file and returns the
        /// errors that CompileHelper fills through its out list.
        /// </summary>
        public List<ErrorInfo> CompileAssembly(string text, string outputAssemblyFileName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("outputAssemblyFileName", outputAssemblyFileName);

                // A bare file name is a form assembly, kept with the other form assemblies.
                string outputPath = Path.IsPathRooted(outputAssemblyFileName)
                    ? outputAssemblyFileName
                    : Path.Combine(FileAccessor.GetFormAssembliesOutputFolder, outputAssemblyFileName);
                // Directory.CreateDirectory does nothing when the folder exists. Example:
                // "Form1.dll" is written to the form assemblies folder, while a rooted
                // "C:\Out\Form1.dll" is used as given and C:\Out is created if needed.
                Directory.CreateDirectory(Path.GetDirectoryName(outputPath));

                List<ErrorInfo> errors;
                new CompileHelper().Compile(text, out errors, outputPath);
                return errors;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public NameValuePairCollection EnableCopilotInsights(string sessionId, FormCopilotInsightsSettings formCopilotInsightsSettings)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("formCopilotInsightsSettings", formCopilotInsightsSettings);

                // Each form gets the insights and is saved as a new released version; the result
                // names each form with its new version.
                NameValuePairCollection result = new NameValuePairCollection();
                // One reader and one writer serve every form of the request.
                FormReader formReader = new FormReader();
                FormWriter formWriter = new FormWriter();
                foreach (FormIdentity formIdentity in formCopilotInsightsSettings.Forms)
                {
                    // Each form is read, changed, checked and saved in its own step, so if
                    // ValidateFormForCopilot throws for one form, the forms before it stay saved
                    // and the ones after it are not touched.
                    Form form = formReader.GetForm(formIdentity);
                    form.UpdateFormDetailsToEnableCopilot(resourceIdentity, formCopilotInsightsSettings.CopilotInsights);
                    form.ValidateFormForCopilot();
                    formWriter.SaveForm(resourceIdentity, form, false, true);
                    // The version is formatted with the invariant culture, so 3.1 is written as
                    // "3.1" whatever the server's locale is.
                    result.Add(new NameValuePair(form.FormIdentity.Name, form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture)));
                }

                return result;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes no session and runs the runtime assembly (isDebug false); ExecuteFormEvents3 makes
        /// the same call after validating a session, and ExecuteTestFormEvents passes isDebug true.
        /// </summary>
        public EventOutputDataCollection ExecuteFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice)
        {
            try
            {
                return this.RunFormEvents(formIdentity, methodName, eventsToExecute, locale, locale2, siteName, formTargetDevice, false);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public EventOutputDataCollection ExecuteFormEvents3(string sessionId, FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Validation comes before the events run, so a session that fails it runs nothing.
                return this.RunFormEvents(formIdentity, methodName, eventsToExecute, locale, locale2, siteName, formTargetDevice, false);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public EventOutputDataCollection ExecuteTestFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice)
        {
            try
            {
                // The true flag makes RunFormEvents look for the debug build of the events
                // assembly first.
                return this.RunFormEvents(formIdentity, methodName, eventsToExecute, locale, locale2, siteName, formTargetDevice, true);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormFileData GetFormJSFileName(RuntimeFormIdentity runtimeFormIdentity, FormType formType, string captureReferenceId, FormTargetDevice formTargetDevice)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                // Must run before the site name is read below; it writes the default site into the
                // caller's own identity object.
                SetDefaultSite(runtimeFormIdentity);

                FormFileData formFileData = new FormFileData();
                HtmlFormsServer formsServer = new HtmlFormsServer();
                // With a capture reference id, the generic document or folder form's path is
                // returned and no capture layout is read; without one, the deployed form's path
                // comes back with its capture layout and locked flag.
                if (!string.IsNullOrEmpty(captureReferenceId))
                {
                    // A document or folder type form is generic: named after the capture type.
                    formFileData.FormJS = formsServer.GetGenericDocOrFolderFormFilePath(runtimeFormIdentity.SiteIdentity.Name, formType, captureReferenceId, runtimeFormIdentity.FormIdentity.Name, runtimeFormIdentity.FormIdentity.Version);
                }
                else
                {
                    formFileData.FormJS = formsServer.GetFormFilePath(runtimeFormIdentity, formTargetDevice);
                    // The layout lookup resolves the stored form through GetRuntimeFormIdentity,
                    // so a form that is not in the store ends in the NoFormInformationFoundInCore
                    // user error.
                    FormCaptureLayoutData captureLayoutData = this.GetCaptureLayoutData(runtimeFormIdentity, formTargetDevice);
                    formFileData.CaptureControlLayout = captureLayoutData.CaptureControlLayout;
                    formFileData.LockedLayout = captureLayoutData.LockedLayout;
                }

                return formFileData;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public CaptureFormInfo GetCaptureFormJSFileName(RuntimeFormIdentity runtimeFormIdentity, FormType formType, string captureReferenceId, double version)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                SetDefaultSite(runtimeFormIdentity);

                // The generic form is deployed on first request; its script path is returned. A
                // caller that gives no name has it named after the capture type.
                string formName = string.IsNullOrEmpty(runtimeFormIdentity.FormIdentity.Name) ? System.Enum.GetName(typeof(FormType), formType) : runtimeFormIdentity.FormIdentity.Name;
                // The browser target is always used here, whatever device the caller has.
                string filePath = new HtmlFormsServer { IsGenericDocumentOrFolderForm = true }.GetGenericDocumentOrFolderTypeForm(formType, captureReferenceId, formName, version, runtimeFormIdentity.SiteIdentity.Name, FormTargetDevice.Browser, false);
                // The class name is the file name without its extension: a path ending in Form1.js
                // gives Form1.
                return new CaptureFormInfo { FilePath = filePath, ClassName = Path.GetFileNameWithoutExtension(filePath) };
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public string GetFormVariantJSFileName(VariantIdentity variantIdentity, RuntimeFormIdentity runtimeFormIdentity, FormType formType, FormTargetDevice formTargetDevice)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                SetDefaultSite(runtimeFormIdentity);

                // A variant is applied over its deployed form in the browser, so the form's file is
                // served, with the variant to apply named in its query.
                string filePath = new HtmlFormsServer().GetFormFilePath(runtimeFormIdentity, formTargetDevice);
                // A version of 0 or below means the latest version of the variant for this form,
                // read from FormReader.
                double variantVersion = variantIdentity.Version > 0
                    ? variantIdentity.Version
                    : new FormReader().GetLatestFormVariantVersion(variantIdentity, runtimeFormIdentity.FormIdentity);
                // Example: path form.js with variant V1 at version 2 gives form.js?Variant=V1_2,
                // and a path that already has a query gets &Variant=V1_2; the invariant culture
                // keeps 2.5 as "2.5".
                return filePath + (filePath.Contains("?") ? "&" : "?") + "Variant=" + variantIdentity.Id + "_" + variantVersion.ToString(CultureInfo.InvariantCulture);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormCaptureLayoutData GetFormCaptureData(RuntimeFormIdentity runtimeFormIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                SetDefaultSite(runtimeFormIdentity);
                // The form is always resolved for the browser target.
                return this.GetCaptureLayoutData(runtimeFormIdentity, FormTargetDevice.Browser);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public Form GetFormUsingRuntimeFormIdentity(string sessionId, RuntimeFormIdentity runtimeFormIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                SetDefaultSite(runtimeFormIdentity);

                // An identity that already has an Id and a positive version is used as is;
                // otherwise the runtime summary for the browser supplies the id and version.
                FormIdentity formIdentity = this.GetRuntimeFormIdentity(runtimeFormIdentity, FormTargetDevice.Browser);
                return new FormReader().GetForm(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public Form GetGenericDocumentOrFolderTypeForm(string sessionId, string captureReferenceId, double version, FormType formType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                bool isFolderType;
                // Example: FolderValidation gives ValidationForm with isFolderType true, so the
                // folder type builder builds it; DocumentScan gives ManagedDocument with
                // isFolderType false.
                FormType builtFormType = GetCaptureFormType(formType, out isFolderType);
                // Both builders are created with empty build data; only the capture reference id,
                // the version and the mapped type choose the form.
                Form form = isFolderType
                    ? new FolderTypeFormBuilder(new BuildFolderFormData()).GetFolderTypeForm(sessionId, captureReferenceId, version, builtFormType)
                    : new DocumentTypeFormBuilder(new BuildDocumentTypeFormData()).GetDocumentTypeForm(sessionId, captureReferenceId, version, builtFormType);
                // A null form from the builder goes back to the caller unchanged.
                if (form != null)
                {
                    // The forms server deploys it as the document or folder form it is.
                    form.FormType = isFolderType ? FormType.FolderForm : FormType.DocumentForm;
                }

                return form;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public CssClassCollection GetCssClasses(string sessionId, string fileName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ArgumentValidator.ValidateForNotNull("fileName", fileName);

                // Every class selector of the style sheet, once, in the order they first appear.
                CssClassCollection cssClasses = new CssClassCollection();
                // HashSet.Add returns false for a repeat, which is how the first occurrence and
                // its position are kept.
                HashSet<string> seen = new HashSet<string>();
                // Comments are stripped first, non-greedily and across lines, so a class named
                // inside a comment is not reported.
                string styleSheet = Regex.Replace(File.ReadAllText(fileName), @"/\*.*?\*/", string.Empty, RegexOptions.Singleline);
                // Each match is the text before a "{", that is a selector list; declaration bodies
                // lie between "{" and "}" and are never followed by "{", so property values are
                // not scanned.
                foreach (Match rule in Regex.Matches(styleSheet, @"([^{}]+)\{"))
                {
                    // Example: "div.card > .title:hover, .btn-primary" yields card, title and
                    // btn-primary; ".5em" is not matched, because a name must begin with a letter
                    // or underscore, after an optional hyphen.
                    foreach (Match selector in Regex.Matches(rule.Groups[1].Value, @"\.(-?[_a-zA-Z][_a-zA-Z0-9-]*)"))
                    {
                        string className = selector.Groups[1].Value;
                        if (seen.Add(className))
                        {
                            cssClasses.Add(new CssClass { ClassName = className });
                        }
                    }
                }

                return cssClasses;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public NameValuePairCollection GetDataObjectFormVariableDefaultValues(string sessionId, NameValuePairCollection dataObjectVariables)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                ArgumentValidator.ValidateForNotNull("dataObjectVariables", dataObjectVariables);

                // Each pair names a form variable and the data object (data model) it holds; the
                // result gives "variable.field" and the field's default value for each field.
                StringCollection dataModelIds = new StringCollection();
                // Ids are collected without duplicates so each data model is read once even when
                // several variables share it; pairs with an empty value are skipped.
                foreach (NameValuePair variable in dataObjectVariables)
                {
                    if (!string.IsNullOrEmpty(variable.Value) && !dataModelIds.Contains(variable.Value))
                    {
                        dataModelIds.Add(variable.Value);
                    }
                }

                Dictionary<string, DataModel> dataModels = new Dictionary<string, DataModel>();
                foreach (DataModel dataModel in new DalsaTix.Core.DataModel.DataModelReader().GetGlobalDataModels(dataModelIds, true))
                {
                    // The indexer is used rather than Add, so a repeated id overwrites the earlier
                    // entry instead of throwing.
                    dataModels[dataModel.Identity.Id] = dataModel;
                }

                NameValuePairCollection defaults = new NameValuePairCollection();
                foreach (NameValuePair variable in dataObjectVariables)
                {
                    DataModel dataModel;
                    // A variable whose data model was not returned, or has no Data, adds no pairs.
                    if (string.IsNullOrEmpty(variable.Value) || !dataModels.TryGetValue(variable.Value, out dataModel) || dataModel.Data == null)
                    {
                        continue;
                    }

                    foreach (DataModelField field in dataModel.Data.Fields)
                    {
                        // Example: variable order holding a model with fields Total (default 10.5)
                        // and Note (null default) gives order.Total = "10.5" and order.Note = "".
                        string defaultValue = field.IsDefaultValueNull || field.DefaultValue == null
                            ? string.Empty
                            : System.Convert.ToString(field.DefaultValue, CultureInfo.InvariantCulture);
                        defaults.Add(new NameValuePair(variable.Name + "." + field.Identity.Name, defaultValue));
                    }
                }

                return defaults;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public ImportFormData GetImportFormData(string sessionId, ImportFormInfo importFormInfo)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("importFormInfo", importFormInfo);
                // Only the FormInfoXml of the request reaches the importer, which is bound to the
                // caller's resource.
                return new FormImporterExporter(resourceIdentity).GetFormsImportData(importFormInfo.FormInfoXml);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormImportErrorCollection ImportLegacyPackage(string sessionId, PackageInformation packageInformation, FormImportOptions formImportOptions)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("packageInformation", packageInformation);

                // The forms of a legacy package come as exported form info, imported as any other.
                if (packageInformation.ExportedFormInfo == null)
                {
                    // A package with no exported form info is an empty success: no errors come
                    // back and nothing is imported.
                    return new FormImportErrorCollection();
                }

                // Same import call as ImportForms, with a fresh rollback log for this request.
                RollbackLog rollbackLog = new RollbackLog();
                return new FormImporterExporter(resourceIdentity).ImportForms(packageInformation.ExportedFormInfo, resourceIdentity, formImportOptions, false, null, false, ref rollbackLog);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public double GetLatestFormProcessVersion(string sessionId, ProcessIdentity processIdentity, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                // With no process given, the process the form was generated from is used.
                if ((processIdentity == null || string.IsNullOrEmpty(processIdentity.Id)) && formIdentity != null)
                {
                    // The form is read only when no process id was given; a form without
                    // generation settings leaves the process null.
                    Form form = new FormReader().GetForm(formIdentity);
                    processIdentity = form.FormGenerationSettings != null ? form.FormGenerationSettings.Identity : null;
                }

                if (processIdentity == null || string.IsNullOrEmpty(processIdentity.Id))
                {
                    // 0 means there is no process to look up, for example when neither a process
                    // nor a form is given.
                    return 0;
                }

                bool isSkin;
                string processName;
                // Only released versions are considered when the latest version is taken.
                return new ProcessReader().GetLatestVersionForProcessOrSkin(processIdentity, ProcessStatusType.Released, false, out isSkin, out processName);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public RegenerateFormsResult RegenerateForm(string sessionId, FormIdentity formIdentity, RegenerateFormOptions regenerateFormOptions)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                // Null options become default RegenerateFormOptions, so the builder always gets an
                // options object.
                return this.InternalRegenerateForm(sessionId, formIdentity, regenerateFormOptions ?? new RegenerateFormOptions());
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public StringCollection RegenerateForms(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                // The two flags are carried into the options object, and every other option keeps
                // its default.
                RegenerateFormOptions options = new RegenerateFormOptions { OverwriteExisting = overwriteExisting, Release = release };
                RegenerateFormsResult result = this.InternalRegenerateForm(sessionId, formIdentity, options);

                // The messages of the regeneration: errors first, then warnings.
                StringCollection messages = new StringCollection();
                foreach (string error in result.Errors)
                {
                    messages.Add(error);
                }

                foreach (string warning in result.Warnings)
                {
                    messages.Add(warning);
                }

                // Example: errors [E1] and warnings [W1, W2] give E1, W1, W2; the returned strings
                // do not mark which is an error and which is a warning.
                return messages;
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public SearchArtifactsResultCollection SearchFormsAndVariants(string sessionId, FormFilter formFilter)
        {
            try
            {
                ResourceIdentity caller = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // A filter that names no resource searches as the caller, and one that names a
                // resource keeps it; the caller's filter object is changed in place.
                formFilter.ResourceIdentity = formFilter.ResourceIdentity ?? caller;
                return new FormReader().SearchFormVariants(formFilter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Performs only the access check: the method returns normally when Validate accepts the
        /// session, and any exception Validate throws reaches the caller as a fault.
        /// </summary>
        public void ValidateCustomFormAccess(string sessionId, bool UseDesignerSession = false)
        {
            try
            {
                // A designer session needs the designer right; a workspace session the custom forms one.
                SessionValidator.Validate(ref sessionId, false, UseDesignerSession ? AclType.IdeAccess : AclType.CustomForms);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// An empty site name means the default workspace site.
        /// </summary>
        private static void SetDefaultSite(RuntimeFormIdentity runtimeFormIdentity)
        {
            // A site identity is created when none is set, so the name check below never reads
            // through null.
            if (runtimeFormIdentity.SiteIdentity == null)
            {
                runtimeFormIdentity.SiteIdentity = new SiteIdentity();
            }

            if (string.IsNullOrEmpty(runtimeFormIdentity.SiteIdentity.Name))
            {
                // An explicit site name leaves IsDefaultSite as the caller set it.
                runtimeFormIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                runtimeFormIdentity.IsDefaultSite = true;
            }
        }

        /// <summary>
        /// The stored identity (id and version) of the form that the runtime identity names.
        /// </summary>
        private FormIdentity GetRuntimeFormIdentity(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            // Example: Id "F1" with version 3 is returned as given, with no store lookup; "F1"
            // with version 0, or no Id at all, is resolved through the runtime summary for the
            // target device.
            if (!string.IsNullOrEmpty(runtimeFormIdentity.FormIdentity.Id) && runtimeFormIdentity.FormIdentity.Version > 0)
            {
                return runtimeFormIdentity.FormIdentity;
            }

            RuntimeFormSummary runtimeFormSummary = new FormReader().GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);
            if (runtimeFormSummary == null || runtimeFormSummary.FormSummary == null || string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
            {
                // The error carries the form name the caller supplied, since no stored id could be
                // resolved for it.
                throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
            }

            return runtimeFormSummary.FormSummary.FormIdentity;
        }

        /// <summary>
        /// The capture control layout of the form's capture control: its own layout, or the
        /// default layout of that kind of control.
        /// </summary>
        private FormCaptureLayoutData GetCaptureLayoutData(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            // The whole stored form is read to reach its capture control, and the form must
            // resolve or the user error above is thrown.
            Form form = new FormReader().GetForm(this.GetRuntimeFormIdentity(runtimeFormIdentity, formTargetDevice));
            return GetCaptureLayoutData(form.GetFormCaptureDataFromCaptureControlInForm());
        }

        /// <summary>
        /// The capture control layout that the capture data names, or the default layout of its
        /// kind of control.
        /// </summary>
        private static FormCaptureLayoutData GetCaptureLayoutData(FormCaptureData formCaptureData)
        {
            FormReader formReader = new FormReader();
            FormCaptureLayoutData captureLayoutData = new FormCaptureLayoutData();
            captureLayoutData.LockedLayout = formCaptureData.LockedLayout;
            // An explicit layout id takes priority; failing that, a control type other than None
            // selects its default layout; with neither, CaptureControlLayout stays unset and only
            // LockedLayout is filled.
            if (formCaptureData.CaptureControlLayoutIdentity != null && !string.IsNullOrEmpty(formCaptureData.CaptureControlLayoutIdentity.Id))
            {
                captureLayoutData.CaptureControlLayout = formReader.GetCaptureControlLayout(formCaptureData.CaptureControlLayoutIdentity);
            }
            else if (formCaptureData.ControlType != FormControlType.None)
            {
                captureLayoutData.CaptureControlLayout = formReader.GetDefaultCaptureControlLayout(formCaptureData.ControlType);
            }

            return captureLayoutData;
        }

        /// <summary>
        /// Fills the capture control layout of the form being initialized from its capture data.
        /// </summary>
        private void GetCaptureData(FormInitializationInput formInitializationInput, FormInitializationData formInitializationData)
        {
            // Uses the capture data of the initialization input directly, without reading the form
            // from the store.
            FormCaptureLayoutData captureLayoutData = GetCaptureLayoutData(formInitializationInput.CaptureData);
            formInitializationData.CaptureControlLayout = captureLayoutData.CaptureControlLayout;
            formInitializationData.LockedLayout = captureLayoutData.LockedLayout;
        }

        /// <summary>
        /// With source control, a form that is kept there or checked out to another resource may
        /// not be changed.
        /// </summary>
        private static void ValidateIfFormIsCheckedout(FormIdentity formIdentity, ResourceIdentity resourceIdentity)
        {
            // With source control off, or with no form given, there is nothing to check and the
            // method returns.
            if (!GlobalSettings.isSourceControlEnabled || formIdentity == null)
            {
                return;
            }

            // Only the Id of the summary is filled; the reader decides from it and the resource,
            // and a true answer becomes ItemCheckedOutByDifferentResourceError.
            SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
            sourceControlItemSummary.SourceControlItemIdentity.Id = formIdentity.Id;
            if (new SourceControlReader().CheckIfItemInSourceControlOrCheckedOutToDifferentResource(sourceControlItemSummary, resourceIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutByDifferentResourceError, null);
            }
        }

        /// <summary>
        /// With source control, a form or form template that is checked out may not be deleted.
        /// </summary>
        private static void checkIfFormOrTemplateIsCheckedOut(FormIdentity formIdentity, bool isFormOrDocumentTemplate = false)
        {
            // Unlike the method above, this does not check whether source control is enabled, and
            // leaves the decision and any error to ValidateIfItemCheckedoutForUnlockOrDelete.
            SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
            sourceControlItemIdentity.Id = formIdentity.Id;
            // The flag picks the item type: true for a form template, false for a form.
            SourceControlItemType sourceControlItemType = isFormOrDocumentTemplate ? SourceControlItemType.FormTemplate : SourceControlItemType.Form;
            new SourceControlReader().ValidateIfItemCheckedoutForUnlockOrDelete(sourceControlItemIdentity, sourceControlItemType, true);
        }

        /// <summary>
        /// Regenerates the form with the builder of its form type.
        /// </summary>
        private RegenerateFormsResult InternalRegenerateForm(string sessionId, FormIdentity formIdentity, RegenerateFormOptions regenerateFormOptions)
        {
            Form form = new FormReader().GetForm(formIdentity);
            // The stored form's type, not anything the caller passes, picks the builder, which is
            // created with no build data.
            FormBuilder formBuilder = FormBuilderFactory.CreateFormBuilder(form.FormType, null, true);
            return formBuilder.RegenerateForm(sessionId, form, regenerateFormOptions);
        }

        /// <summary>
        /// The form type that the document and folder type builders build for the capture kind
        /// that a start names: the forms site's script names (DocumentScan, ...) or the events
        /// assembly's form names (CaptureDocument, ...). Any other type goes to the document type
        /// builder unchanged.
        /// </summary>
        private static FormType GetCaptureFormType(FormType formType, out bool isFolderType)
        {
            // isFolderType starts as true for the first switch, which returns only for folder
            // kinds; reaching the second switch means a document kind or any other type.
            isFolderType = true;
            switch (formType)
            {
                case FormType.FolderScan:
                case FormType.CaptureFolder:
                    return FormType.ScanForm;
                case FormType.FolderValidation:
                case FormType.ValidationFolderActivity:
                    return FormType.ValidationForm;
                case FormType.FolderVerification:
                case FormType.VerificationFolderActivity:
                    return FormType.VerificationForm;
                case FormType.FolderDocumentReview:
                case FormType.DocumentReviewFolderActivity:
                    return FormType.DocumentReviewForm;
            }

            // Example: DocumentValidation maps to ValidationForm just as FolderValidation does,
            // and only the flag tells the two apart.
            isFolderType = false;
            switch (formType)
            {
                case FormType.DocumentScan:
                case FormType.CaptureDocument:
                    return FormType.ManagedDocument;
                case FormType.DocumentValidation:
                case FormType.ValidationDocumentActivity:
                    return FormType.ValidationForm;
                case FormType.DocumentVerification:
                case FormType.VerificationDocumentActivity:
                    return FormType.VerificationForm;
                case FormType.DocumentDocumentReview:
                case FormType.DocumentReviewDocumentActivity:
                    return FormType.DocumentReviewForm;
                default:
                    // A type in neither list comes back unchanged with isFolderType false, so the
                    // caller sends it to the document type builder.
                    return formType;
            }
        }

        /// <summary>
        /// Runs a server-side event method of the form's events assembly, which the forms server
        /// compiles when the form is deployed (and here, when it is not there yet).
        /// </summary>
        private EventOutputDataCollection RunFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice, bool isDebug)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("methodName", methodName);

            // The identity is built from the given site name so that SetDefaultSite can mark the
            // default site, which later decides the site name passed to BuildEventsDll.
            RuntimeFormIdentity runtimeFormIdentity = new RuntimeFormIdentity { FormIdentity = formIdentity, SiteIdentity = new SiteIdentity { Name = siteName }, IsDebug = isDebug };
            SetDefaultSite(runtimeFormIdentity);
            // Resolves the id and version that go into the assembly file name, and throws
            // NoFormInformationFoundInCore when the form cannot be resolved.
            FormIdentity storedFormIdentity = this.GetRuntimeFormIdentity(runtimeFormIdentity, formTargetDevice);

            // Only Tablet and HTML5 get a suffix; any other device, the browser included, has
            // none.
            string suffix = formTargetDevice == FormTargetDevice.Tablet ? "_mobile" : formTargetDevice == FormTargetDevice.HTML5 ? "_tablet" : string.Empty;
            // A document or folder type's capture form is no form of the store: 014 names its
            // events assembly after the form's kind (scan_, val_, ver_, doc_).
            RuntimeFormSummary runtimeFormSummary = new FormReader().GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);
            // A form with no runtime summary, or whose summary has an empty Id, is treated as a
            // capture form when the truncated name is chosen.
            bool isCaptureForm = runtimeFormSummary == null || string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id);
            string formName = DeployerHelper.GetTruncatedFormNameForGeneratedFormAssembly(storedFormIdentity.Name, isCaptureForm);
            // The file name is made from the stored id, the truncated name, the version, the
            // device suffix and the debug flag, inside the form assemblies folder.
            string assemblyPath = Path.Combine(FileAccessor.GetFormAssembliesOutputFolder, AssemblyNameGenerator.GetFormAssemblyName(storedFormIdentity.Id, formName, storedFormIdentity.Version, suffix, isDebug));
            if (isDebug && !File.Exists(assemblyPath))
            {
                // A form not deployed for debugging is tested with its runtime events.
                assemblyPath = Path.Combine(FileAccessor.GetFormAssembliesOutputFolder, AssemblyNameGenerator.GetFormAssemblyName(storedFormIdentity.Id, formName, storedFormIdentity.Version, suffix));
            }

            // When no file is found, the forms server builds the events assembly, with an empty
            // site name for the default site; the load below expects the file at assemblyPath.
            if (!File.Exists(assemblyPath))
            {
                new HtmlFormsServer().BuildEventsDll(storedFormIdentity, runtimeFormIdentity.IsDefaultSite ? string.Empty : siteName, formTargetDevice);
            }

            // Assembly.LoadFrom loads by file path, and a path already loaded in this process
            // gives back the assembly loaded before.
            Assembly eventsAssembly = Assembly.LoadFrom(assemblyPath);

            // An event's own method (Method_NAME) runs on its event's input data and gives its
            // output; a batch method, as the forms site calls it, runs on all the batch's events.
            MethodInfo eventMethod = eventsAssembly.GetType(EventsExecutorClassName).GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventInputData) }, null);
            // Only the TargetInvocationException raised by reflection is caught and unwrapped
            // below; other exceptions pass on, and the public callers turn either kind into a
            // fault.
            try
            {
                if (eventMethod != null)
                {
                    // Only the first input is used, or an empty EventInputData when there is none;
                    // the single output is wrapped in a collection of one.
                    EventInputData eventInput = eventsToExecute != null && eventsToExecute.Count > 0 ? eventsToExecute[0] : new EventInputData();
                    return new EventOutputDataCollection { (EventOutputData)eventMethod.Invoke(eventsAssembly.CreateInstance(EventsExecutorClassName), new object[] { eventInput }) };
                }

                // Batch path: CompileHelper runs the named method on the executor with all the
                // inputs and both locales, and its return value is cast to the collection type.
                return (EventOutputDataCollection)new CompileHelper().RunInstanceMethod(eventsAssembly, EventsExecutorClassName, methodName, eventsToExecute, locale, locale2);
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps what the event throws; the caller gets the event's own error.
                throw ex.InnerException;
            }
        }
    }
}
