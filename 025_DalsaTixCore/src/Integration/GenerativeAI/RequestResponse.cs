/*
 * Sends a JSON prompt body by HTTP POST to a generative AI endpoint and turns the reply, or the
 * failure, into an OpenAIOutput carrying text, token count, tool calls, status and error code.
 * GetResponse is the blocking path: a retry wrapper calls ExecuteAIRequest, which posts, unwraps
 * proxy-server replies through ProcessAIProxyResponse, checks the status with ProcessStatusCode
 * and parses success bodies in ProcessResponse. GetResponseAsync posts, then streams reply lines
 * to a caller-owned stream, assembling streamed tool-call fragments along the way. In both paths
 * exceptions that escape the retry wrapper are mapped by ProcessException and the Handle* methods,
 * and a timeout becomes status 408.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration.AI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;


namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Holds no fields, so each call's state lives in its locals and in the OpenAIOutput it
    /// returns.
    /// </summary>
    public class RequestResponse
    {
        /// <summary>
        /// Blocking entry point. Failures raised inside the retry block do not propagate; they come
        /// back as StatusCode, ErrorCode and ErrorMessage on the returned output.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "9#", Justification = "This is by design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "7#", Justification = "This is by design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dont see a way to refactor further")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public OpenAIOutput GetResponse(AIProvider provider, string jsonBody, NameValueCollection headers, bool extractResponseAsString, bool usingFunction, AIGrouping? aiGrouping, string apiKey, string apiUrl, bool retrieveResponseFromToolCalls, short timeout, short retryCount, string websiteUrl = null, bool retryIfResponseIsEmpty = false, bool isAsyncPromptCall = false)
        {
            // Checked first because provider.Summary is dereferenced on every request.
            ArgumentValidator.ValidateForNotNull(nameof(provider), provider);
            // The body is logged once per call, not once per retry attempt.
            Logger.LogMessage("Generative AI :: REQUEST :: {0}", jsonBody);

            OpenAIOutput output = new OpenAIOutput();
            // Captured by the lambda and assigned only when ExecuteAIRequest returns, so if an
            // attempt throws inside ExecuteAIRequest this keeps null or the text of an earlier
            // completed request.
            string responseText = null;
            // Nothing in this method assigns statusCode again, so ProcessException receives OK
            // here and takes its final branch: status 500, the exception's message and, for an
            // ApplicationException, its error code.
            HttpStatusCode statusCode = HttpStatusCode.OK;
            try
            {
                // Each retry reruns the whole lambda, including the optional second request for an
                // empty reply. Whatever the wrapper lets escape reaches the two catch blocks
                // below.
                RetryHandler.ExecuteAction(() =>
                {
                    try
                    {
                        (responseText, output) = ExecuteAIRequest(jsonBody, headers, apiUrl, provider, extractResponseAsString, usingFunction, aiGrouping, retrieveResponseFromToolCalls, timeout, retryCount, websiteUrl, isAsyncPromptCall);

                        // With retryIfResponseIsEmpty, an empty or null ResponseText triggers
                        // exactly one more request within the same attempt; its result replaces
                        // the first even if it is also empty.
                        if (retryIfResponseIsEmpty && string.IsNullOrEmpty(output.ResponseText))
                        {
                            (responseText, output) = ExecuteAIRequest(jsonBody, headers, apiUrl, provider, extractResponseAsString, usingFunction, aiGrouping, retrieveResponseFromToolCalls, timeout, retryCount, websiteUrl, isAsyncPromptCall);
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        //The synchronous call has no caller token, so a cancellation here comes from the HTTP timeout. It is passed on so that it is reported as a timeout.
                        throw;
                    }

                }, RetryType.AllExceptTimeout, retryCount);
            }
            catch (TaskCanceledException)
            {
                // A timeout becomes status 408 with the timeout message from HandleTimeout.
                Logger.LogMessage("Generative AI :: TaskCanceledException thrown :: Request timed out.");
                output = HandleTimeout();
                // The raw text of the last completed request, if any, is kept for diagnosis.
                output.CompleteResponseText = responseText;
            }
            catch (System.Exception ex)
            {
                // Any other failure is mapped by status and exception type; see ProcessException.
                output = ProcessException(output, responseText, statusCode, ex);

                // Two user-error codes are filtered out by ShouldLogException, and a blank
                // response text is never logged.
                if (ShouldLogException(ex) && !string.IsNullOrWhiteSpace(responseText))
                {
                    ExceptionHandler.LogUserExceptionAndProcessAsFault(new UserException(responseText));
                }
            }

            return output;
        }

        /// <summary>
        /// Routes a failure by HTTP status first. The 400, 401, 404 and 429 branches return a fresh
        /// output from their handler, discarding the one passed in; the 403 and fallback branches
        /// modify the passed output, so fields already set on it, such as streamed text or tokens,
        /// survive. A 400 with null response text falls through to the fallback.
        /// </summary>
        private OpenAIOutput ProcessException(OpenAIOutput output, string responseText, HttpStatusCode statusCode, System.Exception ex)
        {
            // Compared as an int because the status is cast before comparison.
            const int tooManyRequestsError = 429;
            if (statusCode == HttpStatusCode.BadRequest && responseText != null)
            {
                output = HandleBadRequest(responseText);
            }
            else if (statusCode == HttpStatusCode.Unauthorized)
            {
                output = HandleUnauthorizedRequest(responseText);
            }
            else if (statusCode == HttpStatusCode.NotFound)
            {
                output = HandleNotFoundRequest(responseText);
            }
            else if ((int)statusCode == (int)tooManyRequestsError)
            {
                output = HandleTooManyRequests(responseText);
            }
            else if (statusCode == HttpStatusCode.Forbidden)
            {
                // A 403 is reported as the token renewal error, whatever the body says.
                output.StatusCode = 403;
                output.ErrorCode = ErrorCode.GaltarixApiAuthTokenRenewalError;
                output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.GaltarixApiAuthTokenRenewalError);
            }
            else
            {
                // Fallback when no listed status matched: the exception's own message with status
                // 500.
                output.ErrorMessage = ex.Message;
                output.StatusCode = 500;

                // Only ApplicationException carries an ErrorCode; other exceptions leave it unset.
                if (ex is ApplicationException)
                {
                    output.ErrorCode = ((ApplicationException)ex).ErrorCode;
                }
            }

            // Set after every branch, so it overwrites anything a handler put there.
            output.CompleteResponseText = responseText;
            return output;
        }

        /// <summary>
        /// Streaming entry point: reply text is written line by line to outputStream as it arrives
        /// and also accumulated in the returned output's ResponseText. outputStream must stay
        /// writable for the whole call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "9#", Justification = "This is by design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "7#", Justification = "This is by design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dont see a way to refactor further")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CS1998", Justification = "This method is a placeholder and will be implemented asynchronously.")]
        public async Task<OpenAIOutput> GetResponseAsync(AIProvider provider, string jsonBody, NameValueCollection headers, bool extractResponseAsString, bool usingFunction, AIGrouping? aiGrouping, string apiKey, string apiUrl, bool retrieveResponseFromToolCalls, short timeout, short retryCount, CancellationToken cancellationToken, Stream outputStream, bool excludeResponseInStream = false, string websiteUrl = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(provider), provider);
            Logger.LogMessage("Generative AI :: REQUEST :: {0}", jsonBody);

            OpenAIOutput output = new OpenAIOutput();
            HttpStatusCode statusCode = HttpStatusCode.OK;
            // Starts empty rather than null; it later holds the error body or the last streamed
            // piece of text.
            string responseText = "";
            var tcs = new TaskCompletionSource<bool>();
            using CancellationTokenRegistration tcsRegistration = cancellationToken.Register(() => tcs.TrySetResult(true));
            // Linked with the caller's token for every attempt; it is cancelled and disposed only
            // in the finally block, after all attempts are over.
            var timoutCts = new CancellationTokenSource();

            try
            {
                // This is the main method that executes the Prompt in a retry mechanism as configured
                // It calls the AI and sends the response back to the client as a stream
                await new RetryHandlerAsync().ExecuteAction(async () => 
                {
                    try
                    {
                        // Built inside the lambda so every retry posts a fresh StringContent; each
                        // one is disposed when its attempt ends.
                        using (StringContent stringContent = new StringContent(jsonBody, System.Text.Encoding.UTF8, "application/json"))
                        {
                            // Either the caller's token or timoutCts cancels the send and the
                            // header wait.
                            using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(timoutCts.Token, cancellationToken);
                            Logger.LogMessage("Generative AI :: REQUEST :: Posting to AI with Timeout: {0} and RetryCount: {1}", timeout, retryCount);
                            // ResponseHeadersRead lets the call return once headers arrive, so the
                            // body can be read as a stream while the model is still producing it.
                            using (HttpResponseMessage response = await AIHttpClient.SendAsync(HttpMethod.Post, new Uri(apiUrl), HttpCompletionOption.ResponseHeadersRead, cancellationTokenSource.Token, headers, stringContent))
                            {
                                // The error body is read once here so both the proxy unwrapping
                                // and ProcessStatusCode can inspect it.
                                if (!response.IsSuccessStatusCode) { responseText = await response.Content.ReadAsStringAsync(); }

                                if (!response.IsSuccessStatusCode && provider.Summary.AIProviderType == AIProviderType.AgilityAIProxyServer)
                                {
                                    // A proxy error body may wrap the real payload in a "Value"
                                    // property; for example {"Value":"{\"ErrorCode\":\"x\"}"}
                                    // becomes the inner string. A body without Value is kept as
                                    // is.
                                    if (JsonConverter.IsJsonFormat(responseText))
                                    {
                                        JObject jsonResponse = JObject.Parse(responseText);
                                        responseText = jsonResponse["Value"]?.ToString() ?? responseText;
                                    }
                                    // Throws a user exception for recognised proxy error shapes,
                                    // so such errors surface before the HTTP status is checked.
                                    ProcessAIProxyResponse(responseText);
                                }

                                statusCode = response.StatusCode;
                                // Throws for a quota 429 and for whatever AIErrorHandler rejects.
                                ProcessStatusCode(responseText, statusCode);

                                // statusCode is set before EnsureSuccessStatusCode throws, so the
                                // outer catch can route the HttpRequestException by status and
                                // hand the body to the matching handler.
                                if (!response.IsSuccessStatusCode)
                                {
                                    statusCode = response.StatusCode;
                                    responseText = await response.Content.ReadAsStringAsync();
                                    response.EnsureSuccessStatusCode();
                                }
                                // Set before streaming starts; a failure during streaming later
                                // replaces it via the fallback branch of ProcessException.
                                output.StatusCode = 200;

                                Stream stream = await response.Content.ReadAsStreamAsync();
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    // The writer leaves outputStream open, so a retry or a later
                                    // prompt can still write to it; the caller owns and closes it.
                                    using (StreamWriter writer = new StreamWriter(outputStream, new UTF8Encoding(false, true), 1024, true))
                                    {
                                        // Tool-call accumulators span all lines of one response
                                        // and, being declared inside the lambda, start fresh on
                                        // every retry.
                                        int currentToolCallIndex = -1, previousToolCallIndex = -1;
                                        string toolCallFunctionId = string.Empty, toolCallFunctionType = string.Empty, toolCallFunctionName = string.Empty;
                                        StringBuilder toolCallFunctionArguments = new StringBuilder();

                                        while (!reader.EndOfStream)
                                        {
                                            // On caller cancellation reading stops, the attempt
                                            // finishes normally, and the text gathered so far is
                                            // returned with status 200.
                                            if (cancellationToken.IsCancellationRequested)
                                            {
                                                break;
                                            }

                                            string line = await reader.ReadLineAsync();

                                            // Proxy-server replies are plain text lines, not
                                            // server-sent events.
                                            if (provider.Summary.AIProviderType == AIProviderType.AgilityAIProxyServer)
                                            {
                                                // A line beginning with this marker carries the
                                                // final result record rather than text. Both marker
                                                // strings are removed before deserialising it, and
                                                // the record is never written to the stream.
                                                if (line.StartsWith("3cdf009f-3d1b-48ba-aa37-0f18de2075a8"))
                                                {
                                                    ExecutePromptOutput promptOutput = JsonConvert.DeserializeObject<ExecutePromptOutput>(line.Replace("3cdf009f-3d1b-48ba-aa37-0f18de2075a8", string.Empty).Replace("70172e89-3da1-4a50-9172-0f6a3f397a73", string.Empty));
                                                    // The token count for this path comes from the
                                                    // record's InputTokensUsed.
                                                    output.UsedTokens = promptOutput.InputTokensUsed;
                                                    PopulateToolCallDetails(promptOutput, output);
                                                    continue;
                                                }
                                                else
                                                {
                                                    // responseText keeps only the latest line, while
                                                    // ResponseText concatenates all lines without
                                                    // separators; the stream gets each line followed by
                                                    // a newline.
                                                    responseText = line;
                                                    output.ResponseText += line;
                                                    await writer.WriteLineAsync(line);
                                                    // Flushed per line so the caller sees text as soon
                                                    // as it arrives.
                                                    await writer.FlushAsync();
                                                }
                                            }
                                            else
                                            {
                                                // Server-sent events: only "data: " lines carry
                                                // chunks; blank keep-alive lines and other fields
                                                // are skipped.
                                                if (!string.IsNullOrWhiteSpace(line) && line.StartsWith("data: "))
                                                {
                                                    string jsonLine = line.Substring("data: ".Length);
                                                    // The [DONE] sentinel ends reading even if the
                                                    // connection stays open.
                                                    if (jsonLine.Trim() == "[DONE]")
                                                    {
                                                        break;
                                                    }

                                                    // Parsed as dynamic because chunk shapes vary:
                                                    // content deltas, tool-call deltas, finish reasons
                                                    // and usage-only chunks.
                                                    dynamic completionChunk = JsonConvert.DeserializeObject<dynamic>(jsonLine);
                                                    dynamic usage = completionChunk?.usage;

                                                    // When several chunks report usage, the last one
                                                    // wins.
                                                    if (usage != null)
                                                    {
                                                        output.UsedTokens = usage.total_tokens;
                                                    }                                                       

                                                    //Check if text completion LLMs have stopped or are they waiting for tool calls
                                                    ProcessToolCallsFromStreamResponse(completionChunk, ref excludeResponseInStream, ref currentToolCallIndex, ref previousToolCallIndex, ref toolCallFunctionName, toolCallFunctionArguments, ref toolCallFunctionId, ref toolCallFunctionType, output);

                                                    string transalation = string.Empty;

                                                    try
                                                    {
                                                        // Indexing [0] on an empty choices array throws, as
                                                        // in a usage-only chunk; the empty catch leaves the
                                                        // text empty so the chunk is skipped below.
                                                        transalation = completionChunk?.choices?[0]?.delta?.content;
                                                    }
                                                    catch 
                                                    {                                                        
                                                    }

                                                    // Chunks without content text, such as tool-call
                                                    // deltas, are neither accumulated nor written.
                                                    if (string.IsNullOrEmpty(transalation))
                                                    {
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // Text is accumulated here even when it is not
                                                        // written to the stream below.
                                                        responseText = transalation;
                                                        output.ResponseText += transalation;
                                                    }

                                                    // After cancellation, text is still collected into
                                                    // the output but not written; the loop then stops at
                                                    // its next check.
                                                    if (cancellationToken.IsCancellationRequested)
                                                    {
                                                        continue;
                                                    }

                                                    // This flag is the method parameter captured by the
                                                    // lambda and set through ref once a tool call
                                                    // appears, so it stays set for the rest of this
                                                    // response and for any later retry in this call.
                                                    if (excludeResponseInStream)
                                                    {
                                                        continue;
                                                    }

                                                    // Each content chunk goes out as its own line, so a
                                                    // chunk that splits a word also splits it across
                                                    // lines.
                                                    await writer.WriteLineAsync(transalation);
                                                    await writer.FlushAsync();                                                        
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A fixed 100 ms pause after each completed attempt; it does not
                            // observe any cancellation token.
                            await Task.Delay(100);
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        //If the cancellation was requested by user, the handler would have cancelled as there was no communication between Dalsatix and AI Gateway. Throw an user exception.
                        throw ExceptionHandler.CreateUserException(ErrorCode.AIRequestCancelled, null);
                    }

                }, RetryType.AllExceptTimeout, retryCount);
            }
            catch (TaskCanceledException)
            {
                // Inside the lambda cancellations are turned into a user exception, so this
                // handler sees only those raised outside that inner try. Unlike the blocking path,
                // no response text is attached.
                Logger.LogMessage("Generative AI :: TaskCanceledException thrown :: Request timed out.");
                output = HandleTimeout();
            }
            catch (System.Exception ex)
            {
                // A cancelled request arrives here as that user exception. Because statusCode is
                // still OK or a success code, it takes the fallback branch of ProcessException.
                output = ProcessException(output, responseText, statusCode, ex);

                if (ShouldLogException(ex) && !string.IsNullOrWhiteSpace(responseText))
                {
                    ExceptionHandler.LogUserExceptionAndProcessAsFault(new UserException(responseText));
                }
            }
            finally
            {
                // Cancelling after the attempts have ended stops any linked token source that may
                // still be listening.
                timoutCts.Cancel();
                timoutCts.Dispose();
            }

            return output;
        }

        /// <summary>
        /// Writes the whole output as one JSON line. The writer is created without leaveOpen, so
        /// disposing it also closes outputStream and nothing can be written afterwards.
        /// </summary>
        private void SendResponseObjectToStream(OpenAIOutput output, Stream outputStream)
        {
            using (StreamWriter writer = new StreamWriter(outputStream))
            {
                string jsonLine = JsonConvert.SerializeObject(output);
                writer.WriteLine(jsonLine);
                writer.Flush();
            }
        }

        /// <summary>
        /// Interprets a proxy reply body: a reply with a ResultId returns that ID, a reply with a
        /// non-blank Result returns the result, and any other JSON shape is turned into a thrown
        /// user exception. Non-JSON text is returned unchanged. ResultId is tried first; each
        /// deserialisation is attempted on the same text, and properties absent from the JSON stay
        /// at their defaults.
        /// </summary>
        private string ProcessAIProxyResponse(string responseText)
        {
            if (JsonConverter.IsJsonFormat(responseText))
            {
                ExecutePromptAsyncOutput promptAsyncOutput = JsonConvert.DeserializeObject<ExecutePromptAsyncOutput>(responseText);
                if (promptAsyncOutput is not null && !string.IsNullOrEmpty(promptAsyncOutput.ResultId))
                {
                    return promptAsyncOutput.ResultId;
                }

                ExecutePromptOutput promptOutput = JsonConvert.DeserializeObject<ExecutePromptOutput>(responseText);
                if (promptOutput is null || string.IsNullOrWhiteSpace(promptOutput.Result))
                {
                    ErrorOutput error = JsonConvert.DeserializeObject<ErrorOutput>(responseText);

                    // With no error details at all, and a ResultStatus other than 2, the generic
                    // provider error is thrown.
                    if (string.IsNullOrEmpty(error.ErrorCode) && string.IsNullOrEmpty(error.InnerErrorMessage) && string.IsNullOrEmpty(error.ErrorMessage) && promptOutput.ResultStatus != 2)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SelectedProviderErrorGeneric, null);
                    }

                    // Specific proxy error codes, compared as strings, map to specific user errors
                    // before falling back to the message fields.
                    if (error.ErrorCode == "-2147199981")
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.OpenAIUnableToAccessContent, null);
                    }

                    if (error.ErrorCode == "-2147199955")
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.OpenAIContentModerationFailure, null);
                    }

                    if (error.ErrorCode == "-2146233088")
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GaltarixAccountRetryCountExceededError, null);
                    }

                    // The inner message may itself be a provider's JSON error body; its
                    // error.message is preferred, otherwise the outer ErrorMessage is shown.
                    if (!string.IsNullOrEmpty(error.InnerErrorMessage))
                    {
                        string aiErrorMessage = GetErrorMessageFromResponseText(error.InnerErrorMessage);

                        if (!string.IsNullOrEmpty(aiErrorMessage))
                        {
                            throw ExceptionHandler.CreateUserException(aiErrorMessage);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(error.ErrorMessage);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(error.ErrorMessage);
                    }
                }

                return promptOutput.Result;
            }

            return responseText;
        }

        /// <summary>
        /// Returns error.message from a JSON error body, or an empty string when the text is not
        /// JSON or has no such message. Any JSON body is logged as a fault, even when no message is
        /// found in it.
        /// </summary>
        private string GetErrorMessageFromResponseText(string responseText)
        {
            if (JsonConverter.IsJsonFormat(responseText))
            {
                JObject jsonResponse = JObject.Parse(responseText);
                ExceptionHandler.LogUserExceptionAndProcessAsFault(new UserException(responseText));

                if (jsonResponse["error"] != null && jsonResponse["error"]["message"] != null)
                {
                    return (jsonResponse["error"]["message"]).ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses a successful body in three ways, chosen in order: plain text extraction when
        /// extractResponseAsString is set, brace-trimmed JSON for the listed text-completion
        /// groupings, and otherwise function or tool-call arguments or message content. Only the
        /// last way is checked for valid JSON before returning.
        /// </summary>
        private OpenAIOutput ProcessResponse(bool extractResponseAsString, string responseText, bool usingFunction, AIGrouping? aiGrouping, bool retrieveResponseFromToolCalls, string websiteUrl)
        {
            OpenAIOutput output = new OpenAIOutput();
            output.CompleteResponseText = responseText;
            int tokens = 0;

            if (extractResponseAsString)
            {
                // ExtractResponseMessage also reports the token count through the ref argument.
                output.ResponseText = new JsonBuilder().ExtractResponseMessage(responseText, usingFunction, retrieveResponseFromToolCalls, ref tokens);
                output.UsedTokens = tokens;
                output.ResponseText = AICommunicatorUtility.RemoveInvalidCharacters(output.ResponseText);
                // Dashboard post-processing happens only on this text-extraction path.
                ProcessResponseForDashboard(aiGrouping, websiteUrl, output);
                output.StatusCode = 200;
                return output;
            }

            // Parsed here even for groupings that extract text separately, because usage tokens
            // are read from this object.
            var jobject = JsonConverter.ConvertFromJson<OpenAIResponse>(responseText);
            if (aiGrouping is AIGrouping.TextCompletionProcessJson or AIGrouping.TextCompletionProcessXml or AIGrouping.TextCompletionPageSegmentationJson or AIGrouping.TextCompletionFormDetectionJson or AIGrouping.TextCompletionTitleTagging)
            {
                // The text between the first '{' and the last '}' is taken; see
                // GetJsonFromResponse.
                output.ResponseText = GetJsonFromResponse(responseText);
                output.StatusCode = 200;

                if (aiGrouping is AIGrouping.TextCompletionProcessJson or AIGrouping.TextCompletionProcessXml)
                {
                    output.ResponseText = new JsonBuilder().BuildAndSanitizeProcess(output.ResponseText);
                }

                output.UsedTokens = jobject.Usage.UsedTokens;
                return output;
            }

            // ChatCompletionTranslator takes the content path even when usingFunction is set.
            if (usingFunction && aiGrouping is not AIGrouping.ChatCompletionTranslator)
            {
                if (retrieveResponseFromToolCalls)
                {
                    // First() throws when choices or tool calls are empty, and that exception
                    // reaches the caller's general catch.
                    output.ResponseText = jobject.Choices.First().Message.ToolCalls.First().FunctionCall.Arguments;
                }
                else
                {
                    output.ResponseText = jobject.Choices.First().Message.FunctionCall.Arguments;
                }

                if (aiGrouping is AIGrouping.ChatCompletionFormFillingJson or AIGrouping.ChatCompletionCustomFieldsJson)
                {
                    output.ResponseText = new JsonBuilder().BuildAndSanitizeProcess(output.ResponseText);
                }
                else if (aiGrouping is AIGrouping.ChatCompletionTranslator)
                {
                    output.ResponseText = new JsonBuilder().BuildTranslations(output.ResponseText, true);
                }
            }
            else
            {
                output.ResponseText = jobject.Choices.First().Message.Content;
                // Message content goes through BuildTranslations with false, whatever the
                // grouping.
                output.ResponseText = new JsonBuilder().BuildTranslations(output.ResponseText, false);
            }

            try
            {
                // Parsed only to verify the text is JSON; the parsed value is discarded and a
                // reader error becomes AIResponseNotInValidJsonFormat.
                JsonConvert.DeserializeObject(Convert.ToString(output.ResponseText, CultureInfo.InvariantCulture));
            }
            catch (JsonReaderException)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AIResponseNotInValidJsonFormat, null);
            }

            output.StatusCode = 200;
            output.UsedTokens = jobject.Usage.UsedTokens;

            return output;
        }

        /// <summary>
        /// Only the dashboard grouping is touched. A greedy single-line match keeps everything from
        /// the first "&lt;!DOCTYPE html&gt;" to the last "&lt;/html&gt;", dropping prose or fences
        /// around the page; the match is case-sensitive and without one the text is left as is.
        /// </summary>
        private void ProcessResponseForDashboard(AIGrouping? aiGrouping, string websiteUrl, OpenAIOutput output)
        {
            if (aiGrouping != null && aiGrouping == AIGrouping.ChatCompletionDashboardGeneration)
            {
                var match = System.Text.RegularExpressions.Regex.Match(output.ResponseText, @"<!DOCTYPE html>.*</html>", System.Text.RegularExpressions.RegexOptions.Singleline);
                if (match.Success)
                {
                    output.ResponseText = match.Value;
                }

                if (output.ResponseText.Contains("ChartJSLibraryLocalPathPlaceHolder"))
                {
                    string chartJSLibraryPath = websiteUrl + "/Forms/Plugins/ChartJSLibrary";
                    output.ResponseText = output.ResponseText.Replace("ChartJSLibraryLocalPathPlaceHolder", chartJSLibraryPath);
                }
            }
        }

        /// <summary>
        /// Cuts the extracted message down to the first '{' through the last '}'. For example
        /// "Result: {\"a\":1} done" yields {"a":1}. With no '{' a user error is thrown; with a '{'
        /// but no later '}', LastIndexOf gives -1 and the result is an empty string.
        /// </summary>
        private string GetJsonFromResponse(string responseText)
        {
            int tokens = 0;
            responseText = new JsonBuilder().ExtractResponseMessage(responseText, false, false, ref tokens);
            int index = responseText.IndexOf('{');

            if (index == -1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AIUnableToExtractJson, null);
            }

            responseText = responseText.Substring(index);
            responseText = responseText.Substring(0, (responseText.LastIndexOf('}') + 1));
            return responseText;
        }

        /// <summary>
        /// A non-JSON body yields status 400 with no error code and no message.
        /// </summary>
        private OpenAIOutput HandleBadRequest(string responseText)
        {
            OpenAIOutput output = new OpenAIOutput();

            if (JsonConverter.IsJsonFormat(responseText))
            {
                JObject jsonResponse = JObject.Parse(responseText);

                // Known error codes map to specific user-facing codes. Otherwise the provider's
                // own message is shown. The body may lack an "error" object.
                if (jsonResponse["error"]?["code"]?.ToString() == "context_length_exceeded")
                {
                    output.ErrorCode = ErrorCode.OpenAIRequestTooLarge;
                    output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIRequestTooLarge);
                }
                else if (jsonResponse["error"]?["code"]?.ToString() == "image_parse_error")
                {
                    output.ErrorCode = ErrorCode.AIUnableToExtractJson;
                    output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIUnableToExtractJson);
                }
                else if (jsonResponse["error"]?["message"]?.ToString() == "Invalid content type. image_url is only supported by certain models.")
                {
                    output.ErrorCode = ErrorCode.OpenAIOperationOnlySupportedForVisionModels;
                    output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIOperationOnlySupportedForVisionModels);
                }
                else
                {
                    // An unrecognised error leaves ErrorCode unset and shows the provider's
                    // message, which is null when the body has no error object.
                    output.ErrorMessage = jsonResponse["error"]?["message"]?.ToString();
                }
            }

            output.StatusCode = 400;
            return output;
        }

        /// <summary>
        /// Handles two body shapes: an "error" object with a code, and a top-level "statusCode".
        /// JToken.ToString renders a numeric 401 as "401", so numeric and string codes both match.
        /// Any other statusCode value leaves the message empty.
        /// </summary>
        private OpenAIOutput HandleUnauthorizedRequest(string responseText)
        {
            OpenAIOutput output = new OpenAIOutput();

            if (JsonConverter.IsJsonFormat(responseText))
            {
                JObject jsonResponse = JObject.Parse(responseText);

                if (jsonResponse["error"] != null)
                {
                    if (jsonResponse["error"]["code"]?.ToString() == "invalid_api_key" || jsonResponse["error"]["code"]?.ToString() == Convert.ToString(401, CultureInfo.InvariantCulture))
                    {
                        output.ErrorCode = ErrorCode.OpenAIInvalidApiKey;
                        output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIInvalidApiKey);
                    }
                    else
                    {
                        output.ErrorMessage = jsonResponse["error"]["message"]?.ToString();
                    }
                }
                else if (jsonResponse["statusCode"] != null)
                {
                    if ((jsonResponse["statusCode"]).ToString() == Convert.ToString(401, CultureInfo.InvariantCulture))
                    {
                        output.ErrorCode = ErrorCode.OpenAIInvalidApiKey;
                        output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIInvalidApiKey);
                    }
                }
            }

            output.StatusCode = 401;
            return output;
        }

        /// <summary>
        /// model_not_found gets its own code; any other JSON body gets the generic not-found
        /// message with the provider's message appended directly, without a separator. A non-JSON
        /// body yields only status 404.
        /// </summary>
        private OpenAIOutput HandleNotFoundRequest(string responseText)
        {
            OpenAIOutput output = new OpenAIOutput();

            if (JsonConverter.IsJsonFormat(responseText))
            {
                JObject jsonResponse = JObject.Parse(responseText);

                if (jsonResponse["error"] != null && jsonResponse["error"]["code"] != null && jsonResponse["error"]["code"].ToString() == "model_not_found")
                {
                    output.ErrorCode = ErrorCode.OpenAIModelNotFoundOrAccessDenied;
                    output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIModelNotFoundOrAccessDenied);
                }
                else
                {
                    output.ErrorCode = ErrorCode.HttpStatusNotFound;
                    output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.HttpStatusNotFound) + jsonResponse["error"]?["message"]?.ToString();
                }
            }

            output.StatusCode = 404;
            return output;
        }

        /// <summary>
        /// Sets no StatusCode of its own; the output carries whatever OpenAIOutput defaults to.
        /// </summary>
        private OpenAIOutput HandleTooManyRequests(string responseText)
        {
            return GetAIOutputFromResponseText(responseText);
        }

        /// <summary>
        /// insufficient_quota maps to the quota error; any other error object maps to the generic
        /// validation error, with the provider's message passed as a format argument. Non-JSON text
        /// or a body without "error" yields an empty output. ProcessStatusCode uses this too, but
        /// throws only for the quota case.
        /// </summary>
        private OpenAIOutput GetAIOutputFromResponseText(string responseText)
        {
            OpenAIOutput output = new OpenAIOutput();

            if (JsonConverter.IsJsonFormat(responseText))
            {
                JObject jsonResponse = JObject.Parse(responseText);

                if (jsonResponse["error"] != null)
                {
                    if (jsonResponse["error"]["code"] != null && jsonResponse["error"]["code"].ToString() == "insufficient_quota")
                    {
                        output.ErrorCode = ErrorCode.OpenAIExceededQuotaOrRateLimit;
                        output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIExceededQuotaOrRateLimit);
                    }
                    else
                    {
                        output.ErrorCode = ErrorCode.OpenAIOtherErrorValidations;
                        output.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.OpenAIOtherErrorValidations, jsonResponse["error"]["message"]?.ToString());
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// A fresh output, so no text or tokens from the failed attempt are kept here.
        /// </summary>
        private OpenAIOutput HandleTimeout()
        {
            return new OpenAIOutput() { ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.AIRequestTimeout), StatusCode = 408 };
        }

        /// <summary>
        /// One blocking attempt. It returns the response text, unwrapped for the proxy server,
        /// together with the parsed output, and throws for rejected statuses so the retry wrapper
        /// and GetResponse can act.
        /// </summary>
        private (string, OpenAIOutput output) ExecuteAIRequest(string jsonBody, NameValueCollection headers, string apiUrl, AIProvider provider, bool extractResponseAsString, bool usingFunction, AIGrouping? aiGrouping, bool retrieveResponseFromToolCalls, short timeout, short retryCount, string websiteUrl, bool isAsyncPromptCall)
        {
            string responseText = null;
            HttpStatusCode statusCode = HttpStatusCode.OK;
            OpenAIOutput output = new OpenAIOutput();

            using (StringContent stringContent = new StringContent(jsonBody, System.Text.Encoding.UTF8, "application/json"))
            {
                Logger.LogMessage("Generative AI :: REQUEST :: Posting to AI with Timeout: {0} and RetryCount: {1}", timeout, retryCount);
                // The timeout is handed to the HTTP helper for this request.
                HttpResponseMessage response = AIHttpClient.SendAsyncWithGetAwaiter(HttpMethod.Post, new Uri(apiUrl), timeout, headers, stringContent);

                //Get AI response content
                responseText = response.Content.ReadAsStringAsync().Result;

                if (provider.Summary.AIProviderType == AIProviderType.AgilityAIProxyServer)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        statusCode = response.StatusCode;
                    }

                    // For the proxy server this may throw a user exception for an error body
                    // before the HTTP status is checked, and on success it replaces the text with
                    // the Result or ResultId.
                    responseText = ProcessAIProxyResponse(responseText);
                }

                statusCode = response.StatusCode;
                // Throws for a quota 429 and for statuses AIErrorHandler rejects.
                ProcessStatusCode(responseText, statusCode);

                if (!response.IsSuccessStatusCode)
                {
                    // Throws HttpRequestException for any other non-success status.
                    response.EnsureSuccessStatusCode();
                }

                // An async proxy prompt returns only the ResultId from ProcessAIProxyResponse,
                // stored without further parsing.
                if (provider.Summary.AIProviderType == AIProviderType.AgilityAIProxyServer && isAsyncPromptCall)
                {
                    output.ResultId = responseText;
                }
                else
                {
                    output = ProcessResponse(extractResponseAsString, responseText, usingFunction, aiGrouping, retrieveResponseFromToolCalls, websiteUrl);
                }
            }

            return (responseText, output);
        }

        /// <summary>
        /// Only a UserException with the content-moderation or generic provider code is kept out of
        /// the fault log; every other exception, user or not, is logged.
        /// </summary>
        private bool ShouldLogException(System.Exception ex)
        {
            bool shouldLogException = true;

            if (ex is UserException ue)
            {
                if (ue.ErrorCode == ErrorCode.OpenAIContentModerationFailure || 
                    ue.ErrorCode == ErrorCode.SelectedProviderErrorGeneric)
                {
                    shouldLogException = false;
                }
            }

            return shouldLogException;
        }

        /// <summary>
        /// A quota 429 is turned into a user exception carrying its specific message before
        /// AIErrorHandler sees the status; any other 429 is passed on to AIErrorHandler.
        /// </summary>
        private void ProcessStatusCode(string responseText, HttpStatusCode statusCode)
        {
            const int tooManyRequestsError = 429;
            if ((int)statusCode == (int)tooManyRequestsError)
            {
                OpenAIOutput outputFromTooManyRequests = GetAIOutputFromResponseText(responseText);

                if (outputFromTooManyRequests.ErrorCode == ErrorCode.OpenAIExceededQuotaOrRateLimit)
                {
                    throw ExceptionHandler.CreateUserException(outputFromTooManyRequests.ErrorMessage);
                }
            }

            AIErrorHandler.ProcessStatusCode(statusCode);
        }

        /// <summary>
        /// Rebuilds streamed tool calls. Fragments sharing an index append argument text; a change
        /// of index flushes the previous call into output.ToolCalls, and a "tool_calls" finish
        /// reason flushes the last one. For example fragments (0,"f",'{"a"'), (0,':1}'),
        /// (1,"g",'{}') then finish give f with {"a":1} at the index change and g with {} at
        /// finish.
        /// </summary>
        private void ProcessToolCallsFromStreamResponse(dynamic completionChunk, ref bool excludeResponseInStream, ref int currentToolCallIndex, ref int previousToolCallIndex, ref string toolCallFunctionName, StringBuilder toolCallFunctionArguments, ref string toolCallFunctionId, ref string toolCallFunctionType, OpenAIOutput output)
        {
            try
            {
                dynamic toolCalls = completionChunk?.choices?[0]?.delta?.tool_calls;
                string finishReason = completionChunk?.choices?[0]?.finish_reason;

                if (toolCalls != null)
                {
                    // Any chunk with tool-call deltas suppresses streaming of text for the rest of
                    // the response.
                    excludeResponseInStream = true;

                    foreach (var tc in toolCalls)
                    {
                        try
                        {
                            currentToolCallIndex = tc?.index;

                            // A new index means the previous call is complete; -1 marks that
                            // nothing has been seen yet.
                            if (previousToolCallIndex > -1 && currentToolCallIndex != previousToolCallIndex)
                            {
                                OpenAIResponseToolCall toolCall = new OpenAIResponseToolCall
                                {
                                    FunctionCall = new OpenAIResponseFunctionCall
                                    {
                                        Arguments = toolCallFunctionArguments.ToString(),
                                        Name = toolCallFunctionName
                                    },
                                    ToolId = toolCallFunctionId,
                                    ToolType = toolCallFunctionType
                                };

                                if (output.ToolCalls == null)
                                {
                                    output.ToolCalls = new System.Collections.Generic.List<OpenAIResponseToolCall>();
                                }

                                output.ToolCalls.Add(toolCall);
                                // Only the arguments are cleared; name, ID and type carry over
                                // until a later fragment supplies non-empty values.
                                toolCallFunctionArguments.Clear();
                            }

                            if (currentToolCallIndex > -1)
                            {
                                string functionName = tc?.function?.name;
                                if (!string.IsNullOrEmpty(functionName))
                                {
                                    toolCallFunctionName = (string)tc?.function?.name;
                                }

                                // Argument text arrives in pieces and is concatenated in arrival
                                // order.
                                toolCallFunctionArguments.Append(tc?.function?.arguments);

                                string toolCallId = tc?.id;
                                if (!string.IsNullOrEmpty(toolCallId))
                                {
                                    toolCallFunctionId = (string)tc?.id;
                                }

                                string type = tc?.type;
                                if (!string.IsNullOrEmpty(type))
                                {
                                    toolCallFunctionType = (string)tc?.type;
                                }

                                // Remembered so the next fragment can detect a change of index.
                                previousToolCallIndex = currentToolCallIndex;
                            }
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // Indicates that delta parentheses does not contain the key tool_calls
                        }
                    }
                }
                else if (finishReason != null && finishReason.ToString() == "tool_calls")
                {
                    excludeResponseInStream = true;

                    // If no fragment was ever seen, nothing is added at finish.
                    if (currentToolCallIndex > -1)
                    {
                        OpenAIResponseToolCall toolCall = new OpenAIResponseToolCall
                        {
                            FunctionCall = new OpenAIResponseFunctionCall
                            {
                                Arguments = toolCallFunctionArguments.ToString(),
                                Name = toolCallFunctionName
                            },
                            ToolId = toolCallFunctionId,
                            ToolType = toolCallFunctionType
                        };

                        if (output.ToolCalls == null)
                        {
                            output.ToolCalls = new System.Collections.Generic.List<OpenAIResponseToolCall>();
                        }

                        output.ToolCalls.Add(toolCall);
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Indicates that choices array does not contain the key finish_reason
            }
        }

        /// <summary>
        /// Replaces output.ToolCalls with copies of the proxy record's tool calls, field by field;
        /// a null or empty list leaves the output's tool calls untouched.
        /// </summary>
        private void PopulateToolCallDetails(ExecutePromptOutput promptOutput, OpenAIOutput output)
        {
            if (promptOutput.ToolCalls != null && promptOutput.ToolCalls.Count > 0)
            {
                output.ToolCalls = new System.Collections.Generic.List<OpenAIResponseToolCall>();

                foreach (var tc in promptOutput.ToolCalls)
                {
                    OpenAIResponseToolCall toolCall = new OpenAIResponseToolCall
                    {
                        FunctionCall = new OpenAIResponseFunctionCall
                        {
                            Name = tc.FunctionCall.Name,
                            Arguments = tc.FunctionCall.Arguments
                        },
                        ToolId = tc.ToolId,
                        ToolType = tc.ToolType
                    };

                    output.ToolCalls.Add(toolCall);
                }
            }
        }
    }    
}
