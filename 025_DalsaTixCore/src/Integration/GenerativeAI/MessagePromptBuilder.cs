/*
 * Turns stored guidance prompts and caller-supplied user prompts into ordered chat message lists
 * for a generative AI service. Build makes text-only messages in one of two shapes. For
 * translation batches, it sends the guidance prompts and then one user message holding the items
 * to translate as compact JSON. For process generation, it sends instruction and schema prompts,
 * then one user message per user prompt, then the existing process JSON when one is given.
 * BuildWithImage builds multi-part messages, each pairing text with an image URL taken from the
 * second user prompt.
 */
using System.Globalization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;


namespace DalsaTix.Core.Integration.GenerativeAI
{
    public class MessagePromptBuilder
    {
        /// <summary>
        /// This method builds the message prompt collection
        /// </summary>
        /// <param name="userPrompts"></param>
        /// <param name="existingProcessJson"></param>
        /// <param name="systemPrompts"></param>
        /// <param name="schema"></param>
        /// <param name="aiGroupingType">determines the process generation batch type</param>
        /// <param name="usingFunction">determines if process generation will be using functions</param>
        /// <returns>array of messages</returns>
        public AIGuidancePromptMessageCollection Build(StringCollection userPrompts, string existingProcessJson, AIGuidancePrompts systemPrompts, AIJsonSchema schema, AIGrouping aiGroupingType,bool usingFunction)
        {
            ArgumentValidator.ValidateListForNotNullOrEmpty("userPrompts", userPrompts);
            ArgumentValidator.ValidateForNotNull("systemPrompts", systemPrompts);
            ArgumentValidator.ValidateForNotNull("schema", schema);

            AIGuidancePromptMessageCollection promptMessageCollection = new AIGuidancePromptMessageCollection();

            // Translation batches read userPrompts by index: entry 0 fills the {0} placeholder of
            // translation instructions, and entry 1 must hold a JSON-serialized
            // LocalisedStringCollection. The list therefore needs at least two entries, and any
            // further entries are ignored.
            if (aiGroupingType == AIGrouping.ItemsAndTranslationsPerBatch)
            {
                foreach (var systemPrompt in systemPrompts.GuidancePrompts)
                {
                    if (systemPrompt.MessageType != AIPromptMessageType.SchemaDefinition) //We dont send this because we are using function calling and will pass in the schema 
                    {
                        if (systemPrompt.MessageType == AIPromptMessageType.TranslationInstructions)
                        {
                            // Translation instruction content is used as a composite format
                            // string, so a literal brace in it that is not a placeholder makes
                            // string.Format throw a FormatException.
                            var content = string.Format(CultureInfo.InvariantCulture, systemPrompt.Content, userPrompts[0]);
                            promptMessageCollection.Add(new AIGuidancePromptMessage(systemPrompt.Role,content));
                        }
                        else
                        {
                            promptMessageCollection.Add(new AIGuidancePromptMessage(systemPrompt.Role, systemPrompt.Content));
                        }
                    }
                }

                // Each localised string becomes one translate item: its Id is copied as is and its
                // Value becomes Text, so the service sees only id and text pairs.
                var aiTranslateItems = new AITranslateItemCollection();
                var localisedStringCollection = JsonConvert.DeserializeObject<LocalisedStringCollection>(userPrompts[1]);
                foreach (var translation in localisedStringCollection)
                {
                    var aiTranslateItem = new AITranslateItem();
                    aiTranslateItem.Id = translation.Id;
                    aiTranslateItem.Text = translation.Value;
                    aiTranslateItems.Add(aiTranslateItem);
                }

                // The "{0}" format just yields the serialized items, sent unindented as the final
                // message with the User role.
                var instructions = string.Format(CultureInfo.InvariantCulture, "{0}", Newtonsoft.Json.JsonConvert.SerializeObject(aiTranslateItems, Newtonsoft.Json.Formatting.None));
                promptMessageCollection.Add(new AIGuidancePromptMessage(AIChatRole.User, instructions));

            }
            else
            {

                // lastSystemPrompt holds the content of the message being added in the loop.
                // historyPrompt keeps a user-role instruction prompt that is later used as a
                // template for each user prompt.
                string lastSystemPrompt = string.Empty;
                AIGuidancePromptMessage historyPrompt = null;
                // Only the FilesPerBatch grouping enables the history-template handling below.
                var isGroupingByFlows = aiGroupingType == AIGrouping.FilesPerBatch;
                /*
                 * Here we are exlcuding the last index because it is user role and will change per each prompt
                 * So we assume that the last prompt is the user prompt. 
                 * Second to last is a system prompt.
                 * We check if we are dealing with Grouping by flow, that means, we don't process the history message
                 * as it is going to be created or is already in the new process.
                 */
                for (int i = 0; i < systemPrompts.GuidancePrompts.Count - 1; i++)
                {
                    // addService starts true and is cleared for a held-back history template and
                    // for prompt types that are not sent here.
                    var addService = true;
                    if (systemPrompts.GuidancePrompts[i].MessageType == AIPromptMessageType.SystemInstructions)
                    {
                        // When grouping by files, a system-instructions prompt with the User role
                        // is not sent directly but kept as a wrapper for user prompts. If several
                        // such prompts match, the last one wins.
                        if (isGroupingByFlows && (systemPrompts.GuidancePrompts[i].Role == AIChatRole.User))
                        {
                            addService = false;
                            historyPrompt = systemPrompts.GuidancePrompts[i];
                        }
                        else
                        {
                            lastSystemPrompt = systemPrompts.GuidancePrompts[i].Content;
                        }
                    }
                    else if ((systemPrompts.GuidancePrompts[i].MessageType == AIPromptMessageType.SchemaDefinition) && usingFunction == false)
                    {
                        // Without function calling, the schema is appended straight after the
                        // prompt text with no separator. For example, content "Use this schema:"
                        // plus schema "{...}" gives "Use this schema:{...}".
                        lastSystemPrompt = systemPrompts.GuidancePrompts[i].Content + schema.JsonSchema;
                    }
                    else
                    {
                        // A prompt that is neither system instructions nor a schema definition
                        // (or is a schema definition while functions are on) is not sent here.
                        addService = false;
                    }
                    if (addService == true)
                    {
                        // The role comes from the stored prompt, so each instruction message keeps
                        // whatever role it was saved with.
                        promptMessageCollection.Add(new AIGuidancePromptMessage(systemPrompts.GuidancePrompts[i].Role, lastSystemPrompt));
                    }
                }

                // historyPromptMessage is dereferenced only when existingProcessJson is non-empty,
                // so that path relies on a HistoryInstructions prompt being present.
                var historyPromptMessage = systemPrompts.GuidancePrompts.Find(prompt => prompt.MessageType == AIPromptMessageType.HistoryInstructions);

                //add the services collection with the history prompt instruction
                foreach (var userPrompt in userPrompts)
                {
                    string content;
                    // Existing process JSON takes precedence over the files-per-batch template,
                    // and the raw prompt is used only when neither applies. For example, with
                    // history content "Add {0}" and prompt "approval step", the content becomes
                    // "Add approval step".
                    if (!string.IsNullOrEmpty(existingProcessJson))
                    {
                        content = string.Format(CultureInfo.InvariantCulture, historyPromptMessage.Content, userPrompt);
                    }
                    else if (isGroupingByFlows && historyPrompt != null)
                    {
                        content = string.Format(CultureInfo.InvariantCulture, historyPrompt.Content, userPrompt);
                    }
                    else
                    {
                        content = userPrompt;
                    }

                    promptMessageCollection.Add(new AIGuidancePromptMessage(AIChatRole.User, content));
                }
                // The existing process goes after all user messages, prefixed with "JSON:" and
                // sent with the history prompt's role.
                if (!string.IsNullOrEmpty(existingProcessJson))
                {
                    lastSystemPrompt = "JSON:" + existingProcessJson;
                    promptMessageCollection.Add(new AIGuidancePromptMessage(historyPromptMessage.Role, lastSystemPrompt));
                }
            }
            return promptMessageCollection;
        }


        /// <summary>
        /// Builds messages whose content is a list of parts. userPrompts[0] supplies the text and
        /// userPrompts[1] the image URL, and the same image is repeated in every user message. When
        /// systemPrompts is null, an empty collection is returned.
        /// </summary>
        public AIImageGuidancePromptMessageCollection BuildWithImage(StringCollection userPrompts,
            string existingItemJson, AIGuidancePrompts systemPrompts, AIJsonSchema schema)
        {
            // Only nullness is checked here, yet entries 0 and 1 are read by index later, so a
            // list with fewer than two entries fails there.
            ArgumentValidator.ValidateForNotNull("usePrompts", userPrompts);
            ArgumentValidator.ValidateForNotNull("schema", schema);

            var promptMessageCollection = new AIImageGuidancePromptMessageCollection();
            var messageContentCollection = new AIImageGuidancePromptMessageContentCollection();


            if (systemPrompts != null)
            {
                // As in Build, the last guidance prompt is skipped. History instructions are also
                // left out here because they are used only when existing item JSON is supplied.
                for (int i = 0; i < systemPrompts.GuidancePrompts.Count - 1; i++)
                {
                    if (systemPrompts.GuidancePrompts[i].MessageType != AIPromptMessageType.HistoryInstructions)
                    {
                        var lastSystemPrompt = systemPrompts.GuidancePrompts[i].Content;
                        // Here the schema definition is a format string whose {0} receives the
                        // schema. Build, by contrast, appends the schema to the text.
                        if (systemPrompts.GuidancePrompts[i].MessageType == AIPromptMessageType.SchemaDefinition)
                        {
                            lastSystemPrompt = string.Format(CultureInfo.InvariantCulture, lastSystemPrompt,
                                schema.JsonSchema);
                        }
                        // Each message gets its own content collection, so no two messages share
                        // parts.
                        messageContentCollection = new AIImageGuidancePromptMessageContentCollection();
                        messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                        {
                            MessageType = MessageContentType.MessageText,
                            MessageText = lastSystemPrompt
                        });
                        promptMessageCollection.Add(new AIImageGuidancePromptMessage
                        {
                            Role = systemPrompts.GuidancePrompts[i].Role,
                            Content = messageContentCollection
                        });
                    }
                }

                // The user message pairs the first user prompt as text with an image part built
                // from the second user prompt.
                messageContentCollection = new AIImageGuidancePromptMessageContentCollection();
                messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                {
                    MessageType = MessageContentType.MessageText,
                    MessageText = userPrompts[0]
                });
                messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                {
                    MessageType = MessageContentType.MessageImageUrl,
                    ImageUrl = new AIImageUrl(userPrompts[1]),
                    MessageText = null
                });
                promptMessageCollection.Add(new AIImageGuidancePromptMessage()
                {
                    Role = AIChatRole.User,
                    Content = messageContentCollection
                });

                // With existing item JSON, two more messages follow. The first carries the history
                // instructions with the JSON substituted, plus the image. The second carries the
                // raw JSON prefixed with "JSON:", plus the image again.
                if (!string.IsNullOrEmpty(existingItemJson))
                {
                    // The Find result is dereferenced at once, so a HistoryInstructions prompt
                    // must exist whenever existingItemJson is non-empty.
                    var historyInstructions = systemPrompts.GuidancePrompts.Find(prompt =>
                            prompt.MessageType == AIPromptMessageType.HistoryInstructions)
                        .Content;
                    historyInstructions =
                        string.Format(CultureInfo.InvariantCulture, historyInstructions, existingItemJson);
                    messageContentCollection = new AIImageGuidancePromptMessageContentCollection();
                    messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                    {
                        MessageType = MessageContentType.MessageText,
                        MessageText = historyInstructions
                    });
                    messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                    {
                        MessageType = MessageContentType.MessageImageUrl,
                        ImageUrl = new AIImageUrl(userPrompts[1]),
                        MessageText = null
                    });
                    promptMessageCollection.Add(new AIImageGuidancePromptMessage()
                    {
                        Role = AIChatRole.User,
                        Content = messageContentCollection
                    });

                    var historyPrompt =
                        "JSON:" + existingItemJson;
                    messageContentCollection = new AIImageGuidancePromptMessageContentCollection();
                    messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                    {
                        MessageType = MessageContentType.MessageText,
                        MessageText = historyPrompt
                    });
                    messageContentCollection.Add(new AIImageGuidancePromptMessageContent
                    {
                        MessageType = MessageContentType.MessageImageUrl,
                        ImageUrl = new AIImageUrl(userPrompts[1]),
                        MessageText = null
                    });
                    // The raw JSON message uses the role stored on the history instructions prompt
                    // instead of User.
                    promptMessageCollection.Add(new AIImageGuidancePromptMessage()
                    {
                        Role = systemPrompts.GuidancePrompts.Find(prompt =>
                            prompt.MessageType == AIPromptMessageType.HistoryInstructions).Role,

                        Content = messageContentCollection
                    });
                }
            }

            return promptMessageCollection;
        }
    }
}
