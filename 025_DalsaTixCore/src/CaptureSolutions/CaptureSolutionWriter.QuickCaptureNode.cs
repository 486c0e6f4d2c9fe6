/*
 * Turns one quick-capture node type into a configured workflow activity node for a capture
 * process. AddAQuickCaptureProcessNode switches on the node type. Automatic steps (classification,
 * extraction, PDF generation, image processing) get empty resources, thread pool 1 and a
 * design-time type code. User steps (document review, validation, verification) take resources and
 * a target duration from the capture solution step, plus a form file name built from the process
 * name. Image processing also reads scan profiles from the server through a fallback search and
 * gets a precondition rule serialized to XML.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.CaptureSolutions
{
    public partial class CaptureSolutionWriter
    {
        #region Private

        #region AddAQuickCaptureProcessNode
        /// <summary>
        /// Builds a node whose Identity.Id is nodeIndex and whose NodeType and Identity.NodeType
        /// both equal the matched case, then fills in that case's own settings type. The
        /// folder-or-document variable is added to InputVariables in every case.
        /// captureSolutionStep is only read by the document review, validation and verification
        /// cases, and captureSolution only by the PDF case.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Need confirmation and remove if not required")]
        private ActivityNode AddAQuickCaptureProcessNode(NodeType quickCaptureNodeType, CaptureSolutionStep captureSolutionStep, Process quickCaptureProcess, short nodeIndex, Variable folderOrDocumentVariable, CaptureSolution captureSolution)
        {
            // Stays null when quickCaptureNodeType matches none of the cases below, so an
            // unsupported type returns null rather than throwing.
            ActivityNode activityNode = null;

            switch (quickCaptureNodeType)
            {
                // Classification runs automatically: empty resources from
                // SetupAutomaticActivityResources, the default thread pool with Id 1, and
                // design-time type 26. Settings are changed after construction by casting
                // ActivitySettings to the concrete settings type, and that cast throws
                // InvalidCastException if the node carries any other settings type.
                case NodeType.Classification:
                    //Create Action Node - If capture solution step type is classification.
                    var classificationNode = new SeparationClassificationCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_ClassificationController_Title),
                            NodeType = NodeType.Classification
                        },
                        NodeType = NodeType.Classification,
                        Priority = 1,
                        SecurityLevel = 10,
                        SkillLevel = 10,
                        ClassificationGroup = quickCaptureProcess.Data.ClassificationGroup,
                        InputVariables =
                        {
                             folderOrDocumentVariable
                        },
                        Resources = SetupAutomaticActivityResources(),
                        ThreadPool = new ThreadPoolIdentity()
                        {
                            Id = 1,
                            Name = Strings.GetString(StringName.Strings_ActivityView_DefaultThreadPool)
                        },
                        DesignTimeType = 26,
                        Colour = "#FFE3EDF3",
                        NodeColorGroup = NodeColorGroup.Automatic,
                        Automatic = true
                    };
                    ((SeparationClassificationCaptureActivitySettings)classificationNode.ActivitySettings).ClassificationGroupLevel = ClassificationGroupLevel.Document;
                    activityNode = classificationNode;
                    break;

                // Document review is a user step. Its usable resources are the step's assigned
                // resources, and its form file is named from the process name and the review
                // title, for example "Invoices_<title>.form". Its target duration is left null
                // when the step has no expected duration, which also keeps GenerateDuration from
                // reading a null value.
                case NodeType.DocumentReview:
                    //Create Action Node - If capture solution step type is DocumentReview.
                    var documentReviewNode = new DocumentReviewCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_DocumentReviewActivityProperties_Title),
                            NodeType = NodeType.DocumentReview
                        },
                        NodeType = NodeType.DocumentReview,
                        Priority = 1,
                        Colour = "#FFE3EDF3",
                        SecurityLevel = 10,
                        SkillLevel = 10,
                        InputVariables =
                        {
                            folderOrDocumentVariable
                        },
                        Resources = GenerateActivityResources(captureSolutionStep),
                        ClassificationGroup = quickCaptureProcess.Data.ClassificationGroup,
                        AssociatedFile = GenerateFormName(quickCaptureProcess.ProcessIdentity.Name, Strings.GetString(StringName.Strings_DocumentReviewActivityProperties_Title), true),
                        TargetDuration = captureSolutionStep.ExpectedDuration == null ? null : GenerateDuration(captureSolutionStep)
                    };
                    ((DocumentReviewCaptureActivitySettings)documentReviewNode.ActivitySettings).ClassificationGroupLevel = ClassificationGroupLevel.Document;
                    activityNode = documentReviewNode;
                    break;

                // Extraction is set up like classification but with design-time type 25, and its
                // settings object is not touched after construction.
                case NodeType.Extraction:
                    //Create Action Node - If capture solution step type is extraction.
                    var extractionNode = new ExtractionCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_ExtractionController_Title),
                            NodeType = NodeType.Extraction
                        },
                        NodeType = NodeType.Extraction,
                        Priority = 1,
                        Colour = "#FFE3EDF3",
                        SecurityLevel = 10,
                        SkillLevel = 10,
                        InputVariables =
                        {
                             folderOrDocumentVariable
                        },
                        Resources = SetupAutomaticActivityResources(),
                        ThreadPool = new ThreadPoolIdentity()
                        {
                            Id = 1,
                            Name = Strings.GetString(StringName.Strings_ActivityView_DefaultThreadPool)
                        },
                        DesignTimeType = 25,
                        NodeColorGroup = NodeColorGroup.Automatic,
                        Automatic = true
                    };
                    activityNode = extractionNode;
                    break;

                // Validation takes resources, duration and form name the same way as document
                // review. Its settings additionally allow the activity to be completed while
                // fields are still invalid, and classification is applied at document level.
                case NodeType.Validation:
                    //Create Action Node - If capture solution step type is validation.
                    var validationNode = new ValidationCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_ValidationController_Title),
                            NodeType = NodeType.Validation,
                        },
                        NodeType = NodeType.Validation,
                        Priority = 1,
                        Colour = "#FFE3EDF3",
                        SecurityLevel = 10,
                        SkillLevel = 10,
                        InputVariables =
                        {
                            folderOrDocumentVariable
                        },
                        Resources = GenerateActivityResources(captureSolutionStep),
                        TargetDuration = captureSolutionStep.ExpectedDuration == null ? null : GenerateDuration(captureSolutionStep),
                        ClassificationGroup = quickCaptureProcess.Data.ClassificationGroup,
                        AssociatedFile = GenerateFormName(quickCaptureProcess.ProcessIdentity.Name, Strings.GetString(StringName.Strings_ValidationController_Title), true)
                    };
                    ((ValidationCaptureActivitySettings)validationNode.ActivitySettings).AllowCompleteActivityWithInvalidFields = true;
                    ((ValidationCaptureActivitySettings)validationNode.ActivitySettings).ClassificationGroupLevel = ClassificationGroupLevel.Document;
                    activityNode = validationNode;
                    break;

                // Verification takes resources, duration and a form name the same way as
                // validation, but sets no classification group and changes no settings.
                case NodeType.Verification:
                    //Create Action Node - If capture solution step type is verification.
                    var verificationNode = new VerificationCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_VerificationController_Title),
                            NodeType = NodeType.Verification
                        },
                        NodeType = NodeType.Verification,
                        Priority = 1,
                        Colour = "#FFE3EDF3",
                        SecurityLevel = 10,
                        SkillLevel = 10,
                        InputVariables =
                        {
                            folderOrDocumentVariable
                        },
                        Resources = GenerateActivityResources(captureSolutionStep),
                        TargetDuration = captureSolutionStep.ExpectedDuration == null ? null : GenerateDuration(captureSolutionStep),
                        AssociatedFile = GenerateFormName(quickCaptureProcess.ProcessIdentity.Name, Strings.GetString(StringName.Strings_VerificationController_Title), true)
                    };
                    activityNode = verificationNode;
                    break;

                // PDF generation is automatic (design-time type 41) and takes its PDF profile from
                // the capture solution rather than from the step. Unlike the earlier cases, its
                // remaining properties are assigned one by one after construction.
                case NodeType.ManualDocumentation:
                    var pdfGenerationNode = new PDFGenerationCaptureActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_PDFGenerationNode_Title),
                            NodeType = NodeType.ManualDocumentation
                        },
                        NodeType = NodeType.ManualDocumentation,
                        Priority = 1,
                        SecurityLevel = 10,
                        SkillLevel = 10
                    };
                    PdfGenerationProfileIdentity PdfGenerationProfile = new PdfGenerationProfileIdentity();

                    // The profile reference read from captureSolution is what ends up in the
                    // settings' PdfProfileId.
                    PdfGenerationProfile = captureSolution.PdfGenerationProfile;
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).PdfProfileId = PdfGenerationProfile;
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).MergePagePdfData = false;
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).RetainOriginalPdfMetadata = false;
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).DeletePagePdfDataOnSuccess = false;
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).Title.Source = "Document Type";
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).Author.Source = "Document Type";
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).Subject.Source = "Document Type";
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).Keywords.Source = "Document Type";
                    ((PdfActivitySettings)pdfGenerationNode.ActivitySettings).RejectDocumentsOnExceptions = RejectDocumentsOnExceptionsType.Disabled;

                    pdfGenerationNode.InputVariables.Add(folderOrDocumentVariable);
                    pdfGenerationNode.Resources = SetupAutomaticActivityResources();
                    pdfGenerationNode.ThreadPool = new ThreadPoolIdentity()
                    {
                        Id = 1,
                        Name = Strings.GetString(StringName.Strings_ActivityView_DefaultThreadPool)
                    };
                    pdfGenerationNode.DesignTimeType = 41;
                    pdfGenerationNode.Colour = "#FFE3EDF3";
                    pdfGenerationNode.NodeColorGroup = NodeColorGroup.Automatic;
                    pdfGenerationNode.Automatic = true;
                    activityNode = pdfGenerationNode;
                    break;
                // Image processing is the only case here that contacts the server, through
                // QuickCaptureScanProfileIdentity. It is also the only one marked as following the
                // start node and guarded by a precondition. Page images are converted to TIFF with
                // thumbnails at page rendition level, and the input image is not backed up as a
                // page rendition.
                case NodeType.ImageProcessing:
                    //Create Action Node - If capture solution step type is image processing.                    
                    var imageNode = new ImageProcessingActivity()
                    {
                        Identity = new NodeIdentity()
                        {
                            Id = nodeIndex,
                            Name = Strings.GetString(StringName.Strings_ImageProcessingNode_Name),
                            NodeType = NodeType.ImageProcessing
                        },
                        NodeType = NodeType.ImageProcessing,
                        Priority = 1,
                        SecurityLevel = 10,
                        SkillLevel = 10
                    };
                    // Resolved once before the settings are filled, so a single server lookup
                    // serves both the settings and the node.
                    ScanVrsProfileIdentity scanVrsProfileIdentity = QuickCaptureScanProfileIdentity();

                    ((ImageProcessingActivitySettings)imageNode.ActivitySettings).RenditionLevel = RenditionLevel.Page;
                    ((ImageProcessingActivitySettings)imageNode.ActivitySettings).ConvertPageImagesToTiff = true;
                    ((ImageProcessingActivitySettings)imageNode.ActivitySettings).GenerateImageThumbnails = true;
                    ((ImageProcessingActivitySettings)imageNode.ActivitySettings).BackupInputImageAsPageRendition = false;
                    ((ImageProcessingActivitySettings)imageNode.ActivitySettings).ScanVrsProfile = scanVrsProfileIdentity;
                    // The same identity instance is placed on both the node and its settings, so
                    // both refer to one scan profile.
                    imageNode.ScanVrsProfile = scanVrsProfileIdentity;
                    imageNode.InputVariables.Add(folderOrDocumentVariable);
                    imageNode.Resources = SetupAutomaticActivityResources();
                    imageNode.ThreadPool = new ThreadPoolIdentity()
                    {
                        Id = 1,
                        Name = Strings.GetString(StringName.Strings_ActivityView_DefaultThreadPool)
                    };
                    imageNode.DesignTimeType = 108;
                    imageNode.Colour = "#FFE3EDF3";
                    imageNode.NodeColorGroup = NodeColorGroup.Automatic;
                    imageNode.Automatic = true;
                    imageNode.IsAfterStartNode = true;
                    // The precondition is stored as the XML text of a rule built by
                    // GeneratePreconditionTextForImageProcessing, not as a Rule object.
                    imageNode.PreconditionText = GeneratePreconditionTextForImageProcessing();

                    activityNode = imageNode;
                    break;
            }

            return activityNode;
        }

        /// <summary>
        /// Returns a scan profile identity by trying a fixed Id, then the name "QuickCapture", then
        /// a second fixed Id, then the localized default profile name, and taking the first match.
        /// Each call creates a new ServerReader and reads the whole scan profile configuration
        /// again.
        /// </summary>
        public static ScanVrsProfileIdentity QuickCaptureScanProfileIdentity()
        {
            ServerReader serverReader = new ServerReader();
            ScanVrsProfileCollection scanVrsProfiles = serverReader.GetScanVrsProfilesConfiguration(null);

            // Each Find call is given an identity with only Id or only Name filled in, and a null
            // result moves the search on to the next candidate.
            ScanVrsProfile scanVrsProfile = scanVrsProfiles.Find(new ScanVrsProfileIdentity() { Id = "278985F37644523ADBA102221A49357E" });
            if (scanVrsProfile is null)
            {
                scanVrsProfile = scanVrsProfiles.Find(new ScanVrsProfileIdentity() { Name = "QuickCapture" });
            }

            if (scanVrsProfile is null)
            {
                scanVrsProfile = scanVrsProfiles.Find(new ScanVrsProfileIdentity() { Id = "C525FA863EB74348961543C740ED00A0" });
            }

            if (scanVrsProfile is null)
            {
                scanVrsProfile = scanVrsProfiles.Find(new ScanVrsProfileIdentity() { Name = Strings.GetString(StringName.Strings_DefaultScanProfile_Name) });
            }

            // When all four lookups fail, the returned identity carries only the name
            // "QuickCapture" and no Id, so it does not come from the server configuration.
            if (scanVrsProfile is null)
            {
                return new ScanVrsProfileIdentity() { Name = "QuickCapture" };
            }

            // On a match, the server profile's own Identity is returned rather than the search
            // key, so its Id and Name are the ones stored on the server.
            return scanVrsProfile.Identity;
        }

        /// <summary>
        /// Builds the advanced rule used as the image-processing precondition: a string activity
        /// input is compared against an event input with &gt;=, and the rule is returned serialized
        /// as XML.
        /// </summary>
        private string GeneratePreconditionTextForImageProcessing()
        {
            Rule rule = new Rule();
            RuleInput ruleInput = new RuleInput
            {
                Id = "SCANNED_0F9DBFA9754D4A90A74E926D53924FFC",
                Scope = SourceControlType.Activity,
                VariableType = VariableType.String
            };

            RuleInput ruleInput2 = new RuleInput
            {
                Id = "SCANNED_EVENT_USED".ToUpperInvariant(),
                Scope = SourceControlType.Activity,
                VariableType = VariableType.Event
            };
            rule.RuleInputs.Add(ruleInput);
            rule.RuleInputs.Add(ruleInput2);
            // Each input Id is wrapped in ¬ marks in the script, giving ¬<first Id>¬>=
            // ¬SCANNED_EVENT_USED¬. The same Ids are registered above in RuleInputs with their
            // activity scope and variable type.
            rule.Script = "¬" + ruleInput.Id + "¬" + ">= " + "¬" + ruleInput2.Id + "¬";
            rule.RuleType = RuleEditorType.Advanced;
            // Serialized with the shared XmlConverter, and the resulting string is what the
            // image-processing node stores as its PreconditionText.
            return DalsaTix.Common.Xml.XmlConverter.ConvertToXml(rule);
        }

        /// <summary>
        /// Setup a variable to store the asset selected by the user.
        /// </summary>
        /// <returns>Return AssetId variable.</returns>
        private Variable CreateAssetVariable()
        {
            // Setup an asset variable.
            EntityRef entityRef = new EntityRef();

            // Asset ID.
            entityRef.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            // The entity name comes from the string resources, while the entity ID above is fixed.
            entityRef.Name = Strings.GetString(StringName.Strings_AssetsVariableTypeLabel);

            // The identity Id is the upper-cased name, so Name "AssetId" gives Id "ASSETID". The
            // nested Identity initializer sets properties on the Variable's existing Identity
            // object instead of creating a new one.
            return new Variable()
            {
                // Setup the asset variable.
                Identity =
                {
                    Name = "AssetId",
                    DisplayName = "AssetId",
                    Id = "AssetId".ToUpperInvariant()
                },
                // Setup the AssetId variable type as a Asset type.
                VariableType = VariableType.Asset,
                // AssetId.
                Value = string.Empty,
                // Set Dynamic as false.
                Dynamic = false,
                // Don't use the asset variable in the SkinView.
                UseInSkin = false,
                // Add the Entity Asset ID.
                Entity = entityRef
            };
        }

        /// <summary>
        /// Set up the activities resources
        /// </summary>
        /// <returns>Return Activity resources.</returns>
        private ActivityResources SetupAutomaticActivityResources()
        {
            // Automatic activities get a new, empty usable-resource collection and empty workflow
            // rules. Each call returns new objects, so no two nodes share a collection.
            return new ActivityResources()
            {
                UsableResources = new ActivityResourceCollection(),
                AdvanceWorkflowRules = new AdvancedWorkflowRules(),
            };
        }

        /// <summary>
        /// Generate the form name.
        /// </summary>
        /// <param name="name">Process name.</param>
        /// <param name="formType">form type.</param>
        /// <param name="appendExtension">To append general form extension.</param>
        /// <returns>Form name</returns>
        private string GenerateFormName(string name, string formType, bool appendExtension)
        {
            // With name "Invoices", formType "Validation" and appendExtension true, the result is
            // "Invoices_Validation.form". A null or empty formType skips the underscore part and
            // gives "Invoices.form". A null name is concatenated as empty text.
            string fileName = name;

            if (!string.IsNullOrEmpty(formType))
            {
                fileName = fileName + "_" + formType;
            }

            if (appendExtension)
            {
                fileName = fileName + ".form";
            }

            return fileName;
        }

        /// <summary>
        /// Generate the activity resources.
        /// </summary>
        /// <param name="captureSolutionStep">capture solution step data.</param>
        /// <returns>Activity resources.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Need confirmation and remove if not required")]
        private ActivityResources GenerateActivityResources(CaptureSolutionStep captureSolutionStep)
        {
            // Wraps each assigned resource, in order, as the static resource of a new
            // ActivityResource. Duplicates are kept, an empty AssignedResources gives an empty
            // collection, and iterating a null AssignedResources would throw
            // NullReferenceException.
            ActivityResources activityResource = new ActivityResources();
            ActivityResourceCollection activityResourceCollection = new ActivityResourceCollection();

            foreach (ResourceIdentity resource in captureSolutionStep.AssignedResources)
            {
                ActivityResource actResource = new ActivityResource()
                {
                    StaticResource = resource
                };
                activityResourceCollection.Add(actResource);
            }

            activityResource.UsableResources = activityResourceCollection;
            activityResource.AdvanceWorkflowRules = new AdvancedWorkflowRules();

            return activityResource;
        }

        /// <summary>
        /// Genrate duration 
        /// </summary>
        /// <param name="captureSolutionStep">capture solution step</param>
        /// <returns>Duration.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Need confirmation and remove if not required")]
        private Duration GenerateDuration(CaptureSolutionStep captureSolutionStep)
        {
            // Each component is narrowed to short inside checked, so a value outside the short
            // range throws OverflowException rather than wrapping. For example, 2 days, 3 hours,
            // 15 minutes and 0 seconds become Days 2, Hours 3, Minutes 15 and Seconds 0. The
            // callers shown here only reach this when ExpectedDuration is not null.
            return new Duration()
            {
                Days = checked((short)captureSolutionStep.ExpectedDuration.Days),
                Hours = checked((short)captureSolutionStep.ExpectedDuration.Hours),
                Minutes = checked((short)captureSolutionStep.ExpectedDuration.Minutes),
                Seconds = checked((short)captureSolutionStep.ExpectedDuration.Seconds)
            };
        }

        /// <summary>
        /// Generate the activity resources for the Everyone group.
        /// </summary>
        /// <returns>Activity resources.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Need confirmation and remove if not required")]
        private ActivityResources GenerateEveryoneActivityResources()
        {
            // Grants the activity to a single resource, the group named "Everyone" with a fixed
            // Id. It is wrapped the same way GenerateActivityResources wraps each assigned
            // resource, and paired with empty workflow rules.
            ActivityResources activityResource = new ActivityResources();
            ActivityResourceCollection activityResourceCollection = new ActivityResourceCollection();

            ResourceIdentity resourceIdentity = new ResourceIdentity()
            {
                Id = "7DF43CCDF24611D2804B00104B71BD15",
                Name = "Everyone",
                ResourceType = ResourceType.Group
            };

            ActivityResource actResource = new ActivityResource()
            {
                StaticResource = resourceIdentity
            };

            activityResourceCollection.Add(actResource);

            activityResource.UsableResources = activityResourceCollection;
            activityResource.AdvanceWorkflowRules = new AdvancedWorkflowRules();

            return activityResource;
        }
        #endregion AddAQuickCaptureProcessNode
        #endregion Private
    }
}
