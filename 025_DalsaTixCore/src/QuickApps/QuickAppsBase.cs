/*
 * Builds a desktop quick app form whose single cell holds a web capture control, and wires copilot
 * chat insights to read that control's document. QuickAppReader wraps reads from the quick app
 * repository. Each of its methods runs inside a scope created with
 * TransactionScopeOption.Suppress, so the reads stay outside any ambient transaction, and it
 * completes the scope before returning. GetQuickApp also calls the process service to attach the
 * quick app's process, or, for export, the items that process uses. Build runs in a fixed order:
 * initialize the standard form, add a column and a row, add the cell and control, then size the
 * row from the control's height.
 */
using System;
using System.Transactions;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Common.Constants;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.ImportExport;

namespace DalsaTix.Core.QuickApps
{
    /// <summary>
    /// Produces the form model for a new quick app. It uses StandardFormBuilder for the base form
    /// and CreateNewJobFormBuilder for the column, row and cell helpers.
    /// </summary>
    public class QuickAppFormBuilder : FormBuilder
    {
        /// <summary>
        /// Builds a new quick app form with a web capture control and copilot insights.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <param name="categoryIdentity">Category of the form.</param>
        /// <param name="resourceAccessTokens">Resource access tokens for the new form.</param>
        public Model.Forms.Form Build(string formName, CategoryIdentity categoryIdentity, ResourceAccessCollection resourceAccessTokens)
        {
            Logger.LogMessage("QuickAppFormBuilder :: Build :: Generating form...", LogCategory.Debug);

            // This builder is only used for its AddColumn, AddRow1 and AddCell helpers, so it is
            // created with a fresh BuildFormData rather than the standard data below.
            var cnJobFormBuilder = new CreateNewJobFormBuilder(new BuildFormData());

            // The template is one row by one column with an advanced layout at 100 percent width,
            // 1300 actual width and a design height of 528. Navigation and header are left null,
            // BuildAndRelease is false, and the caller's access tokens become the new form's
            // tokens.
            var buildFormData = new BuildStandardFormData
            {
                FormIdentity = new FormIdentity
                {
                    AutomaticallyPopulate = false,
                    Name = formName,
                },
                CategoryIdentity = categoryIdentity,
                FormLayout = FormLayout.Advanced,
                PercentageWidth = 100,
                ActualWidth = 1300,
                PrimaryForm = FormTargetDevice.Desktop,

                UseHorizontalNavigation = null,
                HorizontalNavigation = null,
                UseVerticalNavigation = null,
                VerticalNavigation = null,
                UseHeader = null,
                HeaderForm = null,
                UseTemplateLayout = true,
                LayoutType = FormLayoutTemplateType.None,
                NumberOfRows = 1,
                NumberOfColumns = 1,
                DesignHeight = 528,
                BuildAndRelease = false,
                NewResourceAccessTokens = resourceAccessTokens
            };

            StandardFormBuilder standardFormBuilder = new StandardFormBuilder(buildFormData);
            // InitializeStandardForm returns the model that every later step in Build and
            // AddFormCellAndControls mutates in place and that Build finally returns.
            var aiFormModel = standardFormBuilder.InitializeStandardForm();

            // Set Additional FormSettings
            aiFormModel.UseRelativeHeight = true;
            aiFormModel.ShowMandatoryAsterisk = true;
            // LockedBy is given a new ResourceIdentity instance rather than being left as
            // initialized.
            aiFormModel.LockedBy = new Model.Resources.ResourceIdentity();

            // layout
            var rowHeight = 0.0;
            // rowHeight and totalWidth are passed by ref so AddFormCellAndControls can accumulate
            // the cell offset and the height of the controls it adds.
            var totalWidth = 0.0;
            // The column must be added before the row, and the row before AddFormCellAndControls,
            // because that method reads form.Columns[0].Rows[0].
            cnJobFormBuilder.AddColumn(aiFormModel);
            var firstRow = cnJobFormBuilder.AddRow1(aiFormModel);
            // After this call the first row's height becomes the control height plus 20. For
            // example, a web capture control 500 high gives a row height of 520.
            AddFormCellAndControls(aiFormModel, ref totalWidth, ref rowHeight, cnJobFormBuilder);

            // now set row 1 height
            firstRow.Height = rowHeight + 20;

            Logger.LogMessage("QuickAppFormBuilder :: Build :: Finished generating form using AI", LogCategory.Debug);
            return aiFormModel;
        }

        /// <summary>
        /// Overwrites only the chat header label. It relies on form.CopilotInsights being non-null,
        /// which Build ensures through EnableCopilot. A null form is rejected by the validator.
        /// </summary>
        public void UpdateCopilotInsights(Model.Forms.Form form, string title)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            form.CopilotInsights.HeaderLabel = title;
        }


        public void UpdateForm(Model.Forms.Form form, string formName)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // The title is the cleaned form name followed by " Title". For example, "Invoices"
            // with no illegal characters becomes "Invoices Title".
            form.Title = $"{FormConstants.RemoveIllegalCharactersFromTitle(formName)} Title";
        }

        /// <summary>
        /// Sums the widths of any cells already in the first row and passes the total as the new
        /// cell's horizontal offset, so the offset is 0 when the row has no cells yet. It then
        /// fills the cell with the web capture control and adds that control's height to rowHeight.
        /// </summary>
        private void AddFormCellAndControls(Model.Forms.Form form, ref double totalWidth, ref double rowHeight, CreateNewJobFormBuilder createNewJobFormBuilder)
        {
            foreach (var cell in form.Columns[0].Rows[0].Cells)
            {
                totalWidth = totalWidth + cell.Width;
            }

            // Cell 1
            var cellContent = createNewJobFormBuilder.AddCell(form, "Cell1", FormCellOrientation.Vertical, totalWidth, 0);
            // The cell content is centred, with 20 of margin above and below.
            cellContent.Alignment = CellAlign.Center;
            cellContent.Margin.Top = 20;
            cellContent.Margin.Bottom = 20;
            // The factory is asked for a Web_Capture control, and the cast below relies on it
            // returning a DocumentViewerControl. If it returned another type, the as-cast would
            // give null and SetDefaultValues would throw a NullReferenceException.
            FormControl formControl2 = Model.Factories.FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.Web_Capture, true);
            // EnableCopilot copies this name into the copilot document source, so renaming the
            // control also changes what the insights are mapped to.
            formControl2.Name = @"WebCapture";
            formControl2.IsAutoGenerated = true;
            var webCaptureControl = formControl2 as DocumentViewerControl;
            // The flags below are assigned after SetDefaultValues, so they override whatever the
            // defaults set for them. Electronic document rendering is turned on and the scan,
            // scanner selection and scan-to-existing options are hidden.
            webCaptureControl.SetDefaultValues();
            webCaptureControl.EDocRenderingEnabled = true;
            webCaptureControl.ShowStartScan = false;
            webCaptureControl.ShowSelectScanner = false;
            webCaptureControl.ShowScanToExisting = false;
            // The width comes from the base FormBuilder helper, based on the form's advanced
            // layout and the control's current width. It is applied before the height is read
            // further down.
            this.SetAdvancedControlLayoutAndWidth(webCaptureControl, form.FormLayout, formControl2.Width);

            // This must come after the control is named, because EnableCopilot reads
            // documentViewerControl.Name for the document source mapping.
            EnableCopilot(form, webCaptureControl);

            // The control's height, read after the layout call, is what Build later uses, plus 20,
            // for the first row's height.
            rowHeight = rowHeight + webCaptureControl.Height;
            cellContent.CellControls.Add(formControl2);
        }

        /// <summary>
        /// Replaces any existing CopilotInsights on the form with a chat configuration. The header
        /// and provider name both use the form identity's name. The AI source is the named capture
        /// control's document, read from case data as an electronic or OCR document.
        /// </summary>
        private void EnableCopilot(Model.Forms.Form form, DocumentViewerControl documentViewerControl)
        {
            form.CopilotInsights = new CopilotInsights
            {
                CopilotInsightsType = CopilotInsightsType.Chat,
                HeaderLabel = form.FormIdentity.Name,
                GenerativeAIInsights = new FormGenerativeAIInsights
                {
                    ProviderName = form.FormIdentity.Name,
                    SourceFormatType = AISourceFormatType.Document,
                    DocumentFileType = DocumentFileType.ElectronicOrOCR,
                    DocumentSource = new MappedItem
                    {
                        Name = documentViewerControl.Name,
                        Source = ParameterSource.CaseData,
                    }
                }
            };
            // The default chat control layout is applied only after the new CopilotInsights object
            // has been assigned, since it is called on form.CopilotInsights.
            form.CopilotInsights.SetDefaultChatControlLayout();
        }
    }

    /// <summary>
    /// Handles reading of quick apps.
    /// </summary>
    public class QuickAppReader
    {
        /// <summary>
        /// Returns a collection of QuickApps
        /// </summary>
        /// <param name="quickAppFilter"></param>
        /// <param name="resourceIdentity"></param>
        public QuickAppSummaryCollection GetQuickApps(QuickAppFilter quickAppFilter, ResourceIdentity resourceIdentity)
        {
            QuickAppSummaryCollection quickApps = null;

            // Suppress keeps this read out of any ambient transaction the caller may have open.
            // Every method of this class uses the same pattern.
            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                quickApps = RepositoryFactory.CreateQuickAppRepository().GetQuickApps(quickAppFilter, resourceIdentity);

                // Complete is reached only if the repository call did not throw; an exception
                // leaves the scope through Dispose without it.
                transactionScope.Complete();
            }

            return quickApps;
        }

        /// <summary>
        /// Gets a Quick App
        /// </summary>
        /// <param name="identity"></param>
        public QuickApp GetQuickApp(string sessionId, QuickAppIdentity identity, ResourceIdentity resourceIdentity, bool isImport, bool isExport)
        {
            // Both identity and resourceIdentity are validated up front; sessionId is not
            // validated here.
            ArgumentValidator.ValidateForNotNull("identity", identity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            QuickApp quickApp = null;

            using (TransactionScope transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                quickApp = RepositoryFactory.CreateQuickAppRepository().GetQuickApp(identity, resourceIdentity);

                // For an import, the process service is not contacted at all and AssociatedProcess
                // stays as the repository returned it.
                if (!isImport)
                {
                    // The channel factory is disposed by the using block; one channel is created
                    // from it per call.
                    using (var processServiceProxy = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        IProcessService processService = processServiceProxy.CreateChannel();

                        try
                        {
                            // The process is fetched with the session id and the quick app's
                            // ProcessIdentity, and the third argument is passed as false.
                            Process process = processService.GetProcess(sessionId, quickApp.ProcessIdentity, false);

                            // On export, the quick app carries the items used by the process
                            // instead of the process itself, so AssociatedProcess is cleared after
                            // AssociatedItems is filled.
                            if (isExport)
                            {
                                ImportExportHelper importHelper = new ImportExportHelper();
                                quickApp.AssociatedItems = importHelper.GetAssociatedItemsUsedInProcess(process);
                                quickApp.AssociatedProcess = null;
                            }
                            else
                            {
                                quickApp.AssociatedProcess = process;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A process-not-found error is recognised by comparing the message
                            // text with the ProcessNotFound error string. It is turned into a user
                            // exception with QuickAppProcessDefinitionNotFound, and any other
                            // exception is rethrown unchanged with throw.
                            if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.ProcessNotFound))
                            {
                                throw ExceptionHandler.CreateUserException(
                                        ErrorCode.QuickAppProcessDefinitionNotFound);
                            }
                            else { throw; }
                        }
                    }
                }

                // Not reached when the catch above throws, so the scope is disposed without
                // Complete in that case.
                transactionScope.Complete();
            }

            return quickApp;
        }

        public QuickAppIdentity GetQuickAppIdentity(QuickAppIdentity quickAppIdentity)
        {
            QuickAppIdentity quickAppFullIdentity = null;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the identity the repository finds for the given one, or whatever the
                // repository gives when there is no match.
                quickAppFullIdentity = RepositoryFactory.CreateQuickAppRepository().GetQuickAppIdentity(quickAppIdentity);

                transactionScope.Complete();
            }

            return quickAppFullIdentity;
        }

        /// <summary>
        /// Gets a Quick App summary
        /// </summary>
        /// <param name="quickAppIdentity"></param>
        public QuickAppSummary GetQuickAppSummary(QuickAppIdentity quickAppIdentity)
        {
            QuickAppSummary quickAppSummary = null;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Reads the summary straight from the repository; no validation is done on
                // quickAppIdentity here.
                quickAppSummary = RepositoryFactory.CreateQuickAppRepository().GetQuickAppSummary(quickAppIdentity);

                transactionScope.Complete();
            }

            return quickAppSummary;
        }

        /// <summary>
        /// Does the quick app exist with the given identity.
        /// </summary>
        /// <param name="quickAppIdentity"></param>
        public bool DoesQuickAppExist(QuickAppIdentity quickAppIdentity)
        {
            bool doesQuickAppExist = false;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Result is false unless the repository reports that a quick app with this
                // identity exists.
                doesQuickAppExist = RepositoryFactory.CreateQuickAppRepository().DoesQuickAppExist(quickAppIdentity);

                transactionScope.Complete();
            }

            return doesQuickAppExist;
        }

        /// <summary>
        /// Has the quick app been saved
        /// </summary>
        /// <param name="quickAppIdentity"></param>
        public bool HasQuickAppBeenSaved(QuickAppIdentity quickAppIdentity)
        {
            bool hasQuickAppBeenSaved = false;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Result is false unless the repository reports that the quick app has been saved.
                hasQuickAppBeenSaved = RepositoryFactory.CreateQuickAppRepository().HasQuickAppBeenSaved(quickAppIdentity);

                transactionScope.Complete();
            }

            return hasQuickAppBeenSaved;
        }
        /// <summary>
        /// Gets the max quick app version of the specified quick app
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <param name="nextMajorVersion"></param>
        public double GetQuickAppMaxVersion(string quickAppId, bool nextMajorVersion)
        {
            double maxQuickAppVersion = 0;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // nextMajorVersion is passed through unchanged; the repository decides how it
                // affects the returned version.
                maxQuickAppVersion = RepositoryFactory.CreateQuickAppRepository().GetQuickAppMaxVersion(quickAppId, nextMajorVersion);

                transactionScope.Complete();
            }

            return maxQuickAppVersion;
        }

        /// <summary>
        /// Gets all the associated artefacts of the specified quick app
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="fetchArtefactNames"></param>
        public QuickAppAssociations GetAssociatedArtefacts(QuickAppIdentity identity, bool fetchArtefactNames)
        {
            QuickAppAssociations associations = null;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository result is used as-is unless it names a classification group with
                // a non-empty Id.
                associations = RepositoryFactory.CreateQuickAppRepository().GetAssociatedArtefacts(identity, fetchArtefactNames);

                if (associations.ClassificationGroupIdentity != null && !string.IsNullOrEmpty(associations.ClassificationGroupIdentity.Id))
                {
                    // The full classification group is loaded here so that its identity and
                    // document groups replace what the repository returned.
                    var captureConfigurationReader = new CaptureConfigurationReader();
                    var classificationGroup = captureConfigurationReader.GetClassificationGroup(associations.ClassificationGroupIdentity);

                    // Need to pass document group information so that QA can be exported.
                    // Given that the classification can be moved around to a different category,
                    // we can't just take the category from the classification because the classification
                    // in the destination environment may not have the same category. This code sets
                    // the classification identity (this is very important), and document groups (optional)
                    if (classificationGroup != null)
                    {
                        // If the group cannot be found, the associations are returned unchanged
                        // from the repository.
                        associations.ClassificationGroupIdentity = classificationGroup.Identity;
                        associations.DocumentGroups = classificationGroup.DocumentGroups;
                    }
                }

                transactionScope.Complete();
            }

            return associations;
        }

        /// <summary>
        /// Checks whether the specified quick app's name is in use by another quick app.
        /// </summary>
        /// <param name="quickApp"></param>
        public void CheckIsNameInUseByAnotherQuickApp(QuickApp quickApp)
        {
            // A null quick app is rejected before any repository call.
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // This function will throw an error if it finds another quick app with the same name.
                RepositoryFactory.CreateQuickAppRepository().CheckIsNameInUseByAnotherQuickApp(quickApp.Id, quickApp.Name);

                // Reached only when no other quick app uses the name, because the repository call
                // above throws otherwise.
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the Quick App Category Id for the specified quick app
        /// </summary>
        /// <param name="quickAppId"></param>
        public string GetCategoryId(string quickAppId)
        {
            string categoryId = null;

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the category Id reported by the repository for the given quick app Id.
                categoryId = RepositoryFactory.CreateQuickAppRepository().GetCategoryId(quickAppId);

                transactionScope.Complete();
            }

            return categoryId;
        }

        /// <summary>
        /// Returns the Id of the quick workflow solution that the artefact is being used by
        /// if it belongs to one, null otherwisw
        /// </summary>
        /// <param name="artefactId">Artefact id to check</param>
        /// <param name="artefactType">Artefact type to check</param>
        /// <returns>Quick App Identity that contains the id and name of the solution that the artefact is in</returns>
        public QuickAppIdentity IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType artefactType,
            string artefactId)
        {
            // Only artefactId is validated; artefactType is an enum and is passed straight to the
            // repository.
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
            QuickAppIdentity quickAppIdentity = null;
            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Per the summary above, the result is null when the artefact is not part of any
                // quick workflow solution.
                quickAppIdentity = RepositoryFactory.CreateQuickAppRepository().IsArtefactInQuickWorkflowSolution(artefactType, artefactId);

                transactionScope.Complete();
            }

            return quickAppIdentity;
        }

        /// <summary>
        /// Gets the Quick App design settings
        /// </summary>
        /// <param name="identity"></param>
        public QuickAppDesignSettings GetQuickAppDesignSettings(QuickAppIdentity identity)
        {
            QuickAppDesignSettings quickAppSettings = null;
            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the design settings the repository holds for this identity, with no
                // validation of the argument.
                quickAppSettings = RepositoryFactory.CreateQuickAppRepository().GetQuickAppDesignSettings(identity);

                transactionScope.Complete();
            }

            return quickAppSettings;
        }
        /// <summary>
        /// Returns the number of Quick apps of the specified Quick App Type
        /// </summary>
        /// <param name="quickAppType"></param>
        public int GetNumberOfQuickApps(QuickAppType quickAppType)
        {
            int numberOfQuickApps = 0;
            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Counts only quick apps of the given type.
                numberOfQuickApps = RepositoryFactory.CreateQuickAppRepository().GetNumberOfQuickApps(quickAppType);

                transactionScope.Complete();
            }

            return numberOfQuickApps;
        }

        /// <summary>
        /// Searches for artefacts (classifications, field groups, validations, lookup tables) that match the filter criteria.
        /// </summary>
        /// <param name="searchItemFilter"></param>
        public QuickAppSearchItemResultCollection SearchItems(QuickAppSearchItemsFilter searchItemFilter)
        {
            var searchResults = new QuickAppSearchItemResultCollection();
            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The empty collection created above is replaced by the repository's result, so it
                // is what gets returned only when this call is skipped by an exception.
                searchResults = RepositoryFactory.CreateQuickAppRepository().SearchItems(searchItemFilter);

                transactionScope.Complete();
            }

            return searchResults;
        }

        public QuickAppIdentityCollection GetQuickAppsToDelete(short numberToRetain)
        {
            var quickApps = new QuickAppIdentityCollection();

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // numberToRetain is passed through to the repository, which decides which quick
                // apps fall outside the retained number.
                quickApps = RepositoryFactory.CreateQuickAppRepository().GetQuickAppsToDelete(numberToRetain);

                transactionScope.Complete();
            }

            return quickApps;
        }

        public QuickAppIdentity GetQuickAppToDelete(string quickAppId)
        {
            var quickApps = new QuickAppIdentity();

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The new identity created above is overwritten by the repository result.
                quickApps = RepositoryFactory.CreateQuickAppRepository().GetQuickAppToDelete(quickAppId);

                transactionScope.Complete();
            }

            return quickApps;
        }

        /// <summary>
        /// Suppresses the code analysis rule that would suggest a property. The method takes a
        /// parameter and does a database read.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public QuickAppIdentityCollection GetQuickAppIdentityCollection(CategoryIdentity categoryIdentity)
        {
            var quickApps = new QuickAppIdentityCollection();

            using (var transactionScope = Common.Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the identities of the quick apps the repository finds for the given
                // category.
                quickApps = RepositoryFactory.CreateQuickAppRepository().GetQuickAppIdentityCollection(categoryIdentity);

                transactionScope.Complete();
            }

            return quickApps;
        }
    }
}
