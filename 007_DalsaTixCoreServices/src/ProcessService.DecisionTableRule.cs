using System;
using System.Diagnostics.CodeAnalysis;
#if !Cloud
using System.DirectoryServices;
#endif
using System.Xml.Serialization;
using System.Transactions;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Drawing.Imaging;
using System.Web.Script.Serialization;
using System.Net.Http;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Audit;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model;
using DalsaTix.Common;
using Agility.Sdk.Model;
using SaveProcessOptions = DalsaTix.Core.Model.Processes.SaveProcessOptions;
using ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType;

namespace DalsaTix.Core.Services
{
    using Process = DalsaTix.Core.Model.Processes.Process;
    using CompareProcessOutput = DalsaTix.Core.Model.Processes.CompareProcessOutput;
    using Exception = System.Exception;
    using ProcessIdentity = DalsaTix.Core.Model.Processes.ProcessIdentity;
    using SavedProcess = DalsaTix.Core.Model.Processes.SavedProcess;
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        #region Private Methods

        /// <summary>
        /// Saves the decision table rule internal.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <param name="decisionTable">The decision table.</param>
        /// <param name="saveProcessOptions">The save process options.</param>
        /// <param name="processType">Type of the process.</param>
        /// <returns>Implements saving a decision table process definition to the server.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "need to check")]
        private BusinessRuleIdentity SaveDecisionTableRuleInternal(string sessionId, BusinessRuleIdentity businessRuleIdentity,
                                                                   Core.Model.BusinessRules.DecisionTable decisionTable,
                                                                   SaveProcessOptions saveProcessOptions, ProcessType processType)
        {
            var resourceIdentity = new ResourceIdentity();
            var processWriter = new ProcessWriter();

            SavedProcess savedProcess = null;
            var dtConverter = new DalsaTix.Core.BusinessRules.DecisionTableProcessBuilder();

            try
            {
                var processIdentity = new ProcessIdentity
                {
                    Id = businessRuleIdentity.Id,
                    Name = businessRuleIdentity.Name,
                    Version = businessRuleIdentity.Version
                };

                var session = SessionValidator.ValidateSession(ref sessionId, false, AclType.DefinitionAccess, PermissionType.Read);

                resourceIdentity.Id = session.ResourceId;

                var lockingResource = IsProcessLocked(sessionId, new ProcessIdentity
                {
                    Id = businessRuleIdentity.Id,
                    Name = businessRuleIdentity.Name,
                    Version = businessRuleIdentity.Version
                });

                var captureSolutionService = new CaptureSolutionService();
                var captureSolutionIdentityCollection = captureSolutionService.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.BusinessRule, processIdentity.Id);

                if (lockingResource != null && lockingResource.Id != resourceIdentity.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessLocked, null);
                }

                if (captureSolutionIdentityCollection.Count > 0 && !saveProcessOptions.RemoveCaptureSolutionAssociation
                   && !saveProcessOptions.IsCaptureSolutionPublish)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleIsPartOfCaptureSolution, null);
                }

                var processReader = new ProcessReader();

                if(processReader.ProcessMapExists(processIdentity))
                {
                    SessionValidator.ValidateArtifactAccess(resourceIdentity,
                                                AccessType.Write,
                                                PermissionType.Read,
                                                processIdentity.Id,
                                                processIdentity.Version);
                }
                if (decisionTable.DecisionTableData.HitPolicyType == HitPolicyType.First)
                {
                    var variableValidator = new VariableValidator();
                    if (variableValidator.IsNonnumeric(decisionTable.DecisionTableConditions[0].ConditionOutputs))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NonNumericFirstPolicyVariableNotSupported, null);
                    }
                }
                var process = dtConverter.ConvertToProcess(decisionTable, processType);
                AddBusinessDataToProcessVariables(process);

                if (session.LogOnProtocol == LogOnProtocol.AzureAAD)
                {
                    saveProcessOptions.AddToRecentItems = true;
                }

                savedProcess = processWriter.SaveProcess(resourceIdentity, process, saveProcessOptions, false, false);

                if (captureSolutionIdentityCollection.Count > 0 && saveProcessOptions.RemoveCaptureSolutionAssociation
                    && !saveProcessOptions.IsCaptureSolutionPublish)
                {
                    foreach (var captureSolutionIdentity in captureSolutionIdentityCollection)
                    {
                        captureSolutionService.DeleteCaptureSolution(sessionId, captureSolutionIdentity, true, false);
                    }
                }
                businessRuleIdentity.Id = savedProcess.Identity.Id;
                businessRuleIdentity.Name = savedProcess.Identity.Name;
                businessRuleIdentity.Version = savedProcess.Identity.Version;
            }
            catch (Exception exception)
            {
                AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleSaveFail, businessRuleIdentity, resourceIdentity);
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRuleIdentity;
        }



        private bool isFirstRpaNode(Process process)
        {
            bool isFirstRpa = false;
            var startNode= process.Nodes.Find(x => x.Identity.Id==1 && (x.NodeType == NodeType.DotNetActivityImplementationNode));
            if(startNode != null)
            {
                var dotnet = startNode as DotNetActivity;
                if (dotnet.MethodName == "ExecuteRPANode" && dotnet.IsAfterStartNode)
                {
                    isFirstRpa = true;
                }
            }
            return isFirstRpa;                 
        }

        /// <summary>
        /// Updates the json for variables business data and data models.
        /// </summary>
        /// <param name="compareProcessOutput">The compare process output.</param>
        private void UpdateJsonForVariablesBusinessDataAndDataModels(CompareProcessOutput compareProcessOutput)
        {
            foreach (var artefactCompareResult in compareProcessOutput.Artefacts.FindAll(artefactCompareResult => artefactCompareResult.Grouping == ProcessCompareResultGrouping.VariableBusinessData))
            {
                foreach (var childArtefactCompareResult in artefactCompareResult.ChildArtefacts)
                {
                    if (childArtefactCompareResult.LeftsideValue != null)
                    {
                        var jsonBusinessVariable = new Agility.Sdk.Model.Variables.BusinessDataVariable();
                        jsonBusinessVariable.ConvertFromCoreModel(childArtefactCompareResult.LeftsideValue as DalsaTix.Core.Model.Variables.BusinessDataVariable);
                        childArtefactCompareResult.LeftsideValue = JsonConverter.ConvertToJson(jsonBusinessVariable, false, false, false);
                    }
                    if (childArtefactCompareResult.RightsideValue != null)
                    {
                        var jsonBusinessVariable = new Agility.Sdk.Model.Variables.BusinessDataVariable();
                        jsonBusinessVariable.ConvertFromCoreModel(childArtefactCompareResult.RightsideValue as DalsaTix.Core.Model.Variables.BusinessDataVariable);
                        childArtefactCompareResult.RightsideValue = JsonConverter.ConvertToJson(jsonBusinessVariable, false, false, false);
                    }
                }
            }

            foreach (var artefactCompareResult in compareProcessOutput.Artefacts.FindAll(artefactCompareResult => artefactCompareResult.Grouping == ProcessCompareResultGrouping.Variables))
            {
                foreach (var childArtefactCompareResult in artefactCompareResult.ChildArtefacts)
                {
                    if (childArtefactCompareResult.LeftsideValue != null)
                    {
                        var jsonVariable = new Agility.Sdk.Model.Variables.Variable();
                        jsonVariable.ConvertFromCoreModel(childArtefactCompareResult.LeftsideValue as DalsaTix.Core.Model.Variables.Variable);
                        childArtefactCompareResult.LeftsideValue = JsonConverter.ConvertToJson(jsonVariable, false, false, false);
                    }
                    if (childArtefactCompareResult.RightsideValue != null)
                    {
                        var jsonVariable = new Agility.Sdk.Model.Variables.Variable();
                        jsonVariable.ConvertFromCoreModel(childArtefactCompareResult.RightsideValue as DalsaTix.Core.Model.Variables.Variable);
                        childArtefactCompareResult.RightsideValue = JsonConverter.ConvertToJson(jsonVariable, false, false, false);
                    }
                }
            }

            foreach (var artefactCompareResult in compareProcessOutput.Artefacts.FindAll(artefactCompareResult => artefactCompareResult.Grouping == ProcessCompareResultGrouping.DataModel))
            {
                foreach (var childArtefactCompareResult in artefactCompareResult.ChildArtefacts)
                {
                    if (childArtefactCompareResult.LeftsideValue != null)
                    {
                        var jsonDataModel = new Agility.Sdk.Model.Server.DataModelSummary();
                        jsonDataModel.ConvertFromCoreModel(childArtefactCompareResult.LeftsideValue as DalsaTix.Core.Model.Server.DataModelSummary);
                        childArtefactCompareResult.LeftsideValue = JsonConverter.ConvertToJson(jsonDataModel, false, false, false);
                    }
                    if (childArtefactCompareResult.RightsideValue != null)
                    {
                        var jsonDataModel = new Agility.Sdk.Model.Server.DataModelSummary();
                        jsonDataModel.ConvertFromCoreModel(childArtefactCompareResult.RightsideValue as DalsaTix.Core.Model.Server.DataModelSummary);
                        childArtefactCompareResult.RightsideValue = JsonConverter.ConvertToJson(jsonDataModel, false, false, false);
                    }
                }
            }
        }

        #endregion
    }
}
