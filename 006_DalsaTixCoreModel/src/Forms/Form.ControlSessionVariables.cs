/*
 * Collects, for one form, every session variable that its controls read at run time, and returns
 * them as a collection of associations that each pair a variable name with the name of the control
 * using it. The single method works through the control types one after another, fetching each
 * type with GetFormControlsBasedOnType and reusing one scratch list, controlsinForm, for every
 * section. Most sections keep a parameter only when it is non-null and its Source is
 * ParameterSource.Session. Charts, dashboards, embedded pages, buttons and toolbars use other
 * rules, described where they occur. The formFactor argument does not choose which controls are
 * scanned; it is only copied into every association that is added.
 */
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms
{
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Builds a new SessionVariableAssociationCollection on each call and fills it through
        /// AddUniqueSessionAssociation. No control or form state is changed. Every entry added
        /// carries the formFactor passed in, so calling this once per device type yields entries
        /// that are identical except for FormFactor. Each section depends only on its own lookup.
        /// The one exception is the RAG pass, which reuses the GenerativeAIChat lookup. Because of
        /// that, sections can be reordered only with care around that pass.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "   ")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Needed")]
        private SessionVariableAssociationCollection GetAllSessionVariablesUsedInControls(FormTargetDevice formFactor)
        {
            // The result starts empty, so a form with none of these controls returns an empty
            // collection rather than null.
            var usedInRunTimeVariables = new SessionVariableAssociationCollection();
            // controlsinForm is reassigned from GetFormControlsBasedOnType before each section
            // reads it, so a section sees only the controls of the type it asked for. Three
            // sections are exceptions: for embedded pages, toolbars and HTML controls, AddRange
            // first appends the touch variant to the same list.
            FormControlCollection controlsinForm = new FormControlCollection();
            // Both the FindAll predicate and the foreach cast each element to ResourceTreeControl.
            // If the lookup returned an element of another type, it would throw
            // InvalidCastException. The same lookup, filter and add steps repeat for most control
            // types below.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.ResourceTree);
            //add all session variable in ResourceTree        
            foreach (ResourceTreeControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // The null test comes first so that && short-circuits before SessionId.Source is
                // read. Without it, a control with no SessionId would throw. The same pattern
                // guards every FindAll predicate below.
                return (((ResourceTreeControl)tempControl).SessionId != null) && (((ResourceTreeControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                // Each match adds one association: Name is the variable name held in SessionId,
                // AssociationInfo is the control's own Name, and FormFactor is the argument. For
                // example, a tree named tree1 whose SessionId has Name custId and Source Session
                // adds (custId, tree1, formFactor).
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            // Tiles follow the same rule as resource trees: only SessionId is examined, and only
            // when its Source is Session.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.Tile);
            //add all session variable in Tile        
            foreach (TileControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((TileControl)tempControl).SessionId != null) && (((TileControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                // This method does no check of its own for a name that is already in the result.
                // How a repeated Name or control pair is handled is left entirely to
                // AddUniqueSessionAssociation.
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            // Touch tiles are fetched under their own FormControlType and are not merged with
            // tiles. They are still recorded in exactly the same way, keyed by SessionId.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.TouchTile);
            foreach (TouchTileControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((TouchTileControl)tempControl).SessionId != null) && (((TouchTileControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            // After this assignment, controlsinForm holds the GenerativeAIChat controls for both
            // the SessionId loop and the RAG loop that follows. It is not reassigned until the
            // WordCloud section.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.GenerativeAIChat);
            // GenAIChatCntrl is declared at method level and is overwritten for each control in
            // the RAG loop. Its value therefore always belongs to the current iteration.
            GenerativeAIChatControl GenAIChatCntrl;
            //add all session variable in GenerativeAIChatControl        
            foreach (GenerativeAIChatControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // A chat control's own SessionId is handled here. Session-sourced RAG filters on
                // the same control are gathered separately in the next loop.
                return (((GenerativeAIChatControl)tempControl).SessionId != null) && (((GenerativeAIChatControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                // The entry is keyed by the chat control's SessionId. The RAG pass can add more
                // entries under the same AssociationInfo, each with a different Name.
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variables used in Rag filters.
            foreach (FormControl control in controlsinForm)
            {
                // This loop reads the GenerativeAIChat lookup made above, so it must stay ahead of
                // the WordCloud reassignment. The as operator gives null for an element that is
                // not a GenerativeAIChatControl, and the test below then skips it instead of
                // throwing.
                GenAIChatCntrl = control as GenerativeAIChatControl;
                // RAG filters are read only when SearchType is RAG. For any other search type, the
                // filters of a chat control add nothing, even if they point at session variables.
                if ((GenAIChatCntrl != null) && (GenAIChatCntrl.SearchType == Model.Enumerations.AISearchType.AIRag))
                {
                    // The filter selects only filters whose Identifier comes from the session.
                    // Each match is recorded under the chat control's name, so one chat control
                    // can add several associations.
                    var ragFilters = GenAIChatCntrl.AIRagSettings.RagFilters.FindAll((ragFilter) => ragFilter.Identifier.Source == ParameterSource.Session);
                    // A null or empty result from the filter search adds nothing for this control,
                    // and the loop moves on to the next chat control.
                    if ((ragFilters != null) && (ragFilters.Count > 0))
                    {
                        foreach (var ragFilter in ragFilters)
                        {
                            // Each filter reaching this point was selected for a Session
                            // Identifier, so every one of them adds an entry.
                            if (ragFilter.Identifier.Source == ParameterSource.Session)
                            {
                                // Name comes from the filter's Identifier rather than from the
                                // control's SessionId. For example, a RAG chat named chat1 with
                                // filters on region and product, both from the session, adds
                                // (region, chat1) and (product, chat1).
                                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                                {
                                    Name = ragFilter.Identifier.Name,
                                    AssociationInfo = ((GenerativeAIChatControl)control).Name,
                                    FormFactor = formFactor
                                });
                            }
                        }
                    }
                }
            }

            // Word clouds contribute only SessionId, under the usual null-then-Session test.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.WordCloudControl);

            //add all session variable in WordCloudControl        
            foreach (WordCloudControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // The predicate casts to WordCloudControl, so every element of this lookup must be
                // of that type.
                return (((WordCloudControl)tempControl).SessionId != null) && (((WordCloudControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            // Document containers are filtered three times over the same list: once for SessionId,
            // once for JobId and once for CaseReference. A single container can therefore add up
            // to three entries, all under its own Name.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.DocumentContainer);

            //add all session variable in DocumentContainer        
            foreach (DocumentContainerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((DocumentContainerControl)tempControl).SessionId != null) && (((DocumentContainerControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in DocumentContainer JobId        
            foreach (DocumentContainerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
                                                                                           {
                                                                                               // JobId is checked on its own. A container whose
                                                                                               // SessionId is not from the session can still
                                                                                               // contribute its JobId.
                                                                                               return (((DocumentContainerControl)tempControl).JobId != null) && (((DocumentContainerControl)tempControl).JobId.Source == ParameterSource.Session);
                                                                                           }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.JobId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in DocumentContainer CaseReference        
            foreach (DocumentContainerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // CaseReference is the third and last field read from a document container.
                return (((DocumentContainerControl)tempControl).CaseReference != null) && (((DocumentContainerControl)tempControl).CaseReference.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.CaseReference.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in DocumentSet
            controlsinForm = GetFormControlsBasedOnType(FormControlType.DocumentSet);

            //add all session variable in DocumentSet        
            foreach (DocumentSetControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Document sets repeat the container pattern, with separate passes for SessionId,
                // JobId and CaseReference, so each set can add up to three entries.
                return (((DocumentSetControl)tempControl).SessionId != null) && (((DocumentSetControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in DocumentSet JobId        
            foreach (DocumentSetControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Same null-then-Session test, this time applied to the set's JobId.
                return (((DocumentSetControl)tempControl).JobId != null) && (((DocumentSetControl)tempControl).JobId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.JobId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in DocumentSet CaseReference        
            foreach (DocumentSetControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // CaseReference is the last document-set field examined.
                return (((DocumentSetControl)tempControl).CaseReference != null) && (((DocumentSetControl)tempControl).CaseReference.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.CaseReference.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }
            // Summary control session variables are added here
            controlsinForm = GetFormControlsBasedOnType(FormControlType.Summary);
            //add all session variable in Summary        
            foreach (SummaryControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Summary controls are checked twice, for SessionId and for ResourceId. Each check
                // is independent of the other.
                return (((SummaryControl)tempControl).SessionId != null) && (((SummaryControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in Summary ResourceId        
            foreach (SummaryControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // ResourceId adds its own entry, even when the same summary's SessionId was not
                // sourced from the session.
                return (((SummaryControl)tempControl).ResourceId != null) && (((SummaryControl)tempControl).ResourceId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.ResourceId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }
            //add all session variable in ProcessViewerControl        
            controlsinForm = GetFormControlsBasedOnType(FormControlType.ProcessViewer);
            // Process viewers get three passes, for SessionId, ViewId and Version, so one viewer
            // can add up to three entries.
            foreach (ProcessViewerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((ProcessViewerControl)tempControl).SessionId != null) && (((ProcessViewerControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in ProcessViewerControl        
            foreach (ProcessViewerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // ViewId is filtered independently of SessionId on the same set of process
                // viewers.
                return (((ProcessViewerControl)tempControl).ViewId != null) && (((ProcessViewerControl)tempControl).ViewId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.ViewId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in ProcessViewerControl        
            foreach (ProcessViewerControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Version is the third process-viewer field. Like the others, it counts only when
                // it is non-null and its Source is Session.
                return (((ProcessViewerControl)tempControl).Version != null) && (((ProcessViewerControl)tempControl).Version.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.Version.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in EntityInstance
            controlsinForm = GetFormControlsBasedOnType(FormControlType.EntityInstance);

            //add all session variable in EntityInstanceControl        
            foreach (EntityInstanceControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Entity instance controls are checked for SessionId and EntityInstanceId in two
                // separate passes.
                return (((EntityInstanceControl)tempControl).SessionId != null) && (((EntityInstanceControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            //add all session variable in EntityInstanceControl        
            foreach (EntityInstanceControl tempCtrl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // EntityInstanceId can add an entry even when SessionId did not.
                return (((EntityInstanceControl)tempControl).EntityInstanceId != null) && (((EntityInstanceControl)tempControl).EntityInstanceId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.EntityInstanceId.Name,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }

            // Dashboards have no filter at all, so every dashboard on the form adds exactly one
            // entry.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.Dashboard);
            //add all session variable in Dashboard        
            foreach (DashboardControl tempCtrl in controlsinForm)
            {
                // SessionId itself is assigned to Name here, not read through .Name and .Source,
                // so for dashboards it is a value assignable to Name. A null SessionId is stored
                // as the Name unchanged.
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = tempCtrl.SessionId,
                    AssociationInfo = tempCtrl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for ChartControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.ChartControl);
            // Each element is cast to ChartControl as the loop runs, so the chart lookup must
            // return only that type.
            foreach (ChartControl chartCtrl in controlsinForm)
            {
                // For charts only null is checked, so a non-null SessionId is recorded whatever
                // its Source is.
                if (chartCtrl.SessionId != null)
                {
                    // For example, a chart whose SessionId has a Source other than Session is
                    // still recorded here, whereas a tile with the same setting would be skipped.
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = chartCtrl.SessionId.Name,
                        AssociationInfo = chartCtrl.Name,
                        FormFactor = formFactor
                    });
                }
            }
            //add session variable for TouchChartControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.TouchChartControl);
            // Touch charts are fetched separately from charts and are not merged into the same
            // list.
            foreach (TouchChartControl chartCtrl in controlsinForm)
            {
                // This follows the same rule as ChartControl: any non-null SessionId is recorded
                // regardless of Source.
                if (chartCtrl.SessionId != null)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = chartCtrl.SessionId.Name,
                        AssociationInfo = chartCtrl.Name,
                        FormFactor = formFactor
                    });
                }
            }

            //add session variable for FileUploadControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.FileUpload);
            // File upload controls contribute only SessionId, under the usual null-then-Session
            // test.
            foreach (FileUploadControl fileUploadControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((FileUploadControl)tempControl).SessionId != null) && (((FileUploadControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = fileUploadControl.SessionId.Name,
                    AssociationInfo = fileUploadControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for TouchFileUploadControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.TouchFileUpload);
            // Touch file uploads are fetched separately and recorded the same way as desktop file
            // uploads.
            foreach (TouchFileUploadControl touchFileUploadControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((TouchFileUploadControl)tempControl).SessionId != null) && (((TouchFileUploadControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = touchFileUploadControl.SessionId.Name,
                    AssociationInfo = touchFileUploadControl.Name,
                    FormFactor = formFactor
                });
            }           

            // The capture sections use lambdas instead of anonymous delegates, but they apply the
            // same null-then-Session test. For CreateNewJobScan, only DocumentVariant is examined.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaptureCreateNewJobScan);
            //add session variable
            foreach (CreateNewJobScanCaptureControl createNewJobScanControl in controlsinForm.FindAll((tempControl) => (((CreateNewJobScanCaptureControl)tempControl).DocumentVariant != null) && (((CreateNewJobScanCaptureControl)tempControl).DocumentVariant.Source == ParameterSource.Session)))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = createNewJobScanControl.DocumentVariant.Name,
                    AssociationInfo = createNewJobScanControl.Name,
                    FormFactor = formFactor
                });
            }

            // This lookup feeds two passes, one for DocumentVariant and one for ActivityVariant,
            // so one activity scan control can add two entries.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaptureCreateNewActivityScan);
            //add session variable for new Document Version
            foreach (CreateNewActivityScanCaptureControl createNewActivityScanMVHControl in controlsinForm.FindAll((tempControl) => (((CreateNewActivityScanCaptureControl)tempControl).DocumentVariant != null) && (((CreateNewActivityScanCaptureControl)tempControl).DocumentVariant.Source == ParameterSource.Session)))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = createNewActivityScanMVHControl.DocumentVariant.Name,
                    AssociationInfo = createNewActivityScanMVHControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable of Activity version               
            foreach (CreateNewActivityScanCaptureControl createNewActivityScanMVHControl in controlsinForm.FindAll((tempControl) => (((CreateNewActivityScanCaptureControl)tempControl).ActivityVariant != null) && (((CreateNewActivityScanCaptureControl)tempControl).ActivityVariant.Source == ParameterSource.Session)))
            {
                // The entry is keyed by ActivityVariant's name and recorded under the same control
                // Name as its DocumentVariant entry.
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = createNewActivityScanMVHControl.ActivityVariant.Name,
                    AssociationInfo = createNewActivityScanMVHControl.Name,
                    FormFactor = formFactor
                });
            }


            // Document review controls contribute only ActivityVariant.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaptureDocumentReview);
            //add session variable for DocumentReviewActivity
            foreach (DocumentReviewCaptureControl documentReviewActivityMVHControl in controlsinForm.FindAll((tempControl) => (((DocumentReviewCaptureControl)tempControl).ActivityVariant != null) && (((DocumentReviewCaptureControl)tempControl).ActivityVariant.Source == ParameterSource.Session)))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = documentReviewActivityMVHControl.ActivityVariant.Name,
                    AssociationInfo = documentReviewActivityMVHControl.Name,
                    FormFactor = formFactor
                });
            }

            // Validation controls likewise contribute only ActivityVariant.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaptureValidation);
            //add session variable for Validation
            foreach (ValidationCaptureControl validationActivityMVHControl in controlsinForm.FindAll((tempControl) => (((ValidationCaptureControl)tempControl).ActivityVariant != null) && (((ValidationCaptureControl)tempControl).ActivityVariant.Source == ParameterSource.Session)))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = validationActivityMVHControl.ActivityVariant.Name,
                    AssociationInfo = validationActivityMVHControl.Name,
                    FormFactor = formFactor
                });
            }


            // Verification controls follow the same single-field rule, using ActivityVariant.
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaptureVerification);
            //add session variable for Verification
            foreach (VerificationCaptureControl verificationActivityMVHControl in controlsinForm.FindAll((tempControl) => (((VerificationCaptureControl)tempControl).ActivityVariant != null) && (((VerificationCaptureControl)tempControl).ActivityVariant.Source == ParameterSource.Session)))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = verificationActivityMVHControl.ActivityVariant.Name,
                    AssociationInfo = verificationActivityMVHControl.Name,
                    FormFactor = formFactor
                });
            }            

            //add session variable of Document              
            controlsinForm = GetFormControlsBasedOnType(FormControlType.DocumentViewer);
            // Document viewers get three passes over the same list, for SessionId, FolderId and
            // DocumentId, so one viewer can add up to three entries.
            foreach (DocumentViewerControl documentViewerControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((DocumentViewerControl)tempControl).SessionId != null) && (((DocumentViewerControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = documentViewerControl.SessionId.Name,
                    AssociationInfo = documentViewerControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable of Folder ID
            foreach (DocumentViewerControl documentViewerControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // FolderId is tested separately, so it may add an entry even when SessionId does
                // not.
                return (((DocumentViewerControl)tempControl).FolderId != null) && (((DocumentViewerControl)tempControl).FolderId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = documentViewerControl.FolderId.Name,
                    AssociationInfo = documentViewerControl.Name,
                    FormFactor = formFactor
                });
            }

            //add session variable of Document ID
            foreach (DocumentViewerControl documentViewerControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // DocumentId is the last document-viewer field that is checked.
                return (((DocumentViewerControl)tempControl).DocumentId != null) && (((DocumentViewerControl)tempControl).DocumentId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = documentViewerControl.DocumentId.Name,
                    AssociationInfo = documentViewerControl.Name,
                    FormFactor = formFactor
                });
            }

            //add session variable for CaseHealthControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.CaseHealth);
            // CaseHealth contributes only JobId.
            foreach (CaseHealthControl caseHealthControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // The cast to CaseHealthControl in the predicate requires every element of this
                // lookup to be of that type.
                return (((CaseHealthControl)tempControl).JobId != null) && (((CaseHealthControl)tempControl).JobId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = caseHealthControl.JobId.Name,
                    AssociationInfo = caseHealthControl.Name,
                    FormFactor = formFactor
                });
            }

            //add session variable for JobListControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.JobList);
            // Job lists are filtered five times: for SessionId, CaseReference, JobId, JobState and
            // SuspendReason. A single job list can therefore add up to five entries under its
            // Name.
            foreach (JobListControl jobListControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((JobListControl)tempControl).SessionId != null) && (((JobListControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = jobListControl.SessionId.Name,
                    AssociationInfo = jobListControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for JobListControl 
            foreach (JobListControl jobListControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // CaseReference is tested independently of the job list's other fields.
                return (((JobListControl)tempControl).CaseReference != null) && (((JobListControl)tempControl).CaseReference.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = jobListControl.CaseReference.Name,
                    AssociationInfo = jobListControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for JobListControl Job Id 
            foreach (JobListControl jobListControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // JobId on a job list follows the same null-then-Session rule.
                return (((JobListControl)tempControl).JobId != null) && (((JobListControl)tempControl).JobId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = jobListControl.JobId.Name,
                    AssociationInfo = jobListControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for JobListControl Job state
            foreach (JobListControl jobListControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // JobState is checked in its own pass over the job lists.
                return (((JobListControl)tempControl).JobState != null) && (((JobListControl)tempControl).JobState.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = jobListControl.JobState.Name,
                    AssociationInfo = jobListControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for JobListControl Suspend Reason
            foreach (JobListControl jobListControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // SuspendReason is the fifth and last job-list field read.
                return (((JobListControl)tempControl).SuspendReason != null) && (((JobListControl)tempControl).SuspendReason.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = jobListControl.SuspendReason.Name,
                    AssociationInfo = jobListControl.Name,
                    FormFactor = formFactor
                });
            }

            //add session variable for WorkQueueControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.WorkQueue);
            // Work queues get four passes, for SessionId, CaseReference, JobState and CaseJobId,
            // so each queue can add up to four entries.
            foreach (WorkQueueControl workQueueControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                return (((WorkQueueControl)tempControl).SessionId != null) && (((WorkQueueControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = workQueueControl.SessionId.Name,
                    AssociationInfo = workQueueControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for WorkQueueControl 
            foreach (WorkQueueControl workQueueControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // CaseReference is checked independently of the queue's SessionId.
                return (((WorkQueueControl)tempControl).CaseReference != null) && (((WorkQueueControl)tempControl).CaseReference.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = workQueueControl.CaseReference.Name,
                    AssociationInfo = workQueueControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for WorkQueueControl 
            foreach (WorkQueueControl workQueueControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // JobState on a work queue uses the same test as JobState on a job list.
                return (((WorkQueueControl)tempControl).JobState != null) && (((WorkQueueControl)tempControl).JobState.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = workQueueControl.JobState.Name,
                    AssociationInfo = workQueueControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable for WorkQueueControl 
            foreach (WorkQueueControl workQueueControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // CaseJobId is the last work-queue field examined.
                return (((WorkQueueControl)tempControl).CaseJobId != null) && (((WorkQueueControl)tempControl).CaseJobId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = workQueueControl.CaseJobId.Name,
                    AssociationInfo = workQueueControl.Name,
                    FormFactor = formFactor
                });
            }
            //add session variable of ReportViewerControl     
            controlsinForm = GetFormControlsBasedOnType(FormControlType.ReportViewer);
            // Inside the loop body, the name ReportViewerControl refers to the loop variable, not
            // to the type. The cast in the predicate sits outside the variable's scope, so there
            // it names the type.
            foreach (ReportViewerControl ReportViewerControl in controlsinForm.FindAll(delegate (FormControl tempControl)
            {
                // Only SessionId is read from report viewers.
                return (((ReportViewerControl)tempControl).SessionId != null) && (((ReportViewerControl)tempControl).SessionId.Source == ParameterSource.Session);
            }))
            {
                usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                {
                    Name = ReportViewerControl.SessionId.Name,
                    AssociationInfo = ReportViewerControl.Name,
                    FormFactor = formFactor
                });
            }

            //add session variable for EmbeddedPageControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.EmbeddedPage);
            // Touch embedded pages are appended to the desktop list so that both are handled by
            // the single loop below. The cast is to IEnumerable<FormControl>, which lets AddRange
            // take the returned collection. The loop variable is EmbeddedPageControl, so touch
            // embedded pages must also be of that type for the cast to succeed.
            controlsinForm.AddRange((IEnumerable<FormControl>)GetFormControlsBasedOnType(FormControlType.TouchEmbeddedPage));
            //add session variable in touch ebedded page
            foreach (EmbeddedPageControl embeddedPageControl in controlsinForm)
            {
                // For embedded pages, the variable names come from the Url text rather than from a
                // Source flag. Every name found in the Url is recorded against the page's Name.
                var sessionvaraiblesInUrl = ExtractVariableNamesFromEmbeddedPageNavigationUrl(embeddedPageControl.Url);
                // If no names are found in the Url, the page adds nothing. Otherwise one entry is
                // added per name, in the order the extraction returns them.
                foreach (string sessionvaraible in sessionvaraiblesInUrl)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = sessionvaraible,
                        AssociationInfo = embeddedPageControl.Name,
                        FormFactor = formFactor
                    });
                }
            }


            //add variable used in button control confirmation box
            controlsinForm = GetFormControlsBasedOnType(FormControlType.Button);

            // Desktop buttons are cast to ButtonControl as the loop runs. The Source check below
            // uses ordinal string equality, so a value of dynamic in lower case does not count.
            foreach (ButtonControl buttonControl in controlsinForm)
            {
                // Button confirmations use a string Source, where only the value "Dynamic" counts.
                // The Message text itself is recorded as the variable name.
                if (buttonControl.Confirmation != null && buttonControl.Confirmation.Source == "Dynamic")
                {
                    // An empty or null Message is skipped here, so a dynamic confirmation without
                    // a message adds nothing.
                    if (!string.IsNullOrEmpty(buttonControl.Confirmation.Message))
                        usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation() { Name = buttonControl.Confirmation.Message, AssociationInfo = buttonControl.Name, FormFactor = formFactor });
                }
            }

            //add session variable for ToolBarControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.ToolBar);
            // Touch toolbars are merged into the same list, so desktop and touch toolbars are
            // processed alike.
            controlsinForm.AddRange((IEnumerable<FormControl>)GetFormControlsBasedOnType(FormControlType.TouchToolBar));
            // Both desktop and touch toolbars are cast to ToolBarControl, so every element in the
            // merged list must be of that type.
            foreach (ToolBarControl toolBarControl in controlsinForm)
            {
                // The items come from GetAllToolBarControlItems. Each item's entry is recorded
                // under the owning toolbar's Name, not the item's own, so several items map back
                // to one toolbar.
                IEnumerable<ToolBarControlItem> toolBarControlsItems = toolBarControl.GetAllToolBarControlItems();

                // Unlike desktop buttons, there is no emptiness test on Message here. A Dynamic
                // confirmation is recorded with whatever Message holds, including an empty string.
                foreach (ToolBarControlItem tbci in toolBarControlsItems)
                {
                    //add variable in toolbar item confirmation box
                    if (tbci.Confirmation != null && tbci.Confirmation.Source == "Dynamic")
                        usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation() { Name = tbci.Confirmation.Message, AssociationInfo = toolBarControl.Name, FormFactor = formFactor });
                }
            }

            // Custom action buttons are iterated directly from the lookup without going through
            // controlsinForm. Each menu item's ConfirmationMessage is recorded against the
            // button's Name.
            foreach (CustomActionButton cab in GetFormControlsBasedOnType(FormControlType.CustomActionButton))
            {
                // A button with no menu items adds nothing. Each item is tested separately, so
                // several items can add several names under the one button's Name.
                foreach (CustomActionMenuItem cam in cab.MenuItems)
                {
                    // Unlike button confirmations, menu item confirmations use the
                    // ParameterSource.Session test rather than the Dynamic string.
                    if (cam.ConfirmationMessage != null && cam.ConfirmationMessage.Source == ParameterSource.Session)
                    {
                        usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation() { Name = cam.ConfirmationMessage.Name, AssociationInfo = cab.Name, FormFactor = formFactor });
                    }
                }
            }

            // CreateNewAssociatedJob controls contribute only SessionId.
            foreach (CreateNewAssociatedJobControl cnaj in GetFormControlsBasedOnType(FormControlType.CreateNewAssociatedJobControl))
            {
                // Only a non-null SessionId whose Source is Session is recorded for this control.
                if (cnaj.SessionId != null && cnaj.SessionId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = cnaj.SessionId.Name,
                        AssociationInfo = cnaj.Name,
                        FormFactor = formFactor
                    });
                }
            }

            // A JobActionButton can add both SessionId and JobId. The two checks are independent,
            // so either, both or neither may apply.
            foreach (JobActionButtonControl jab in GetFormControlsBasedOnType(FormControlType.JobActionButton))
            {
                // The SessionId test does not affect the JobId test that follows. Each can add its
                // own entry.
                if (jab.SessionId != null && jab.SessionId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = jab.SessionId.Name,
                        AssociationInfo = jab.Name,
                        FormFactor = formFactor
                    });
                }
                // JobId adds an entry under the same button Name. Two different variable names can
                // therefore both point to one button.
                if (jab.JobId != null && jab.JobId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = jab.JobId.Name,
                        AssociationInfo = jab.Name,
                        FormFactor = formFactor
                    });
                }
            }

            // An ActivityActionButton checks four fields independently (SessionId, JobId, NodeId
            // and Epc), so a single button can add up to four entries.
            foreach (ActivityActionButtonControl aab in GetFormControlsBasedOnType(FormControlType.ActivityActionButton))
            {
                // This is the first of four independent tests. For example, a button with
                // Session-sourced SessionId and Epc, but JobId and NodeId from elsewhere, adds two
                // entries.
                if (aab.SessionId != null && aab.SessionId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = aab.SessionId.Name,
                        AssociationInfo = aab.Name,
                        FormFactor = formFactor
                    });
                }
                // JobId is checked whatever the SessionId result was.
                if (aab.JobId != null && aab.JobId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = aab.JobId.Name,
                        AssociationInfo = aab.Name,
                        FormFactor = formFactor
                    });
                }
                // NodeId follows the same null-then-Session rule.
                if (aab.NodeId != null && aab.NodeId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = aab.NodeId.Name,
                        AssociationInfo = aab.Name,
                        FormFactor = formFactor
                    });
                }

                // Epc is the fourth and last field read from an activity action button.
                if (aab.Epc != null && aab.Epc.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = aab.Epc.Name,
                        AssociationInfo = aab.Name,
                        FormFactor = formFactor
                    });
                }
            }

            //add variable used in touchbutton control confirmation box
            controlsinForm = GetFormControlsBasedOnType(FormControlType.TouchButton);

            // TouchButton controls are iterated as ButtonControl, so they must be assignable to
            // that type. Here a "Dynamic" confirmation is recorded without an emptiness check on
            // Message.
            foreach (ButtonControl buttonControl in controlsinForm)
            {
                // Unlike desktop buttons, a null or empty Message passes this test and is used as
                // the Name.
                if (buttonControl.Confirmation != null && buttonControl.Confirmation.Source == "Dynamic")
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation() { Name = buttonControl.Confirmation.Message, AssociationInfo = buttonControl.Name, FormFactor = formFactor });
                }
            }


            // A Workload control contributes only its SessionId.
            foreach (WorkloadControl workloadControl in GetFormControlsBasedOnType(FormControlType.WorkloadControl))
            {
                // Only a non-null SessionId whose Source is Session is recorded for workload
                // controls.
                if (workloadControl.SessionId != null && workloadControl.SessionId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = workloadControl.SessionId.Name,
                        AssociationInfo = workloadControl.Name,
                        FormFactor = formFactor
                    });
                }
            }

            // A CCM control can add SessionId and TrackingId, checked independently.
            foreach (CCMControl ccm in GetFormControlsBasedOnType(FormControlType.CCMControl))
            {
                // SessionId and TrackingId are tested separately, so a CCM control can add zero,
                // one or two entries.
                if (ccm.SessionId != null && ccm.SessionId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = ccm.SessionId.Name,
                        AssociationInfo = ccm.Name,
                        FormFactor = formFactor
                    });
                }
                // TrackingId can add an entry even when SessionId does not.
                if (ccm.TrackingId != null && ccm.TrackingId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = ccm.TrackingId.Name,
                        AssociationInfo = ccm.Name,
                        FormFactor = formFactor
                    });
                }
            }

            // A PerceptiveViewer contributes only DocumentId.
            foreach (PerceptiveViewerControl PerceptiveViewerControl in GetFormControlsBasedOnType(FormControlType.PerceptiveViewer))
            {
                // Inside this loop, the name PerceptiveViewerControl refers to the loop variable,
                // so .DocumentId is read from the current control instance.
                if (PerceptiveViewerControl.DocumentId != null && PerceptiveViewerControl.DocumentId.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = PerceptiveViewerControl.DocumentId.Name,
                        AssociationInfo = PerceptiveViewerControl.Name,
                        FormFactor = formFactor
                    });
                }
            }

            //add session variable for HtmlControl
            controlsinForm = GetFormControlsBasedOnType(FormControlType.HtmlControl);
            // Touch HTML controls are merged with desktop ones. Both are read as HtmlControl, and
            // HtmlText counts only when it is sourced from the session.
            controlsinForm.AddRange((IEnumerable<FormControl>)GetFormControlsBasedOnType(FormControlType.TouchHtmlControl));

            // Every element of the merged desktop and touch list is cast to HtmlControl.
            foreach (HtmlControl htmlControl in controlsinForm)
            {
                // A control whose HtmlText is null, or is not sourced from the session, adds
                // nothing.
                if (htmlControl.HtmlText != null && htmlControl.HtmlText.Source == ParameterSource.Session)
                {
                    usedInRunTimeVariables.AddUniqueSessionAssociation(new SessionVariableAssociation()
                    {
                        Name = htmlControl.HtmlText.Name,
                        AssociationInfo = htmlControl.Name,
                        FormFactor = formFactor
                    });
                }
            }

            // Entries follow the order of the scans above: resource trees first and HTML controls
            // last.
            return usedInRunTimeVariables;
        }
    }
}
