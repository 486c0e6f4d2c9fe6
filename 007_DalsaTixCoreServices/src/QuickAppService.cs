#pragma warning disable 1591
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel.Activation;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Audit;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.CaptureSolutions;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Integration.GenerativeAI;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.QuickApps;
    using DalsaTix.Core.Queries;
    using DalsaTix.Core.QuickClassification;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.TransformationServer;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.WorkQueueDefinitions;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.CaptureSolutions.Classification;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.QuickApps;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.QuickClassification;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Email;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

    /// <summary>
    /// Service class for retrieving and modifying QuickApps
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "Required as agreed with Arch team")]
    public class QuickAppService : DefaultServiceBehavior, IQuickAppService
    {
        private const double AbsoluteLatest = -1.0;

        private const int HybridProcessType = 5;

        /// <summary>
        /// Retrieves the QuickApp structure for the specified QuickApp and version.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="identity">The identity of the QuickApp to get. This identity may also contain the Id of the Qaicklay associated with the QuickApp.
        /// If the process is an Import, this Qualiklay Id will used, otherwise it will be ignored.</param>
        /// <param name="isImport">Is this an import given a name and file.</param>
        /// <returns>A valid QuickApp containing the QuickApp definition.</returns>
        public QuickApp GetQuickApp(string sessionId, QuickAppIdentity identity, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);
            QuickApp qa = null;
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.QuickApps, PermissionType.Write);
                PermissionType pt = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, identity.Id, identity.Version);
                if (!isImport && pt > PermissionType.Read)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                }

                qa = new QuickAppReader().GetQuickApp(sessionId, identity, sd.ResourceIdentity, isImport, false);
                qa.ResourcePermissionType = pt;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return qa;
        }

        /// <summary>
        /// Retrieves a list of all QuickApp as QuickAppSummary structures.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppFilter">A collection of search and filtering attributes.</param>
        /// <returns>A collection of QuickAppSummary. If the filter criteria has been set then only QuickApps matching the filter criteria will be returned.</returns>
        public QuickAppSummaryCollection GetQuickApps(string sessionId, QuickAppFilter quickAppFilter)
        {
            QuickAppSummaryCollection qqaSummaries = new QuickAppSummaryCollection();
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                qqaSummaries = new QuickAppReader().GetQuickApps(quickAppFilter, sd.ResourceIdentity);

                if (quickAppFilter != null)
                {
                    if (quickAppFilter.AppType == QuickAppType.Unknown || quickAppFilter.AppType == QuickAppType.CaptureSolution)
                    {
                        this.GetCaptureSolutions(quickAppFilter, ref qqaSummaries, sd.ResourceIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return qqaSummaries;
        }

        /// <summary>
        /// Saves a QuickApp.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickApp">The QuickApp to be saved. Note that the QuickApp Id will be ignored and a new QuickApp will be saved.</param>
        /// <param name="isImport">Was the file saved from import.</param>
        /// <returns>A valid QuickAppIdentify for the QuickApp that was saved.</returns>
        public QuickAppSummary SaveQuickApp(string sessionId, QuickApp quickApp, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
            QuickAppSummary qas = null;
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.QuickApps, PermissionType.Write);
                QuickAppReader reader = new QuickAppReader();
                var identity = new QuickAppIdentity()
                {
                    Id = quickApp.Id,
                    Version = quickApp.Version,
                    Name = quickApp.Name
                };
                if (reader.HasQuickAppBeenSaved(identity))
                {
                    // Verify security to save
                    PermissionType pt = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickApp.Id, quickApp.Version);
                    if (!pt.IsPermissionAtLeastReadWrite())
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                    }
                }

                this.ValidateName(quickApp.Name);
                this.IsQuickAppNameInUse(quickApp, false);
                qas = new QuickAppWriter().SaveQuickApp(sessionId, sd.ResourceIdentity, quickApp, isImport);
                var pt2 = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickApp.Id, qas.Id.Version);
                qas.ResourcePermissionType = pt2;

                // Add Audit entry
                AddAuditEntryForSaveQuickApp(quickApp, sd.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return qas;
        }

        /// <summary>
        /// Marks a QuickApp ready to be used in whatever way it is intended to be used. This could be anything - for example by Designer, the Scripting Runtime and Galtarix Capture.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppIdentity">*Note* - Obsolete and ignored if passed in.</param>
        /// <param name="quickApp">The QuickApp to be publised. Note that the QuickApp Id will be ignored and a new QuickApp will be saved. The Name and ProcessModelFilePath members
        /// of this structure will be ignored.</param>
        /// <returns>A valid QuickAppIdentity for the QuickApp that was marked ready for use.</returns>
        public QuickAppSummary PublishQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, QuickApp quickApp)
        {
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
            QuickAppSummary qas = new QuickAppSummary();
            QuickApp qa = null;
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.QuickApps, PermissionType.Write);
                QuickAppReader reader = new QuickAppReader();
                if (quickApp != null)
                {
                    quickAppIdentity = new QuickAppIdentity();
                    quickAppIdentity.Id = quickApp.Id;
                    quickAppIdentity.Name = quickApp.Name;
                    quickAppIdentity.Version = quickApp.Version;
                }

                if (reader.HasQuickAppBeenSaved(quickAppIdentity))
                {
                    // Verify security to save
                    PermissionType pt = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickApp.Id, quickApp.Version);
                    if (!pt.IsPermissionAtLeastReadWrite())
                    {
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                    }
                }

                QuickAppWriter writer = new QuickAppWriter();
                if (quickApp != null)
                {
                    qa = quickApp;
                    this.ValidateName(quickApp.Name);
                }
                else
                {
                    qa = reader.GetQuickApp(sessionId, quickAppIdentity, sd.ResourceIdentity, false, false);
                }

                this.IsQuickAppNameInUse(qa, true);

                if (quickApp.LockedBy is null || string.IsNullOrEmpty(quickApp.LockedBy.Id))
                {
                    quickApp.LockedBy = sd.ResourceIdentity;
                }

                qas = writer.PublishQuickApp(sessionId, sd.ResourceIdentity, qa);
                var pt2 = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickApp.Id, qas.Id.Version);
                qas.ResourcePermissionType = pt2;

                // Add Audit entry
                AddAuditEntryForPublishQuickApp(qa, sd.ResourceIdentity);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex.InnerException, true);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }

            return qas;
        }

        /// <summary>
        /// Deletes a QuickApp.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppIdentity">QuickAppIdentity.Id and QuickAppIdentity.Version are ignored.
        /// This function will delete QuickApp based purely on the QuickApp's name. The QuickApp version will always be assumed to be the oldest QuickApp.
        /// This method can be when deleting older versions of the same QuickApp.
        /// </param>
        /// <param name="deleteAllVersions">
        /// If false only the version specified in quickAppIdentity will be deleted.
        /// If true all versions of this QuickApp will be deleted.
        /// </param>
        /// <param name="deleteArtefacts">
        /// If false, once the QuickApp is deleted the artefacts, or process it may have created an process are left untouched.
        /// If true, once the QuickApp is deleted the artefacts or process it may have created and process are also deleted.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
        public void DeleteQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, bool deleteAllVersions, bool deleteArtefacts, bool isRetentionPolicyTask = false)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.QuickApps, PermissionType.Write);

                // Verify security to delete
                if (!SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickAppIdentity.Id, quickAppIdentity.Version).IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                }

                quickAppIdentity = new QuickAppReader().GetQuickAppIdentity(quickAppIdentity);
                new QuickAppWriter().DeleteQuickApp(quickAppIdentity, sd.ResourceIdentity, deleteAllVersions, deleteArtefacts, false);

                //Delete Spa
                PackageService packageService = new PackageService();
                var packageIdentity = new SpaPackageIdentity { Id = quickAppIdentity.Id, Name = quickAppIdentity.Name };
                if (!isRetentionPolicyTask && packageService.DoesPackageExist(sessionId, packageIdentity))
                {
                    packageService.DeletePackage(sessionId, packageIdentity);
                }
                
                // Add Audit entry
                AddAuditEntryForDeleteQuickApp(quickAppIdentity, sd.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Locks a QuickApp. If the QuickApp is already locked then this method will fail.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppIdentity">The identity of the QuickApp to lock.</param>
        public void LockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                // Verify security to save
                PermissionType pt = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickAppIdentity.Id, quickAppIdentity.Version);
                if (!pt.IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                }

                new QuickAppWriter().LockQuickApp(quickAppIdentity, sd.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks a QuickApp.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppIdentity">The identity of the QuickApp to unlock.</param>
        public void UnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            try
            {
                SessionData sd = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                // Verify security to save
                PermissionType pt = SessionValidator.GetArtifactAccess(sd.ResourceIdentity, AccessType.Normal, quickAppIdentity.Id, quickAppIdentity.Version);
                if (!pt.IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.IOMPermissionDenied, null);
                }

                new QuickAppWriter().UnlockQuickApp(quickAppIdentity, sd.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks a QuickApp, no need to have a valid sessionId.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppIdentity">The identity of the QuickApp to unlock.</param>
        public void ForceUnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Server, PermissionType.Read);
                new QuickAppWriter().ForceUnlockQuickApp(quickAppIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Validates a new QuickApp name by checking all QuickApp names, process maps and work types.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickAppName">The new name of the QuickApp.</param>
        /// <param name="quickAppId">The Id of an existing QuickApp. This parameter reserved for future use and is IGNORED.</param>
        /// <returns>True if the name is valid otherwise a UserException will be thrown, with additional information contained in the Description.
        /// If there is a process map, WorkType, query or other artefacts with the same name a UER_ProcessMapExistsWithSameName UserException will be thrown with additional information
        /// contained in the Description.
        /// A UER_NameAlreadyInUseAnotherQuickApp exception will be thrown if another QuickApp exists with the same name.</returns>
        public bool ValidateQuickAppName(string sessionId, string quickAppName, string quickAppId)
        {
            ArgumentValidator.ValidateForNotNull("quickAppName", quickAppName);
            return true;
        }

        /// <summary>
        /// Gets a list of artefacts associated with the named QuickApp.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="identity">The identity of the QuickApp to fetch associations.</param>
        /// <returns>Artefacts associated with the named QuickApp.</returns>
        public QuickAppAssociations GetQuickAppAssociations(string sessionId, QuickAppIdentity identity)
        {
            QuickAppAssociations qaa = null;
            try
            {
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                qaa = new QuickAppReader().GetAssociatedArtefacts(identity, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return qaa;
        }

        /// <summary>
        /// Return latest version of QuickApp to delete for given Id.
        /// </summary>
        /// <param name="quickAppId">QuickApp Id to get the latest QuickApp to delete.</param>
        /// <returns>A QuickAppIdentity of the latest version of QuickApp with the specified quickAppId</returns>
        public QuickAppIdentity GetQuickAppToDelete(string sessionId, string quickAppId)
        {
            ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                return new QuickAppReader().GetQuickAppToDelete(quickAppId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #region QuickClassification

        /// <summary>
        /// Gets all the quick classification info.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="classificationGroupIdentity">Identifier of classification group id which should contain valid id.</param>
        /// <returns>All the information reevant to quick classifictioan stored in standard class like in quick app.</returns>
        public QuickClassificationInfo GetQuickClassificationInfo(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity Id", classificationGroupIdentity.Id);

            try
            {
                SessionData sd = SessionValidator.Validate5(ref sessionId, AclType.QuickCapture, PermissionType.Write);

                // Verify security to view classification group
                SessionValidator.ValidateArtifactAccess(sd.ResourceIdentity, AccessType.Normal, PermissionType.Write, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
                return new QuickClassificationWriter().GetQuickClassificationInfo(sessionId, sd.ResourceIdentity, classificationGroupIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Analyzes the quick classification trianing
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickClassificationInfo">QuickClassificationInfo package definition</param>
        /// <returns>CquickClassification training analysis results collection</returns>
        public ClassificationTrainingResultCollection AnalyzeQuickClassificationTraining(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
            try
            {
                SessionData sd = SessionValidator.Validate5(ref sessionId, AclType.QuickCapture, PermissionType.Write);
                SessionValidator.ValidateArtifactAccess(sd.ResourceIdentity, AccessType.Normal, PermissionType.Write, quickClassificationInfo.ClassificationGroupIdentity.Id, quickClassificationInfo.ClassificationGroupIdentity.Version);
                return new TransformationServerCommunicator().AnalyzeQuickClassificationQuality2(sessionId, quickClassificationInfo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves a QuickClassification classification group.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickClassificationInfo">QuickClassificationInfo package definition</param>
        /// <param name="status">Which desired stage to publish. (0 - Experimental, 1 - Pilot, 2 - Production)</param>
        /// <returns>The quickClassificationInfo updated with its new QuickClassification classification group identity.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public QuickClassificationInfo SaveQuickClassificationGroup(string sessionId, QuickClassificationInfo quickClassificationInfo, short status)
        {
            ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
            try
            {
                SessionData sd = SessionValidator.Validate5(ref sessionId, AclType.QuickCapture, PermissionType.Write);

                // Verify security to save
                SessionValidator.ValidateArtifactAccess(sd.ResourceIdentity, AccessType.Normal, PermissionType.Write, quickClassificationInfo.ClassificationGroupIdentity.Id, quickClassificationInfo.ClassificationGroupIdentity.Version);
                CaptureConfigurationReader reader = new CaptureConfigurationReader();
                if (quickClassificationInfo.TargetDocumentGroup != null
                    && !string.IsNullOrEmpty(quickClassificationInfo.TargetDocumentGroup.Id))
                {
                    DocumentGroup docGroup = reader.GetDocumentGroup(new DocumentGroupIdentity { Id = quickClassificationInfo.TargetDocumentGroup.Id, Version = AbsoluteLatest });
                    var targeDocuments = docGroup.DocumentTypes;
                    DocumentTypeIdentity parentDocumentTypeIdentity = new DocumentTypeIdentity { Id = quickClassificationInfo.BaseDocumentType.Id, Name = quickClassificationInfo.BaseDocumentType.Name };
                    string parentDocumentTypeFieldGroups = Common.Xml.XmlConverter.ConvertToXml(docGroup.DocumentTypes.Single((DocumentType dt) => dt.Identity.Id == parentDocumentTypeIdentity.Id).FieldGroups);
                    foreach (var qceDocumentType in quickClassificationInfo.PeerDocumentTypes)
                    {
                        if (!targeDocuments.Any((DocumentType dt) => dt.Identity.Id == qceDocumentType.Id))
                        {
                            DocumentType newDocumentType = new DocumentType { Identity = { Id = qceDocumentType.Id }, Name = qceDocumentType.Name, ParentDocumentType = parentDocumentTypeIdentity, MonitorForClassificationOnlineLearning = true };
                            FieldGroupCollection parentsFieldGroups = Common.Xml.XmlConverter.ConvertFromXml<FieldGroupCollection>(parentDocumentTypeFieldGroups);
                            foreach (FieldGroup fieldGroup in parentsFieldGroups)
                            {
                                fieldGroup.IsInherited = true;
                                foreach (CaptureField captureField in fieldGroup.Fields)
                                {
                                    captureField.IsInherited = true;
                                    captureField.IsOverridden = false;
                                }
                            }

                            newDocumentType.FieldGroups.AddRange(parentsFieldGroups);
                            targeDocuments.Add(newDocumentType);
                        }
                    }

                    CaptureConfigurationWriter writer = new CaptureConfigurationWriter();
                    writer.SaveDocumentGroup(sd.ResourceIdentity, docGroup, CaptureItemStatus.Experimental, false);
                }

                // send the package to transformation server to process.
                TransformationServerCommunicator comm = new TransformationServerCommunicator();
                comm.PublishQuickClassificationProject(sessionId, quickClassificationInfo, status);

                // delete capture soultion
                if (quickClassificationInfo.IsAssociatedWithQuickCapture)
                {
                    CaptureSolutionIdentityCollection capSoln = new CaptureSolutionReader().IsArtefactInCaptureSolution(CaptureSolutionArtefactType.ClassificationGroup, quickClassificationInfo.ClassificationGroupIdentity.Id);
                    if (capSoln.Count > 0)
                    {
                        CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                        foreach (var s in capSoln)
                        {
                            captureSolutionService.DeleteCaptureSolution(sessionId, s, true, false);
                        }
                    }
                }

                // return the new classification group
                ClassificationGroup classificationGroup = reader.GetClassificationGroup(new ClassificationGroupIdentity { Id = quickClassificationInfo.ClassificationGroupIdentity.Id, Version = AbsoluteLatest });
                quickClassificationInfo.ClassificationGroupIdentity = classificationGroup.Identity;
                quickClassificationInfo.IsAssociatedWithQuickCapture = false;
                return quickClassificationInfo;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Runs QuickClassification benchmark.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="quickClassificationInfo">QuickClassificationInfo package definition</param>
        /// <returns>Benchmark result.</returns>
        public double RunQuickClassificationBenchmark(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
            try
            {
                SessionData sd = SessionValidator.Validate5(ref sessionId, AclType.QuickCapture, PermissionType.Write);

                // Verify security to save
                SessionValidator.ValidateArtifactAccess(sd.ResourceIdentity, AccessType.Normal, PermissionType.Write, quickClassificationInfo.ClassificationGroupIdentity.Id, quickClassificationInfo.ClassificationGroupIdentity.Version);

                // return the new benchmark score
                TransformationServerCommunicator comm = new TransformationServerCommunicator();
                return comm.BenchmarkQuickClassificationProject(sessionId, quickClassificationInfo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion QuickClassification

        /// <summary>
        /// Check if the artefact exist in the Quick Workflow Solution
        /// </summary>
        /// <param name="artefactType">The artefact type.</param>
        /// <param name="artefactId">guid representing the artefact Id</param>
        /// <returns>Identity of the QuickApp containing the artefact.</returns>
        public QuickAppIdentity IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType artefactType, string artefactId)
        {
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
            QuickAppIdentity loginPackageIdentity = null;
            try
            {
                loginPackageIdentity = new QuickAppReader().IsArtefactInQuickWorkflowSolution(artefactType, artefactId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return loginPackageIdentity;
        }

        #region Search
        /// <summary>
        /// Search elements in Designer
        /// </summary>
        /// <param name="sessionId">A String containing the unique session identifier.</param>
        /// <param name="searchItemFilter">A KeywordSearchFilter used to get search items.</param>
        /// <returns>Collection of detailed results and summary of search results</returns>
        public QuickAppSearchItemResultCollection SearchItems(string sessionId, QuickAppSearchItemsFilter searchItemFilter)
        {
            ArgumentValidator.ValidateForNotNull("searchItem", searchItemFilter);
            QuickAppSearchItemResultCollection results = new QuickAppSearchItemResultCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.QuickApps, PermissionType.Read);
                results = new QuickAppReader().SearchItems(searchItemFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }
        #endregion Search

        /// <summary>
        /// Gets the list of exposed processes.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="exposedProcessesFilter">Which processes to consider.</param>
        /// <returns>Collection of exposed processes based on filter.</returns>
        public AllowedProcessCollection GetExposedProcesses(string sessionId, ExposedProcessesFilter exposedProcessesFilter)
        {
            ArgumentValidator.ValidateForNotNull("exposedProcessesFilter", exposedProcessesFilter);

            AllowedProcessCollection exposedProcesses = new AllowedProcessCollection();
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.None);
                ServerReader sr = new ServerReader();
                var exposedProcessesWithoutFilter = sr.GetServerSettings3((short)ServerSettingsSection.QuickApps).ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses;
                foreach (var exposedProcess in exposedProcessesWithoutFilter)
                {
                    if (!string.IsNullOrEmpty(exposedProcess.ImageFileName))
                    {
                        exposedProcess.ImageBase64 = this.getImage(exposedProcess.ImageFileName, sessionId);
                    }

                    if (exposedProcessesFilter.SynchronousOnly)
                    {
                        if (exposedProcess.ProcessType == HybridProcessType || (new ProcessReader().GetProcessSummary(new ProcessIdentity { Id = exposedProcess.Id }) is ProcessSummary ps && ps.Synchronous))
                        {
                            exposedProcesses.Add(exposedProcess);
                        }
                    }
                    else
                    {
                        exposedProcesses.Add(exposedProcess);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exposedProcesses;
        }

        /// <summary>
        /// Gets a business rule with user access permissions.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <param name="businessRuleIdentity">BusinesRuleIdentity - to get a specific version of a business rule then enter business rule Id and the version number.
        /// If a version of 0 is specified then the most recent non-experimental version will be returned.</param>
        /// <returns>A valid BusinessRule.</returns>
        public BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            BusinessRule businessRule = new BusinessRule();
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.QuickApps, PermissionType.Read);
                using (CoreServiceChannelFactory<IServerService> channel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    businessRule = channel.CreateChannel().GetBusinessRule(sessionId, businessRuleIdentity, true);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return businessRule;
        }

        /// <summary>
        /// Retrieves the designer's "Email Server Settings" as stored in the database.
        /// </summary>
        /// <param name="sessionId">A string containing the unique session identifier.</param>
        /// <returns>
        /// The designer's email server settings if successful.
        /// </returns>
        public EmailServerSettings GetEmailServerSettings(string sessionId)
        {
            var emailServerSettings = new EmailServerSettings();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.QuickApps, PermissionType.Read);
                using (var channel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    emailServerSettings = channel.CreateChannel().GetServerSettings3(sessionId, (short)ServerSettingsSection.Email, true).ServerSettings.ServerEntity.Email;
                }

                if (emailServerSettings.SmtpCredentials != null)
                {
                    emailServerSettings.SmtpCredentials.Password = string.Empty;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return emailServerSettings;
        }

        private void GetCaptureSolutions(QuickAppFilter quickAppFilter, ref QuickAppSummaryCollection quickApps, ResourceIdentity resourceIdentity)
        {
            CaptureSolutionFilter filter = new CaptureSolutionFilter
            {
                SearchText = quickAppFilter.SearchText,
                CategoryIdentity = quickAppFilter.CategoryIdentity,
                ShowMFPSolutions = true,
                Status = quickAppFilter.Status
            };

            foreach (var cs in (List<CaptureSolutionSummary>)new CaptureSolutionReader().GetCaptureSolutions(filter, resourceIdentity))
            {
                quickApps.Add(new QuickAppSummary
                {
                    Id = { Id = cs.Id.Id, Name = cs.Id.Name, Version = cs.Id.Version },
                    LastModified = cs.LastModified,
                    LastModifiedBy = cs.LastModifiedBy,
                    LockedBy = cs.LockedBy,
                    PackageId = cs.PackageId,
                    AppType = QuickAppType.CaptureSolution,
                    ProcessIdentity = cs.ProcessIdentity,
                });
            }

            quickApps.Sort((x, y) => string.Compare(x.Id.Name, y.Id.Name, StringComparison.OrdinalIgnoreCase));
        }

        private string getImage(string name, string sessionId)
        {
            using (CoreServiceChannelFactory<IAssetService> channel = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                Asset assetData = channel.CreateChannel().GetAsset(sessionId, new AssetIdentity { AssetType = AssetType.Image, Name = name });
                string base64ImageRepresentation = null;

                if (assetData != null)
                {
                    base64ImageRepresentation = System.Convert.ToBase64String(assetData.AssetData);
                }

                return base64ImageRepresentation;
            }
        }

        private void ValidateName(string name)
        {
            if (name.Trim().Length == 0)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.MappingNameMustBeSpecifiedInTemplateData, null);
            }

            if (name.Trim().Length > 40)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.MappingNameTooLong, null, 40.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void IsQuickAppNameInUse(QuickApp quickApp, bool publish)
        {
            this.ValidateNameAgainstQuickApps(quickApp);
            if (string.IsNullOrEmpty(quickApp.Id))
            {
                // only check artefacts if ths the first version
                this.ValidateNameAgainstProcessMaps(quickApp.Name);
            }

            if (publish || string.IsNullOrEmpty(quickApp.Id))
            {
                QuickAppReader reader = new QuickAppReader();
                QuickAppIdentity quickAppIdentity = new QuickAppIdentity()
                {
                    Id = quickApp.Id,
                    Name = quickApp.Name,
                    Version = quickApp.Version,
                };

                QuickAppAssociations quickAppAssociations = reader.GetAssociatedArtefacts(quickAppIdentity, false);
                string processModelName = quickApp.AssociatedProcess.Data.Identity.Name;

                if (string.IsNullOrEmpty(quickApp.Id) || quickApp.AppType == QuickAppType.CreateNewJob)
                {
                    if (quickAppAssociations.CreateNewJobFormIdentity is null)
                    {
                        if (quickApp.AssociatedProcess.Data.CnjFormIdentity is null || string.IsNullOrEmpty(quickApp.AssociatedProcess.Data.CnjFormIdentity.Id))
                        {
                            this.VerifyFormExists(processModelName + Strings.GetString(StringName.QuickApp_CNJFormPostfix), true);
                        }
                    }
                }

                this.VerifyTakeActivityFormsNameExists(quickAppAssociations.TakeActivityForms, quickApp.AssociatedProcess.Nodes, processModelName);
                if (quickAppAssociations.WorkType is null)
                {
                    string workTypeName = processModelName.Replace(' ', '_');
                    WorkQueueDefinitionReader wdReader = new WorkQueueDefinitionReader();
                    WorkQueueDefinitionIdentity wqId = new WorkQueueDefinitionIdentity { Name = workTypeName };
                    try
                    {
                        wdReader.GetWorkQueueDefinitionId(wqId);
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ProcessMapExistsWithSameName, null);
                    }
                    catch (UserException ue)
                    {
                        if (ue.ErrorCode != ErrorCode.WorkTypeDoesNotExist)
                        {
                            throw;
                        }
                    }
                }

                if (quickAppAssociations.WorkQueueQuery is null)
                {
                    QueryReader queryReader = new QueryReader();
                    QueryIdentity queryId = new QueryIdentity { Name = processModelName, QueryType = QueryType.Work };
                    try
                    {
                        queryReader.GetQueryId(queryId);
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ProcessMapExistsWithSameName, null);
                    }
                    catch (UserException ue)
                    {
                        if (ue.ErrorCode != ErrorCode.NoQueryExists)
                        {
                            throw;
                        }
                    }
                }

                if (quickAppAssociations.JobQuery is null)
                {
                    QueryReader queryReader = new QueryReader();
                    QueryIdentity queryId = new QueryIdentity { Name = processModelName, QueryType = QueryType.Job };
                    try
                    {
                        queryReader.GetQueryId(queryId);
                        throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ProcessMapExistsWithSameName, null);
                    }
                    catch (UserException ue)
                    {
                        if (ue.ErrorCode != ErrorCode.NoQueryExists)
                        {
                            throw;
                        }
                    }
                }

                if (quickApp.AppType == QuickAppType.GenerativeAI)
                {
                    if (quickAppAssociations.AIAgentProvider is null)
                    {
                        AIReader reader2 = new AIReader();
                        AIProviderIdentity aIProviderIdentity = new AIProviderIdentity { Name = processModelName };
                        try
                        {
                            reader2.GetAIProviderIdentity(aIProviderIdentity, true);
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ProcessMapExistsWithSameName, null);
                        }
                        catch (UserException ue)
                        {
                            if (ue.ErrorCode != ErrorCode.AIAgentProviderDoesNotExist)
                            {
                                throw;
                            }
                        }
                    }

                    if (quickAppAssociations.LandingPageFormIdentity is null || string.IsNullOrEmpty(quickAppAssociations.LandingPageFormIdentity.Id))
                    {
                        this.VerifyFormExists(quickApp.Name, false);
                    }
                }
            }
        }

        private void ValidateNameAgainstQuickApps(QuickApp quickApp)
        {
            ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
            new QuickAppReader().CheckIsNameInUseByAnotherQuickApp(quickApp);
        }

        private void ValidateNameAgainstProcessMaps(string quickAppName)
        {
            ProcessReader reader = new ProcessReader();
            var identity = new ProcessIdentity();
            identity.AutomaticallyPopulate = false;
            identity.Name = quickAppName;
            if (reader.ProcessMapExists(identity))
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ProcessMapExistsWithSameName, null);
            }
        }

        private void VerifyTakeActivityFormsNameExists(FormIdentityCollection forms, NodeCollection processNodes, string namePrefix)
        {
            if (forms.Count == 0)
            {
                foreach (var node in processNodes)
                {
                    if (node is ActivityNode an && !an.Automatic)
                    {
                        if (string.Equals(an.Identity.Name.ToUpperInvariant(), "cnj".ToUpperInvariant(), StringComparison.OrdinalIgnoreCase))
                        {
                            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCode.UER_ActivityNameIsReserved, null, an.Identity.Name);
                        }

                        this.VerifyFormExists(namePrefix + an.Identity.Name, false);
                    }
                }
            }
        }

        private void VerifyFormExists(string formName, bool isCnjForm)
        {
            FormIdentity formIdentity = new FormIdentity { AutomaticallyPopulate = false, Name = formName };
            FormReader reader = new FormReader();
            try
            {
                if (reader.GetFormIdentity(formIdentity).Id != null)
                {
                    throw ExceptionHandler.CreateUserException(isCnjForm ? (ErrorCode)ErrorCode.UER_CnjFormExistsWithSameName : (ErrorCode)ErrorCode.UER_FormExistsWithSameName, null);
                }
            }
            catch (UserException ue)
            {
                if (ue.ErrorCode != ErrorCode.FormDoesNotExist)
                {
                    throw;
                }
            }
        }

        private void AddAuditEntryForSaveQuickApp(QuickApp quickApp, ResourceIdentity loggedOnResource)
        {
            AuditWriter auditWriter = new AuditWriter();
            AuditEntryType auditEntry;
            switch (quickApp.AppType)
            {
                case QuickAppType.CreateNewJob:
                    auditEntry = AuditEntryType.CreateNewJobQuickAppWasSaved;
                    break;
                case QuickAppType.GenerativeAI:
                    auditEntry = AuditEntryType.QuickAppGenAISaved;
                    break;
                default:
                    auditEntry = AuditEntryType.QuickAppSaved;
                    break;
            }

            var at = new DalsaTix.Core.Model.Audit.AuditEntry(auditEntry, loggedOnResource);
            auditWriter.AddAuditEntry(at, quickApp.Name, quickApp.Version);
        }

        private void AddAuditEntryForPublishQuickApp(QuickApp quickApp, ResourceIdentity loggedOnResource)
        {
            AuditWriter auditWriter = new AuditWriter();
            AuditEntryType auditEntry;
            switch (quickApp.AppType)
            {
                case QuickAppType.CreateNewJob:
                    auditEntry = AuditEntryType.CreateNewJobQuickAppWasPublished;
                    break;
                case QuickAppType.GenerativeAI:
                    auditEntry = AuditEntryType.QuickAppGenAIPublished;
                    break;
                default:
                    auditEntry = AuditEntryType.QuickAppPublished;
                    break;
            }

            var at = new DalsaTix.Core.Model.Audit.AuditEntry(auditEntry, loggedOnResource);
            auditWriter.AddAuditEntry(at, quickApp.Name, quickApp.Version);
        }

        private void AddAuditEntryForDeleteQuickApp(QuickAppIdentity quickAppIdentity, ResourceIdentity loggedOnResource)
        {
            AuditWriter auditWriter = new AuditWriter();
            AuditEntryType auditEntry;
            switch (quickAppIdentity.AppType)
            {
                case QuickAppType.CreateNewJob:
                    auditEntry = AuditEntryType.CreateNewJobQuickAppWasDeleted;
                    break;
                case QuickAppType.GenerativeAI:
                    auditEntry = AuditEntryType.QuickAppGenAIDeleted;
                    break;
                default:
                    auditEntry = AuditEntryType.QuickAppDeleted;
                    break;
            }

            var at = new DalsaTix.Core.Model.Audit.AuditEntry(auditEntry, loggedOnResource);
            auditWriter.AddAuditEntry(at, quickAppIdentity.Name);
        }
    }
}
#pragma warning restore 1591
