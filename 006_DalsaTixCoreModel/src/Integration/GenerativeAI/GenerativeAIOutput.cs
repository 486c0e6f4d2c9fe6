/*
 * Carries the outcome of a generative AI call: the response payload, status and error details,
 * debug info, token usage and agent output variables. It also carries the interval at which a
 * caller polls for a prompt result. The constructor fills in defaults, so a new instance reads as
 * a successful, empty result.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GenerativeAIOutput
    {
        public GenerativeAIOutput()
        {
            Initialize();
        }

        [DataMember]
        public object Response { get; set; }

        [DataMember]
        public Int16 StatusCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Excluded from both JSON and data-contract serialization, so tool calls exist only on the
        /// in-process object and are dropped on any serialized round trip.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public List<OpenAIResponseToolCall> ToolCalls { get; set; }

        [DataMember]
        public bool ExecutionFailed { get; set; }

        [DataMember]
        public GenerativeAIDebugInfo GenerativeAIDebugInfo { get; set; }

        [DataMember]
        public ErrorCode? ErrorCode { get; set; }

        [DataMember]
        public Int16 RemovedItemCount { get; set; }

        [DataMember]
        public int UsedTokens { get; set; }

        [DataMember]
        public VariableCollection AgentOutputVariables { get; set; }

        [DataMember]
        public string ResultId { get; set; }

        [DataMember]
        public int PromptResultPollIntervalInMilliseconds { get; set; }

        private void Initialize()
        {
            // Response and ErrorMessage start as empty strings and ErrorCode as Okay. ToolCalls,
            // UsedTokens and AgentOutputVariables are not assigned here and keep their type
            // defaults.
            Response = String.Empty;
            StatusCode = 0;
            ErrorMessage = String.Empty;
            ExecutionFailed = false;
            GenerativeAIDebugInfo = new GenerativeAIDebugInfo();
            ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode.Okay;
            RemovedItemCount = 0;
            this.ResultId = String.Empty;
            // Read from application configuration on each construction, so a changed setting
            // applies to outputs created afterwards.
            this.PromptResultPollIntervalInMilliseconds = DalsaTix.Common.Configuration.ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds;
        }
    }
}
