/*
 * Defines the message, request and response shapes exchanged with an OpenAI-style chat-completion
 * API, plus result and settings containers used around it. The request classes OpenAIInput,
 * OpenAIInputWithImages, OpenAIInputWithFunctions and OpenAIInputWithTools are filled by their
 * constructors, which derive stream_options and the tool fields from the arguments, and are turned
 * into request text through GetAsJson. Responses are read into OpenAIResponse, whose choices hold
 * OpenAIResponseMessage entries that may carry text, a function call or tool calls.
 * OpenAIResponseToolCall also appears in outgoing messages, so returned tool calls can be placed
 * in a later request. The collection types derive from BaseCollection and carry
 * CollectionDataContract.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI.OpenAI;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Activities;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{

#region AITranslateItem

/// <summary>
/// Shares the data-contract name MessageFormat with AIGuidancePromptMessage; the id and text names
/// are set on both the DataMember and the JsonProperty attributes so the two serializers use the
/// same field names.
/// </summary>
[DataContract (Name = "MessageFormat")]
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class AITranslateItem
{
    [DataMember (Name = "id")]
	[JsonProperty(PropertyName = ("id"))]
	public string Id { get; set; }
	[DataMember (Name = "text")]
	[JsonProperty(PropertyName = ("text"))]
	public string Text { get; set; }
}

#endregion

#region AITranslateItemCollection

[CollectionDataContract]
public class AITranslateItemCollection : BaseCollection<AITranslateItem>
{
}

#endregion

#region JsonSchemaOutput

/// <summary>
/// Plain in-memory holder with no serialization attributes: pairs a mapped JsonSchemaPropertyType
/// with the function-parameter schema as a JObject and a flag choosing whether functions are used.
/// </summary>
public class JsonSchemaOutput
{
	public JsonSchemaPropertyType MappedItemType { get; set; }
	public JObject FunctionParameters { get; set; }
	public bool UseFunctions { get; set; }
}

#endregion

#region AISettingsCollection

[CollectionDataContract]
public class AISettingsCollection : BaseCollection<AISettings>
{
}

#endregion

#region AIGuidancePromptMessage

/// <summary>
/// One chat message in a request. Role, content, tool_call_id and tool_calls form the JSON body;
/// MessageType and Name are data-contract members only, because JsonIgnore keeps them out of the
/// JSON.
/// </summary>
[DataContract (Name = "MessageFormat")]
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class AIGuidancePromptMessage
{
    [DataMember (Name = "role")]
	[JsonProperty(PropertyName = ("role"))]
	public string Role { get; set; }
	[DataMember (Name = "content")]
	[JsonProperty(PropertyName = ("content"))]
	public string Content { get; set; }
	[DataMember (Name = "tool_call_id")]
	[JsonProperty(PropertyName = ("tool_call_id"))]
	public string ToolCallId { get; set; }
	[DataMember (Name = "tool_calls")]
	[JsonProperty(PropertyName = ("tool_calls"))]
	public List<OpenAIResponseToolCall> ToolCalls { get; set; }
    [DataMember (Name = "MessageType")]
	[JsonIgnore]
	public AIPromptMessageType MessageType { get; set; }
    [DataMember (Name = "Name")]
	[JsonIgnore]
	public string Name { get; set; }

	public AIGuidancePromptMessage()
	{
	}

	public AIGuidancePromptMessage(string role, string content)
	{
		Content = content;
		Role = role;
	}

	/// <summary>
	/// Reply to a tool call: ToolCallId ties this content to the id of the call it answers.
	/// </summary>
	public AIGuidancePromptMessage(string role, string content, string toolCallId)
	{
		Content = content;
		Role = role;
		ToolCallId = toolCallId;
	}

	/// <summary>
	/// Message that carries tool calls instead of text; Content stays null.
	/// </summary>
	public AIGuidancePromptMessage(string role, List<OpenAIResponseToolCall> toolCalls)
	{
		Role = role;
		ToolCalls = toolCalls;
	}
}

#endregion

#region AIGuidancePromptMessageCollection

[CollectionDataContract]
public class AIGuidancePromptMessageCollection : BaseCollection<AIGuidancePromptMessage>
{
}
#endregion

#region AIGuidancePrompts

[CollectionDataContract]
public class AIGuidancePromptsCollection : BaseCollection<AIGuidancePrompts>
{
}

#endregion

#region AIJsonSchema

[DataContract]
public class AIJsonSchema
{
	[DataMember]
	public AIGrouping Grouping { get; set; }
	[DataMember]
	public string JsonSchema { get; set; }
}

#endregion

#region AIJsonSchemaCollection

[CollectionDataContract]
public class AIJsonSchemaCollection : BaseCollection<AIJsonSchema>
{
}
#endregion

#region OpenAIInput

[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class OpenAIInput
{
	[JsonProperty(PropertyName = ("model"))]
	public string Model { get; set; }
	[JsonProperty(PropertyName = ("temperature"))]
	public double Temperature { get; set; }
	[JsonProperty(PropertyName = ("messages"))]
	public AIGuidancePromptMessageCollection Messages { get; set; }
	[JsonProperty(PropertyName = ("stream"))]
	public bool Stream { get; set; }
	[JsonProperty(PropertyName = ("stream_options"))]
	public StreamOptions StreamOptions { get; set; }

	public OpenAIInput()
	{
	}

	/// <summary>
	/// StreamOptions with IncludeUsage set is created only when streaming; with stream false it is
	/// set to null.
	/// </summary>
	public OpenAIInput(string model, double temp, AIGuidancePromptMessageCollection messages, bool stream)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;
		Stream = stream;

		if (Stream)
		{
			StreamOptions = new StreamOptions();
			StreamOptions.IncludeUsage = true;
		}
		else
		{
			StreamOptions = null;
		}
	}

	/// <summary>
	/// Passes true as the last ConvertToJson argument, as OpenAIInputWithImages does; the
	/// functions, tools and tool-call types pass false there.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
	public string GetAsJson()
	{
		return JsonConverter.ConvertToJson(this, false, false, true);
	}
}
#endregion

#region OpenAIInputWithImages

/// <summary>
/// Request with image-capable messages and an optional max_tokens limit; Tools and ToolChoice are
/// filled only by the constructor that takes functions.
/// </summary>
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class OpenAIInputWithImages
{
	[JsonProperty(PropertyName = ("model"))]
	public string Model { get; set; }
	[JsonProperty(PropertyName = ("max_tokens"))]
	public int? MaxTokens { get; set; }
	[JsonProperty(PropertyName = ("temperature"))]
	public double Temperature { get; set; }
	[JsonProperty(PropertyName = ("messages"))]
	public AIImageGuidancePromptMessageCollection Messages { get; set; }
	[JsonProperty(PropertyName = ("stream"))]
	public bool Stream { get; set; }
	[JsonProperty(PropertyName = ("stream_options"))]
	public StreamOptions StreamOptions { get; set; }
	[JsonProperty(PropertyName = ("tools"))]
	public AIToolsCollection Tools { get; set; }
	[JsonProperty(PropertyName = ("tool_choice"))]
	public string ToolChoice { get; set; }




	public OpenAIInputWithImages()
	{
	}

	/// <summary>
	/// MaxTokens is always taken from tokenLimit, so this constructor never leaves max_tokens null;
	/// ToolChoice and Tools are cleared.
	/// </summary>
	public OpenAIInputWithImages(string model, double temp, AIImageGuidancePromptMessageCollection messages, int tokenLimit, bool stream)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;
		MaxTokens = tokenLimit;
		Stream = stream;

		if (Stream)
		{
			StreamOptions = new StreamOptions();
			StreamOptions.IncludeUsage = true;
		}
		else
		{
			StreamOptions = null;
		}

		ToolChoice = null;
		Tools = null;



	}

	/// <summary>
	/// With functions present, each one is wrapped in an AITools entry of type function and
	/// ToolChoice is the string auto, leaving the model to choose; with null, Tools and ToolChoice
	/// keep their default null. Example: functions [A, B] give Tools [function A, function B] and
	/// tool_choice auto.
	/// </summary>
	public OpenAIInputWithImages(string model, double temp, AIImageGuidancePromptMessageCollection messages, int tokenLimit, bool stream, AIFunctionCollection functions)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;
		MaxTokens = tokenLimit;
		Stream = stream;

		if (Stream)
		{
			StreamOptions = new StreamOptions();
			StreamOptions.IncludeUsage = true;
		}
		else
		{
			StreamOptions = null;
		}

		if(functions != null)
		{
			ToolChoice = "auto";
			Tools = new AIToolsCollection();

			foreach (var function in functions)
			{
				var tools = new AITools();
				tools.Type = "function";
				tools.Function = function;
				Tools.Add(tools);

			}
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
	public string GetAsJson()
	{
		return JsonConverter.ConvertToJson(this, false, false, true);
	}

}
#endregion

#region OpenAIInputWithFunctions

/// <summary>
/// Uses the functions and function_call fields rather than tools and tool_choice.
/// </summary>
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class OpenAIInputWithFunctions
{
	[JsonProperty(PropertyName = ("model"))]
	public string Model { get; set; }
	[JsonProperty(PropertyName = ("temperature"))]
	public double Temperature { get; set; }
	[JsonProperty(PropertyName = ("messages"))]
	public AIGuidancePromptMessageCollection Messages { get; set; }
	[JsonProperty(PropertyName = ("functions"))]
	public AIFunctionCollection Functions { get; set; }
	[JsonProperty(PropertyName = ("function_call"))]
	public AIFunctionCall FunctionCall { get; set; }

	public OpenAIInputWithFunctions()
	{
	}

	/// <summary>
	/// The functions are copied into a new collection, so adding to or removing from the passed
	/// collection afterwards does not change this request's list. FunctionCall always names
	/// OutputFunction, whatever names the supplied functions have. With null functions both fields
	/// stay null.
	/// </summary>
	public OpenAIInputWithFunctions(string model, double temp, AIGuidancePromptMessageCollection messages, AIFunctionCollection functions)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;

		if (functions != null)
		{
			Functions = new AIFunctionCollection();
			functions.ForEach(f => { Functions.Add(f); });

			FunctionCall = new AIFunctionCall("OutputFunction");
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
	public string GetAsJson()
	{
		return JsonConverter.ConvertToJson(this, false, false, false);
	}
}
#endregion

#region OpenAIInputWithTools

/// <summary>
/// ToolChoice is typed object because it holds either the string auto or an AIToolChoice naming one
/// function; ToolChoiceConverter is attached to write whichever of the two is present.
/// </summary>
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class OpenAIInputWithTools
{
	[JsonProperty(PropertyName = ("model"))]
	public string Model { get; set; }
	[JsonProperty(PropertyName = ("temperature"))]
	public double Temperature { get; set; }
	[JsonProperty(PropertyName = ("messages"))]
	public AIGuidancePromptMessageCollection Messages { get; set; }



	[JsonProperty(PropertyName = ("tools"))]
	public AIToolsCollection Tools { get; set; }

	[JsonProperty(PropertyName = ("tool_choice"))]
	[JsonConverter(typeof(ToolChoiceConverter))]
	public object ToolChoice { get; set; }

	[JsonProperty(PropertyName = ("stream"))]
	public bool Stream { get; set; }
	[JsonProperty(PropertyName = ("stream_options"))]
	public StreamOptions StreamOptions { get; set; }



	public OpenAIInputWithTools()
	{
	}

	/// <summary>
	/// Never streams. Tools is always created, so it is an empty collection when functions is null,
	/// and ToolChoice then stays null. Otherwise only functions[0] is used: it becomes the single
	/// tool, and ToolChoice names it, directing the model to that function.
	/// </summary>
	public OpenAIInputWithTools(string model, double temp, AIGuidancePromptMessageCollection messages, AIFunctionCollection functions)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;

		Tools = new AIToolsCollection();

		Stream = false;
		StreamOptions = null;
		
		if (functions != null)
		{
			AIToolChoice choice = new AIToolChoice();
			choice.Type = "function";
			choice.Function = new ToolChoiceFunction();
			choice.Function.Name = functions[0].Name;
			ToolChoice = choice;

			var tools = new AITools();
			tools.Type = "function";
			tools.Function = functions[0];
			Tools.Add(tools);
		}
	}

	/// <summary>
	/// createCollection selects between the two tool modes. Example with functions [A, B]: false
	/// gives Tools [A] and a ToolChoice naming A, as in the four-argument constructor; true gives
	/// Tools [A, B] and ToolChoice auto. Streaming adds StreamOptions with IncludeUsage.
	/// </summary>
	public OpenAIInputWithTools(string model, double temp, AIGuidancePromptMessageCollection messages, AIFunctionCollection functions, bool stream, bool createCollection)
	{
		Model = model;
		Temperature = temp;
		Messages = messages;

		Stream = stream;

		if (Stream)
		{
			StreamOptions = new StreamOptions();
			StreamOptions.IncludeUsage = true;
		}
		else
		{
			StreamOptions = null;
		}




		// Created before the branch, so Tools is non-null even when functions is null.
		Tools = new AIToolsCollection();

		if (!createCollection)
		{
			if (functions != null)
			{
				AIToolChoice choice = new AIToolChoice();
				choice.Type = "function";
				choice.Function = new ToolChoiceFunction();
				choice.Function.Name = functions[0].Name;
				ToolChoice = choice;

				var tools = new AITools();
				tools.Type = "function";
				tools.Function = functions[0];
				Tools.Add(tools);
			}
		}
		else
		{
			if (functions != null)
			{
				ToolChoice = "auto";

				foreach (var function in functions)
				{
					var tools = new AITools();
					tools.Type = "function";
					tools.Function = function;
					Tools.Add(tools);
				}
			}
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
	public string GetAsJson()
	{
		return JsonConverter.ConvertToJson(this, false, false, false);
	}
}

#endregion

#region OpenAIOutput

/// <summary>
/// Result passed back from a call: response texts, status code and error details, used tokens, any
/// tool calls and a result id. ErrorCode is nullable, so it can be left unset.
/// </summary>
[DataContract]
public class OpenAIOutput
{
	[DataMember]
	public string ResponseText { get; set; }
	[DataMember]
	public short StatusCode { get; set; }
	[DataMember]
	public string ErrorMessage { get; set; }
	[DataMember]
	public string CompleteResponseText { get; set; }
	[DataMember]
	public ErrorCode? ErrorCode { get; set; }
	[DataMember]
	public int UsedTokens { get; set; }
	[DataMember]
	public List<OpenAIResponseToolCall> ToolCalls { get; set; }
	[DataMember]
	public string ResultId { get; set; }
}
#endregion

#region OpenAIResponse

/// <summary>
/// Function call as returned by the API; Arguments is kept as a raw string and is not parsed here.
/// </summary>
public class OpenAIResponseFunctionCall
{
	[JsonProperty(PropertyName = ("name"))]
	public string Name { get; set; }
	[JsonProperty(PropertyName = ("arguments"))]
	public string Arguments { get; set; }
}

/// <summary>
/// One tool call, made of id, type and the function with its name and arguments. It is read from
/// responses and also sent back inside AIGuidancePromptMessage.ToolCalls.
/// </summary>
[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
public class OpenAIResponseToolCall
{
	[JsonProperty(PropertyName = ("function"))]
	public OpenAIResponseFunctionCall FunctionCall { get; set; }
	[JsonProperty(PropertyName = ("id"))]
	public string ToolId { get; set; }
	[JsonProperty(PropertyName = ("type"))]
	public string ToolType { get; set; }

	[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
	public string GetAsJson()
	{
		return JsonConverter.ConvertToJson(this, false, false, false);
	}
}




#endregion

#region OpenAIMappedItem

/// <summary>
/// Carries no serialization attributes. ReturnedVariableType is nullable and is set only by the
/// three-argument constructor; the other constructors leave it null.
/// </summary>
public class OpenAIMappedItem
{
	public VariableType? ReturnedVariableType { get; set; }
	public string DataModelId { get; set; }
	public string ReturnedDataModelFieldId { get; set; }
	public DataModelCollection FormLocalDataModels { get; set; }

	public OpenAIMappedItem()
	{
	}


	public OpenAIMappedItem(string dataModelId, string returnedDataModelFieldId)
	{
		DataModelId = dataModelId;
		ReturnedDataModelFieldId = returnedDataModelFieldId;
	}

	public OpenAIMappedItem(VariableType variableType, string dataModelId, string returnedDataModelFieldId)
	{
		ReturnedVariableType = variableType;
		DataModelId = dataModelId;
		ReturnedDataModelFieldId = returnedDataModelFieldId;
	}
}

#endregion

#region OpenAIChoices

public class OpenAIChoice
{
	[JsonProperty(PropertyName = ("message"))]
	public OpenAIResponseMessage Message { get; set; }
}

#endregion

#region OpenAIResponseMessage

/// <summary>
/// A response message may hold content, function_call, tool_calls or a mix of them; fields absent
/// from the JSON stay null after deserialization.
/// </summary>
public class OpenAIResponseMessage
{
	[JsonProperty(PropertyName = ("role"))]
	public string Role { get; set; }
	[JsonProperty(PropertyName = ("content"))]
	public string Content { get; set; }
	[JsonProperty(PropertyName = ("function_call"))]
	public OpenAIResponseFunctionCall FunctionCall { get; set; }
	[JsonProperty(PropertyName = ("tool_calls"))]
	public List<OpenAIResponseToolCall> ToolCalls { get; set; }
}

#endregion

#region OpenAIResponse

/// <summary>
/// Top-level deserialization target for a chat-completion response; the reply messages sit inside
/// Choices, and usage is read into OpenAIUsage.
/// </summary>
public class OpenAIResponse
{
	[JsonProperty(PropertyName = ("id"))]
	public string Id { get; set; }
	[JsonProperty(PropertyName = ("model"))]
	public string ModelName { get; set; }
	[JsonProperty(PropertyName = ("usage"))]
	public OpenAIUsage Usage { get; set; }
	[JsonProperty(PropertyName = ("choices"))]
	public List<OpenAIChoice> Choices { get; set; }
}

#endregion

#region GeneratedProcess

/// <summary>
/// Same layout as GeneratedDataModel, but for a Process: the parsed object, its raw JSON, a status
/// and an error message.
/// </summary>
[DataContract]
public class GeneratedProcess
{
    [DataMember]
    public Process Process { get; set; }

    [DataMember]
    public GeneratedItemStatus Status { get; set; }

    [DataMember]
    public string ProcessJSON { get; set; }

    [DataMember]
    public string ErrorMessage { get; set; }
}

#endregion

#region CustomLLMProviderSettings

/// <summary>
/// Extends AIProviderSettings with the identities of a process and of a custom service.
/// </summary>
[DataContract]
public class CustomLLMProviderSettings : AIProviderSettings
{
    [DataMember]
    public ProcessIdentity Process { get; set; }
	[DataMember]
	public CustomServiceIdentity CustomService { get; set; }
}

#endregion

}
