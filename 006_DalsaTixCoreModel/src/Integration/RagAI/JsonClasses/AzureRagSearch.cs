/*
 * Builds the request body for a retrieval-augmented chat call from data sources, messages, an
 * optional seed, a streaming flag and function tools. The copy constructor takes data sources,
 * messages and the stream flag from an existing request, and takes seed and tools from
 * RagSearchSettings. GetAsJson then turns the finished object into text through the shared JSON
 * helper.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureRagSearch
    {
        /// <summary>
        /// Starts both collections empty and leaves Seed, Tools and ToolChoice null.
        /// </summary>
        public AzureRagSearch()
        {
            DataSources = new BaseCollection<AzureRagDataSource>();
            Messages = new BaseCollection<RagMessagePrompt>();
        }

        [JsonProperty("data_sources")]
        public BaseCollection<AzureRagDataSource> DataSources { set; get; }


        [JsonProperty("messages")]
        public BaseCollection<RagMessagePrompt> Messages { set; get; }

        /// <summary>
        /// Random seed to use for completion
        /// default null
        /// </summary>
        [JsonProperty(PropertyName = "seed")]
        public int? Seed { set; get; }

        /// <summary>
        /// If this is true then streaming else non streaming response of ragsearch
        /// </summary>
        [JsonProperty("stream")]
        public bool Stream { set; get; }

        /// <summary>
        /// Function definitions for tool (function type only supported)
        /// </summary>
        [JsonProperty(PropertyName = "tools")]
        public AIToolsCollection Tools { set; get; }

        /// <summary>
        /// string can be {auto/none/required}
        /// </summary>
        [JsonProperty(PropertyName = "tool_choice")]
        [JsonConverter(typeof(ToolChoiceConverter))]
        public object ToolChoice { get; set; }

        /// <summary>
        /// Messages and DataSources are assigned by reference, so both requests share those
        /// collections. Seed, Tools and ToolChoice on ragSearch are not copied.
        /// </summary>
        public AzureRagSearch(AzureRagSearch ragSearch, RagSearchSettings searchSettings)
        {
            // validating input params
            ArgumentValidator.ValidateForNotNull(nameof(ragSearch), ragSearch);
            ArgumentValidator.ValidateForNotNull(nameof(searchSettings), searchSettings);

            var aiFunctionCol = searchSettings.Tools;
            Messages = ragSearch.Messages;
            DataSources = ragSearch.DataSources;
            Stream = ragSearch.Stream;

            // Seed is set only when UseSeed is on. Otherwise it stays null.
            if (searchSettings.UseSeed)
            {
                Seed = searchSettings.Seed;
            }

            // With no tool list, Tools and ToolChoice both stay null. An empty list still creates
            // an empty Tools collection and sets ToolChoice to auto.
            if (aiFunctionCol != null)
            {
                Tools = new AIToolsCollection();
                ToolChoice = "auto";

                // Each function is wrapped in its own AITools entry of type function, in the
                // settings' order. For example, two functions give two entries.
                foreach (var aiFunction in aiFunctionCol)
                {
                    AITools objTool = new AITools();
                    objTool.Type = "function";
                    objTool.Function = aiFunction;
                    Tools.Add(objTool);
                }
            }
        }

        /// <summary>
        /// Returns As Json
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
