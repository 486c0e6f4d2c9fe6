/*
 * Handles the server-wide and OAuth parts of saving a capture solution.
 * UpdateQuickCaptureSystemSettings collects the process ids of the solution's user operation
 * workflows into its associated items, merges them into the server's quick app allowed processes
 * without duplicate ids, and may add the solution's own process depending on the license tier. It
 * then writes the settings once. AddBranchingRules replaces a node's branching rules with two
 * rules and a default node. HandlingOAuthServerCreation first lets DoesOAuthServerExists turn a
 * pending operation into Add or Update by probing for the server, then carries out the add, update
 * or delete.
 */
using System;
using System.Linq;
using System.Transactions;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.CaptureSolutions
{
	public partial class CaptureSolutionWriter
	{
		#region Private Methods

		/// <summary>
		/// Updates the system settings.
		/// </summary>
		/// <param name="captureSolution">The capture solution.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		private void UpdateQuickCaptureSystemSettings(CaptureSolution captureSolution, ResourceIdentity resourceIdentity)
		{
			var serverWriter = new ServerWriter();
			var serverReader = new ServerReader();

			// The local refers to captureSolution.AssociatedItems itself, so the workflow entries
			// added below also appear on the solution.
			AllowedProcessCollection allowedProcessCollection = captureSolution.AssociatedItems;

			if (captureSolution.UserOperationWorkflow != null)
			{
				var allowedProcessForUserOperationWorkflow = this.BuildAllowedProcess(captureSolution.UserOperationWorkflow);
				// Entries are deduplicated by Id. For example, if two steps share workflow id
				// "W1", only one "W1" entry is kept.
				AllowedProcess inputAllowedProcess = allowedProcessCollection.FirstOrDefault(item => item.Id == allowedProcessForUserOperationWorkflow.Id);
				if (inputAllowedProcess == null)
					allowedProcessCollection.Add(allowedProcessForUserOperationWorkflow);
			}

			// Only the first validation step's workflow is added, and Steps must contain at least
			// one element here.
			if (captureSolution.ValidationStep.Steps[0].UserOperationWorkflow != null)
			{
				var allowedProcessForUserOperationWorkflow = this.BuildAllowedProcess(captureSolution.ValidationStep.Steps[0].UserOperationWorkflow);
				AllowedProcess inputAllowedProcess = allowedProcessCollection.FirstOrDefault(item => item.Id == allowedProcessForUserOperationWorkflow.Id);
				if (inputAllowedProcess == null)
					allowedProcessCollection.Add(allowedProcessForUserOperationWorkflow);
			}

			if (captureSolution.VerificationStep.UserOperationWorkflow != null)
			{
				var allowedProcessForVerificationStep = this.BuildAllowedProcess(captureSolution.VerificationStep.UserOperationWorkflow);
				AllowedProcess inputAllowedProcess = allowedProcessCollection.FirstOrDefault(item => item.Id == allowedProcessForVerificationStep.Id);
				if (inputAllowedProcess == null)
					allowedProcessCollection.Add(allowedProcessForVerificationStep);
			}

			if (captureSolution.DocumentReviewStep.UserOperationWorkflow != null)
			{
				var allowedProcessForDocumentReviewStep = this.BuildAllowedProcess(captureSolution.DocumentReviewStep.UserOperationWorkflow);
				AllowedProcess inputAllowedProcess = allowedProcessCollection.FirstOrDefault(item => item.Id == allowedProcessForDocumentReviewStep.Id);
				if (inputAllowedProcess == null)
					allowedProcessCollection.Add(allowedProcessForDocumentReviewStep);
			}

			var serverSettings = serverReader.GetServerSettings();
			var quickAppSettings = serverSettings.ServerEntity.QuickAppsSettings;
			// LastModifiedBy changes only when a resource identity is supplied; otherwise the
			// value read from the server is kept.
			if (resourceIdentity != null)
				serverSettings.LastModifiedBy = resourceIdentity.Id;

			// If the server already lists processes, only ids it lacks are appended. If its list
			// is empty, the solution's collection is assigned as the list, so both then share one
			// collection.
			if (quickAppSettings.AllowedProcesses.Count > 0)
			{
				foreach (var newAllowedProcess in allowedProcessCollection)
				{
					AllowedProcess existingAllowedProcess = quickAppSettings.AllowedProcesses.FirstOrDefault(item => item.Id == newAllowedProcess.Id);
					if (existingAllowedProcess == null)
						quickAppSettings.AllowedProcesses.Add(newAllowedProcess);
				}
			}
			else
			{
				quickAppSettings.AllowedProcesses = allowedProcessCollection;
			}

			bool isMultiStepValidationAllowed = false;
			// The Suppress option runs the license tier lookup outside any ambient transaction, so
			// whatever GlobalSettings reads does not enlist in the caller's transaction.
			using (TransactionScope t = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
			{
				isMultiStepValidationAllowed =
				GlobalSettings.LicenseTier == "7B2DFC15DBF84F318B926F46F0EB1E42";
			}
			if (isMultiStepValidationAllowed)
			{
				// This runs after the merge and is deduplicated against the server's list, not
				// against the solution's associated items.
				var allowedProcessForProcess = BuildAllowedProcess(captureSolution.ProcessIdentity);
				AllowedProcess inputAllowedProcess = quickAppSettings.AllowedProcesses.FirstOrDefault(item => item.Id == allowedProcessForProcess.Id);
				if (inputAllowedProcess == null)
					quickAppSettings.AllowedProcesses.Add(allowedProcessForProcess);
			}

			// All changes, including LastModifiedBy, are persisted in this single write.
			serverWriter.UpdateServerSettingsServerEntity(serverSettings);
		}



		/// <summary>
		/// Builds the allowed process.
		/// </summary>
		/// <param name="processIdentity">The processIdentity.</param>
		private AllowedProcess BuildAllowedProcess(ProcessIdentity processIdentity)
		{
			// Every entry built here is tagged ProcessType.Process, including entries built from
			// user operation workflows.
			return new AllowedProcess()
			{
				Id = processIdentity.Id,
				ProcessType = (int)ProcessType.Process
			};
		}

		/// <summary>
		/// Adds the branching rules.
		/// </summary>
		/// <param name="origin">The origin.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="scanCaptureActivity">The scanCaptureActivity.</param>
		/// <param name="folderOrDocumentVariable">The folderOrDocumentVariable.</param>
		/// <param name="processSummary">The processSummary.</param>
		private void AddBranchingRules(Node origin, Node destination, ScanCaptureActivity scanCaptureActivity, Variable folderOrDocumentVariable, ProcessSummary processSummary)
		{
			// Any branching rules the origin node already had are discarded and replaced.
			origin.BranchingRules = new BranchingRules();
			origin.BranchingRules.Rules = new BranchingRuleCollection();

			//Scenario for invoice package and folder
			BranchingRule folderBranchingRule = new BranchingRule();
			RuleInputCollection folderRuleInputs = new RuleInputCollection();
			RuleInput ruleIdentity = new RuleInput();
			// The rule input id is the variable's id plus a fixed suffix, and the script names
			// that id between '¬' marks. For example, variable id "V1" gives a script of ¬V1
			// followed by the suffix, then ¬ = true.
			ruleIdentity.Id = folderOrDocumentVariable.Identity.Id + "_A26F4EB254824DBFB181B698AAE15605";
			ruleIdentity.Scope = SourceControlType.Process;
			ruleIdentity.VariableType = VariableType.Boolean;
			folderRuleInputs.Add(ruleIdentity);
			Rule folderRule = new Rule();
			folderRule.Script = '¬' + ruleIdentity.Id + '¬' + " = true";
			folderRule.RuleInputs = folderRuleInputs;
			folderRule.RuleType = RuleEditorType.Script;
			folderBranchingRule.ConditionText = XmlConverter.ConvertParametersToXml(folderRule, "//Rule");
			folderBranchingRule.DestinationNode = new NodeIdentity();
			folderBranchingRule.DestinationNode.Id = scanCaptureActivity.Identity.Id;
			folderBranchingRule.DestinationNode.NodeType = scanCaptureActivity.Identity.NodeType;

			// When no rule applies, the origin falls through to the destination node; the first
			// rule sends it to the scan capture activity instead.
			origin.BranchingRules.DefaultNode = new NodeIdentity();
			origin.BranchingRules.DefaultNode.Id = destination.Identity.Id;
			origin.BranchingRules.DefaultNode.NodeType = destination.Identity.NodeType;
			origin.BranchingRules.Rules.Add(folderBranchingRule);
			//End of scenario for invoice package and folder.

			//Scenario for duplicate items.
			BranchingRule duplicateBranchingRule = new BranchingRule();
			// The same Rule object is reused after the first condition text has already been
			// produced from it. The second rule gets the constant script "false" with no inputs.
			folderRule.Script = "false";
			folderRule.RuleInputs = new RuleInputCollection();
			duplicateBranchingRule.ConditionText = XmlConverter.ConvertParametersToXml(folderRule, "//Rule");
			duplicateBranchingRule.DestinationNode = new NodeIdentity();
			duplicateBranchingRule.DestinationNode.Id = destination.Identity.Id;

			origin.BranchingRules.Rules.Add(duplicateBranchingRule);
			//End of scenario for duplicate items.
			origin.Process = processSummary;
		}

		/// <summary>
		/// Does nothing beyond the existence probe unless an OAuth server identity id is set. When
		/// connected with a pending operation, it calls Update or Add on the core OAuth service.
		/// When not connected and the operation is Delete, it deletes the server locally and clears
		/// the identity.
		/// </summary>
		private void HandlingOAuthServerCreation(string sessionId, CaptureSolution captureSolution)
		{
			// Must run first, because it rewrites a pending operation type to Update or Add, which
			// the branches below depend on.
			DoesOAuthServerExists(captureSolution);
			if (!(string.IsNullOrEmpty(captureSolution.EmailImportSettings.OAuthServerIdentity?.Id)))
			{
				// The channel factory is disposed at the end of the using block, after the single
				// service call.
				using (var coreOAuthServerCommunicator = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
				{
					var coreOAuthServerProxy = coreOAuthServerCommunicator.CreateChannel();
					if (captureSolution.EmailImportSettings.IsOAuthServerConnected && captureSolution.EmailImportSettings.OAuthServerOperationType != OAuthServerOperationType.None)
					{
						if (captureSolution.EmailImportSettings.OAuthServerOperationType == OAuthServerOperationType.Update)
						{
							coreOAuthServerProxy.UpdateOAuthServer(sessionId, captureSolution.EmailImportSettings.OAuthServer);
						}
						else if (captureSolution.EmailImportSettings.OAuthServerOperationType == OAuthServerOperationType.Add)
						{
							coreOAuthServerProxy.AddOAuthServer(sessionId, captureSolution.EmailImportSettings.OAuthServer);
						}
					}
					else if (!captureSolution.EmailImportSettings.IsOAuthServerConnected && captureSolution.EmailImportSettings.OAuthServerOperationType == OAuthServerOperationType.Delete)
					{
						var oAuthServerWriter = new OAuthServerWriter();
						oAuthServerWriter.DeleteOAuthServer(captureSolution.EmailImportSettings.OAuthServerIdentity);
						// The identity is cleared so the solution no longer refers to the deleted
						// server.
						captureSolution.EmailImportSettings.OAuthServerIdentity = null;
					}
				}
			}
		}

		private bool DoesOAuthServerExists(CaptureSolution captureSolution)
		{
			bool isOAuthServerExists = false;
			//OAuth Server Connected, analyze if OAuth Server already exists (update) or needs to be created (add).
			if (captureSolution.EmailImportSettings.IsOAuthServerConnected && captureSolution.EmailImportSettings.OAuthServerOperationType != OAuthServerOperationType.None)
			{
				// Reading the server acts as an existence probe. If it succeeds the operation
				// becomes Update; if a UserException reports that the server id does not exist, it
				// becomes Add. When not connected or the operation is None, the operation type is
				// left as it was and false is returned.
				try
				{
					var oAuthServerReader = new OAuthServerReader();
					oAuthServerReader.GetOAuthServer(captureSolution.EmailImportSettings.OAuthServerIdentity);
					captureSolution.EmailImportSettings.OAuthServerOperationType = OAuthServerOperationType.Update;
					isOAuthServerExists = true;
				}
				catch (UserException e)
				{
					if (e.ErrorCode == ErrorCodes.OAuth_ServerIdDoesNotExist_Message)
					{
						captureSolution.EmailImportSettings.OAuthServerOperationType = OAuthServerOperationType.Add;
						isOAuthServerExists = false;
					}
					else
					{
						// Any other UserException is rethrown with its original stack trace, and
						// the operation type stays unchanged.
						throw;
					}
				}
			}
			return isOAuthServerExists;
		}
		#endregion
	}
}
