/*
 * Turns a process described in AI-generated JSON into a Process model, and supplies the default
 * process settings that DecisionTableBuilder also uses. Build parses the JSON, applies the
 * defaults, builds variables with VariableBuilder and then nodes with NodeBuilder, both against
 * the process under construction. It rejects the result when the node graph check fails. Variables
 * must be in place first, because the input and output step and the node build both receive the
 * process that holds them.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Resources;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.GenerativeAI
{
    public class ProcessBuilder
    {
        /// <summary>
        /// Logs start and finish under the AI integration category. A reader-level parse error, or
        /// a failed graph check, becomes an AiJsonInvalid system exception. Process inputs are
        /// assigned the initialization variables built from the JSON.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "for logging")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching only the deserialization exception")]
        public Process Build(ItemToGenerate processToGenerate, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("processToGenerate", processToGenerate);
            Logger.LogMessage("ProcessBuilder :: Build :: Generating process...", LogCategory.AIIntegration);

            AIProcess aiProcess;

            try
            {
                aiProcess = JsonConverter.ConvertFromJson<AIProcess>(processToGenerate.ItemJson, false, false, false);
            }
            catch (JsonReaderException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AiJsonInvalid);
            }

            aiProcess.InitializeObjects();

            Process process = new Process();
            SetDefaults(process, aiProcess.Name, aiProcess.Description, resource);

            VariableBuilder variableBuilder = new VariableBuilder();
            process.Variables = variableBuilder.BuildVariables(aiProcess.Variables, process.ProcessSummary);
            process.Data.InitializationVariables = variableBuilder.BuildInitVariables(aiProcess.InitializationVariables, process);
            process.Data.InputVariables = process.Data.InitializationVariables;
            variableBuilder.AddInputOutputVariablesToProcessVariables(aiProcess.Nodes, process);

            NodeBuilder nodeBuilder = new NodeBuilder();
            process.Nodes = nodeBuilder.Build(aiProcess.Nodes, process);

            if (!ValidateProcess(process))
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.AiJsonInvalid);
            }

            Logger.LogMessage("ProcessBuilder :: Build :: Finished generating process", LogCategory.AIIntegration);
            return process;
        }

        /// <summary>
        /// Applies the process's own defaults and default dates first, so the explicit assignments
        /// that follow override them. The name is cut to 40 characters, capture is turned off on
        /// all three flags, and the version is 0.0. The creation date uses local time, retention is
        /// not forever, and the primary pool takes the truncated name.
        /// </summary>
        public void SetDefaults(Process process, string processNameFromAI, string processDescriptionFromAI, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("process", process);

            string processName = new JsonBuilder().TruncateItemNameToMaxLength(processNameFromAI, 40);

            process.SetDefaults();
            process.SetDefaultDates();

            process.Data.IsCaptureProcess = process.ProcessSummary.CaptureEnabled = process.Data.CaptureEnabled = false;
            process.Data.Description = processDescriptionFromAI;
            process.Data.CreationDate = DateTime.Now;
            process.Data.Author.Id = resource.Id;
            process.ProcessIdentity.Name = processName;
            process.ProcessIdentity.Version = 0.0;
            process.Data.Redraw = true;
            process.Data.RecordHistory = true;
            process.Data.Settings.RetentionPolicySettings = new RetentionPolicySettings();
            process.Data.Settings.RetentionPolicySettings.KeepForever = false;
            process.AddDefaultPrimaryPool(processName);
        }

        /// <summary>
        /// Every node must have at least one origin unless it is a Start node or flagged as after
        /// the start. Every node except an End node must have at least one destination. For
        /// example, a task with no incoming link fails the check. Every node is checked, and the
        /// method returns false instead of throwing.
        /// </summary>
        private bool ValidateProcess(Process process)
        {
            var isValidProcess = true;

            process.Nodes.ForEach(node =>
            {
                if (node.NodeType != Model.Enumerations.NodeType.Start
                    && !node.IsAfterStartNode
                    && node.Origins.Count <= 0)
                {
                    isValidProcess = false;
                }

                if (node.NodeType != Model.Enumerations.NodeType.End
                    && node.Destinations.Count <= 0)
                {
                    isValidProcess = false;
                }
            });

            return isValidProcess;
        }
    }
}
