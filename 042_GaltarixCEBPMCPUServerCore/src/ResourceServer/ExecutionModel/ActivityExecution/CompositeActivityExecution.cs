/*
 * Turns the composite task's settings XML into an ordered list of execution steps and hands them
 * out one after another. FirstExecutionStep checks the folder, then builds the list.
 * ExtractActionsFromXml reads the RuntimeAction elements, OptimizeActionsList merges adjacent
 * classification and extraction actions, and BuildExecutionStepsFromConfiguration sends each
 * action to a parser by category. GetNextExecutionStep and IsLastExecutionStep work purely by
 * position in that list. Parsers share one cached reporting session per module type, created with
 * the name set by Initialize. If FirstExecutionStep runs before Initialize, those sessions receive
 * a null server name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Separation;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using BarcodeType = Galtarix.CEBPM.ProcessingService.Interfaces.BarcodeType;
using ProjectType = DalsaTix.Core.Model.Capture.Projects.ProjectType;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution
{
    public class CompositeActivityExecution : BaseTransformationActivityExecution
    {
        /// <summary>
        /// One RuntimeAction: Category and Name come from its ActionType and Name child elements,
        /// and Config is the whole element. Actions merged by OptimizeActionsList carry no Name.
        /// </summary>
        protected class Action
        {
            public string Category { get; set; }
            public string Name { get; set; }
            public XElement Config { get; set; }
        }

        private readonly Logger _logger = Logger
                                          .GetAssemblyLogger<CompositeActivityExecution>();

        /// <summary>
        /// These category strings are matched exactly against the ActionType text. The combined
        /// SeparationClassificationExtraction category can come from the XML or be produced by
        /// OptimizeActionsList.
        /// </summary>
        private const string ExtractionType = "ExtractionCapture";
        private const string SeparationClassificationType = "SeparationClassificationCapture";
        private const string SeparationClassificationExtractionType = "SeparationClassificationExtractionCapture";
        private const string ImageProcessingType = "ImageProcessingCapture";

        public CompositeActivityExecution(IServerApiFactory apiFactory,
                                          ICaptureProjectServiceManager captureProjectService,
                                          IDynamicSpecificKnowledgebaseManager manager,
                                          CPUServerOptions serverOptions,
                                          ITask task,
                                          IRepository repository,
                                          TenantInformation tenant)
            : base(apiFactory, captureProjectService, manager, serverOptions, task, repository, tenant)
        {
            VolumeLicensingSupport = serverOptions.CreateVolumeLicensingSupport();
        }

        /// <summary>
        /// Every read re-checks the folder and rebuilds the whole step list, replacing the previous
        /// one. Steps returned by an earlier read are then no longer found by GetNextExecutionStep.
        /// </summary>
        public override IExecutionStep FirstExecutionStep
        {
            get
            {
                _logger.LogVerbose("Composite activity {0} settings:\n{1}",
                                   Task.JobId,
                                   Task.GetData(TaskType.Composite));
                CheckIfFolderIsEmptyAndThrowException();
                BuildActivityConfiguration();
                _logger.LogVerbose("Built composite configuration:");
                for(int i = 0; i < _compositeSteps.Count; i++)
                {
                    IExecutionStep step = _compositeSteps[i];
                    _logger.LogVerbose("Step {0} is {1}", i, step.GetType().Name);
                }
                
                // Index 0 always exists here: OptimizeActionsList throws on zero actions, and
                // every parser yields at least one step that BuildExecutionStepsFromConfiguration
                // keeps.
                return _compositeSteps[0];
            }
        }

        public override IExecutionStep GetNextExecutionStep(IExecutionStep currentExecutionStep)
        {
            IExecutionStep next = null;
            // IndexOf is -1 for a step not in the current list, so an unknown step and the last
            // step both yield null. For example, with three steps and the current one at index 2,
            // 3 is not below 3 and the result is null.
            int indexOfCurrent = _compositeSteps.IndexOf(currentExecutionStep);
            if(indexOfCurrent != -1 && indexOfCurrent + 1 < _compositeSteps.Count)
            {
                next = _compositeSteps[indexOfCurrent + 1];
            }

            return next;
        }

        public override bool IsLastExecutionStep(IExecutionStep executionStep)
        {
            // A step not in the list gives -1, which could only equal Count - 1 for an empty list,
            // and a successful build never produces one.
            return _compositeSteps.IndexOf(executionStep) == _compositeSteps.Count - 1;
        }

        public override void Initialize(string serverName)
        {
            _serverName = serverName;
        }

        /// <summary>
        /// Caches one session per module type for the lifetime of this object. Two Extraction
        /// actions therefore report through the same Extraction session.
        /// </summary>
        private readonly Dictionary<ModuleType, ReportingSession> _reportingSessions =
            new Dictionary<ModuleType, ReportingSession>();

        protected virtual IEnumerable<IExecutionStep> BuildExecutionStepsFromConfiguration(string xml)
        {
            // Dispatch table from ActionType text to the parser that turns that action's XML
            // element into one or more steps.
            Dictionary<string, Func<XElement, IEnumerable<IExecutionStep>>> actionTypes =
                new Dictionary<string, Func<XElement, IEnumerable<IExecutionStep>>>
                {
                    { ExtractionType, ParseExtractionExecutionStep },
                    { SeparationClassificationType, ParseClassificationExecutionStep },
                    { ImageProcessingType, ParseImageProcessingExecutionStep },
                    { SeparationClassificationExtractionType, ParseClassificationExtractionExecutionStep },
                };
            List<IExecutionStep> steps = new List<IExecutionStep>();
            // The flag turns true on an image enhancement step or on the first kept PDF
            // preparation step. After that, every further PDF preparation step is dropped. For
            // example, [ImageProcessing, Extraction] yields Enhancement then KTTExtraction, and
            // [Extraction, Extraction] yields PreparePdf, KTTExtraction, KTTExtraction.
            bool imageProcessingStepAdded = false;
            ExecutionStepImageEnhancement imageProcessingStep = null;

            foreach(Action action in OptimizeActionsList(ExtractActionsFromXml(xml)))
            {
                Func<XElement, IEnumerable<IExecutionStep>> parseFunc;
                if(actionTypes.TryGetValue(action.Category, out parseFunc))
                {
                    foreach(IExecutionStep execStep in parseFunc(action.Config))
                    {
                        ExecutionStepImageEnhancement imgProcessStep = execStep as ExecutionStepImageEnhancement;
                        if(imgProcessStep != null)
                        {
                            imageProcessingStepAdded = true;
                            // Keeps the most recent enhancement step so that separation steps
                            // placed after it can widen its barcode settings before anything runs.
                            imageProcessingStep = imgProcessStep;
                        }

                        // Add Prepare PDF step only if Image Processing step wasn't added before it
                        if(execStep is ExecutionStepPreparePdfDocument)
                        {
                            if(!imageProcessingStepAdded)
                            {
                                imageProcessingStepAdded = true;
                                steps.Add(execStep);
                            }
                        }
                        else
                        {
                            ExecutionStepCSSeparation step = execStep as ExecutionStepCSSeparation;
                            // Only a separation step that comes after an enhancement step changes
                            // that step's settings. A separation step placed before any
                            // enhancement step leaves the settings alone. Document and folder
                            // separation are merged into the same settings in that order.
                            if(null != imageProcessingStep && null != step)
                            {
                                DocumentSeparationSettings docSeparation
                                    = step.SeparationProfile.DocumentSeparation;
                                if(docSeparation.BarcodeSeparation || docSeparation.PatchCodeSeparation)
                                {
                                    EnableBarcodeDetection(docSeparation.BarcodeTypes, imageProcessingStep.ImageProcessingSettings,
                                                           docSeparation.PatchCodeSeparation, docSeparation.BarcodeChecksum);
                                }

                                FolderSeparationSettings folderSeparation
                                    = step.SeparationProfile.FolderSeparation;
                                if(folderSeparation.BarcodeSeparation || folderSeparation.PatchCodeSeparation)
                                {
                                    EnableBarcodeDetection(folderSeparation.BarcodeTypes, imageProcessingStep.ImageProcessingSettings,
                                                           folderSeparation.PatchCodeSeparation, folderSeparation.BarcodeChecksum);
                                }
                            }

                            steps.Add(execStep);
                        }
                    }

                }
                else
                {
                    // A single unknown category aborts the whole build. BuildActivityConfiguration
                    // then logs the error and rethrows it wrapped.
                    string message = string.Format(CultureInfo.InvariantCulture,
                                                  "Unsupported action found in composite activity configuration: '{0}' of type '{1}'",
                                                  action.Name,
                                                  action.Category);
                    throw new CPUServerException(message);
                }
            }

            return steps;
        }

        /// <summary>
        /// Collapses each SeparationClassification action that is directly followed by an
        /// Extraction action into one combined action. For example, [SepClass, Extraction,
        /// Extraction] becomes [SepClassExtraction, Extraction], while [Extraction, SepClass] stays
        /// unchanged. The combined action takes only the classification action's Config, so the
        /// extraction action's own settings, including its PDF preparation settings, are not used.
        /// </summary>
        protected virtual ReadOnlyCollection<Action> OptimizeActionsList(IList<Action> actions)
        {
            // Common case: a few amount of total actions, no duplicate actions
            List<Action> optimizedActions = new List<Action>(actions.Count);
            if(actions.Count > 0)
            {
                for(int i = 0; i < actions.Count; i++)
                {
                    Action current = actions[i];
                    // For the last action next is null, so a trailing SeparationClassification
                    // action is kept as it is.
                    Action next = i+1 < actions.Count ? actions[i+1] : null;
                    if(current.Category == SeparationClassificationType &&
                       next != null && next.Category == ExtractionType)
                    {
                        Action optimized = new Action
                                           {
                                               Category = SeparationClassificationExtractionType,
                                               Config = current.Config
                                           };
                        optimizedActions.Add(optimized);
                        // Skip next step, since we've just merge it with current step
                        i++;
                    }
                    else
                    {
                        // Order is preserved; only the merged pairs shrink the list.
                        optimizedActions.Add(current);
                    }
                }
            }
            else
            {
                // An empty action list is rejected here, which is what guarantees
                // FirstExecutionStep a non-empty step list.
                throw new CPUServerException(
                    "Composite activity doesn't contain any action to execute");
            }

            return optimizedActions.AsReadOnly();
        }

        /// <summary>
        /// Yields PDF preparation first, then extraction. The settings XML feeds only the PDF
        /// preparation, and the extraction step gets a fresh, empty KTTExecutionConfig.
        /// </summary>
        protected virtual IEnumerable<IExecutionStep> ParseExtractionExecutionStep(XElement settingsXml)
        {
            ReportingSession reportingSession =
                GetReportingSessionForStep(ModuleType.Extraction, _serverName);
            return new List<IExecutionStep>
            {
                (IExecutionStep)new ExecutionStepPreparePdfDocument(
                    this,
                    ActivitySettingsParser.ParsePdfPreparationSettings(settingsXml.ToString())),
                (IExecutionStep)new ExecutionStepKTTExtraction(this, new KTTExecutionConfig(), reportingSession)
            };
        }

        protected virtual IEnumerable<IExecutionStep> ParseClassificationExtractionExecutionStep(XElement settingsXml)
        {
            return ParseClassificationExecutionStepCore(true, settingsXml);
        }

        protected virtual IEnumerable<IExecutionStep> ParseClassificationExecutionStep(XElement settingsXml)
        {
            return ParseClassificationExecutionStepCore(false, settingsXml);
        }

        protected virtual IEnumerable<IExecutionStep> ParseImageProcessingExecutionStep(XElement settingsXml)
        {
            ReportingSession imageProcessingReportingSession =
                GetReportingSessionForStep(ModuleType.ImageProcessing, _serverName);
            ImageProcessingSettings config =
                ActivitySettingsParser.ParseImageProcessingSettings(settingsXml.ToString());
            return new List<IExecutionStep>
            {
                (IExecutionStep)new ExecutionStepImageEnhancement(
                    this,
                    config,
                    imageProcessingReportingSession)
            };
        }

        /// <summary>
        /// Loads KTT settings into kttCfg and reads an optional separation profile from the same
        /// XML. The steps are emitted in a fixed order: PDF preparation, then optional separation,
        /// then classification, optionally combined with or followed by extraction. A separation
        /// profile takes precedence over KTT separation, and if neither applies no separation step
        /// is added.
        /// </summary>
        protected virtual IEnumerable<IExecutionStep> ParseClassificationExecutionStepCore(
            bool addExtractionToClassification, XElement settingsXml)
        {
            KTTExecutionConfig kttCfg = new KTTExecutionConfig();
            ReportingSession classificationSeparationReportingSession =
                GetReportingSessionForStep(ModuleType.SeparationClassification, _serverName);

            SeparationAndClassificationExecution.LoadSeparationClassificationSettings(
                this,
                ApiFactory.CaptureConfigurationService,
                kttCfg,
                settingsXml.ToString());

            SeparationProfile separationProfile
                = settingsXml.ToString().GetSeparationProfile(Task.Name, Task.JobId);

            PdfPreparationSettings pdfPreparationSettings
                = ActivitySettingsParser.ParsePdfPreparationSettings(settingsXml.ToString());

            List<IExecutionStep> steps = new List<IExecutionStep>
            {
                (IExecutionStep)new ExecutionStepPreparePdfDocument(
                    this,
                    pdfPreparationSettings)
            };

            if(null != separationProfile)
            {
                // Uses the classification group id and version that
                // LoadSeparationClassificationSettings wrote into kttCfg, so that load has to
                // happen first.
                ExecutionStepCSSeparation separationStep =
                    new ExecutionStepCSSeparation(
                        this,
                        separationProfile,
                        CaptureProjectServiceManager,
                        kttCfg.ClassificationGroupId,
                        kttCfg.ClassificationGroupVersion,
                        classificationSeparationReportingSession);
                steps.Add(separationStep);

            }
            else if(kttCfg.IsKttSeparationEnabled)
            {
                steps.Add((IExecutionStep)new ExecutionStepKTTSeparation(this, kttCfg,
                                                                         classificationSeparationReportingSession));
            }

            if(addExtractionToClassification)
            {
                // The extraction session is needed in both branches below: it goes to the combined
                // step or to the separate extraction step.
                ReportingSession extractionReportingSession
                    = GetReportingSessionForStep(ModuleType.Extraction, _serverName);

                // The numeric project type stored on the transformation project is cast to the
                // ProjectType enum, and only Union selects the combined step.
                if((ProjectType)kttCfg.TransformationProject.Data.ProjectType == ProjectType.Union)
                {
                    // not possible to use documents db with project type union
                    // executing classification and extraction design in one step
                    steps.Add((IExecutionStep)
                              new ExecutionStepKTTClassificationExtraction(
                                  this,
                                  kttCfg,
                                  classificationSeparationReportingSession,
                                  extractionReportingSession));
                }
                else
                {
                    steps.Add((IExecutionStep)
                              new ExecutionStepKTTClassification(this, kttCfg, classificationSeparationReportingSession));
                    // Unlike classification, this extraction step gets a new, empty
                    // KTTExecutionConfig rather than kttCfg.
                    steps.Add((IExecutionStep)
                              new ExecutionStepKTTExtraction(this, new KTTExecutionConfig(),
                                                             extractionReportingSession));
                }
            }
            else
            {
                steps.Add((IExecutionStep)
                          new ExecutionStepKTTClassification(this, kttCfg, classificationSeparationReportingSession));
            }

            return steps;
        }

        /// <summary>
        /// The _disposed guard makes repeated calls dispose the steps only once, while base.Dispose
        /// still runs on every call. Steps are disposed only when disposing is true and a step list
        /// was actually built.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (disposing && _compositeSteps != null)
                {
                    foreach (IExecutionStep step in _compositeSteps)
                    {
                        _logger.LogVerbose("Disposing step {0}", step.GetType().Name);
                        step.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Merges one separation's barcode needs into the enhancement settings. If no barcode list
        /// exists yet, this call sets the list, the patch code flag and the checksum flag.
        /// Otherwise, barcode types are added without duplicates only when the checksum flag
        /// matches the one already set, and patch code detection only ever turns on. For example,
        /// Code128 with checksum true followed by QR with checksum false leaves the list as
        /// [Code128].
        /// </summary>
        private static void EnableBarcodeDetection(
            BarcodeTypeCollection barcodes, ImageProcessingSettings config, bool patchCodeSeparation, bool checksum)
        {
            if (null == config.BarcodeTypesToDetect)
            {
                // AdditionallyDetectBarcodes is set only on this first-fill path. A list already
                // present in the enhancement settings leaves it untouched.
                config.AdditionallyDetectBarcodes = true;
                config.BarcodeTypesToDetect = barcodes.GetBarcodes();
                config.DetectPatchcodes = patchCodeSeparation;
                config.StripBarcodeChecksum = checksum;
                return;
            }

            if (config.StripBarcodeChecksum == checksum)
            {
                foreach (BarcodeType barcode in barcodes.GetBarcodes())
                {
                    if (!config.BarcodeTypesToDetect.Contains(barcode))
                    {
                        config.BarcodeTypesToDetect.Add(barcode);
                    }
                }
            }
            config.DetectPatchcodes = config.DetectPatchcodes
                ? true
                : patchCodeSeparation;
        }

        /// <summary>
        /// Null until BuildActivityConfiguration succeeds. It stays unchanged if that build throws,
        /// because the list is copied completely before the assignment.
        /// </summary>
        private List<IExecutionStep> _compositeSteps;
        /// <summary>
        /// Set only by Initialize and passed to every reporting session created afterwards.
        /// </summary>
        private string _serverName;

        /// <summary>
        /// Descendants finds RuntimeAction elements at any depth, in document order, and that order
        /// becomes the step order. Malformed XML makes XDocument.Parse throw, and
        /// BuildActivityConfiguration wraps that exception.
        /// </summary>
        private static List<Action> ExtractActionsFromXml(string xml)
        {
            List<Action> res = new List<Action>();
            XDocument doc = XDocument.Parse(xml);
            foreach (XElement actionElement in doc.Descendants("RuntimeAction"))
            {
                string category = GetTagValue(actionElement, "ActionType");
                string actionName = GetTagValue(actionElement, "Name");
                res.Add(new Action {Category = category, Name = actionName, Config = actionElement});
            }

            return res;
        }

        /// <summary>
        /// Looks only at direct children, so an ActionType or Name nested deeper counts as missing
        /// and raises an exception.
        /// </summary>
        private static string GetTagValue(XElement elem, string tagName)
        {
            XElement tag = elem.Element(tagName);
            if (null == tag)
            {
                throw new CPUServerException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Failed to parse settings XML: couldn't fine required tag '{0}'",
                                  tagName));
            }
            return tag.Value;
        }

        /// <summary>
        /// Returns the cached session for the module if one exists. If creation fails, nothing is
        /// cached, so the next call for that module tries again.
        /// </summary>
        private ReportingSession GetReportingSessionForStep(ModuleType moduleType, string serverName)
        {
            ReportingSession res;
            if(!_reportingSessions.TryGetValue(moduleType, out res))
            {
                try
                {
                    res = ReportingSession.CreateReportingSession(moduleType, serverName);
                    _reportingSessions.Add(moduleType, res);
                }
                catch(Exception ex)
                {
                    throw new CPUServerException("Failed to create reporting session for " + moduleType, ex);
                }
            }

            return res;
        }

        /// <summary>
        /// Guards Dispose so the steps are disposed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Wraps any failure, including CPUServerException from the parsers, in a new
        /// CPUServerException whose message is logged first. The inner exception stays attached for
        /// diagnosis.
        /// </summary>
        private void BuildActivityConfiguration()
        {
            try
            {
                _compositeSteps =
                    new List<IExecutionStep>(BuildExecutionStepsFromConfiguration(Task.GetData(TaskType.Composite)));
            }
            catch(Exception ex)
            {
                string message =
                    string.Format(CultureInfo.InvariantCulture,
                                  "Failed to parse composite activity settings:\n{0}",
                                  ex.Message);
                _logger.LogError(message);
                throw new CPUServerException(message, ex);
            }
        }
    }
}
