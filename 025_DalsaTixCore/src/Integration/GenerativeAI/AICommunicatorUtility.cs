/*
 * Builds chat request bodies for AI providers and for the AI proxy service, sends prompts, and
 * turns the responses into GenerativeAIOutput values. GetBody and GetBodyForItem gather ordered
 * message collections from configured guidance prompts, case data, history, tool messages and
 * images. They then pick a body shape: plain, seeded, functions or tools, images, or the encrypted
 * proxy envelope built by GetJsonBodyForAIProxy. ProcessPrompt and ProcessPromptAsync send a
 * prepared body; on AI_Max_Tokens_Exceeded they drop a history entry and rebuild the body through
 * GetBody until it fits or the history is empty. GetBody must run before sending, because it sets
 * ReturnedType and UseFunctions on the shared GetBodyInputs, and ProcessResult and ProcessOutput
 * read those values later.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Scripting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DalsaTix.Common.Constants;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// This is utility class for Artificial Intelligence Communicator community data ,  Json Schema and OpenAI body and content 
    /// This class has properties for Processing the cache, getting and setting the Artificial Intelligence Communicator BodyInput to processed to get the body for api call.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:coupledwith31differenttypes", Justification = "This is helper class where the more code. ")]
    public static class AICommunicatorUtility
    {
        /// <summary>
        /// Process output for Artificail Intelligence Communicator community data, Json Schema and OpenAI body and content.
        /// </summary>
        /// <param name="result">Response of open AI output.</param>
        /// <param name="requestJson">Body json of the Artificail Intelligence Communicator community data and OpenAI.</param>
        /// <param name="suspendJobOnError">Bool value to suspend the process.</param>
        /// <param name="returnedType">Json Schema property type.</param>
        /// <returns>The GenerativeAIOutput with the content processed.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all errors")]
        public static GenerativeAIOutput ProcessOutput(DalsaTix.Core.Model.Integration.GenerativeAI.OpenAIOutput result, string requestJson, bool suspendJobOnError, JsonSchemaPropertyType? returnedType)
        {
            // Turns a raw provider result into a GenerativeAIOutput in three steps. XML answers
            // are trimmed, a 200 answer with a known returned type is converted through
            // VariableConverter, and any non-200 status then goes through the error rules below.
            // The result argument is changed in place (ResponseText, ErrorMessage, StatusCode), so
            // callers see the trimmed text and any downgraded status afterwards.
            ArgumentValidator.ValidateForNotNull("result", result);
            // Starts as the result object itself. Every branch below replaces it except the
            // conversion catch, where Response stays this OpenAIOutput instance.
            object response = result;

            // XML answers are cut to the text from the first < to the last >, which drops any
            // prose or fences around them. Example: Here: <a>1</a> done becomes <a>1</a>.
            if (returnedType == JsonSchemaPropertyType.Xml)
            {
                result.ResponseText = result.ResponseText.Substring(result.ResponseText.IndexOf('<'));
                // Adding 1 to LastIndexOf('>') turns the bracket's position into a length that
                // keeps the closing bracket.
                result.ResponseText = result.ResponseText.Substring(0, result.ResponseText.LastIndexOf('>') + 1);
            }

            // check if status code is okay
            if (result.StatusCode == 200 && returnedType.HasValue)
            {
                // AIVariableType.Convert maps the JSON schema type to the variable type the
                // converter expects. All the trailing flags are passed as false.
                try
                {
                    // convert to appropriate data type here
                    response = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(result.ResponseText, AIVariableType.Convert(returnedType.Value), null, null, false, false, false, false, false, false, false);
                }
                catch (System.Exception)
                {
                    // A conversion failure is reported as a 500 with the unconverted text as its
                    // message, so the status check further down treats it like a provider error.
                    result.ErrorMessage = result.ResponseText;
                    result.StatusCode = 500;
                }
            }
            else
            {
                // Non-200 statuses and calls without a returned type keep the text as it is, for
                // example plain chat answers.
                response = result.ResponseText;
            }

            // ExecutionFailed starts false and is set true only in the non-suspending error
            // branch. The debug info pairs the request body with the complete provider response.
            var generativeAIOutput = new GenerativeAIOutput
            {
                Response = response,
                StatusCode = result.StatusCode,
                ErrorMessage = result.ErrorMessage,
                ErrorCode = result.ErrorCode,
                ExecutionFailed = false,
                GenerativeAIDebugInfo = new GenerativeAIDebugInfo
                {
                    InputData = requestJson,
                    ResponseData = result.CompleteResponseText
                }
            };

            // Error handling applies only to non-200 statuses, including the 500 set by a failed
            // conversion above.
            if (result.StatusCode != 200)
            {
                // Invalid output field name errors and unspecified generative errors pass through:
                // the output is returned with its status and error, ExecutionFailed stays false
                // and nothing is thrown.
                if (result.ErrorCode != ErrorCode.Validation_invalid_output_datamodel_field_name &&
                    result.ErrorCode != ErrorCode.GenerativeAI_UnspecifiedError)
                {
                    // With suspendJobOnError the error is raised as a user exception. Without it,
                    // the failure is recorded on the output and returned.
                    if (suspendJobOnError)
                    {
                        if (result.ErrorCode != ErrorCode.UnexpectedError)
                        {
                            //Remove the integration script code since it will not be helpful to the user.
                            try
                            {
                                // The request body is parsed again so the image URL can be
                                // replaced before the body goes into the exception. The path
                                // matches only when the first message carries its image as the
                                // second content item; other bodies are left as they are.
                                var body = JObject.Parse(requestJson);
                                var jToken = body.SelectToken("$.messages[0].content[1].image_url.url");
                                if (jToken != null)
                                {
                                    // The image data is replaced by a fixed placeholder text, and
                                    // the body is serialised again without indentation.
                                    jToken.Replace("{ImageBase64Data}");
                                    requestJson = body.ToString(Newtonsoft.Json.Formatting.None);
                                }
                            }
                            catch (JsonReaderException)
                            {
                                //Do not do anything.
                            }

                            // The exception carries the provider message, the request body
                            // (redacted where the path matched) and the complete response text. A
                            // body that is not valid JSON is passed on unchanged, because the
                            // JsonReaderException above is ignored.
                            throw ExceptionHandler.CreateUserException(ErrorCode.GenerativeAICallError,
                                null, result.ErrorMessage, requestJson, result.CompleteResponseText);
                        }
                        else
                        {
                            // UnexpectedError is raised again without any request or response
                            // details.
                            throw ExceptionHandler.CreateUserException(ErrorCode.UnexpectedError, null);
                        }
                    }
                    else
                    {
                        // Without suspension, Response becomes the same fixed marker string that
                        // ProcessOutputForInvalidHeader returns, and it replaces any converted
                        // value.
                        generativeAIOutput.ExecutionFailed = true;
                        generativeAIOutput.Response = "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170";
                    }
                }
            }

            return generativeAIOutput;
        }

        /// <summary>
        /// Process the error status when header processing fails
        /// </summary>
        /// <param name="requestJson">AI provider body json.</param>
        /// <param name="suspendJobOnError">Flag to set if the workflow suspension.</param>
        /// <returns>The GenerativeAIOutput with the failed workflow.</returns>
        public static GenerativeAIOutput ProcessOutputForInvalidHeader(string requestJson, bool suspendJobOnError)
        {
            // Builds a failed output for headers that could not be read as JSON. It has status
            // 500, AI_Header_Invalid_JSON with its error string, the fixed marker as Response, and
            // no debug info.
            var generativeAIOutput = new GenerativeAIOutput
            {
                Response = "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170",
                StatusCode = 500,
                ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AI_Header_Invalid_JSON),
                ErrorCode = ErrorCode.AI_Header_Invalid_JSON,
                ExecutionFailed = true
            };

            // With suspendJobOnError an exception is thrown instead of a return. The error code
            // was set to AI_Header_Invalid_JSON just above, so the GenerativeAICallError branch
            // runs, carrying the message, the request body and the marker text.
            if (suspendJobOnError)
            {
                if (generativeAIOutput.ErrorCode != ErrorCode.UnexpectedError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GenerativeAICallError,
                        null, generativeAIOutput.ErrorMessage, requestJson, generativeAIOutput.Response);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnexpectedError, null);
                }
            }

            return generativeAIOutput;
        }

        /// <summary>
        /// Gets the body of AI communicator for community data, Json Schema and OpenAI body and content.
        /// </summary>
        /// <param name="getBodyInputs">AI body inputs.</param>
        /// <param name="aiProviderType">AI Provider type.</param>
        /// <param name="cancellationToken">cancellation Token</param>
        /// <returns>JSON string which orchafies the prompts, input files and user input and combines them into the JSON Body of OpenAI.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "This is required")]
        public static string GetBody(GetBodyInputs getBodyInputs, AIProviderType aiProviderType, CancellationToken cancellationToken)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("getBodyInputs", getBodyInputs);
            // Builds the provider request body for one prompt. Messages go into msgPrompts in a
            // fixed order: HTML formatting prompts, dashboard prompts, case data prompts,
            // conversation history, a text-format instruction, the user prompt, tool messages and
            // word cloud prompts. It also rewrites getBodyInputs.ReturnedType and UseFunctions,
            // which ProcessPrompt and ProcessOutput read afterwards.
            Logger.LogMessage("GetBody start ", LogCategory.Diagnostic);
            // Cleared first so that a value from an earlier call, such as a token-limit retry,
            // never survives into a branch that does not set it.
            getBodyInputs.ReturnedType = null;
            // MappedItem is required because the UseFunctions rule and the image branch read its
            // returned type and data model fields.
            ArgumentValidator.ValidateForNotNull("MappedItem", getBodyInputs.MappedItem);
            // Guidance prompt groups come from the settings of the requested provider. The image
            // branch reads HTML formatting prompts from the AIProxy settings separately.
            AISettings aiSettings = GlobalSettings.GetAISettings(aiProviderType);

            if (getBodyInputs.UseSeed)
            {
                // The seed is checked only when UseSeed is set. The accepted range is 0 to 32767
                // inclusive, so 32767 passes, while 32768 or -1 throws
                // Validation_seed_is_out_of_range.
                if (getBodyInputs.Seed < 0 || getBodyInputs.Seed > 32767)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Validation_seed_is_out_of_range, null);
                }
            }

            AIGuidancePromptMessageCollection msgPrompts = new AIGuidancePromptMessageCollection();

            // add response formatting to the prompt
            if (getBodyInputs.ResponseFormatting == AIResponseFormatting.Html)
            {
                // Formatting prompts come from the HTMLFormatting group of the provider settings
                // and are placed at the very start of the list.
                var formattingPrompt = aiSettings.GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.HTMLFormatting);
                foreach (var responseFormattingPrompt in formattingPrompt.GuidancePrompts)
                {
                    //If we add new html formatting details to guidance prompts in AISettings file, we should not send it as "System" message
                    //Hence, constructing a deep copy of the same to add to list.
                    var message = new AIGuidancePromptMessage
                    {
                        Role = responseFormattingPrompt.Role,
                        Content = responseFormattingPrompt.Content,
                        MessageType = responseFormattingPrompt.MessageType
                    };
                    msgPrompts.Add(message);
                }
            }

            // add dashboard system prompts to starting of list            
            if (getBodyInputs.DashboardPrompts != null)
            {
                // Dashboard system prompts are added as given. Each control data string then
                // follows as its own user message, in list order.
                msgPrompts.AddRange(getBodyInputs.DashboardPrompts.DashboardSystemPrompts);
                foreach (var dashboardData in getBodyInputs.DashboardPrompts.DashboardControlData)
                {
                    msgPrompts.Add(new AIGuidancePromptMessage(AIChatRole.User, dashboardData));
                }
            }

            // add case data input to the prompt
            if (!String.IsNullOrWhiteSpace(getBodyInputs.CaseJsonData))
            {
                // Case data prompts come from the InputData group of the provider settings.
                var inputDataPrompts = aiSettings.GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.InputData);

                foreach (var caseDataPrompt in inputDataPrompts.GuidancePrompts)
                {
                    // Only system prompts are copied, and only they can have the case data
                    // inserted. Prompts with other roles are added as the same settings objects.
                    if (caseDataPrompt.Role == AIChatRole.System)
                    {
                        var message = new AIGuidancePromptMessage
                        {
                            Role = caseDataPrompt.Role,
                            Content = caseDataPrompt.Content,
                            MessageType = caseDataPrompt.MessageType
                        };

                        // A prompt that contains the ** Case Data ** marker is used as a format
                        // string: String.Format with the invariant culture puts CaseJsonData into
                        // its {0} placeholder. Any other braces in that content must therefore be
                        // escaped.
                        if (message.Content.Contains("** Case Data **"))
                        {
                            message.Content = String.Format(CultureInfo.InvariantCulture, caseDataPrompt.Content, getBodyInputs.CaseJsonData);
                        }

                        msgPrompts.Add(message);
                    }
                    else
                    {
                        msgPrompts.Add(caseDataPrompt);
                    }
                }
            }

            // Add conversation history along with case data to the prompt if it exists
            if (getBodyInputs.ConversationHistory != null && getBodyInputs.ConversationHistory.Count > 0)
            {
                // History goes after the case data and before the new user prompt, so the latest
                // question comes after all earlier turns.
                msgPrompts.AddRange(getBodyInputs.ConversationHistory);
            }

            if (getBodyInputs.SourceFormat == AISourceFormatType.Text)
            {
                // Added for text sources only, as the last system instruction before the user
                // prompt.
                msgPrompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "DO NOT return the response in JSON format unless requested in the user prompt"));
            }

            // append to the end of prompt. this needs to be here to cater for both data and document body structures
            if (getBodyInputs.ResponseFormatting == AIResponseFormatting.Html)
            {
                // The suffix is written back into getBodyInputs.InputPrompt, so the inputs object
                // keeps the changed prompt after this call returns.
                getBodyInputs.InputPrompt = getBodyInputs.InputPrompt + ". Please return the exact answer in HTML format";
            }

            //Append input prompt to the other conversational prompts (if any) with user role
            msgPrompts.Add(new AIGuidancePromptMessage(AIChatRole.User, getBodyInputs.InputPrompt));

            if (getBodyInputs.UseMCPServers)
            {
                // Tool messages follow the user prompt in their list order, and only when MCP
                // servers are in use.
                foreach (var message in getBodyInputs.ToolMessages)
                {
                    msgPrompts.Add(message);
                }
            }

            // WordCloud-Prompts
            if (getBodyInputs.WordCloudInputs != null && getBodyInputs.WordCloudInputs.UseWordCloud)
            {
                // Word cloud prompts are added last, after the user prompt and the tool messages.
                AddWordCloudControlPrompts(getBodyInputs, aiProviderType, msgPrompts, aiSettings);
            }

            string jsonContent = null;

            // Functions are wanted when the mapped item names a returned variable type, a data
            // model or a returned data model field, and never when an image is attached. Example:
            // ReturnedVariableType set and ImageBase64String null gives true; the same inputs with
            // an image give false.
            getBodyInputs.UseFunctions = (getBodyInputs.MappedItem.ReturnedVariableType.HasValue || !string.IsNullOrEmpty(getBodyInputs.MappedItem.DataModelId) || !string.IsNullOrEmpty(getBodyInputs.MappedItem.ReturnedDataModelFieldId))
                        && getBodyInputs.ImageBase64String == null;

            // The proxy path has its own preparation step. That step settles functions, image
            // prompts and the returned type, and the result is then wrapped in the encrypted proxy
            // envelope.
            if (aiProviderType == AIProviderType.AIProxy)
            {
                AIFunctionCollection proxyFunctions = null;
                AIImageGuidancePromptMessageCollection proxyImagePrompts = null;
                Logger.LogMessage("Before PopulateAIProxyJsonBodyParameters ", LogCategory.Diagnostic);
                // Passed by ref so the helper can fill proxyFunctions and proxyImagePrompts. Both
                // stay null when no function or image applies.
                PopulateAIProxyJsonBodyParameters(ref getBodyInputs, ref proxyFunctions, ref msgPrompts, ref proxyImagePrompts);
                Logger.LogMessage("after PopulateAIProxyJsonBodyParameters ", LogCategory.Diagnostic);
                jsonContent = GetJsonBodyForAIProxy(getBodyInputs, proxyFunctions, msgPrompts, cancellationToken, proxyImagePrompts);
            }
            else if (getBodyInputs.UseFunctions)
            {
                //Get json schema properties based on mapped item.
                var jsonSchemaOutput = new FunctionParameterBuilder().Build(getBodyInputs.MappedItem);
                // The builder reports both the JSON schema type of the mapped item and whether a
                // function is needed. That type is what ProcessOutput later converts the response
                // to.
                getBodyInputs.ReturnedType = jsonSchemaOutput.MappedItemType;
                if (jsonSchemaOutput.UseFunctions)
                {
                    // When a function is used, an ISO date instruction is added and the schema
                    // becomes a single function named OutputFunction. Legacy syntax produces the
                    // functions body; otherwise the tools body is used.
                    msgPrompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "Format date in ISO if found"));
                    var proxyFunctions = new AIFunctionCollection() { new AIFunction("OutputFunction", "", jsonSchemaOutput.FunctionParameters) };
                    jsonContent = GetJsonBodyUsingToolsOrFuncSyntax(getBodyInputs.Model, getBodyInputs.UseLegacyFunctionSyntax, proxyFunctions, getBodyInputs.Temperature, msgPrompts);
                }
                else
                {
                    // Without a function, a type-specific system prompt limits the answer instead,
                    // for example an integer-only instruction for Integer.
                    AddSystemPromptsByMappedType(msgPrompts, null, getBodyInputs.ReturnedType);
                    if (getBodyInputs.UseSeed)
                    {
                        // MCP tools are included only when UseMCPServers is set and at least one
                        // tool exists. An empty Tools list falls back to a body without tools.
                        if (getBodyInputs.UseMCPServers && getBodyInputs.Tools.Count > 0)
                        {
                            jsonContent = new OpenAISeedInput(getBodyInputs.Model, getBodyInputs.Temperature, msgPrompts, getBodyInputs.Seed, getBodyInputs.Tools, getBodyInputs.GetStreamData).GetAsJson();
                        }
                        else
                        {
                            jsonContent = new OpenAISeedInput(getBodyInputs.Model, getBodyInputs.Temperature, msgPrompts, getBodyInputs.Seed, getBodyInputs.GetStreamData).GetAsJson();
                        }
                    }
                    else
                    {
                        if (getBodyInputs.UseMCPServers && getBodyInputs.Tools.Count > 0)
                        {
                            jsonContent = GetJsonBodyUsingTools(getBodyInputs.Model, getBodyInputs.Tools, getBodyInputs.Temperature, msgPrompts, getBodyInputs.GetStreamData);
                        }
                        else
                        {
                            jsonContent = new OpenAIInput(getBodyInputs.Model, getBodyInputs.Temperature, msgPrompts, getBodyInputs.GetStreamData).GetAsJson();
                        }
                    }
                }
                // UseFunctions ends up as the builder's decision, so ProcessResult unwraps
                // ReturnedValue only when a function was sent.
                getBodyInputs.UseFunctions = jsonSchemaOutput.UseFunctions;
            }
            else if (getBodyInputs.ImageBase64String != null)
            {
                // add task input to the prompt
                var message = new AIImageGuidancePromptMessage(AIChatRole.User);
                // The image branch builds its own collection of multi-part messages. The user
                // message holds the prompt text and the image as two content items, text first.
                var text = getBodyInputs.InputPrompt;
                // When case data exists, the model is asked to answer from both the image and the
                // case details.
                text = !String.IsNullOrWhiteSpace(getBodyInputs.CaseJsonData) ? text + " Return the response from both the image and the case details." : text;
                if (getBodyInputs.ResponseFormatting == AIResponseFormatting.Html)
                {
                    text = text + ". Please return the exact answer in HTML format";
                }

                message.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = text });
                message.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "image_url", ImageUrl = new AIImageUrl(getBodyInputs.ImageBase64String), MessageText = null });

                var messages = new AIImageGuidancePromptMessageCollection();

                // add case data input to the prompt
                if (!String.IsNullOrWhiteSpace(getBodyInputs.CaseJsonData))
                {
                    // Case data prompts come first in the image messages and are read from the
                    // settings of the requested provider.
                    AddCaseInputDataPrompts(getBodyInputs, aiProviderType, messages);
                }

                if (getBodyInputs.ConversationHistory != null && getBodyInputs.ConversationHistory.Count > 0)
                {
                    // Each history entry becomes an image-style message with a single text part,
                    // keeping its role and order.
                    getBodyInputs.ConversationHistory.ForEach(guidancePromptMessage =>
                    {
                        var messageContent = new AIImageGuidancePromptMessageContent { MessageText = guidancePromptMessage.Content, MessageType = "text" };
                        var messageCollection = new AIImageGuidancePromptMessage(guidancePromptMessage.Role);
                        messageCollection.Content.Add(messageContent);
                        messages.Add(messageCollection);
                    });
                }

                if (getBodyInputs.ResponseFormatting == AIResponseFormatting.Html)
                {
                    // In this branch the HTML formatting prompts always come from the AIProxy
                    // settings, whatever provider was requested.
                    var proxyAISettings = GlobalSettings.GetAISettings(AIProviderType.AIProxy);

                    var formattingPrompt = proxyAISettings.GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.HTMLFormatting);
                    foreach (var responseFormattingPrompt in formattingPrompt.GuidancePrompts)
                    {
                        var imageFormattingMessageContent = new AIImageGuidancePromptMessageContent { MessageText = responseFormattingPrompt.Content, MessageType = "text" };
                        var imageFormattingMessage = new AIImageGuidancePromptMessage(responseFormattingPrompt.Role);
                        imageFormattingMessage.Content.Add(imageFormattingMessageContent);
                        messages.Add(imageFormattingMessage);
                    }
                }

                // The user image message comes after case data, history and formatting prompts,
                // and before the tool messages.
                messages.Add(message);

                if (getBodyInputs.UseMCPServers && getBodyInputs.Tools.Count > 0)
                {
                    foreach (var msg in getBodyInputs.ToolMessages)
                    {
                        // An entry with tool calls becomes a message that carries only those
                        // calls. Any other entry becomes a text message linked to its ToolCallId.
                        if (msg.ToolCalls != null && msg.ToolCalls.Count > 0)
                        {
                            var msgContent = new AIImageGuidancePromptMessage(msg.Role);
                            msgContent.ToolCalls = msg.ToolCalls;
                            messages.Add(msgContent);
                        }
                        else
                        {
                            var msgContentImage = new AIImageGuidancePromptMessageContent { MessageText = msg.Content, MessageType = "text" };
                            var msgContent = new AIImageGuidancePromptMessage(msg.Role, msg.ToolCallId);
                            msgContent.Content.Add(msgContentImage);
                            messages.Add(msgContent);
                        }
                    }
                }

                // ReturnedVariableType.Value is read directly, so this branch expects the mapped
                // item to have a returned variable type.
                getBodyInputs.ReturnedType = AIVariableType.ConvertToJsonSchemaPropertyType(getBodyInputs.MappedItem.ReturnedVariableType.Value);
                // In this branch the type prompt comes after the user message and the tool
                // messages.
                AddSystemPromptsByMappedType(null, messages, getBodyInputs.ReturnedType);
                if (getBodyInputs.UseMCPServers && getBodyInputs.Tools.Count > 0)
                {
                    // The image body also carries TokenLimit. Tools are passed only for MCP calls
                    // with at least one tool.
                    jsonContent = new OpenAIInputWithImages(getBodyInputs.Model, getBodyInputs.Temperature, messages, getBodyInputs.TokenLimit, getBodyInputs.GetStreamData, getBodyInputs.Tools).GetAsJson();
                }
                else
                {
                    jsonContent = new OpenAIInputWithImages(getBodyInputs.Model, getBodyInputs.Temperature, messages, getBodyInputs.TokenLimit, getBodyInputs.GetStreamData).GetAsJson();
                }

                // Image calls never use functions, which matches the UseFunctions rule computed
                // above.
                getBodyInputs.UseFunctions = false;
            }
            else
            {
                // Plain calls have no returned type, so ProcessOutput keeps the text unconverted.
                getBodyInputs.ReturnedType = null;
                if (getBodyInputs.UseSeed)
                {
                    jsonContent = new OpenAISeedInput(getBodyInputs.Model, getBodyInputs.Temperature, msgPrompts, getBodyInputs.Seed, getBodyInputs.GetStreamData).GetAsJson();
                }
                else
                {
                    jsonContent = new OpenAIInput(getBodyInputs.Model, getBodyInputs.Temperature, msgPrompts, getBodyInputs.GetStreamData).GetAsJson();
                }
            }

            return jsonContent;
        }

        /// <summary>
        /// Removing the invalid characters from the response text.
        /// </summary>
        /// <param name="responseText">response from OpenAI api call.</param>
        public static string RemoveInvalidCharacters(string responseText)
        {
            // Strips Markdown code fences from a response. The ```html opener is removed first,
            // then every remaining backtick; the other order would leave the word html behind.
            // Example: ```html<p>Hi</p>``` becomes <p>Hi</p>. Backticks inside the answer text are
            // removed as well.
            ArgumentValidator.ValidateForNotNull("responseText", responseText);
            responseText = responseText.Replace("```html", string.Empty);
            responseText = responseText.Replace("`", string.Empty);

            return responseText;
        }

        /// <summary>
        /// Populates the AI Proxy body parameters such as functions, prompts and image prompts.
        /// </summary>
        /// <param name="bodyInputs"> Body information such as AI provider body json.</param>
        /// <param name="proxyFunctions">tools to have AI send data</param>
        /// <param name="msgPrompts">Messages to have the set the context and the prompt</param>
        /// <param name="proxyImagePrompts"> message to have the set the content with images and the prompt</param>
        private static void PopulateAIProxyJsonBodyParameters(ref GetBodyInputs bodyInputs, ref AIFunctionCollection proxyFunctions, ref AIGuidancePromptMessageCollection msgPrompts, ref AIImageGuidancePromptMessageCollection proxyImagePrompts)

        {
            // Prepares the proxy-specific parts of a GetBody call, using the same three cases as
            // GetBody: functions, an image, or plain text. Only the image case produces image
            // prompts. In the other cases proxyImagePrompts ends up null, and
            // GetJsonBodyForAIProxy then sends msgPrompts instead.
            AIImageGuidancePromptMessageCollection imagePrompts = null;

            if (bodyInputs.UseFunctions)
            {
                var jsonSchemaOutput = new FunctionParameterBuilder().Build(bodyInputs.MappedItem);
                bodyInputs.ReturnedType = jsonSchemaOutput.MappedItemType;
                if (jsonSchemaOutput.UseFunctions)
                {
                    msgPrompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "Format date in ISO if found"));
                    // The proxy sends this single function as a forced tool choice, built from the
                    // one-entry collection.
                    proxyFunctions = new AIFunctionCollection() { new AIFunction("OutputFunction", "", jsonSchemaOutput.FunctionParameters) };
                }
                else
                {
                    AddSystemPromptsByMappedType(msgPrompts, null, bodyInputs.ReturnedType);
                }

                // As in GetBody, UseFunctions becomes the builder's decision, so ProcessResult
                // unwraps ReturnedValue only when a function was sent.
                bodyInputs.UseFunctions = jsonSchemaOutput.UseFunctions;
            }
            else if (bodyInputs.ImageBase64String != null)
            {
                var imagePrompt = new AIImageGuidancePromptMessage(AIChatRole.User);
                var text = bodyInputs.InputPrompt;
                // The image message text follows the same rules as in GetBody. A request to use
                // the case details is added when case data exists, and the HTML suffix is added
                // when HTML formatting is set.
                text = !String.IsNullOrWhiteSpace(bodyInputs.CaseJsonData) ? text + " Return the response from both the image and the case details." : text;
                if (bodyInputs.ResponseFormatting == AIResponseFormatting.Html)
                {
                    text = text + ". Please return the exact answer in HTML format";
                }

                imagePrompt.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = text });
                imagePrompt.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "image_url", ImageUrl = new AIImageUrl(bodyInputs.ImageBase64String), MessageText = null });

                imagePrompts = new AIImageGuidancePromptMessageCollection();

                // add case data input to the prompt
                if (!String.IsNullOrWhiteSpace(bodyInputs.CaseJsonData))
                {
                    AddCaseInputDataPrompts(bodyInputs, AIProviderType.AIProxy, imagePrompts);
                }

                if (bodyInputs.ConversationHistory != null && bodyInputs.ConversationHistory.Count > 0)
                {
                    bodyInputs.ConversationHistory.ForEach(guidancePromptMessage =>
                    {
                        var messageContent = new AIImageGuidancePromptMessageContent { MessageText = guidancePromptMessage.Content, MessageType = "text" };
                        var messageCollection = new AIImageGuidancePromptMessage(guidancePromptMessage.Role);
                        messageCollection.Content.Add(messageContent);
                        imagePrompts.Add(messageCollection);
                    });
                }

                // Unlike GetBody, the user image message goes in before the HTML formatting
                // prompts and the type prompt, so those system messages come after it.
                imagePrompts.Add(imagePrompt);
                // ReturnedVariableType.Value is read directly, so an image call here expects a
                // mapped returned variable type.
                bodyInputs.ReturnedType = AIVariableType.ConvertToJsonSchemaPropertyType(bodyInputs.MappedItem.ReturnedVariableType.Value);

                if (bodyInputs.ResponseFormatting == AIResponseFormatting.Html)
                {
                    var formattingPrompt = GlobalSettings.GetAISettings(AIProviderType.AIProxy).GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.HTMLFormatting);
                    foreach (var responseFormattingPrompt in formattingPrompt.GuidancePrompts)
                    {
                        var imageFormattingMessageContent = new AIImageGuidancePromptMessageContent { MessageText = responseFormattingPrompt.Content, MessageType = "text" };
                        var imageFormattingMessage = new AIImageGuidancePromptMessage(responseFormattingPrompt.Role);
                        imageFormattingMessage.Content.Add(imageFormattingMessageContent);
                        imagePrompts.Add(imageFormattingMessage);
                    }
                }

                AddSystemPromptsByMappedType(null, imagePrompts, bodyInputs.ReturnedType);
                // Image calls never send functions, so the output is not unwrapped as a function
                // result.
                bodyInputs.UseFunctions = false;
            }
            else
            {
                // Plain proxy calls have no returned type, so the answer text is kept as returned.
                bodyInputs.ReturnedType = null;
            }
            // Assigned once at the end so every path sets the ref output, which is null unless the
            // image branch ran.
            proxyImagePrompts = imagePrompts;
        }

        /// <summary>
        /// Adds case data inputs to prompts
        /// </summary>
        /// <param name="getBodyInputs">Content for initial prompts.</param>
        /// <param name="aiProviderType">Ai type</param>
        /// <param name="messages">List of prompts</param>        
        private static void AddCaseInputDataPrompts(GetBodyInputs getBodyInputs, AIProviderType aiProviderType, AIImageGuidancePromptMessageCollection messages)
        {
            // Turns each InputData guidance prompt of the given provider into an image-style
            // message with one text part, keeping role and order. System prompts that contain the
            // ** Case Data ** marker are used as a format string with CaseJsonData as {0}. All
            // other prompts are copied word for word.
            var aiSettings = GlobalSettings.GetAISettings(aiProviderType);
            var inputDataPrompts = aiSettings.GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.InputData);
            foreach (var inputDataPrompt in inputDataPrompts.GuidancePrompts)
            {
                if (inputDataPrompt.Role == AIChatRole.System)
                {
                    var messageContent = new AIImageGuidancePromptMessageContent { MessageText = inputDataPrompt.Content, MessageType = "text" };
                    if (messageContent.MessageText.Contains("** Case Data **"))
                    {
                        messageContent.MessageText = String.Format(CultureInfo.InvariantCulture, messageContent.MessageText, getBodyInputs.CaseJsonData);
                    }

                    var message = new AIImageGuidancePromptMessage(inputDataPrompt.Role);
                    message.Content.Add(messageContent);
                    messages.Add(message);
                }
                else
                {
                    var messageContent = new AIImageGuidancePromptMessageContent { MessageText = inputDataPrompt.Content, MessageType = "text" };
                    var message = new AIImageGuidancePromptMessage(inputDataPrompt.Role);
                    message.Content.Add(messageContent);
                    messages.Add(message);
                }
            }
        }

        /// <summary>
        /// Adds WordCloud prompts
        /// </summary>
        /// <param name="getBodyInputs">Content for initial prompts.</param>
        /// <param name="aiProviderType">Ai type</param>
        /// <param name="msgPrompts">List of prompts</param>
        /// <param name="settings">AI settings</param>
        private static void AddWordCloudControlPrompts(GetBodyInputs getBodyInputs, AIProviderType aiProviderType, AIGuidancePromptMessageCollection msgPrompts, AISettings settings)
        {
            // Adds the DashboardWordcloudPrompts group from the supplied settings. System-type
            // prompts are filled by name: the font placeholder prompt gets the font and the
            // minimum and maximum sizes as {0}, {1} and {2}. The base colour prompt gets the
            // colour as {0}, and other system prompts stay as written. Every non-system prompt
            // gets the word cloud JSON schema as {0}.
            var promptGroup = settings.GuidancePrompts.Find(prompt => prompt.Grouping == AIGrouping.DashboardWordcloudPrompts);
            var jsonGroup = settings.JsonSchemas.Find(jsonSchema => jsonSchema.Grouping == AIGrouping.DashboardWordcloudPrompts);

            foreach (AIGuidancePromptMessage prompt in promptGroup.GuidancePrompts)
            {
                if (prompt.MessageType == AIPromptMessageType.System)
                {
                    var message = new AIGuidancePromptMessage
                    {
                        Role = prompt.Role,
                        Content = prompt.Content,
                        MessageType = prompt.MessageType
                    };

                    if (prompt.Name == GeneralConstants.FontPlaceholder)
                    {
                        // CurrentCulture is used here, so numbers are formatted by the running
                        // thread's culture, for example with a decimal comma under some cultures.
                        message.Content = String.Format(CultureInfo.CurrentCulture, message.Content, getBodyInputs.WordCloudInputs.Font, getBodyInputs.WordCloudInputs.MinFontSize, getBodyInputs.WordCloudInputs.MaxFontSize);
                    }
                    else if (prompt.Name == GeneralConstants.FontBaseColourPlaceholder)
                    {
                        message.Content = String.Format(CultureInfo.CurrentCulture, message.Content, getBodyInputs.WordCloudInputs.FontBaseColour);
                    }

                    msgPrompts.Add(message);
                }
                else
                {
                    var message = new AIGuidancePromptMessage
                    {
                        Role = prompt.Role,
                        Content = prompt.Content,
                        MessageType = prompt.MessageType
                    };
                    // The schema of the same grouping fills the placeholder, so a template without
                    // {0} is sent unchanged.
                    message.Content = String.Format(CultureInfo.CurrentCulture, message.Content, jsonGroup.JsonSchema);
                    msgPrompts.Add(message);
                }
            }
        }

        /// <summary>
        /// Content for Artificail Intelligence Communicator to set  message based on the grouping type Document or other type of grouping and  base64 for image.
        /// </summary>
        /// <param name="aiSettings">Details for the AI settings.</param>
        /// <param name="aiTemperatures">Artificial Intelligence Communicator community data Date inputs.</param>
        /// <param name="inputPrompts">Input prompt list.</param>
        /// <param name="existingItemJSON">Returned item input data.</param>
        /// <param name="aiGroupingType">Grouping type of AI.</param>
        /// <param name="tokenLimit">Limit on the number of Tokens.</param>
        /// <param name="model">The service provider model used.</param>
        /// <param name="usingFunction">Enabling the Function usage.</param>
        /// <param name="useLegacyFunctionSyntax">Legacy function syntax.</param>
        /// <param name="remainingTokens"> Number of used tokens.</param>
        /// <param name="apiKey">AI Proxy API key if set</param>
        /// <param name="cancellationToken">used to cancel task execution</param>
        /// <returns>Content used for AI Communicator community data or document API call.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "8#", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        public static string GetBodyForItem(AISettings aiSettings, AITemperatureCollection aiTemperatures, DalsaTix.Core.Model.StringCollection inputPrompts, string existingItemJSON, AIGrouping aiGroupingType, int tokenLimit, string model, out bool usingFunction, bool useLegacyFunctionSyntax, long remainingTokens = 0, string apiKey = null, CancellationToken cancellationToken = default)
        {
            // validation
            ArgumentValidator.ValidateForNotNull("aiSettings", aiSettings);
            // Builds the body for an item-level request whose prompts arrive as a string
            // collection, where the second entry may be an image data URI. The grouping decides
            // the guidance prompts, the schema and the temperature. The out flag usingFunction
            // tells the caller whether ProcessResult should unwrap a function result.
            ArgumentValidator.ValidateForNotNull("aiTemperatures", aiTemperatures);
            ArgumentValidator.ValidateForNotNull("inputPrompts", inputPrompts);
            var aiJsonSchemas = aiSettings.JsonSchemas;
            ArgumentValidator.ValidateForNotNull("aiJsonSchemas", aiJsonSchemas);
            AIJsonSchema jsonSchema = null;
            double temperature = 0;
            // Only the second prompt is checked for an image; see GetImageBase64.
            var imageBase64 = GetImageBase64(inputPrompts);
            // Guidance prompts are looked up by the exact grouping, while the schema and
            // temperature lookups map image variants back to their base grouping.
            var guidancePrompts = aiSettings.GuidancePrompts.Find(prompt => prompt.Grouping == aiGroupingType);

            // take the ai grouping type, factor in whether there's an image and whether there's a json schema associated with this type
            jsonSchema = GetJsonSchemaByGroupingType(aiGroupingType, aiJsonSchemas);
            temperature = GetTemperatureByGroupingType(aiGroupingType, aiTemperatures);
            if (aiGroupingType == AIGrouping.Classification)
            {
                // Classification always runs at temperature 0, whatever is configured.
                temperature = 0;
            }

            // A function is used only with a non-empty schema, no image, and a grouping other than
            // Dashboard. For Classification the flag can be true while the bodies below are built
            // without a function definition.
            usingFunction = jsonSchema != null && !string.IsNullOrEmpty(jsonSchema.JsonSchema) && string.IsNullOrEmpty(imageBase64) && aiGroupingType != AIGrouping.Dashboard;
            var msgPrompts = new AIGuidancePromptMessageCollection();
            var imagePrompts = new AIImageGuidancePromptMessageCollection();
            if (string.IsNullOrEmpty(imageBase64))
            {
                // Without an image, text messages are built and told whether a function will be
                // sent. With an image, multi-part messages are built and msgPrompts stays empty.
                msgPrompts = new MessagePromptBuilder()
                    .Build(inputPrompts, existingItemJSON, guidancePrompts, jsonSchema, aiGroupingType, usingFunction);
            }
            else
            {
                imagePrompts = new MessagePromptBuilder()
                   .BuildWithImage(inputPrompts, existingItemJSON, guidancePrompts, jsonSchema);
            }

            // get body
            var body = string.Empty;
            if (aiSettings.AIProviderType == AIProviderType.AIProxy)
            {
                AIFunctionCollection functions = null;
                if (usingFunction && aiGroupingType != AIGrouping.Classification)
                {
                    functions = new FunctionBuilder().Build(jsonSchema.JsonSchema);
                }

                // A new GetBodyInputs carries only the values the proxy needs here, with seed 0.
                // Both message collections are passed, and GetJsonBodyForAIProxy uses the image
                // prompts whenever there are any.
                body = GetJsonBodyForAIProxy(new GetBodyInputs { RemainingTokenAllocation = remainingTokens, Temperature = temperature, Seed = 0, TokenLimit = tokenLimit, AIProxyServiceApiKey = apiKey }, functions, msgPrompts, cancellationToken, imagePrompts);
            }
            else
            {
                if (string.IsNullOrEmpty(imageBase64))
                {
                    // Classification, or no function, gives a plain body. Streaming is off in
                    // every non-proxy body of this method.
                    if (!usingFunction || aiGroupingType == AIGrouping.Classification)
                    {
                        body = new OpenAIInput(model, temperature, msgPrompts, false).GetAsJson();
                    }
                    else
                    {
                        var functions = new FunctionBuilder().Build(jsonSchema.JsonSchema);
                        body = GetJsonBodyUsingToolsOrFuncSyntax(model, useLegacyFunctionSyntax, functions, temperature, msgPrompts);
                    }
                }
                else
                {
                    // Image bodies never include a function and are capped by tokenLimit.
                    body = new OpenAIInputWithImages(model, temperature, imagePrompts, tokenLimit, false).GetAsJson();
                }
            }

            return body;
        }

        /// <summary>
        /// Processing the Grouping based on whether there is image.
        /// </summary>
        /// <param name="imageBase64">Image string.</param>
        /// <param name="aiGroupingType">Grouping type.</param>
        /// <returns>ai grouping type for post processing Action.</returns>
        public static AIGrouping GetGroupingType(string imageBase64, AIGrouping aiGroupingType)
        {
            // Switches Document, Data and ActionPostProcessing to their image variants when an
            // image is present. Any other grouping, or a null or empty image, comes back
            // unchanged. Example: Data with an image gives DataWithImages, while Classification
            // with an image stays Classification.
            if (!string.IsNullOrEmpty(imageBase64))
            {
                if (aiGroupingType == AIGrouping.Document)
                {
                    aiGroupingType = AIGrouping.DocumentWithImages;
                }
                else if (aiGroupingType == AIGrouping.Data)
                {
                    aiGroupingType = AIGrouping.DataWithImages;
                }
                else if (aiGroupingType == AIGrouping.ActionPostProcessing)
                {
                    aiGroupingType = AIGrouping.ActionPostProcessingWithImage;
                }
            }

            return aiGroupingType;
        }

        /// <summary>
        /// Gets the base64 string if present in the provided input prompts.
        /// </summary>
        /// <param name="inputPrompts">Input prompts.</param>
        /// <returns>Image string.</returns>
        public static string GetImageBase64(DalsaTix.Core.Model.StringCollection inputPrompts)
        {
            ArgumentValidator.ValidateForNotNull("inputPrompts", inputPrompts);
            // Returns the second prompt when it exists and starts with data, ignoring case, as a
            // data URI does; otherwise it returns null. Example: 'Describe' followed by
            // 'data:image/png;base64,...' returns the second entry. A single-entry list, or a
            // plain-text second entry, returns null.
            return inputPrompts.Count > 1 && ((string)inputPrompts[1]) != null && ((string)inputPrompts[1]).StartsWith("data", StringComparison.OrdinalIgnoreCase) ? ((string)inputPrompts[1]) : null;
        }

        /// <summary>
        /// Parsing the result for OpenAI output
        /// </summary>
        /// <param name="useFunctions">AI provider body json.</param>
        /// <param name="result">Result of OpenAI output.</param>
        public static void ProcessResult(bool useFunctions, OpenAIOutput result)
        {
            // Unwraps a function-call answer in place, and only when useFunctions is true and the
            // status is 200. ResponseText is then parsed as a JSON object and replaced by its
            // ReturnedValue property, matched without regard to case and serialised compactly.
            // Example: {"returnedValue": 42} gives 42, and a string value keeps its JSON quotes.
            // Text that is not JSON turns the result into a 500 with
            // AI_ReturnedValue_Not_In_Format.
            ArgumentValidator.ValidateForNotNull("result", result);
            if (useFunctions)
            {
                try
                {
                    if (result.StatusCode == 200)
                    {
                        var obj = JObject.Parse(result.ResponseText);
                        result.ResponseText = obj.GetValue("ReturnedValue", StringComparison.OrdinalIgnoreCase).ToString(Newtonsoft.Json.Formatting.None);
                    }
                }
                catch (JsonReaderException)
                {
                    result.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AI_ReturnedValue_Not_In_Format);
                    result.StatusCode = 500;
                }
            }
        }

        /// <summary>
        /// Get the model from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Base64 string path for image.</param>
        /// <param name="settings">AI model Settings details.</param>
        /// <returns>The string ai body model.</returns>
        public static string GetModel(string imageBase64, dynamic settings)
        {
            // Uses the vision model for image calls when one is configured, and the main model
            // otherwise. Example: an image with an empty VisionModel gives Model. Members of
            // settings are bound at run time, so a settings type without these properties fails
            // with a runtime binder exception.
            return !string.IsNullOrEmpty(imageBase64) ? string.IsNullOrEmpty(settings.VisionModel) ? settings.Model : settings.VisionModel : settings.Model;
        }

        /// <summary>
        /// Get the use custom api key header name from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base64 string data.</param>
        /// <param name="settings">AI Settings details</param>
        /// <returns>The bool ai body useCustomAPIKeyHeaderName.</returns>
        public static bool GetUseCustomApiKeyHeaderName(string imageBase64, dynamic settings)
        {
            // Image calls take the vision flag as it is, with no fallback to the main flag.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionUseCustomAPIKeyHeaderName : settings.UseCustomAPIKeyHeaderName;
        }

        /// <summary>
        /// Get the apiKeyHeaderName from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base64 string data.</param>
        /// <param name="settings">AI Settings details</param>
        /// <returns>The string ai body apiKeyHeaderName.</returns>
        public static string GetApiKeyHeaderName(string imageBase64, dynamic settings)
        {
            // Same selection as GetUseCustomApiKeyHeaderName: for image calls the vision header
            // name is returned even when it is empty.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionApiKeyHeaderName : settings.ApiKeyHeaderName;
        }

        /// <summary>
        /// Get the api key from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base 64 data string.</param>
        /// <param name="settings">AI model settings details.</param>
        /// <returns>The string ai body apiKey.</returns>
        public static string GetApiKey(string imageBase64, dynamic settings)
        {
            // Unlike the header settings, an empty VisionApiKey falls back to ApiKey even for
            // image calls.
            return !string.IsNullOrEmpty(imageBase64) && !string.IsNullOrEmpty(settings.VisionApiKey) ? settings.VisionApiKey : settings.ApiKey;
        }

        /// <summary>
        /// Get the api Url from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base 64 data string.</param>
        /// <param name="settings">AI Model settings.</param>
        /// <returns>The string ai body apiUrl.</returns>
        public static string GetApiUrl(string imageBase64, dynamic settings)
        {
            // An empty VisionApiUrl falls back to ApiUrl, as with the key.
            return !string.IsNullOrEmpty(imageBase64) && !string.IsNullOrEmpty(settings.VisionApiUrl) ? settings.VisionApiUrl : settings.ApiUrl;
        }

        /// <summary>
        /// Get the Authentication type from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base 64 data string.</param>
        /// <param name="settings">AI settings.</param>
        /// <returns>The bool ai body authentication type.</returns>
        public static AIProviderAuthenticationType GetAuthenticationType(string imageBase64, dynamic settings)
        {
            // Whether an image is present is the only thing that selects the vision authentication
            // type; there is no fallback.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionAuthenticationType : settings.AuthenticationType;
        }

        /// <summary>
        /// Get the oAuthServer Identity from the OpenAI body.
        /// </summary>
        /// <param name="imageBase64">Image base 64 data string.</param>
        /// <param name="settings">AI settings details.</param>
        /// <returns>The ai body OAuthServerIdentity.</returns>
        public static OAuthServerIdentity GetOAuthServerIdentity(string imageBase64, dynamic settings)
        {
            // Whether an image is present is the only thing that selects the vision OAuth
            // identity; the identity is not checked for null.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionOAuthServerIdentity : settings.OAuthServerIdentity;
        }

        /// <summary>
        /// Get the oAuthServer access token from the OpenAI body.
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuth server identity details.</param>
        /// <returns>The ai body OAuthServerIdentity.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
        public static string GetOAuthServerAccessToken(OAuthServerIdentity oAuthServerIdentity)
        {
            // Asks the OAuth server service for a token using the system session, and the channel
            // factory is disposed after the call. Any failure, including a missing response, is
            // caught and yields an empty string, so an empty string is the only sign of failure.
            string accessToken = string.Empty;
            try
            {
                using (CoreServiceChannelFactory<IOAuthServerService> webChannelFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    accessToken = webChannelFactory.CreateChannel().GetAccessToken(GlobalSettings.SystemSessionId, oAuthServerIdentity, 0).AccessToken;
                }
            }
            catch
            {
                return accessToken;
            }

            return accessToken;
        }

        /// <summary>
        /// Get the json schema from the AIJsonSchemaCollection based on the grouping type.
        /// </summary>
        /// <param name="aiGroupingType">Grouping type.</param>
        /// <param name="aiJsonSchemas">AI Json schemas.</param>
        /// <returns>The string ai body json schema.</returns>
        public static AIJsonSchema GetJsonSchemaByGroupingType(AIGrouping aiGroupingType, AIJsonSchemaCollection aiJsonSchemas)
        {
            // Image variants of Data, Document and ActionPostProcessing share the schema of their
            // base grouping. Every other grouping, ActionPostProcessingWithName included, is
            // looked up by itself. GetBodyForItem treats a null result as having no schema.
            ArgumentValidator.ValidateForNotNull("aiJsonSchemas", aiJsonSchemas);
            AIJsonSchema jsonSchema = new AIJsonSchema();
            if (aiGroupingType == AIGrouping.DataWithImages)
            {
                jsonSchema = aiJsonSchemas.Find(schema => schema.Grouping == AIGrouping.Data);
            }
            else if (aiGroupingType == AIGrouping.DocumentWithImages)
            {
                jsonSchema = aiJsonSchemas.Find(schema => schema.Grouping == AIGrouping.Document);
            }
            else if (aiGroupingType == AIGrouping.ActionPostProcessingWithImage)
            {
                jsonSchema = aiJsonSchemas.Find(schema => schema.Grouping == AIGrouping.ActionPostProcessing);
            }
            else
            {
                jsonSchema = aiJsonSchemas.Find(schema => schema.Grouping == aiGroupingType);
            }

            return jsonSchema;
        }

        /// <summary>
        /// Get the temperature value from the OpenAI body based on the grouping type.
        /// </summary>
        /// <param name="aiGroupingType">grouping type.</param>
        /// <param name="aiTemperatures">Artificail Intelligence Communicator community data and OpenAI temperature inputs.</param>
        /// <returns>The double value.</returns>
        public static double GetTemperatureByGroupingType(AIGrouping aiGroupingType, AITemperatureCollection aiTemperatures)
        {
            // Maps each grouping to the configured temperature of its base grouping. Both Document
            // kinds use Document, both Data kinds use Data, and the four ActionPostProcessing
            // kinds use ActionPostProcessing; any other grouping needs its own entry. Example:
            // ActionPostProcessingWithNameAndImage reads the ActionPostProcessing temperature.
            ArgumentValidator.ValidateForNotNull("aiTemperatures", aiTemperatures);
            double temperature = 0;

            switch (aiGroupingType)
            {
                case AIGrouping.Document:
                case AIGrouping.DocumentWithImages:
                    temperature = aiTemperatures.Find(schema => schema.Grouping == AIGrouping.Document).Temperature;
                    break;

                case AIGrouping.Data:
                case AIGrouping.DataWithImages:
                    temperature = aiTemperatures.Find(schema => schema.Grouping == AIGrouping.Data).Temperature;
                    break;

                case AIGrouping.ActionPostProcessing:
                case AIGrouping.ActionPostProcessingWithName:
                case AIGrouping.ActionPostProcessingWithNameAndImage:
                case AIGrouping.ActionPostProcessingWithImage:
                    temperature = aiTemperatures.Find(schema => schema.Grouping == AIGrouping.ActionPostProcessing).Temperature;
                    break;

                default:
                    temperature = aiTemperatures.Find(schema => schema.Grouping == aiGroupingType).Temperature;
                    break;
            }

            return temperature;
        }

        /// <summary>
        ///  Process the Prompt.
        /// </summary>
        /// <param name="processPromptInputs">The process prompt details.</param>
        /// <param name="isAsyncPromptCall">Set this when this ProcessPrompt method call is being used by ProcessPromptAsync method</param>
        /// <returns>Generative AI output object.</returns>
        public static GenerativeAIOutput ProcessPrompt(ProcessPromptInputs processPromptInputs, bool isAsyncPromptCall = false)
        {
            // Sends the prepared body synchronously and retries while the token limit is exceeded,
            // each time with one fewer history entry; see the private ProcessResult. Content must
            // already hold the body that GetBody built from the same GetBodyInputs, because
            // retries rebuild it from those inputs.
            ArgumentValidator.ValidateForNotNull("processPromptInputs", processPromptInputs);
            ArgumentValidator.ValidateForNotNull("getBodyInput", processPromptInputs.GetBodyInputs);

            OpenAIOutput result = null;
            var processPrompt = true;
            short removedItemCount = 0;
            var usedTokens = 0;

            AIGrouping? aiGrouping = null;
            var websiteUrl = string.Empty;
            // Dashboard calls pass the DashboardPrompts grouping and the website URL to the
            // request. Other calls pass no grouping and an empty URL.
            if (processPromptInputs.GetBodyInputs.DashboardPrompts != null)
            {
                aiGrouping = AIGrouping.DashboardPrompts;
                websiteUrl = processPromptInputs.GetBodyInputs.DashboardPrompts.WebsiteUrl;
            }

            while (processPrompt)
            {
                // UseFunctions and Content are read again on each pass because a retry rebuilds
                // them. The tools flag is the inverse of UseLegacyFunctionSyntax.
                result = new RequestResponse().GetResponse(processPromptInputs.AIProvider, processPromptInputs.Content, processPromptInputs.Headers, true, processPromptInputs.GetBodyInputs.UseFunctions, aiGrouping, processPromptInputs.APIKey, processPromptInputs.APIUrl, !processPromptInputs.GetBodyInputs.UseLegacyFunctionSyntax, processPromptInputs.Timeout, processPromptInputs.RetryCount, websiteUrl, processPromptInputs.RetryIfResponseIsEmpty, isAsyncPromptCall);
                // Adds the tokens of this attempt and decides whether another attempt is needed.
                ProcessResult(processPromptInputs: processPromptInputs,
                                   result: result,
                                   cancellationToken: CancellationToken.None,
                                   processPrompt: ref processPrompt,
                                   removedItemCount: ref removedItemCount,
                                   usedTokens: ref usedTokens);
            }

            var generativeAIOutput = new GenerativeAIOutput();

            // Normal calls unwrap the function result and then convert it and apply the error
            // rules through ProcessOutput, which may throw when SuspendJobOnError is set.
            if (!isAsyncPromptCall)
            {
                ProcessResult(processPromptInputs.GetBodyInputs.UseFunctions, result);
                generativeAIOutput = ProcessOutput(
                    result,
                    processPromptInputs.Content,
                    processPromptInputs.SuspendJobOnError,
                    processPromptInputs.GetBodyInputs.ReturnedType);
                // The retry counts are copied after ProcessOutput, because it does not set them.
                generativeAIOutput.RemovedItemCount = removedItemCount;
                generativeAIOutput.UsedTokens = usedTokens;
            }
            else
            {
                // Calls that are part of an async flow return only the result id, status and error
                // fields. They get no response value, no conversion, no error handling and empty
                // debug info.
                generativeAIOutput = new GenerativeAIOutput
                {
                    ResultId = result.ResultId,
                    StatusCode = result.StatusCode,
                    ErrorMessage = result.ErrorMessage,
                    ErrorCode = result.ErrorCode,
                    ExecutionFailed = false,
                    GenerativeAIDebugInfo = new GenerativeAIDebugInfo()
                };
            }

            return generativeAIOutput;
        }

        /// <summary>
        ///  Process the Prompt asynchronously and output response as a stream.
        /// </summary>
        /// <param name="processPromptInputs">The process prompt details.</param>
        /// <param name="outputStream">The response stream.</param>
        /// <param name="cancellationToken">cancellation token.</param>
        /// <returns>Generative AI output object.</returns>
        public static async Task<GenerativeAIOutput> ProcessPromptAsync(
                            ProcessPromptInputs processPromptInputs,
                            Stream outputStream,
                            CancellationToken cancellationToken)
        {
            // Streams the response to outputStream and runs the same token-limit retry loop as
            // ProcessPrompt, passing the token to both the request and the body rebuilds. The
            // output carries the raw response text and tool calls. It does no ReturnedValue
            // unwrapping, no type conversion, and raises no exception for failed statuses.
            ArgumentValidator.ValidateForNotNull("processPromptInputs", processPromptInputs);
            ArgumentValidator.ValidateForNotNull("getBodyInput", processPromptInputs.GetBodyInputs);

            OpenAIOutput result = null;
            var processPrompt = true;
            short removedItemCount = 0;
            var usedTokens = 0;

            AIGrouping? aiGrouping = null;
            var websiteUrl = string.Empty;
            if (processPromptInputs.GetBodyInputs.DashboardPrompts != null)
            {
                aiGrouping = AIGrouping.DashboardPrompts;
                websiteUrl = processPromptInputs.GetBodyInputs.DashboardPrompts.WebsiteUrl;
            }

            while (processPrompt)
            {
                // ExcludeResponseInStream and the stream are handed to the request, which decides
                // what gets written to the stream.
                result = await new RequestResponse()
                                        .GetResponseAsync(processPromptInputs.AIProvider,
                                                            processPromptInputs.Content,
                                                            processPromptInputs.Headers,
                                                            true,
                                                            processPromptInputs.GetBodyInputs.UseFunctions,
                                                            aiGrouping,
                                                            processPromptInputs.APIKey,
                                                            processPromptInputs.APIUrl,
                                                            !processPromptInputs.GetBodyInputs.UseLegacyFunctionSyntax,
                                                            processPromptInputs.Timeout,
                                                            processPromptInputs.RetryCount,
                                                            cancellationToken,
                                                            outputStream,
                                                            processPromptInputs.GetBodyInputs.ExcludeResponseInStream,
                                                            websiteUrl);

                ProcessResult(processPromptInputs: processPromptInputs,
                                   result: result,
                                   cancellationToken: cancellationToken,
                                   processPrompt: ref processPrompt,
                                   removedItemCount: ref removedItemCount,
                                   usedTokens: ref usedTokens);
            }

            // Unlike ProcessOutput, Response is the raw text even for typed calls, and the token
            // and removal counts come from the loop.
            var generativeAIOutput = new GenerativeAIOutput
            {
                Response = result.ResponseText,
                StatusCode = result.StatusCode,
                ErrorMessage = result.ErrorMessage,
                ErrorCode = result.ErrorCode,
                ExecutionFailed = false,
                UsedTokens = usedTokens,
                RemovedItemCount = removedItemCount,
                ToolCalls = result.ToolCalls
            };

            // Any non-200 status marks ExecutionFailed, except GenerativeAI_UnspecifiedError,
            // which is returned with its status but not marked.
            if (result.StatusCode != 200)
            {
                if (result.ErrorCode != ErrorCode.GenerativeAI_UnspecifiedError)
                {
                    generativeAIOutput.ExecutionFailed = true;
                }
            }

            return generativeAIOutput;
        }

        /// <summary>
        /// Parsing the result for OpenAI output
        /// </summary>
        /// <param name="processPromptInputs">The process prompt details.</param>
        /// <param name="result">Result of OpenAI output.</param>
        /// <param name="cancellationToken">cancellation token.</param>
        /// <param name="processPrompt">Process prompt.</param>
        /// <param name="removedItemCount">Removed item count.</param>
        /// <param name="usedTokens">Used tokens.</param>
        private static void ProcessResult(ProcessPromptInputs processPromptInputs,
                                   OpenAIOutput result,
                                   CancellationToken cancellationToken,
                                   ref bool processPrompt,
                                   ref short removedItemCount,
                                   ref int usedTokens)
        {
            // Tokens from every attempt are added up, including attempts that went over the limit.
            // When the provider reports AI_Max_Tokens_Exceeded and history remains, the first
            // entry is removed, the count goes up and Content is rebuilt, so the loop sends again.
            // Example: three entries and two oversized attempts leave one entry, removedItemCount
            // 2 and a third attempt. With no history left, the loop stops and the error result is
            // returned.
            usedTokens += result.UsedTokens;
            if (result.ErrorCode == ErrorCode.AI_Max_Tokens_Exceeded
                && processPromptInputs.GetBodyInputs.ConversationHistory != null
                && processPromptInputs.GetBodyInputs.ConversationHistory.Count > 0)
            {
                // The first entry is the earliest history message that GetBody places in the body.
                processPromptInputs.GetBodyInputs.ConversationHistory.RemoveAt(0);
                removedItemCount++;
                // GetBody recomputes ReturnedType and UseFunctions on the shared inputs, and the
                // next request and ProcessOutput read them.
                processPromptInputs.Content = GetBody(processPromptInputs.GetBodyInputs, processPromptInputs.AIProvider.Summary.AIProviderType, cancellationToken);
            }
            else
            {
                processPrompt = false;
            }
        }

        /// <summary>
        /// Gets the grouping type for post processing, taking into account whether there is an image.
        /// </summary>
        /// <param name="aiGroupingType">The AI grouping.</param>
        /// <param name="imageBase64">The image base64.</param>
        /// <returns>grouping type.</returns>
        public static AIGrouping GetGroupingTypeForPostProcessing(AIGrouping aiGroupingType, string imageBase64)
        {
            // Only ActionPostProcessingWithName changes, to its image variant, and only when an
            // image is present; everything else comes back as given. GetGroupingType covers the
            // other groupings.
            if (!string.IsNullOrEmpty(imageBase64) && aiGroupingType == AIGrouping.ActionPostProcessingWithName)
            {
                return AIGrouping.ActionPostProcessingWithNameAndImage;
            }

            return aiGroupingType;
        }

        /// <summary>
        /// Get the Time out from the OpenAI body based on the dynamic settings.
        /// </summary>
        /// <param name="imageBase64">Image base 64 string data.</param>
        /// <param name="settings">settings details.</param>
        /// <returns>The short time out.</returns>
        public static short GetTimeout(string imageBase64, dynamic settings)
        {
            // Image calls use the vision timeout with no fallback. The dynamic value is converted
            // to short at run time.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionTimeout : settings.Timeout;
        }

        /// <summary>
        /// Get the retry count from the OpenAI body based on the dynamic settings.
        /// </summary>
        /// <param name="imageBase64">Image base 64 string data.</param>
        /// <param name="settings">settings details.</param>
        /// <returns>The short retry count.</returns>
        public static short GetRetryCount(string imageBase64, dynamic settings)
        {
            // Image calls use the vision retry count with no fallback. The dynamic value is
            // converted to short at run time.
            return !string.IsNullOrEmpty(imageBase64) ? settings.VisionRetryCount : settings.RetryCount;
        }

        /// <summary>
        /// Get image type and Base64 string
        /// </summary>
        /// <param name="dataUri">The dataUri</param>
        /// <returns>The image file type and Base64 string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "this is ok")]
        public static (string fileType, string base64String) GetImageFileTypeAndBase64String(string dataUri)
        {
            // Splits a data URI into the subtype of its media type and the text after the comma.
            // Example: data:image/png;base64,<data> gives png and <data>. A null or empty URI
            // gives two empty strings. Other input is expected to have this shape, with a comma, a
            // colon and a slash.
            if (String.IsNullOrEmpty(dataUri))
            {
                return (string.Empty, string.Empty);
            }

            var arr = dataUri.Split(',');
            var prefix = arr[0];
            var base64String = arr[1];
            // Trace for the example: the part before the semicolon is data:image/png, after the
            // colon it is image/png, and after the slash it is png.
            var fileType = prefix.Split(';')[0].Split(':')[1].Split('/')[1];

            return (fileType, base64String);
        }

        /// <summary>
        /// Calls the AI Proxy service endpoint to generate the API Key
        /// </summary>
        /// <returns>AI prompt service API Key</returns>
        public static string PostGenerateAIProxyAPIKey()
        {
            // Requests an API key from the AI proxy service. The key request built from the
            // product licence is serialised, encrypted with a fixed product-line value and the
            // Azure flag, and posted to the generate endpoint with the same product line as a
            // header. The key is read from the JSON response.
            var response = new GenerateKeyOutput();
            string responseContent = string.Empty;
            // Starts as OK, so a failure before any response arrives leaves the status OK and the
            // content empty, and the final catch branch handles it.
            HttpStatusCode statusCode = HttpStatusCode.OK;
            try
            {
                var url = $"{GlobalSettings.GetAIProxyService().URL}/api/v1/keys/generate";
                var headers = new System.Collections.Specialized.NameValueCollection
                {
                    { "ProductLine", "TaldeRo" }
                };

                var args = GetGenerateKeyInputObject();
                string body = JsonConvert.SerializeObject(args);

                // The encrypted body is sent as UTF-8 JSON, and the content object is disposed
                // once the response has been handled.
                using (StringContent httpBodyContent = new StringContent(new AIProxyEncryptor().EncryptData(body, "TaldeRo", ConfigSettings.IsAzure()), System.Text.Encoding.UTF8, "application/json"))
                {
                    // A timeout of 300 is passed to the shared HTTP helper, and this call blocks
                    // until the response arrives.
                    var responseMessage = AIHttpClient.SendAsyncWithGetAwaiter(method: HttpMethod.Post, requestUri: new Uri(url), timeout: 300, headers: headers, content: httpBodyContent);
                    responseContent = responseMessage.Content.ReadAsStringAsync().Result;
                    statusCode = responseMessage.StatusCode;

                    // Non-200 statuses go through EnsureSuccessStatusCode, which throws for codes
                    // outside 200 to 299. Another 2xx code, such as 201, passes, and its body is
                    // still parsed below.
                    if (statusCode != (HttpStatusCode)200)
                    {
                        responseMessage.EnsureSuccessStatusCode();
                    }

                    if (responseMessage.IsSuccessStatusCode)
                    {
                        // The response content is read a second time for parsing.
                        response = JsonConverter.ConvertFromJson<GenerateKeyOutput>(responseMessage.Content.ReadAsStringAsync().Result, false, false, false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Bad request and forbidden map to AIProxyAPIKeyGenerationFailed. Other failures
                // that have a response body raise the service's own ErrorMessage. Failures without
                // a body map to the same generation error as bad request.
                if (statusCode == HttpStatusCode.BadRequest || statusCode == HttpStatusCode.Forbidden)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AIProxyAPIKeyGenerationFailed, ex);
                }
                else if (!string.IsNullOrWhiteSpace(responseContent))
                {
                    ErrorOutput errorMsg = JsonConverter.ConvertFromJson<ErrorOutput>(responseContent, false, false, false);
                    throw ExceptionHandler.CreateUserException(errorMsg.ErrorMessage);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AIProxyAPIKeyGenerationFailed, ex);
                }
            }

            return response.ApiKey;
        }

        /// <summary>
        /// Creates the generate key object
        /// </summary>
        /// <returns>GenerateKeyInput</returns>
        private static GenerateKeyInput GetGenerateKeyInputObject()
        {
            // Describes this installation for key generation. CustomerData joins serial number,
            // product code, machine id and server version with commas, in that order. A new key is
            // not forced, the install type is a fixed literal, and the tenant identifier is the
            // tenant code only in multitenant deployments, otherwise empty.
            var inputs = new GenerateKeyInput();
            ProductLicenseHelper proLicHelper = new ProductLicenseHelper();
            ProductLicenseSettings pvReturn = proLicHelper.GetProductLicense();
            inputs.CustomerData = pvReturn.SerialNumber + "," + pvReturn.ProductCode + "," + pvReturn.MachineId + "," + pvReturn.ServerVersion;
            inputs.GenerateNewKey = false;
            inputs.ProductInstallType = "PRODUCT_INSTALL_TYPE";

            string tenantCode = string.Empty;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                tenantCode = ApplicationSettings.TenantCode;
            }
            inputs.TenantIdentifier = tenantCode;

            return inputs;
        }

        /// <summary>
        /// Add the system prompts based on the mapped data type creating classes
        /// </summary>
        /// <param name="prompts">List of prompts</param>
        /// <param name="imageGuidancePrompts">List of prompts for images</param>
        /// <param name="type">Return Type</param>
        private static void AddSystemPromptsByMappedType(
            AIGuidancePromptMessageCollection prompts,
            AIImageGuidancePromptMessageCollection imageGuidancePrompts,
            JsonSchemaPropertyType? type)
        {
            // Adds one system instruction that limits the answer to the mapped type: DateTime,
            // Boolean, Number, Integer or Xml. Any other type, or no type, adds nothing. The text
            // list is used when prompts is not null; otherwise the image list gets a one-part
            // message, and every caller passes exactly one of the two.
            if (type.HasValue)
            {
                switch (type)
                {
                    case JsonSchemaPropertyType.DateTime:

                        if (prompts != null)
                        {
                            prompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "Format any dates in ISO. You must ONLY return a date and do not return any other text"));
                        }
                        else
                        {
                            var systemMessage = new AIImageGuidancePromptMessage(AIChatRole.System);
                            systemMessage.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = "Format any dates in ISO. You must ONLY return a date and do not return any other text" });
                            imageGuidancePrompts.Add(systemMessage);
                        }

                        break;
                    case JsonSchemaPropertyType.Boolean:

                        if (prompts != null)
                        {
                            prompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "You must ONLY return with true or false and do not return any other text"));
                        }
                        else
                        {
                            var systemMessage = new AIImageGuidancePromptMessage(AIChatRole.System);
                            systemMessage.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = "You must ONLY return with true or false and do not return any other text" });
                            imageGuidancePrompts.Add(systemMessage);
                        }

                        break;
                    case JsonSchemaPropertyType.Number:

                        if (prompts != null)
                        {
                            prompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "You must ONLY return a number and do not return any other text"));
                        }
                        else
                        {
                            var systemMessage = new AIImageGuidancePromptMessage(AIChatRole.System);
                            systemMessage.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = "You must ONLY return a number and do not return any other text" });
                            imageGuidancePrompts.Add(systemMessage);
                        }

                        break;
                    case JsonSchemaPropertyType.Integer:

                        if (prompts != null)
                        {
                            prompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "You must ONLY return an integer and do not return any other text"));
                        }
                        else
                        {
                            var systemMessage = new AIImageGuidancePromptMessage(AIChatRole.System);
                            systemMessage.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = "You must ONLY return an integer and do not return any other text" });
                            imageGuidancePrompts.Add(systemMessage);
                        }

                        break;
                    case JsonSchemaPropertyType.Xml:

                        if (prompts != null)
                        {
                            // The Xml instruction works with the trimming in ProcessOutput, which
                            // cuts away text outside the outermost brackets.
                            prompts.Add(new AIGuidancePromptMessage(AIChatRole.System, "You must ONLY return the structure of Xml data and do not return any other text"));
                        }
                        else
                        {
                            var systemMessage = new AIImageGuidancePromptMessage(AIChatRole.System);
                            systemMessage.Content.Add(new AIImageGuidancePromptMessageContent { MessageType = "text", MessageText = "You must ONLY return the structure of Xml data and do not return any other text" });
                            imageGuidancePrompts.Add(systemMessage);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Gets the body for open AI's json body.
        /// </summary>
        /// <param name="model">Represents the input model.</param>
        /// <param name="useLegacyFunctionSyntax">Represents the use legacy function syntax decision.</param>
        /// <param name="functions">Function details.</param>
        /// <param name="temp">temperature of OpenAI body.</param>
        /// <param name="msgPrompts">Message prompts.</param>
        /// <returns>Returns the body for OpenAI.</returns>
        private static string GetJsonBodyUsingToolsOrFuncSyntax(string model, bool useLegacyFunctionSyntax, AIFunctionCollection functions, double temp, AIGuidancePromptMessageCollection msgPrompts)
        {
            // Legacy syntax gives a functions body and otherwise a tools body. Both carry the same
            // function collection and no streaming flag.
            var jsonContent = string.Empty;
            if (useLegacyFunctionSyntax)
            {
                jsonContent = new OpenAIInputWithFunctions(model, temp, msgPrompts, functions).GetAsJson();
            }
            else
            {
                jsonContent = new OpenAIInputWithTools(model, temp, msgPrompts, functions).GetAsJson();
            }

            return jsonContent;
        }

        /// <summary>
        /// Builds a tools body for MCP calls, passing the streaming flag and an extra true argument
        /// to OpenAIInputWithTools.
        /// </summary>
        private static string GetJsonBodyUsingTools(string model, AIFunctionCollection functions, double temp, AIGuidancePromptMessageCollection msgPrompts, bool getStreamData)
        {
            return new OpenAIInputWithTools(model, temp, msgPrompts, functions, getStreamData, true).GetAsJson();
        }

        /// <summary>
        /// Builds the AI Proxy JSON body
        /// </summary>
        /// <param name="bodyInputs">Body information such as AI provider body json.</param>
        /// <param name="functions">tools to have AI send data</param>
        /// <param name="msgPrompts">Messages to have the set the context and the prompt</param>
        /// <param name="cancellationToken"> used to cancel task execution </param>
        /// <param name="imagePrompts"> message to have the set the content with images and the prompt</param>
        /// <returns>Non stream AI Proxy service's input body. Like "model":"gpt-4","data":"<base64 string">,
        /// "messages":[{"role":"user","content":"Is it raining in this image?"},{"role":"user","content":[{"type":"image_url","image_url":{"url":"<base64 image string>""}}]}],
        /// "functions":[{"name":"get_answer_for_user_query","parameters":{"type":"object","properties":{"answer":{"type":"string","description":"The answer choice for the users query."}},"required":["answer"]}}],
        /// "function_call":{"name":"get_answer_for_user_query"},"temperature":"0.1"}</returns>
        private static string GetJsonBodyForAIProxy(GetBodyInputs bodyInputs, AIFunctionCollection functions, AIGuidancePromptMessageCollection msgPrompts,
            CancellationToken cancellationToken, AIImageGuidancePromptMessageCollection imagePrompts = null)
        {
            // Builds the proxy's request. Message prompts and tools go in ExecutePromptInput,
            // while the generation settings are serialised and encrypted into Data with the proxy
            // API key and a licence number. Text prompts are sent only when there are no image
            // prompts, so any image prompts take their place.
            Logger.LogMessage("start GetJsonBodyForAIProxy ", LogCategory.Diagnostic);
            var executePromptInput = new ExecutePromptInput();
            executePromptInput.CancellationToken = cancellationToken;
            var executePrompt = new ExecutePromptInputSettings();
            // The call does not fail when the token allocation is used up. The remaining
            // allocation and the temperature come from the inputs, and the seed is sent only when
            // UseSeed is set, otherwise 0.
            executePrompt.FailWhenNoRemainingTokenAllocation = false;
            executePrompt.RemainingTokenAllocation = bodyInputs.RemainingTokenAllocation;
            executePrompt.AdditionalData = string.Empty;
            executePrompt.Temperature = bodyInputs.Temperature;
            executePrompt.Seed = (bodyInputs.UseSeed) ? bodyInputs.Seed : 0;
            var messagePrompts = new MessagePromptCollection();

            if (msgPrompts != null)
            {
                if (imagePrompts == null || imagePrompts.Count == 0)
                {
                    foreach (var guidancePromptMessage in msgPrompts)
                    {
                        var messagePrompt = new MessagePrompt();
                        messagePrompt.Role = guidancePromptMessage.Role;
                        messagePrompt.Content = guidancePromptMessage.Content;
                        // Tool-call details are adjusted per message; outside MCP calls they are
                        // left unset.
                        SetToolCallMessages(bodyInputs, messagePrompt, guidancePromptMessage.Role, guidancePromptMessage.ToolCalls, guidancePromptMessage.ToolCallId);
                        messagePrompts.Add(messagePrompt);
                    }
                }
            }

            if (imagePrompts != null && imagePrompts.Count > 0)
            {
                // Image calls also cap output at TokenLimit and tag the settings with a fixed
                // product feature name.
                executePrompt.MaxTokens = bodyInputs.TokenLimit;
                executePrompt.ProductFeature = "CoPilot for Development Vision";
                foreach (var imageGuidancePromptMessage in imagePrompts)
                {
                    var messagePrompt = new MessagePrompt();
                    messagePrompt.Role = imageGuidancePromptMessage.Role;
                    messagePrompt.ContentCollection = new MessagePromptContentCollection();
                    foreach (var imageMessageContent in imageGuidancePromptMessage.Content)
                    {
                        var messagePromptContent = new MessagePromptContent();
                        messagePromptContent.MessageText = imageMessageContent.MessageText;
                        messagePromptContent.MessageType = imageMessageContent.MessageType;

                        if (imageMessageContent.ImageUrl != null && imageMessageContent.ImageUrl.Url != null)
                        {
                            // Image parts carry their data URI in ImageBase64, and text parts
                            // leave it unset.
                            messagePromptContent.ImageBase64 = imageMessageContent.ImageUrl.Url;
                        }

                        messagePrompt.ContentCollection.Add(messagePromptContent);
                        // Called once for each content part. What it sets depends only on the
                        // message, so the repeats give the same result.
                        SetToolCallMessages(bodyInputs, messagePrompt, imageGuidancePromptMessage.Role, imageGuidancePromptMessage.ToolCalls, imageGuidancePromptMessage.ToolCallId);
                    }

                    messagePrompts.Add(messagePrompt);
                }
            }

            executePromptInput.MessagePrompts = messagePrompts;

            // Only the first function is used. It becomes a forced tool choice and the single tool
            // entry, and its parameters are serialised to JSON when present.
            if (functions != null)
            {
                var toolChoice = new ToolChoice();
                toolChoice.Type = "function";
                toolChoice.Name = functions[0].Name;
                executePromptInput.ToolChoice = toolChoice;

                executePromptInput.Tools = new ToolsCollection();
                var proxyTool = new Tool();
                proxyTool.Type = "function";

                proxyTool.Function = new Function();
                proxyTool.Function.Name = functions[0].Name;
                proxyTool.Function.Description = functions[0].Description;
                if (functions[0].Parameters != null)
                {
                    proxyTool.Function.ParametersJson = JsonConverter.ConvertToJson(functions[0].Parameters, false, false, false);
                }

                executePromptInput.Tools.Add(proxyTool);
            }

            // MCP tools are added after the output function, and SetTools then sets the tool
            // choice to auto. With both present, the forced choice above is replaced while both
            // kinds of tool stay in the list.
            if (bodyInputs.UseMCPServers && bodyInputs.Tools.Count > 0)
            {
                SetTools(bodyInputs, executePromptInput);
            }

            var productLicHelper = new ProductLicenseHelper();
            var license = productLicHelper.GetProductLicense();

            // The licence number is the serial number and the product code joined with no
            // separator.
            string licenseNo = license.SerialNumber + license.ProductCode;

            Logger.LogMessage("Before EncryptDataForProxyService ", LogCategory.Diagnostic);
            var executePromptData = executePrompt.GetAsJson();
            var encryption = new AIProxyEncryptor();
            // Only the settings JSON is encrypted; the message prompts and tools stay as set on
            // executePromptInput.
            executePromptInput.Data = encryption.EncryptDataForProxyService(executePromptData, bodyInputs.AIProxyServiceApiKey, licenseNo);

            Logger.LogMessage("After EncryptDataForProxyService ", LogCategory.Diagnostic);
            Logger.LogMessage("End GetJsonBodyForAIProxy ", LogCategory.Diagnostic);

            return executePromptInput.GetAsJson();
        }

        /// <summary>
        /// Applies only to MCP calls with tools. An assistant message with tool calls carries just
        /// those calls, with content and tool call id cleared. A tool message with an id carries
        /// that id and no calls, and other messages keep the content the caller set.
        /// </summary>
        private static void SetToolCallMessages(GetBodyInputs bodyInputs, MessagePrompt messagePrompt, string sourceRole, List<OpenAIResponseToolCall> sourceToolCalls, string sourceToolCallId)
        {
            if (bodyInputs.UseMCPServers && bodyInputs.Tools.Count > 0)
            {
                if (sourceRole == AIChatRole.Assistant && sourceToolCalls.Count > 0)
                {
                    messagePrompt.ToolCalls = SetToolCallDetails(sourceToolCalls);
                    messagePrompt.Content = null;
                    messagePrompt.ToolCallId = null;
                    return;
                }

                if (sourceRole == AIChatRole.Tool && !string.IsNullOrEmpty(sourceToolCallId))
                {
                    messagePrompt.ToolCallId = sourceToolCallId;
                    messagePrompt.ToolCalls = null;
                }
            }
        }

        /// <summary>
        /// Copies provider tool calls into the proxy's tool call type, keeping the function name,
        /// arguments, id and type. Null or empty input gives null rather than an empty list.
        /// </summary>
        private static List<ToolCall> SetToolCallDetails(List<OpenAIResponseToolCall> sourceToolCalls)
        {
            List<ToolCall> toolCalls = null;

            if (sourceToolCalls != null && sourceToolCalls.Count > 0)
            {
                toolCalls = new List<ToolCall>();
                foreach (var toolCall in sourceToolCalls)
                {
                    var tool = new ToolCall
                    {
                        FunctionCall = new FunctionCall
                        {
                            Name = toolCall.FunctionCall.Name,
                            Arguments = toolCall.FunctionCall.Arguments
                        },
                        ToolId = toolCall.ToolId,
                        ToolType = toolCall.ToolType
                    };

                    toolCalls.Add(tool);
                }
            }

            return toolCalls;
        }

        /// <summary>
        /// Adds each MCP tool as a function tool after any existing entries and sets the tool
        /// choice to auto, so the model picks among them.
        /// </summary>
        private static void SetTools(GetBodyInputs bodyInputs, ExecutePromptInput executePromptInput)
        {
            executePromptInput.ToolChoice = "auto";
            if (executePromptInput.Tools == null)
            {
                executePromptInput.Tools = new ToolsCollection();
            }

            foreach (var tool in bodyInputs.Tools)
            {
                var proxyTool = new Tool();
                proxyTool.Type = "function";

                proxyTool.Function = new Function();
                proxyTool.Function.Name = tool.Name;
                proxyTool.Function.Description = tool.Description;
                if (tool.Parameters != null)
                {
                    proxyTool.Function.ParametersJson = JsonConverter.ConvertToJson(tool.Parameters, false, false, false);
                }

                executePromptInput.Tools.Add(proxyTool);
            }
        }
    }
}
