/*
 * Applies upgrade steps to imported items. It adds default work queue columns to form controls,
 * fills variable display properties on processes, and gives quick apps, work types and capture
 * solutions default images, descriptions and Everyone group access. It also rewrites navigation
 * menu image paths and the menu references held by forms. Each public method validates its one
 * argument and changes that object in place without returning anything. The private helpers supply
 * type-based limits, make filter and project decisions by returning booleans, and walk nested
 * document groups and navigation nodes; one of them saves forms through a FormWriter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Projects;
using Form = DalsaTix.Core.Model.Forms.Form;
using DalsaTix.Core.Integration;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Authentication;
using IFormRepository = DalsaTix.Core.Model.Interfaces.Repository.IFormRepository;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// The helper class for AGL import/export support
    /// </summary>
    public partial class ImportExportHelper
    {
        #region Public Methods
        #region Public overrides for tasklist, workqueues, navigation menus, work types (Agility.UnitTest)

        /// <summary>
        /// This method updates workqueue and workload control columns of a form. 
        /// </summary>
        /// <param name="form">Form Object</param>
        public void UpdateWorkqueueAndWorkLoadControlColumns(Form form)
        {
            // Throws through the validator when form is null, before any control lookup is made.
            ArgumentValidator.ValidateForNotNull("form", form);

            // Controls are fetched by type and cast to WorkloadControl in the foreach. A null or
            // empty result skips this whole block.
            FormControlCollection formControlCollection = form.GetFormControlsBasedOnType(FormControlType.WorkloadControl);

            // Update the controls.
            if (formControlCollection != null && formControlCollection.Count > 0)
            {
                foreach (WorkloadControl workloadControl in formControlCollection)
                {
                    // A workload control may arrive with no column list. Creating an empty one
                    // lets the name checks below run without null tests.
                    if (workloadControl.QueryColumns == null)
                    {
                        workloadControl.QueryColumns = new WorkQueueColumnIdentityCollection();
                    }

                    // Columns are matched by exact Name, so running the upgrade twice adds nothing
                    // the second time. For example, a control that already holds DocumentCount
                    // gets only PageCount. New columns are marked IsDefaultColumn but have
                    // UseColumn false, so they are listed without being switched on.
                    if (workloadControl.QueryColumns.FirstOrDefault(column => column.Name == "DocumentCount") == null)
                    {
                        workloadControl.QueryColumns.Add(new WorkQueueColumnIdentity
                        {
                            Name = "DocumentCount",
                            DisplayName = "Documents",
                            UseColumn = false,
                            IsDefaultColumn = true,
                            DateFormat = DateFormat.NotSet,
                            Width = 100,
                            PercentageWidth = 10
                        });
                    }
                    // This check is independent of the DocumentCount check above, so either column
                    // can be added on its own.
                    if (workloadControl.QueryColumns.FirstOrDefault(column => column.Name == "PageCount") == null)
                    {
                        workloadControl.QueryColumns.Add(new WorkQueueColumnIdentity
                        {
                            Name = "PageCount",
                            DisplayName = "Pages",
                            UseColumn = false,
                            IsDefaultColumn = true,
                            DateFormat = DateFormat.NotSet,
                            Width = 100,
                            PercentageWidth = 10
                        });
                    }
                }
            }

            // Get the workqueue controls from the form
            FormControlCollection workqueueControlCollection = form.GetFormControlsBasedOnType(FormControlType.WorkQueueControl);

            // Update the controls
            if (workqueueControlCollection != null && workqueueControlCollection.Count > 0)
            {
                // Work queue controls keep their columns inside WorkQueueInfo rather than on the
                // control. The same add-if-missing-by-name rule applies here, and PendingTime is
                // added as a third column only for this control type.
                foreach (WorkQueueControl workQueueControl in workqueueControlCollection)
                {
                    if (workQueueControl.WorkQueueInfo.Columns == null)
                    {
                        workQueueControl.WorkQueueInfo.Columns = new WorkQueueColumnIdentityCollection();
                    }

                    if (workQueueControl.WorkQueueInfo.Columns.FirstOrDefault(column => column.Name == "DocumentCount") == null)
                    {
                        workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity
                        {
                            Name = "DocumentCount",
                            DisplayName = "Documents",
                            UseColumn = false,
                            IsDefaultColumn = true,
                            DateFormat = DateFormat.NotSet,
                            Width = 100,
                            PercentageWidth = 10
                        });
                    }
                    if (workQueueControl.WorkQueueInfo.Columns.FirstOrDefault(column => column.Name == "PageCount") == null)
                    {
                        workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity
                        {
                            Name = "PageCount",
                            DisplayName = "Pages",
                            UseColumn = false,
                            IsDefaultColumn = true,
                            DateFormat = DateFormat.NotSet,
                            Width = 100,
                            PercentageWidth = 10
                        });
                    }

                    // Add Pending Time column
                    if (workQueueControl.WorkQueueInfo.Columns.FirstOrDefault(column => column.Name == "PendingTime") == null)
                    {
                        workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity
                        {
                            Name = "PendingTime",
                            DisplayName = "Pending Time",
                            UseColumn = false,
                            IsDefaultColumn = true,
                            DateFormat = DateFormat.NotSet,
                            Width = 100,
                            PercentageWidth = 10
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Updates label text of process variable if it is not there in display properties on Import.
        /// </summary>
        /// <param name="process">Current Process</param>        
        public void UpdateLabelTextOnImport(Process process)
        {
            // Throws through the validator when process is null, before its settings are touched.
            ArgumentValidator.ValidateForNotNull("process", process);

            // This becomes true only when the process has no display properties yet. It is passed
            // to Enums.IsValidTypeToSetLabelText, so that check can choose which variable types
            // get new entries in the empty case and which in the populated case.
            bool addDataForAllVariables = false;

            // Both a null and an empty collection count as empty. Only the null case needs a new
            // instance; an empty collection is reused.
            if (process.Data.Settings.VariableDisplayPropertiesCollection == null ||
                process.Data.Settings.VariableDisplayPropertiesCollection.Count == 0)
            {
                if (process.Data.Settings.VariableDisplayPropertiesCollection == null)
                {
                    process.Data.Settings.VariableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
                }

                addDataForAllVariables = true;
            }
            else
            {
                // When entries already exist, each label is reset to the display name stored in
                // its variable identity, which overwrites any label text set earlier.
                foreach (VariableDisplayProperties variableDisplayProperties in process.Data.Settings.VariableDisplayPropertiesCollection)
                {
                    variableDisplayProperties.LabelText = variableDisplayProperties.VariableIdentity.DisplayName;
                }
            }

            foreach (Variable variable in process.Variables)
            {
                // The type check alone decides whether a new entry is built. The code does not
                // look for an existing entry with the same variable id before adding one.
                if (Enums.IsValidTypeToSetLabelText(variable.VariableType, addDataForAllVariables))
                {
                    VariableDisplayProperties variableDisplayProp = new VariableDisplayProperties();
                    // The identity is copied field by field (Id, DisplayName and Version), and the
                    // label starts out as the display name.
                    variableDisplayProp.VariableIdentity.Id = variable.Identity.Id;
                    variableDisplayProp.VariableIdentity.DisplayName = variable.Identity.DisplayName;
                    variableDisplayProp.VariableIdentity.Version = variable.Identity.Version;
                    variableDisplayProp.LabelText = variable.Identity.DisplayName;

                    // Setting 'MaxValue','MinValue' and 'DecimalPrecision' Attribute of 'NumberVariableDisplayProperties'
                    variableDisplayProp = setDefaultValuesForVariableDisplayProperties(variableDisplayProp, variable.VariableType);

                    // The entry is added only after its type-specific limits are set, so the
                    // collection holds no entry without those defaults.
                    process.Data.Settings.VariableDisplayPropertiesCollection.Add(variableDisplayProp); // Add finally
                }
            }
        }

        /// <summary>
        /// This method adds Image and upgrades the Description of a QuickApp to the QuickApp DesignSettings where the QuickApp is QuickApp and QuickRPA
        /// </summary>
        /// <param name="quickApp">The QuickApp which will be upgraded to the latest version</param>
        public void UpdateQuickAppDesignSettings(QuickApp quickApp)
        {
            // Throws through the validator when quickApp is null.
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);

            // Only the QuickApp and QuickRpa types are handled; any other app type is left
            // unchanged. Each branch replaces the current image with a fixed asset identity (id,
            // file name and image type) and writes a description taken from Strings.
            if (quickApp.AppType == QuickAppType.QuickApp)
            {
                AssetIdentity defaultQuickAppIconAssetIdentity = new AssetIdentity();
                defaultQuickAppIconAssetIdentity.Id = "61C4135A4E30438D8D3FFACC318A3D61";
                defaultQuickAppIconAssetIdentity.Name = "Quick Apps.png";
                defaultQuickAppIconAssetIdentity.AssetType = AssetType.AssetTypeImage;
                quickApp.DesignSettings.Image = defaultQuickAppIconAssetIdentity;

                // The description text is resolved in the culture that is current during the
                // import, so the stored text depends on the importing thread.
                quickApp.DesignSettings.Description = Strings.GetStringWithCurrentCulture(StringName.QuickAppDescription);
            }
            else if (quickApp.AppType == QuickAppType.QuickRpa)
            {
                AssetIdentity defaultQuickAppIconAssetIdentity = new AssetIdentity();
                defaultQuickAppIconAssetIdentity.Id = "290DB3E2A8ED418399354CDF0FEDA295";
                defaultQuickAppIconAssetIdentity.Name = "Quick RPA.png";
                defaultQuickAppIconAssetIdentity.AssetType = AssetType.AssetTypeImage;
                quickApp.DesignSettings.Image = defaultQuickAppIconAssetIdentity;

                quickApp.Description = Strings.GetStringWithCurrentCulture(StringName.QuickRPADescription);
            }
        }
        /// <summary>
        ///  Sets the Default Image of the Capture Solution
        /// </summary>
        /// <param name="captureSolution">Capture Solution</param>
        public void SetDefaultImageForQuickCapture(CaptureSolution captureSolution)
        {
            // Throws through the validator when captureSolution is null.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            // Uses the same fixed image asset identity as the QuickApp branch above and overwrites
            // any image the solution already had.
            AssetIdentity defaultQuickAppIconAssetIdentity = new AssetIdentity();
            defaultQuickAppIconAssetIdentity.Id = "61C4135A4E30438D8D3FFACC318A3D61";
            defaultQuickAppIconAssetIdentity.Name = "Quick Apps.png";
            defaultQuickAppIconAssetIdentity.AssetType = AssetType.AssetTypeImage;
            captureSolution.Image = defaultQuickAppIconAssetIdentity;
        }

        /// <summary>
        /// This method upgrades QuickApp and QuickRPA to the latest structure
        /// </summary>
        /// <param name="quickApp">The QuickApp which will be upgraded to the latest version</param>
        public void UpgradeQuickAppSettingsTo712(QuickApp quickApp)
        {
            // Throws through the validator when quickApp is null.
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);

            if (quickApp.AppType == QuickAppType.QuickApp || quickApp.AppType == QuickAppType.QuickRpa)
            {
                // Each maintenance resource becomes an Allow/Grant token appended to
                // ResourceAccessTokens, and existing tokens are kept. For example, two maintenance
                // groups yield two new tokens.
                quickApp.DesignSettings.MaintenanceAccessResources.ForEach(resourceIdentity =>
                    {
                        ResourceAccess resourceAccess = new ResourceAccess
                        {
                            AccessType = AccessType.Allow,
                            PermissionType = PermissionType.Grant,
                            ResourceIdentity = resourceIdentity
                        };

                        quickApp.DesignSettings.ResourceAccessTokens.Add(resourceAccess);
                    });

                // The list is set to null only after the conversion above. Afterward, maintenance
                // access exists only as tokens.
                quickApp.DesignSettings.MaintenanceAccessResources = null;

                ResourceIdentity everyoneResource = new ResourceIdentity
                {
                    Id = "7DF43CCDF24611D2804B00104B71BD15",
                    Name = "Everyone",
                    ResourceType = ResourceType.Group
                };

                // Everyone is added only when the functional list is empty, so an app with
                // explicit functional resources keeps exactly those.
                if (quickApp.DesignSettings.FunctionalAccessResources.Count == 0)
                {
                    quickApp.DesignSettings.FunctionalAccessResources.Add(everyoneResource);
                }
            }
        }

        /// <summary>
        /// This method upgrades WorkType's Resource Access Token's for access and permission type
        /// </summary>
        /// <param name="workQueueDefinition">The Work Type</param>
        public void UpgradeWorkTypeTo712(WorkQueueDefinition workQueueDefinition)
        {
            // Throws through the validator when workQueueDefinition is null.
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

            // Builds the same fixed Everyone group identity that the other upgrades here use.
            ResourceIdentity everyoneResource = new ResourceIdentity
            {
                Id = "7DF43CCDF24611D2804B00104B71BD15",
                Name = "Everyone",
                ResourceType = ResourceType.Group
            };

            ResourceAccess everyoneResourceAccess = new ResourceAccess
            {
                AccessType = AccessType.Allow,
                PermissionType = PermissionType.Grant,
                ResourceIdentity = everyoneResource
            };
            // The token is appended without checking existing tokens, so each call adds one more
            // Everyone token.
            workQueueDefinition.ResourceAccessTokens.Add(everyoneResourceAccess);
        }
        /// <summary>
        /// This method upgrades Quick Capture to latest structure
        /// </summary>
        /// <param name="captureSolution">Capture Solution</param>
        public void UpgradeCaptureSolutionTo712(CaptureSolution captureSolution)
        {
            // Throws through the validator when captureSolution is null.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            //Set Everyone Resource for maintenance tasks
            ResourceIdentity everyoneResource = new ResourceIdentity
            {
                Id = "7DF43CCDF24611D2804B00104B71BD15",
                Name = "Everyone",
                ResourceType = ResourceType.Group
            };

            ResourceAccess everyoneResourceAccess = new ResourceAccess
            {
                AccessType = AccessType.Allow,
                PermissionType = PermissionType.Grant,
                ResourceIdentity = everyoneResource
            };

            // Everyone goes into two lists: as a plain resource identity for functional access,
            // and wrapped in an Allow/Grant token for maintenance access.
            captureSolution.FunctionalAccessResources.Add(everyoneResource);
            captureSolution.MaintenanceAccessTokens.Add(everyoneResourceAccess);

            // A new package id is generated on every call and replaces the imported one, so
            // upgrading the same solution twice gives two different ids.
            captureSolution.PackageId = BinaryConverter.GenerateGuid();
        }

        #endregion
        #endregion

        #region Private/Internal methods
        /// <summary>
        /// Setting 'MaxValue','MinValue' and 'DecimalPrecision' Attribute of Some Variable Types
        /// </summary>
        private VariableDisplayProperties setDefaultValuesForVariableDisplayProperties(VariableDisplayProperties variableDisplayProp, VariableType variableType)
        {
            // Changes the instance it is given and returns that same instance, so the caller's
            // reassignment gets back the object it passed in.
            switch (variableType)
            {
                // String and structured types get only a character limit of 10000; their min and
                // max values are left unset.
                case VariableType.String:
                case VariableType.StructuredDataType:
                case VariableType.StructureTable:
                    variableDisplayProp.StringVariableDisplayProperties.MaxNumberOfCharacters = 10000;
                    break;

                case VariableType.ShortNumber:
                    // Limits are stored as invariant-culture strings. ShortNumber gives "32767"
                    // and "-32768", with no group separators whatever the current culture.
                    variableDisplayProp.MaxValue = short.MaxValue.ToString(CultureInfo.InvariantCulture);
                    variableDisplayProp.MinValue = short.MinValue.ToString(CultureInfo.InvariantCulture);
                    break;

                // Number uses the full int range, giving "2147483647" and "-2147483648".
                case VariableType.Number:
                    variableDisplayProp.MaxValue = int.MaxValue.ToString(CultureInfo.InvariantCulture);
                    variableDisplayProp.MinValue = int.MinValue.ToString(CultureInfo.InvariantCulture);
                    break;

                case VariableType.Money:
                case VariableType.Decimal:
                case VariableType.Float:
                case VariableType.Double:
                    // All four fractional and money types share the same symmetric text bounds and
                    // a decimal precision of 10.
                    variableDisplayProp.MaxValue = "900719925474";
                    variableDisplayProp.MinValue = "-900719925474";
                    variableDisplayProp.DecimalPrecision = 10;
                    break;

                case VariableType.Byte:
                    // Byte gives "0" and "255".
                    variableDisplayProp.MinValue = Byte.MinValue.ToString(CultureInfo.InvariantCulture);
                    variableDisplayProp.MaxValue = Byte.MaxValue.ToString(CultureInfo.InvariantCulture);
                    break;

                // Any other variable type is returned with no limits set.
                default:
                    break;
            }

            return variableDisplayProp;
        }

        /// <summary>
        /// This methods checks if capture columns need to be added or not
        /// </summary>
        /// <param name="query">The Query</param>
        /// <returns>true if Digital Assistant columns need to be added else false</returns>        
        private bool shouldAddDigitalAssistantColumns(Query query)
        {
            // The result is true when the completed-resource filter is SpecialUsers. It is also
            // true when one of the two hierarchy filter cases holds and a resource id with a
            // non-empty Id is set.
            bool shouldAddColumns = false;
            bool SystemFilterMatches = false;
            // Check if system filter matches with filter on which capture columns are to be added
            if (query.Data.WorkQueueFilter.CompletedWork == true && query.Data.WorkQueueFilter.CompletedResourceFilter == DynamicResourceFilterType.ResourcesInHierarchy)
            {
                // Add on all documents and all documents pending for other resources filter
                SystemFilterMatches = true;
            }
            else if (query.Data.WorkQueueFilter.CompletedWork == false && query.Data.WorkQueueFilter.AssignedResourceFilter == DynamicResourceFilterType.ResourcesInHierarchy)
            {
                // Add on all documents assigned to the resources in hierarchy
                SystemFilterMatches = true;
            }
            else
            {
                // Filters do not match
                SystemFilterMatches = false;
            }

            // Check whether resource user filters match with filter on which capture columns are to be added
            bool resourceUserFilterMatches = query.Data.WorkQueueFilter.CompletedResourceFilter == DynamicResourceFilterType.SpecialUsers;
            // Example: CompletedWork false with AssignedResourceFilter ResourcesInHierarchy and
            // ResourceId.Id "X" gives true. The same filter with ResourceId null gives false,
            // unless CompletedResourceFilter is SpecialUsers.
            bool specificResourceMatches = SystemFilterMatches && query.Data.WorkQueueFilter.ResourceId != null && !string.IsNullOrEmpty(query.Data.WorkQueueFilter.ResourceId.Id);

            if (resourceUserFilterMatches || specificResourceMatches)
            {
                shouldAddColumns = true;
            }

            return shouldAddColumns;
        }

        /// <summary>
        /// This method marks the predefined table columns of the document types
        /// </summary>
        /// <param name="documentGroup">The DocumentGroup</param>
        private void UpdateDocumentTypeForPredefinedColumns(DocumentGroup documentGroup)
        {
            // Throws through the validator when documentGroup is null.
            ArgumentValidator.ValidateForNotNull(nameof(documentGroup), documentGroup);

            // The predefined list is fetched once and checked against every table column below.
            StringCollection predefinedColumns = CaptureTableColumnConstants.GetPredefinedColumns();

            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                foreach (FieldGroup fieldGroup in documentType.FieldGroups)
                {
                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        // Only table fields have columns; other field types are skipped.
                        TableField tableField = field as TableField;
                        if (tableField != null)
                        {
                            foreach (CaptureField column in tableField.FieldColumns)
                            {
                                // Columns are matched by identity id. The flag is only ever set to
                                // true and never cleared, so columns already marked stay marked.
                                if (predefinedColumns.Contains(column.Identity.Id))
                                {
                                    column.IsPredefinedColumn = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        ///<summary>
        /// This method checks whether the project belongs to a group of the exported package.
        /// </summary>
        /// <param name="projectInfo">Classification ProjectInfo object.</param>
        /// <param name="captureDataExport">Capture Exported package object.</param>
        /// <returns>Returns bool to indicate whether to import the project info or not.</returns>
        private bool CanImportProjectInfo(ProjectInfo projectInfo, CaptureDataExport captureDataExport)
        {
            // Project types not listed here fall through and return true.
            switch (projectInfo.ProjectType)
            {
                case ProjectType.ProjectTypeDocumentProcessing:
                    // A document processing project can be imported when its id is found in either
                    // the classification groups or the document groups of the package.
                    if ((!captureDataExport.ClassificationGroups.Any(x => x.Identity.Id == projectInfo.Identity.Id)
                            && (!captureDataExport.DocumentGroups.Any(x => x.Identity.Id == projectInfo.Identity.Id))))
                    {
                        return false;
                    }
                    break;
                case ProjectType.ProjectTypeFullCapture:
                    // Full capture projects are checked against document groups only, and KTA75
                    // capture projects against classification groups only.
                    if (!(captureDataExport.DocumentGroups.Any(x => x.Identity.Id == projectInfo.Identity.Id)))
                    {
                        return false;
                    }
                    break;
                case ProjectType.ProjectTypeKTA75Capture:
                    if (!(captureDataExport.ClassificationGroups.Any(x => x.Identity.Id == projectInfo.Identity.Id)))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns the Everyone access token when no tokens and no version are present.
        /// </summary> 
        /// <param name="resourceAccessTokens">The interactive tokens</param>           
        /// <param name="version">The product version</param>
        private ResourceAccessCollection UpgradeResourceAccessTokens(ResourceAccessCollection resourceAccessTokens, ProductVersionInfo version)
        {
            // There are three outcomes. Tokens that are present are returned as is. No tokens and
            // a null version give a new Everyone collection. No tokens with a version set return
            // the input, which may be null or empty.
            if (resourceAccessTokens == null || resourceAccessTokens.Count == 0)
            {
                if (version == null)
                {
                    // A new collection is built on each call, so callers do not share one
                    // instance.
                    ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
                    ResourceIdentity resource = new ResourceIdentity
                    {
                        Id = "7DF43CCDF24611D2804B00104B71BD15",
                        Name = "Everyone",
                        ResourceType = ResourceType.Group
                    };
                    resourceAccessCollection.Add(new ResourceAccess { AccessType = AccessType.Allow, PermissionType = PermissionType.Grant, ResourceIdentity = resource });
                    return resourceAccessCollection;
                }
            }
            return resourceAccessTokens;
        }

        /// <summary>
        /// Checks if control is capture control
        /// </summary>
        /// <param name="formControl"></param>
        /// <returns></returns>
        private bool IsCaptureControl(FormControl formControl)
        {
            // Exactly four control types count as capture controls; every other type returns
            // false.
            FormControlType type = formControl.ControlType;
            if (type == FormControlType.CaptureWebAppControl ||
                type == FormControlType.DocumentEditorControl ||
                type == FormControlType.ClassificationScanControl ||
                type == FormControlType.DocumentsControl)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// To updated images
        /// </summary> 
        /// <param name="menu">The Navigation Menu</param>        
        private void UpdateNavigationImagesLoadFromStore(NavigationMenu menu)
        {
            // The walk starts at the first entry of the treenode array and reaches its descendants
            // through the recursion below.
            UpdteTreeNode(menu.NavigationData.treenode[0]);
        }

        /// <summary>
        /// Recursive, depth-first update of one node and all its descendants.
        /// </summary>
        private void UpdteTreeNode(treenode treenode)
        {
            // Nodes with an empty image, or already set to load from the store, are left as they
            // are. Otherwise only the text after the last '/' is kept, so "Images/Menus/home.png"
            // becomes "home.png", and a value with no slash is kept whole.
            if (!treenode.LoadImageFromStore && !string.IsNullOrEmpty(treenode.image))
            {
                // Read it from store when rendering Menu. Just store the file name here.
                treenode.image = treenode.image.Split('/')[treenode.image.Split('/').Length - 1];
                // Setting the flag makes a later pass skip this node, so a file name is never
                // stripped twice.
                treenode.LoadImageFromStore = true;
            }

            // Children are visited whether or not their parent was changed.
            foreach (treenode node in treenode.nodes)
            {
                UpdteTreeNode(node);
            }
        }

        /// <summary>
        /// This method updates the navigation id for existing forms
        /// </summary>
        /// <param name="oldNavigationId">The old Navigation Menu identity</param>
        /// <param name="newNavigationId">The new Navigation Menu id</param>
        /// <param name="resource">The resource saving the forms</param>
        private void UpdteNavigationIdForExistingForms(NavigationMenuIdentity oldNavigationId, string newNavigationId, ResourceIdentity resource)
        {
            // Forms are looked up by their association with the old menu identity, not by scanning
            // every form.
            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
            FormCollection formCollection = formRepository.GetNavigationFormAssociations(oldNavigationId);

            // One writer is shared by every save in the loop.
            FormWriter formWriter = new FormWriter();

            foreach (Form existingForm in formCollection)
            {

                // Horizontal and vertical menus are checked separately; only a reference whose Id
                // equals the old menu id is replaced.
                if (existingForm.HorizontalNavigationMenu != null &&
                    existingForm.HorizontalNavigationMenu.Id == oldNavigationId.Id)
                {
                    existingForm.HorizontalNavigationMenu.Id = newNavigationId;
                }

                if (existingForm.VerticalNavigationMenu != null &&
                   existingForm.VerticalNavigationMenu.Id == oldNavigationId.Id)
                {
                    existingForm.VerticalNavigationMenu.Id = newNavigationId;
                }

                // Every fetched form gets its version raised by one and is saved, even when
                // neither of its menu references matched.
                existingForm.FormIdentity.Version += 1;

                formWriter.SaveForm(resource, existingForm, true, false);
            }
        }


        /// <summary>
        /// Adds the distinct regex formats of every RegularExpression-type validator to the given
        /// collection, which is changed in place; nothing is returned.
        /// </summary>
        private void GetRegularExpressionsFromValidators(FieldValidatorCollection fieldValidatorCollection, RegularExpressionCollection regularExpressionCollection)
        {
            List<FieldValidator> formValidationObjectList = fieldValidatorCollection.FindAll(x => x.FieldValidatorType == FieldValidatorType.RegularExpression);
            if (formValidationObjectList != null && formValidationObjectList.Count() > 0)
            {
                foreach (FieldValidator fieldValidator in formValidationObjectList)
                {
                    // Formats repeated within one validator are removed before the batch is handed
                    // to the collection's unique-add call.
                    IEnumerable<RegularExpression> regexes = (fieldValidator as RegularExpressionValidator).Expressions.Select(exp => exp.Format).Distinct<RegularExpression>();
                    regularExpressionCollection.AddUniqueRegularExpressions(regexes);
                }
            }
        }
        #endregion
    }
}
