/*
 * Builds the JSON request body for a chat model call: model, temperature, messages and seed, plus
 * stream options and, when functions are given, a tools list with a tool choice. The constructors
 * set every field, and GetAsJson hands the whole object to
 * DalsaTix.Common.Xml.JsonConverter.ConvertToJson to produce the text.
 */
using Newtonsoft.Json;
using System;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Diagnostics.CodeAnalysis;

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class OpenAISeedInput
    {
        /// <summary>
        /// Empty instance for deserializers or for callers that set the properties one by one.
        /// </summary>
        public OpenAISeedInput()
        {}

        /// <summary>
        /// Request without tools: ToolChoice and Tools are left null.
        /// </summary>
        public OpenAISeedInput(string model, double temp, AIGuidancePromptMessageCollection messages, int seed, bool stream)
        {
            this.Model = model;
            this.Temperature = temp;
            this.Messages = messages;
            this.Seed = seed;
            this.Stream = stream;
            // Stream true yields a StreamOptions with IncludeUsage true, so usage is asked for;
            // stream false leaves StreamOptions null.
            if (this.Stream)
            {
                this.StreamOptions = new StreamOptions();
                this.StreamOptions.IncludeUsage = true;
            }
            else
            {
                this.StreamOptions = null;
            }
            this.ToolChoice = null;
            this.Tools = null;
        }

        /// <summary>
        /// Same as the tool-less constructor, but turns each given function into a tool entry.
        /// </summary>
        public OpenAISeedInput(string model, double temp, AIGuidancePromptMessageCollection messages, int seed, AIFunctionCollection functions, bool stream)
        {
            this.Model = model;
            this.Temperature = temp;
            this.Messages = messages;
            this.Seed = seed;
            this.Stream = stream;
            if (this.Stream)
            {
                this.StreamOptions = new StreamOptions();
                this.StreamOptions.IncludeUsage = true;
            }
            else
            {
                this.StreamOptions = null;
            }
            // A null functions argument leaves ToolChoice and Tools null; an empty one still gives
            // tool choice auto with an empty Tools list, and two functions give two entries, each
            // of type function.
            if (functions != null)
            {
                //with auto, the model decides if tool is required to answer or not
                //we can force the model to use tool by specifing corresponding function name in tool choice
                this.ToolChoice = "auto";
                this.Tools = new AIToolsCollection();
                foreach (AIFunction func in functions)
                {
                    AITools tool = new AITools();
                    tool.Type = "function";
                    tool.Function = func;
                    this.Tools.Add(tool);
                }
            }
        }

        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        [JsonProperty(PropertyName = "temperature")]
        public double Temperature { get; set;}

        [JsonProperty(PropertyName = "messages")]
        public AIGuidancePromptMessageCollection Messages { get; set; }

        [JsonProperty(PropertyName = "seed")]
        public int Seed { get; set; }

        [JsonProperty(PropertyName = "tools")]
        public AIToolsCollection Tools { get; set; }

        [JsonProperty(PropertyName = "tool_choice")]
        public string ToolChoice { get; set; }

        [JsonProperty(PropertyName = "stream")]
        public bool Stream { get; set; }
        
        [JsonProperty("stream_options")]
        public StreamOptions StreamOptions { get; set; }

        /// <summary>
        /// Serializes the whole request, with Tools, ToolChoice and StreamOptions as the chosen
        /// constructor set them.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this);
        }
    }
}
