/*
 * Works out which document type and folder type an activity or process start should use, and
 * returns their ids in a DocumentAndFolderTypes. When both activity settings and activity
 * variables are supplied, the ids come from the activity's input or output variables, chosen by
 * activity type. Otherwise they come from the process initialization variables fetched for the
 * session. Only that process-start path also fills in the classification group id of the
 * captureSettings passed in, changing that object in place. The id is taken from a matching
 * process input variable or, when none matches, read through VariableReader.
 */
using System;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using Agility.Common.Validation;

namespace DalsaTix.Core.Capture {
    public class CaptureInitializationProcessor {
        public DocumentAndFolderTypes RetrieveFolderAndDocumentTypeId(string sessionId,
                                                                      ActivitySettings activitySettings,
                                                                      ProcessIdentity processIdentity,
                                                                      short activityType,
                                                                      InputOutputVariables inputOutputVariables,
                                                                      ProcessCaptureSettings captureSettings) {
            // processIdentity is checked before any branch, although only the process-start path
            // reads it, so a null identity fails even for activity lookups.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DocumentAndFolderTypes documentAndFolderTypes = new DocumentAndFolderTypes();
            DocumentTypeIdentity docTypeIdentity = null;
            FolderTypeIdentity folderTypeIdentity = null;

            if (activitySettings != null && inputOutputVariables != null) {
                // activityType arrives as a short and is cast to the ActivityType enum; any value
                // other than Key, Action, Gateway or View matches no case and leaves both
                // identities null.
                switch ((Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType)activityType) {
                    case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Key:
                        {
                            bool isValidInput = CaptureFormVariableHelper.AreActivityVariablesValid(inputOutputVariables.InputVariables);
                            bool isValidOutput = CaptureFormVariableHelper.AreActivityVariablesValid(inputOutputVariables.OutputVariables);

                            // For Key activities the output variables take priority, and the input
                            // variables are used only when the output variables do not pass
                            // validation.
                            if (isValidOutput) {
                                docTypeIdentity =
                  CaptureFormVariableHelper.GetDocumentTypeFromActivityVariables(
                      inputOutputVariables.OutputVariables);
                                folderTypeIdentity =
                  CaptureFormVariableHelper.GetFolderTypeFromActivityVariables(
                      inputOutputVariables.OutputVariables);
                            } else {
                                docTypeIdentity =
                  CaptureFormVariableHelper.GetDocumentTypeFromActivityVariables(
                      inputOutputVariables.InputVariables);
                                folderTypeIdentity =
                  CaptureFormVariableHelper.GetFolderTypeFromActivityVariables(
                      inputOutputVariables.InputVariables);
                            }
                        }
                        break;

                    case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Action:
                    case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Gateway:
                    case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.View:
                        {
                            // Action, Gateway and View activities always read both types from the
                            // input variables.
                            docTypeIdentity =
                CaptureFormVariableHelper.GetDocumentTypeFromActivityVariables(inputOutputVariables.InputVariables);
                            folderTypeIdentity =
                CaptureFormVariableHelper.GetFolderTypeFromActivityVariables(inputOutputVariables.InputVariables);
                        }
                        break;
                }
            } else {
                // With no activity context, the types are taken from the process's initialization
                // variables for this session.
                ProcessInitialization processInitVariables =
                CaptureFormVariableHelper.GetProcessInitVariables(sessionId, processIdentity);
                docTypeIdentity = CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitVariables);
                folderTypeIdentity = CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitVariables);

                // The group id is resolved when no group is set yet, or when the group has an
                // empty id and a variable id is configured; e.g. a group with Id "" and
                // ClassificationGroupVarId "V1" is resolved from V1, while a group whose Id is
                // already set is left untouched.
                if (captureSettings.ClassificationGroup == null || (string.IsNullOrEmpty(captureSettings.ClassificationGroup.Id) && !string.IsNullOrEmpty(captureSettings.ClassificationGroupVarId))) {
                    string classificationGroupId = null;

                    if (captureSettings.ClassificationGroup == null) {
                        captureSettings.ClassificationGroup = new ClassificationGroupIdentity();
                    }

                    // A process input variable with the configured id is preferred; the variable
                    // store is read only when Find returns null because no input variable has that
                    // id.
                    if (processInitVariables.InputVariables.Find((JobVariable var) => var.Id == captureSettings.ClassificationGroupVarId) != null) {
                        // A matching variable with a null Value gives a null id.
                        JobVariable classificationGroupVar = processInitVariables.InputVariables.Find((JobVariable var) => var.Id == captureSettings.ClassificationGroupVarId);
                        classificationGroupId = classificationGroupVar.Value != null ? classificationGroupVar.Value.ToString() : null;
                    } else {
                        // The filter and the Variable both name the variable by its configured id,
                        // with the process as owner and the process version as version.
                        var variableFilter = new VariableFilter {
                            ProcessIdentity = processIdentity,
                            ServerId = GlobalSettings.ServerId,
                            VariableIdentity = new VariableIdentity() { Id = captureSettings.ClassificationGroupVarId, Version = processIdentity.Version, OwnerId = processIdentity.Id }
                        };

                        VariableReader variableReader = new VariableReader();
                        var variable = new Variable {
                            Identity = new VariableIdentity { Id = captureSettings.ClassificationGroupVarId, Version = processIdentity.Version, OwnerId = processIdentity.Id },
                            ProcessSummary = new ProcessSummary(processIdentity)
                        };
                        variableReader.GetVariableValue(variable, variableFilter, false);
                        // The 'as' cast yields null when the stored value is not a string, whereas
                        // job variables above are converted with ToString.
                        classificationGroupId = variable.Value as string;
                    }

                    // Assigned even when null, so an unresolved lookup leaves the group object
                    // present with a null id.
                    captureSettings.ClassificationGroup.Id = classificationGroupId;
                }
            }

            // Only identities that were found are copied, so an unresolved type leaves its id as a
            // new DocumentAndFolderTypes holds it.
            if (docTypeIdentity != null) {
                documentAndFolderTypes.DocumentTypeId = docTypeIdentity.Id;
            }
            if (folderTypeIdentity != null) {
                documentAndFolderTypes.FolderTypeId = folderTypeIdentity.Id;
            }

            return documentAndFolderTypes;
        }
    }
}
