#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;

#endregion Using Directives

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Base class for an object that wraps the creating of a Form using the following approach:
    /// 1. Create a form
    /// 2. Set the UI
    /// 3. Set Form Events
    /// </summary>
    public partial class FormBuilder
    {
        #region Public Methods

        /// <summary>
        /// Copies the form template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formTemplateIdentity"></param>
        /// <returns></returns>
        public FormTemplateIdentity CopyFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);



            FormTemplate template;
            using (CoreServiceChannelFactory<IFormService> serviceChannel = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                template = serviceChannel.CreateChannel().GetFormTemplate(sessionId, formTemplateIdentity);
            }

            FormReader formReader = new FormReader();

            #region Generate new unique name

            // The second argument is passed as 1. GetUniqueFormTemplateName takes the source
            // identity and derives the copy's name from it.
            string newFormTemplateName = formReader.GetUniqueFormTemplateName(formTemplateIdentity, 1);

            #endregion Generate new unique name

            string newId = BinaryConverter.GenerateGuid();

            // The template read from the service is renamed and given the new id in place. The
            // same object is then saved as the copy, so saving it creates a new template instead
            // of overwriting the source.
            ResetFormTemplateIds(template, newId, newFormTemplateName);


            // reset the variables to store the source 
            // form template identity as well so that it can 
            // be used to associate resources of the source
            // during the save of the target template
            template.SourceFormTemplateIdentity = formTemplateIdentity;



            // Maps each data model's old id to its newly generated id. Qualification form
            // variables below use it to point at the copy's models. Add throws if two data models
            // share an id.
            var dataModelIdsToReplace = new Dictionary<string, string>();

            if (template.FormData != null && template.FormData.FormDataModels != null)
            {
                foreach (Model.Server.DataModel dataModel in template.FormData.FormDataModels)
                {
                    // The owner id is read after ResetFormTemplateIds has run, so models are tied
                    // to the copy's form identity.
                    dataModel.OwnerId = template.FormData.FormIdentity.Id;
                    var oldId = dataModel.Identity.Id;
                    dataModel.Identity.Id = BinaryConverter.GenerateGuid();

                    dataModelIdsToReplace.Add(oldId, dataModel.Identity.Id);
                }
            }

            // New code to update form variables that are of type Data Model
            List<FormVariable> formVariablesMatchingDataModelType = (template.FormData != null && template.FormData.FormVariables != null)
                ? template.FormData.FormVariables.FindAll(x => x.VariableType.ToString() == FormVariableType.Qualification.ToString())
                : new List<FormVariable>();
            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
            foreach (var formVariable in formVariablesMatchingDataModelType)
            {
                // Form variables of type Qualification hold a serialized data object. The object
                // is deserialized so its model reference can be changed.
                var dataObject = dataObjectProcessor.DeserializeDataObject(formVariable.Value.ToString());


                string updatedDataModelId = string.Empty;
                // If the id is missing from the map, TryGetValue leaves the out value null, so the
                // variable keeps its original serialized value.
                dataModelIdsToReplace.TryGetValue(dataObject.ModelIdentity.Id, out updatedDataModelId);

                if (!string.IsNullOrEmpty(updatedDataModelId))
                {
                    dataObject.ModelIdentity.Id = updatedDataModelId;
                    formVariable.Value = dataObjectProcessor.SerializeDataObject(dataObject);
                }

                
            }

            // Saved only after the ids and variable references have been rewritten. A second
            // channel is opened because the first was disposed after the read.
            using (CoreServiceChannelFactory<IFormService> serviceChannel = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                serviceChannel.CreateChannel().SaveFormTemplate(sessionId, template);
            }

            // Returns the identity set by ResetFormTemplateIds, not the formTemplateIdentity that
            // was passed in.
            return template.Identity;
        }

        /// <summary>
        /// Purpose of this function is to copy all localizations of source form into target form one.
        /// </summary>
        /// <param name="sourceFormIdentity"></param>
        /// <param name="targetFormIdentity"></param>
        /// <param name="targetFormLocalizedStrings"></param>
        /// <param name="resource"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public void CopySourceFormLocalizations(
            FormIdentity sourceFormIdentity,
            FormIdentity targetFormIdentity,
            LocalisedStringCollection targetFormLocalizedStrings,
            ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("sourceFormIdentity", sourceFormIdentity);
            ArgumentValidator.ValidateForNotNull("targetFormIdentity", targetFormIdentity);
            ArgumentValidator.ValidateForNotNull("targetFormLocalizedStrings", targetFormLocalizedStrings);


            LocalisationStringsCollection sourceFormLocalizedStringsCollection = new LocalisationStringsCollection();
            LocalisationStringsCollection targetFormLocalizedStringsCollection = new LocalisationStringsCollection();


            // Retrieve the localized strings by using ServerReader and passing base as language.

            LocalisationIdentity localisationIdentity = new LocalisationIdentity();
            localisationIdentity.Id = sourceFormIdentity.Id;
            localisationIdentity.Version = sourceFormIdentity.Version;
            localisationIdentity.Language = "base";

            ServerReader serverReader = new ServerReader();
            sourceFormLocalizedStringsCollection = serverReader.GetLocalisationStrings(localisationIdentity);

            // Only runs when at least one language besides "base" was read. With only the base
            // strings (count 1) or none, nothing is written for the target form.
            if (sourceFormLocalizedStringsCollection.Count > 1)
            {
                // FirstOrDefault returns null when no entry has the language "base", and reading
                // LocalisedStrings from it then throws.
                LocalisedStringCollection sourceFormLocalizedBaseStrings = sourceFormLocalizedStringsCollection.FirstOrDefault(b => b.Language == "base").LocalisedStrings;


                //Creating a collection of localized strings which does not contain the keys with null or empty values

                LocalisedStringCollection filteredSourceFormLocalizedBaseStrings = new LocalisedStringCollection();
                foreach (var locSource in sourceFormLocalizedBaseStrings)
                    if (!string.IsNullOrWhiteSpace(locSource.Value))
                        filteredSourceFormLocalizedBaseStrings.Add(locSource);

                // Deferred query. It is enumerated several times below: when building
                // sourceLocalisedStrings, inside rweb, and in the per-language loop.
                var sourceFormLocalizedExceptBaseStrings = from source in sourceFormLocalizedStringsCollection
                                                           where source.Language != "base"
                                                           select new { source.Language, source.LocalisedStrings }
                                                           ;
                LocalisedStringCollection sourceLocalisedStrings = new LocalisedStringCollection();
                foreach (var val in sourceFormLocalizedExceptBaseStrings)
                {
                    foreach (LocalisedString item in val.LocalisedStrings)
                    {
                        // copy the localized strings that have some value
                        // in other languages as well but are not available in the source language
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            sourceLocalisedStrings.Add(item);
                        }


                    }

                }

                // Pairs every non-base string with the base string that has the same id. Base
                // strings that are blank or whitespace were filtered out above, so they never
                // pair. The query is deferred, so it is evaluated again each time FirstOrDefault
                // below runs.
                var rweb = from val in sourceFormLocalizedExceptBaseStrings
                           from l in val.LocalisedStrings
                           join cnt in filteredSourceFormLocalizedBaseStrings
                              on l.Id equals cnt.Id
                           select new
                           {
                               key = cnt.Id,
                               value = cnt.Value,
                               basevalue = l.Value,
                               lang = val.Language
                           };


                foreach (var otherLanguage in sourceFormLocalizedExceptBaseStrings)
                {
                    LocalisationStrings localisationStrings = new LocalisationStrings();
                    localisationStrings.Language = otherLanguage.Language;
                    LocalisedStringCollection localisedStrings = new LocalisedStringCollection();
                    // Each language starts from a fresh copy of the target strings, so changing
                    // one language's values does not leak into another language's collection.
                    foreach (var item in targetFormLocalizedStrings)
                    {
                        localisedStrings.Add(new LocalisedString { Id = item.Id, Value = item.Value });
                    }

                    foreach (LocalisedString localisedString in otherLanguage.LocalisedStrings)
                    {
                        // Looks up by id within otherLanguage. The value taken is the text of
                        // otherLanguage (l.Value), not the base value.
                        var control = rweb.FirstOrDefault(a => a.key == localisedString.Id && a.lang == otherLanguage.Language);

                        if (control != null)
                        {
                            // Only ids that already exist in targetFormLocalizedStrings are
                            // overwritten. Source ids that the target form lacks are not added.
                            var locString2 = localisedStrings.FirstOrDefault(a => a.Id == control.key);
                            if (locString2 != null)
                                locString2.Value = control.basevalue;
                        }

                    }
                    localisationStrings.LocalisedStrings = localisedStrings;
                    targetFormLocalizedStringsCollection.Add(localisationStrings);
                }


                ServerWriter serverWriter = new ServerWriter();
                var localisationIdentityOfTargetItem = new LocalisationIdentity();
                localisationIdentityOfTargetItem.Id = targetFormIdentity.Id;
                localisationIdentityOfTargetItem.Version = targetFormIdentity.Version;
                // The target localisation is saved with OwnerType.Activity. The source identity
                // read above leaves OwnerType unset.
                localisationIdentityOfTargetItem.OwnerType = OwnerType.Activity;
                serverWriter.SaveLocalisationStrings(resource, localisationIdentityOfTargetItem,
                    targetFormLocalizedStringsCollection,false);
            }



        }

        /// <summary>
        /// Adds the Upload Complete event to the capture container and the document viewer.
        /// </summary>
        /// <param name="form">The form.</param>
        public void UpdateCaptureFormsWithUploadCompleteEvent(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            FormControlCollection captureFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.CaptureContainer);

            // Only the first capture container and the first document viewer get the event. Any
            // further controls of those types are left unchanged.
            if (captureFormControlCollection != null)
                if (captureFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(captureFormControlCollection[0], FormEventType.UploadComplete);

            FormControlCollection documentViewerFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);

            if (documentViewerFormControlCollection != null)
                if (documentViewerFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(documentViewerFormControlCollection[0], FormEventType.UploadComplete);
        }

        /// <summary>
        /// Adds a new Lasso Drawn event to all the capture related items
        /// </summary>
        /// <param name="form">The form.</param>
        public void UpdateCaptureFormsWithLassoDrawnEvent(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // now we need to update Capture Container.
            form.GetFormControlsBasedOnType(FormControlType.CaptureContainer).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.LassoDrawn));
            form.GetFormControlsBasedOnType(FormControlType.DocumentViewer).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.LassoDrawn));
            form.GetFormControlsBasedOnType(FormControlType.ExtractionFieldMap).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.LassoDrawn));
            form.GetFormControlsBasedOnType(FormControlType.ExtractionTableGrid).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.LassoDrawn));
        }

        /// <summary>
        /// Adds a new Refreshed event to controls
        /// </summary>
        /// <param name="form">The form.</param>
        public void UpdateFormsWithRefreshedEvent(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            form.GetFormControlsBasedOnType(FormControlType.ActivitiesList).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.Refreshed));
            form.GetFormControlsBasedOnType(FormControlType.WorkItemList).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.Refreshed));
            form.GetFormControlsBasedOnType(FormControlType.GridView).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.Refreshed));
            form.GetFormControlsBasedOnType(FormControlType.Image).ForEach(x => UpdateControlWithNewEvent(x, FormEventType.Refreshed));
        }

        /// <summary>
        /// Adds the After Split Document event to the capture related items.
        /// </summary>
        /// <param name="form">The form.</param>
        public void UpdateCaptureFormsWithAfterSplitDocumentEvent(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // As in the upload-complete method, only the first control of each type is updated.
            FormControlCollection captureFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.CaptureContainer);

            if (captureFormControlCollection != null)
                if (captureFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(captureFormControlCollection[0], FormEventType.AfterSplitDocument);

            FormControlCollection documentViewerFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);
            if (documentViewerFormControlCollection != null)
                if (documentViewerFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(documentViewerFormControlCollection[0], FormEventType.AfterSplitDocument);

            FormControlCollection extractionTableFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.ExtractionTableGrid);
            if (extractionTableFormControlCollection != null)
                if (extractionTableFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(extractionTableFormControlCollection[0], FormEventType.AfterSplitDocument);

            FormControlCollection extractionFieldMapFormControlCollection = form.GetFormControlsBasedOnType(FormControlType.ExtractionFieldMap);
            if (extractionFieldMapFormControlCollection != null)
                if (extractionFieldMapFormControlCollection.Count > 0)
                    UpdateControlWithNewEvent(extractionFieldMapFormControlCollection[0], FormEventType.AfterSplitDocument);
        }

        /// <summary>
        /// Sets the type of the default permissioning of resources.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="buildFormData">The build form web data.</param>
        /// <returns></returns>
        public ResourceAccessCollection SetDefaultResourceAccessToForm(Form form, BuildFormData buildFormData)
        {
            ArgumentValidator.ValidateForNotNull("buildFormData", buildFormData);

            ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();

            bool doAnyOtherChanges = false;

            // Changes happen only when at least one token list is present. The branches below
            // skip a list that is null.
            if (buildFormData.OldResourceAccessTokens != null || buildFormData.NewResourceAccessTokens != null)
                doAnyOtherChanges = true;

            if (doAnyOtherChanges)
            {
                // For a form that is not being regenerated, new tokens are only added, never
                // removed. Each token is added only if no existing token has the same resource id.
                if (!form.IsRegenerateForm)
                {
                    if (buildFormData.NewResourceAccessTokens != null)
                    buildFormData.NewResourceAccessTokens.ForEach(delegate(ResourceAccess resourceAccessToken)
                    {
                        if (form.ResourceAccessTokens.FindIndex(delegate (ResourceAccess resourceAccess)
                        {
                            return resourceAccess.ResourceIdentity.Id == resourceAccessToken.ResourceIdentity.Id;
                        }) == -1)

                            form.ResourceAccessTokens.Add(resourceAccessToken);
                    });

                    // Both return paths give an empty collection. The results are applied to
                    // form.ResourceAccessTokens instead.
                    return resourceAccessCollection;
                }

                // When regenerating, old tokens are removed first, then new ones are added.
                // Because of this order, a resource that appears in both lists ends up with the
                // new token. Only the first match per old token is removed.
                if (buildFormData.OldResourceAccessTokens != null)
                buildFormData.OldResourceAccessTokens.ForEach(delegate(ResourceAccess resourceAccessToken)
                                      {
                                          int index = form.ResourceAccessTokens.FindIndex(delegate(ResourceAccess resourceAccess)
                                                                              {
                                                                                  return resourceAccess.ResourceIdentity.Id == resourceAccessToken.ResourceIdentity.Id;
                                                                              });

                                          if (index != -1)
                                              form.ResourceAccessTokens.RemoveAt(index);
                                      });

                if (buildFormData.NewResourceAccessTokens != null)
                buildFormData.NewResourceAccessTokens.ForEach(delegate(ResourceAccess resourceAccessToken)
                {
                    if (form.ResourceAccessTokens.FindIndex(delegate(ResourceAccess resourceAccess)
                                                                        {
                                                                            return resourceAccess.ResourceIdentity.Id == resourceAccessToken.ResourceIdentity.Id;
                                                                        }) == -1)

                        form.ResourceAccessTokens.Add(resourceAccessToken);
                });
            }

            return resourceAccessCollection;
        }

        /// <summary>
        /// Builds the resource access.
        /// </summary>
        /// <param name="resourceIdentity">The resource id.</param>
        /// <returns></returns>
        public ResourceAccess BuildResourceAccess(ResourceIdentity resourceIdentity)
        {
            // Grants direct access with take permission on the given resource.
            return new ResourceAccess
                       {
                           AccessType = AccessType.DirectAccess,
                           PermissionType = PermissionType.TakePermission,
                           ResourceIdentity = resourceIdentity
                       };
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Gets the parent row for a given edit type cell id.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="cellId">The cell id.</param>
        /// <returns></returns>
        protected Row GetParentRow(Form form, string cellId)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // find the row which has a cell that has the provided cellId.
            return (from column in form.Columns
                    from row in column.Rows
                    where row.Cells.Any(x => x.Id == cellId)
                    select row).FirstOrDefault();
        }

        /// <summary>
        /// Creates a form variable based on the name and type, with no value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">Type of the  data.</param>
        /// <returns></returns>
        protected FormVariable CreateFormVariable(string name, object dataType)
        {
            return CreateFormVariable(name, dataType, null);
        }

        /// <summary>
        /// Creates a form variable based on the name and type and value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">Type of the  data.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected FormVariable CreateFormVariable(string name, object dataType, object value)
        {

            return new FormVariable
            {
                Identity = new FormVariableIdentity { Name = name },
                VariableType = Enum.GetName(typeof(FormVariableType), dataType),
                Value = value
            };

        }

        /// <summary>
        /// Can be overrided in derived class to do forms dependant calls in correct order. i.e showstuff, setuistuff, addevents
        /// </summary>
        /// <param name="form">The form.</param>
        protected virtual void AddNewCaptureFormActions(Form form)
        {
        }

        /// <summary>
        /// Updates the old capture form actions.
        /// </summary>
        /// <param name="form">The form.</param>
        protected virtual void UpdateOldCaptureFormActions(Form form)
        {
        }

        /// <summary>
        /// Updates the actions for the Rotate Pages button.
        /// </summary>
        /// <param name="form">The form.</param>
        protected virtual void UpdateRotatePagesAction(Form form)
        {
        }

        /// <summary>
        /// Saves the form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="release">if set to <c>true</c> [release].</param>
        /// <param name="form">The form.</param>
        protected void SaveForm(string sessionId, bool release, Form form)
        {
            SaveFormInternal(sessionId, release, form);
        }

        /// <summary>
        /// Saves the form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="release">if set to <c>true</c> [release].</param>
        /// <param name="form">The form.</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        protected void SaveForm(string sessionId, bool release, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // Unless the existing form is being overwritten, the control ids are reset so the
            // saved form does not reuse the previous form's control ids.
            if (!regenerateFormOptions.OverwriteExisting)
                ResetControlId(form);

            SaveFormInternal(sessionId, release, form);
        }

        /// <summary>
        /// Updates the associated file details of process activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processActivities">The process activities.</param>
        protected void UpdateAssociatedFileForActivity(string sessionId, ProcessActivityAssociatedFileCollection processActivities)
        {
            // The channel factory is disposed right after the one update call.
            using (CoreServiceChannelFactory<IProcessService> serviceChannel = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                serviceChannel.CreateChannel().UpdateActivitiesAssociatedFile(sessionId, processActivities);
            }
        }

        #endregion Protected Methods
    }
}
