/*
 * Sends HTTP requests to a retrieval-augmented AI provider and turns each reply into a RagOutput.
 * GetResponse makes a blocking call inside RetryHandler and picks a path by HTTP verb: a plain
 * send, a polling GET through GetDataWithWait, or a polling POST through
 * PostDataWithWaitUsingProxy. For the TungstenService storage type it then parses success bodies
 * by operation type, or maps error bodies to user exceptions. GetResponseAsync posts once per
 * attempt and reads the body line by line, writing text tokens to the caller's stream while
 * collecting the full text and any tool calls. Both methods send failures through
 * ProcessExceptions, which uses the last HTTP status seen and the exception's code to throw a user
 * exception or fill error fields; timeouts become a RequestTimeout output built by HandleTimeout.
 */
#region using...

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Linq;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
using AgilityResultsErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using JsonClasses = DalsaTix.Core.Model.Integration.RagAI.JsonClasses;

#endregion

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// A generic Interface for RagAI providers
    /// </summary> 
    public class RequestResponse
    {
        /// <summary>
        /// Synchronous request with retries. The caller's requestInput is changed in place:
        /// RetryCount and Timeout are overwritten when UseTimeoutAndRetryFromRAGSettings is false.
        /// ResponseText, StatusCode OK and ResponseHeaders are set only after a successful status.
        /// When the method returns, CompleteResponseText holds the last body text read, which may
        /// be an error body or a proxy inner message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught and processed appropriately.")]
        public RagOutput GetResponse(AIRagIntegrationSettings aiRagIntegrationSettings, Uri url, RequestInput requestInput)
        {
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull("requestInput", requestInput);
            var output = new RagOutput();
            // ConditionalRetry is kept when the request carries its own timeout and retry
            // settings; otherwise it is replaced by IndefiniteRetry below.
            RetryType retryType = RetryType.ConditionalRetry;
            // These locals are declared outside the retry lambda so the catch blocks see the
            // response text and status of the last attempt when they classify the failure.
            HttpResponseMessage response = null;
            string responseText = null;
            HttpStatusCode statusCode = HttpStatusCode.OK;
            // 429 is the Too Many Requests status; it is compared as a number against the cast
            // status code.
            int tooManyRequestSatusCode = 429;
            // Set inside the attempt so that ProcessExceptions can choose the token-limit error
            // code instead of the rate-limit code for a 429.
            bool isTungstenProvider = false;

            try
            {
                // When the request has no timeout or retry settings of its own, the
                // application-wide REST retry count is used.
                if (!requestInput.UseTimeoutAndRetryFromRAGSettings)
                {
                    requestInput.RetryCount = ApplicationSettings.RestServiceRetryCount;
                    retryType = RetryType.IndefiniteRetry;
                }
                // Logged before the next line overrides the timeout, so the log shows the caller's
                // timeout even when the 100 value is then used.
                Logger.LogMessage($"Generative AI :: REQUEST :: Posting to AI with Timeout: {requestInput.Timeout} and RetryCount: {requestInput.RetryCount}");
                // Without RAG settings the timeout is forced to 100, in the units RagHttpClient
                // takes; with them the caller's value is kept.
                requestInput.Timeout = requestInput.UseTimeoutAndRetryFromRAGSettings ? requestInput.Timeout : (short)100;
                // The lambda is one attempt; RetryHandler runs it with the chosen retry type and
                // count, and every exception that leaves the lambda reaches it.
                RetryHandler.ExecuteAction(() =>
                {
                    try
                    {
                        // A new StringContent is built per attempt because it is disposed at the
                        // end of this block; it is built for every verb but sent only by PUT and
                        // POST.
                        using (var content = new StringContent(requestInput.JsonBody, Encoding.UTF8, "application/json"))
                        {
                            if (requestInput.HttpMethod == HttpMethod.Get)
                            {
                                // WaitForSuccess makes GET poll until the returned status leaves
                                // "running"; otherwise the GET is sent once.
                                if (requestInput.WaitForSuccess)
                                {
                                    response = GetDataWithWait(requestInput, url);
                                }
                                else
                                {
                                    response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers);
                                }
                            }
                            else if (requestInput.HttpMethod == HttpMethod.Delete)
                            {
                                // DELETE, like a plain GET, sends no body.
                                response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers);
                            }
                            else if (requestInput.HttpMethod == HttpMethod.Put)
                            {
                                response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers, content);
                            }
                            else
                            {
                                // Only the TungstenService storage type with the GetAnalyzeResult
                                // operation fetches by POST and polls; any other verb that is not
                                // GET, DELETE or PUT is sent once with the JSON body.
                                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.TungstenService && requestInput.RagOperationType == AIRagOperationType.GetAnalyzeResult)
                                {
                                    response = PostDataWithWaitUsingProxy(requestInput, url, content);
                                }
                                else
                                {
                                    response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers, content);
                                }
                            }
                            // The body is read with a blocking .Result before any status check, so
                            // error bodies are available to ProcessAIProxyError and, through the
                            // shared local, to ProcessExceptions.
                            responseText = response.Content.ReadAsStringAsync().Result;
                            // TungstenService-only handling: success bodies are unpacked into
                            // output fields by operation type, and error bodies are reduced to an
                            // inner message or turned into a user exception.
                            if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.TungstenService)
                            {
                                isTungstenProvider = true;
                                // Forbidden is recorded before ProcessAIProxyError can throw, so
                                // the catch block still sees 403 and ProcessExceptions reports a
                                // content-filtering error instead of a generic failure.
                                if (response.StatusCode == HttpStatusCode.Forbidden)
                                {
                                    statusCode = response.StatusCode;                                    
                                }
                                if (!response.IsSuccessStatusCode)
                                {
                                    // When the error body is JSON, this returns the proxy's inner
                                    // message or throws a mapped user exception; text that is not
                                    // JSON comes back unchanged.
                                    responseText = ProcessAIProxyError(responseText, output, requestInput.RagOperationType, statusCode, response.StatusCode);                                    
                                }
                                else
                                {
                                    ProcessAIProxyResponse(responseText, output, requestInput.RagOperationType);
                                }                                
                            }
                            // Updated for every storage type so that a failure after this point is
                            // classified by the real status.
                            statusCode = response.StatusCode;
                            if (statusCode == HttpStatusCode.Accepted || statusCode == HttpStatusCode.OK)
                            {
                                // Headers are kept only for 200 and 202, for example so a caller
                                // can read polling headers from an accepted request.
                                output.ResponseHeaders = response.Headers;
                            }
                            // ProcessStatusCode runs before EnsureSuccessStatusCode so
                            // provider-specific errors, such as the 429 message taken from the
                            // body, replace the generic HTTP exception.
                            ProcessStatusCode(responseText, statusCode, requestInput.UseTimeoutAndRetryFromRAGSettings, false);
                            // Any remaining non-2xx status throws HttpRequestException here, and
                            // the outer catch maps it using statusCode.
                            response.EnsureSuccessStatusCode();
                            // Reached only on success; StatusCode is reported as OK even when the
                            // provider answered 202 or another 2xx code.
                            output.ResponseText = responseText;
                            output.StatusCode = HttpStatusCode.OK;
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        // A timed-out send is converted to a RagIntegrationTimedOut user exception
                        // before it leaves the attempt.
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagIntegrationTimedOut, null);
                    }
                }, retryType, requestInput.RetryCount);
            }
            catch (TaskCanceledException)
            {
                // HandleTimeout returns a fresh output, so nothing gathered by earlier attempts is
                // kept.
                output = HandleTimeout();
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage($"GetResponse ProcessExceptions");
                // ProcessExceptions either throws a user exception or fills the error fields of
                // output and returns.
                ProcessExceptions(requestInput, output, responseText, statusCode, tooManyRequestSatusCode, ex, isTungstenProvider);
                Logger.LogMessage($"After GetResponse ProcessExceptions");
            }
            Logger.LogMessage($"GetResponse");
            // Set after the try block, so error bodies also reach the caller when
            // ProcessExceptions does not throw.
            output.CompleteResponseText = responseText;
            return output;
        }

        /// <summary>
        /// Asynchronous streaming request: it always sends POST, whatever requestInput.HttpMethod
        /// says, and requestInput.Timeout is not used here; cancellation comes from the caller's
        /// token linked with timoutCts. Text tokens are written line by line to outputStream and
        /// also gathered in CompleteResponseText. ResponseText holds the last chunk that carried a
        /// context, or the complete result line for the TungstenIndex search type. Tool calls are
        /// collected into output.ToolCalls.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [SuppressMessage("Microsoft.Design", "CS1998", Justification = "This method is a placeholder and will be implemented asynchronously in the future.")]
        [SuppressMessage("Microsoft.Design", "CA2007:ConsiderCallConfigureAwait", Justification = "This method is a placeholder and will be implemented asynchronously.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This method is a placeholder and will be implemented asynchronously.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dont see a way to refactor further")]
        [SuppressMessage("Microsoft.Design", "CA2000:Dispose objects before losing scope", Justification = "CancellationTokenSource is disposed in the finally block")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public async Task<RagOutput> GetResponseAsync(AIRagIntegrationSettings aiRagIntegrationSettings, Uri url, RequestInput requestInput, CancellationToken cancellationToken, Stream outputStream)
        {
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull("requestInput", requestInput);
            var output = new RagOutput();
            RetryType retryType = RetryType.ConditionalRetry;
            string responseText = null;
            HttpStatusCode statusCode = HttpStatusCode.OK;
            int tooManyRequestSatusCode = 429;
            // Linked with the caller's token for each attempt; it is cancelled after a full read
            // and on every failure path.
            using var timoutCts = new CancellationTokenSource();
            // Toggled by ProcessToolCallsFromStreamResponse: true while chunks carry tool-call
            // deltas, so text is held back from the stream, and false again when finish_reason is
            // "tool_calls".
            bool excludeResponseInStream = false;
            try
            {
                // Same retry override as the synchronous path, but the timeout is not forced here.
                if (!requestInput.UseTimeoutAndRetryFromRAGSettings)
                {
                    requestInput.RetryCount = ApplicationSettings.RestServiceRetryCount;
                    retryType = RetryType.IndefiniteRetry;
                }
                Logger.LogMessage($"Generative AI :: REQUEST :: Posting to AI with Timeout: {requestInput.Timeout} and RetryCount: {requestInput.RetryCount}");
                await new RetryHandlerAsync().ExecuteAction(async () =>
                {
                    try
                    {
                        using var content = new StringContent(requestInput.JsonBody, Encoding.UTF8, "application/json");
                        // The linked source cancels the send and the reads when either the
                        // caller's token or timoutCts fires.
                        using var cts = CancellationTokenSource.CreateLinkedTokenSource(timoutCts.Token, cancellationToken);
                        // ResponseHeadersRead returns as soon as the headers arrive, so the body
                        // can be consumed as a stream; the response is disposed at the end of the
                        // attempt.
                        using var response = await RagHttpClient.SendAsync(HttpMethod.Post, url, HttpCompletionOption.ResponseHeadersRead, cts.Token, requestInput.Headers, content);
                        string responsestring = string.Empty;
                        // For TungstenService errors the body is read here; responsestring then
                        // holds the proxy's inner message, or ProcessAIProxyError throws.
                        if (!response.IsSuccessStatusCode && aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.TungstenService)
                        {
                            responseText = await response.Content.ReadAsStringAsync();

                            // The proxy may wrap the real error text in a "Value" property; it is
                            // unwrapped when present, and otherwise the raw text is kept.
                            if (JsonConverter.IsJsonFormat(responseText))
                            {
                                var jsonHttpResponse = JObject.Parse(responseText);
                                responseText = jsonHttpResponse["Value"]?.ToString() ?? responseText;
                            }
                            responsestring = ProcessAIProxyError(responseText, output, requestInput.RagOperationType, statusCode, response.StatusCode);
                        }
                        // Set before ProcessStatusCode so that a throw from there, or from
                        // EnsureSuccessStatusCode, is classified by this status.
                        statusCode = response.StatusCode;
                        if (statusCode == HttpStatusCode.Accepted || statusCode == HttpStatusCode.OK)
                        {
#pragma warning disable
                            output.ResponseHeaders = response.Headers;
#pragma warning restore
                        }
                        // isFromAsync true skips the synchronous 429 check, so only
                        // AIErrorHandler.ProcessStatusCode applies; responseText can still be null
                        // here when the provider is not TungstenService.
                        ProcessStatusCode(responseText, statusCode, useTimeoutAndRetryFromRAGSettings: false, isFromAsync: true);
                        // On failure the body, or the proxy message already extracted, is stored
                        // in responseText so that ProcessExceptions can build an error message
                        // from it before EnsureSuccessStatusCode throws.
                        if (!response.IsSuccessStatusCode)
                        {
                            if (string.IsNullOrEmpty(responsestring))
                            {
                                responseText = await response.Content.ReadAsStringAsync();
                            }
                            else
                            {
                                responseText = responsestring;
                            }
                            response.EnsureSuccessStatusCode();
                        }
                        // Set before streaming starts; a failure while reading still goes to
                        // ProcessExceptions, which may override it.
                        output.StatusCode = HttpStatusCode.OK;
                        // The writer encodes UTF-8 without a byte order mark, throws on invalid
                        // characters, uses a 1024-character buffer and leaves the caller's stream
                        // open when it is disposed.
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var streamReader = new StreamReader(stream))
                        using (var streamWriter = new StreamWriter(outputStream, new UTF8Encoding(false, true), 1024, true))
                        {
                            // Tool-call state shared across chunks: -1 means no tool call seen
                            // yet; name, id and type keep their last non-empty value, and the
                            // arguments builder collects fragments of the current call.
                            var currentToolCallIndex = -1;
                            var previousToolCallIndex = -1;
                            var toolCallFunctionName = string.Empty;
                            StringBuilder toolCallFunctionArguments = new StringBuilder();
                            var toolCallFunctionId = string.Empty;
                            var toolCallFunctionType = string.Empty;

                            while (!streamReader.EndOfStream)
                            {
                                // Caller cancellation stops reading but keeps what was collected,
                                // and the output is returned with StatusCode OK.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    break;
                                }
                                var token = await streamReader.ReadLineAsync();
                                // TungstenIndex streams plain text lines, except for one line that
                                // starts with the first marker string and carries the complete
                                // result JSON.
                                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagSearchType == AIRagSearchType.TungstenIndex)
                                {
                                    if (token.StartsWith("3cdf009f-3d1b-48ba-aa37-0f18de2075a8"))
                                    {
                                        // Both marker strings are removed so the rest deserializes
                                        // as ExecuteSearchOutput; that line is kept out of the
                                        // stream and out of CompleteResponseText.
                                        var completeResponseJson = token.Replace("3cdf009f-3d1b-48ba-aa37-0f18de2075a8", string.Empty).Replace("70172e89-3da1-4a50-9172-0f6a3f397a73", string.Empty);
                                        var orchestratorResponse = JsonConvert.DeserializeObject<ExecuteSearchOutput>(completeResponseJson);
                                        output.ResponseText = completeResponseJson;
                                        PopulateToolCallDetails(orchestratorResponse, output);
                                        continue;
                                    }
                                    // Plain lines are appended to CompleteResponseText without a
                                    // newline but written to the stream with one, and flushed per
                                    // line so the consumer sees each token at once;
                                    // excludeResponseInStream does not apply in this branch.
                                    output.CompleteResponseText += token;
                                    await streamWriter.WriteLineAsync(token);
                                    await streamWriter.FlushAsync();
                                    continue;
                                }
                                else
                                {
                                    // Other search types use server-sent-event framing: only lines
                                    // starting with "data: " carry JSON, so blank lines and other
                                    // fields are skipped.
                                    if (string.IsNullOrWhiteSpace(token) || !token.StartsWith("data: "))
                                    {
                                        continue;
                                    }
                                    var jsonString = token.Substring("data: ".Length);
                                    // The "[DONE]" sentinel ends reading even if more lines
                                    // follow.
                                    if (jsonString.Trim() == "[DONE]")
                                    {
                                        break;
                                    }
                                    dynamic completionChunk = JsonConvert.DeserializeObject<dynamic>(jsonString);
                                    // Tool calls are processed before the text is extracted, so
                                    // excludeResponseInStream is already up to date for this
                                    // chunk.
                                    ProcessToolCallsFromStreamResponse(completionChunk, ref excludeResponseInStream, ref currentToolCallIndex, ref previousToolCallIndex, ref toolCallFunctionName, toolCallFunctionArguments, ref toolCallFunctionId, ref toolCallFunctionType, output);
                                    //Ensure that OpenAI content is allowed in stream.
                                    string source = string.Empty;
                                    // Indexing choices[0] can throw when a chunk has no choices;
                                    // the bare catch then leaves source empty and the chunk adds
                                    // no text.
                                    try
                                    {
                                        source = completionChunk?.choices[0]?.delta?.content; // Extract the "content" property
                                        // A chunk with delta.context stores its whole JSON as
                                        // ResponseText; a later such chunk replaces an earlier
                                        // one.
                                        if (completionChunk?.choices[0]?.delta?.context != null) // Extract the "context" property
                                        {
                                            output.ResponseText = jsonString;
                                        }
                                    }
                                    catch
                                    {
                                        //No context - Do nothing - Then it is a Open AI response
                                    }
                                    // Text is added to CompleteResponseText even when
                                    // WriteTokenIfAllowed holds it back from the stream.
                                    if (!string.IsNullOrEmpty(source))
                                    {
                                        output.CompleteResponseText += source;
                                        await WriteTokenIfAllowed(source, streamWriter, cancellationToken, excludeResponseInStream);
                                    }
                                }
                            }
                        }
                        // After a full read the timeout source is cancelled and disposed inside
                        // the attempt.
                        timoutCts.Cancel();
                        timoutCts.Dispose();
                    }
                    catch (TaskCanceledException)
                    {
                        // Same conversion of a timed-out send into a RagIntegrationTimedOut user
                        // exception as in GetResponse.
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagIntegrationTimedOut, null);
                    }
                }, retryType, requestInput.RetryCount);
            }
            catch (TaskCanceledException)
            {
                // The timeout source is cancelled on every failure path before the output is
                // built.
                timoutCts.Cancel();
                timoutCts.Dispose();
                output = HandleTimeout();
            }
            catch (System.Exception ex)
            {
                timoutCts.Cancel();
                timoutCts.Dispose();
                // isTungstenProvider is always false here, so a 429 maps to the rate-limit codes
                // and never to the token-limit code.
                ProcessExceptions(requestInput, output, responseText, statusCode, tooManyRequestSatusCode, ex, false);
            }
            return output;
        }

        /// <summary>
        /// Writes the token with a newline and flushes it at once, unless the caller cancelled or
        /// tool-call deltas are being held back; a dropped token is still counted in
        /// CompleteResponseText by the caller.
        /// </summary>
        private async Task WriteTokenIfAllowed(string token, StreamWriter writer, CancellationToken cancellationToken, bool excludeResponseInStream)
        {
            if (cancellationToken.IsCancellationRequested || excludeResponseInStream)
            {
                return;
            }
            await writer.WriteLineAsync(token);
            await writer.FlushAsync();
        }

        private void ProcessStatusCode(string responseText, HttpStatusCode statusCode, bool useTimeoutAndRetryFromRAGSettings, bool isFromAsync)
        {
            int tooManyRequestSatusCode = 429;
            // Example: a synchronous call with UseTimeoutAndRetryFromRAGSettings false that gets
            // 429 throws a user exception whose text is error.message from the JSON body; async
            // calls and calls with RAG settings skip this check.
            if (!isFromAsync && !useTimeoutAndRetryFromRAGSettings && (int)statusCode == tooManyRequestSatusCode)
                throw ExceptionHandler.CreateUserException(GetErrorMessageFromResponseText(responseText, null, getManyRequestErrorMessage: true));
            // Every status that passes the 429 check is then given to
            // AIErrorHandler.ProcessStatusCode.
            AIErrorHandler.ProcessStatusCode(statusCode);
        }

        /// <summary>
        /// Maps a failed request to a user exception, or fills output and returns. It returns
        /// normally for NotFound when ThrowNotFoundError is false, for Forbidden, and for an
        /// ApplicationException; every other path throws. The checks run in a fixed order:
        /// NotFound, proxy timeout, bad request or invalid operation, Unauthorized, 429, Forbidden,
        /// then the generic fallback. statusCode is the last status the attempt saw, so a failure
        /// before any response arrives is classified with the initial OK and falls to the generic
        /// branch.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        private void ProcessExceptions(RequestInput requestInput, RagOutput output, string responseText, HttpStatusCode statusCode, int tooManyRequestSatusCode, System.Exception ex, bool isTungstenProvider)
        {
            // Computed first, for every status; GetErrorMessageFromResponseText can also log a
            // JSON body as a fault unless the exception's code is excluded by ShouldLogException.
            string errorMessage = GetErrorMessageFromResponseText(responseText, ex);
            // NotFound records the status, message and body on the output; it throws only when the
            // request asks for it.
            if (statusCode == HttpStatusCode.NotFound)
            {
                output.StatusCode = statusCode;
                output.ErrorMessage = ex.Message;
                output.ResponseText = responseText;

                if (requestInput.ThrowNotFoundError)
                {
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        throw ExceptionHandler.CreateUserException(errorMessage);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagItemNotFound, ex);
                    }
                }
            }
            else
            {
                // The exception's HResult is compared with the unchecked int form of the error
                // code enum value.
                if (ex.HResult == unchecked((int)AgilityResultsErrorCodes.RagServerTimedOut)) //for proxy
                {
                    throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagServerTimedOut, ex);
                }

                // An invalid-operation code is checked inside this branch before the operation
                // type, so it wins over a plain 400.
                if (statusCode == HttpStatusCode.BadRequest || ex.HResult == unchecked((int)AgilityResultsErrorCodes.RagInvalidOperationOnIndex))
                {
                    if (ex.HResult == unchecked((int)AgilityResultsErrorCodes.RagInvalidOperationOnIndex))
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagInvalidOperationOnIndex);
                    }

                    if (requestInput.RagOperationType == AIRagOperationType.DeleteDocumentByFilter)
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagMalformedFilter, ex, requestInput.IndexName);
                    }
                    else if (requestInput.RagOperationType == AIRagOperationType.CreateEmbedding && errorMessage.Contains("Invalid value for 'dimensions' = "))
                    {
                        // Example: "Invalid value for 'dimensions' = 2000. This model supports up
                        // to 1536" splits on "." into two parts; the last space-separated word of
                        // the second part, "1536", is reported as the dimension.
                        string[] elements = errorMessage.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                        if (elements.Length > 1)
                        {
                            string faultyDimension = elements[1].Split(' ').Last();
                            if (!string.IsNullOrWhiteSpace(faultyDimension))
                            {
                                throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagEmbeddingsModelDimensionMismatch, ex, faultyDimension, requestInput.IndexName);
                            }
                        }
                        // Reached when the message has fewer than two sentences or the extracted
                        // word is blank.
                        throw ExceptionHandler.CreateUserException(errorMessage);
                    }
                    else if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        // Other bad requests use the provider's message if one was found;
                        // otherwise a generic invalid-request error naming the operation.
                        throw ExceptionHandler.CreateUserException(errorMessage);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagInvalidRequest, ex, requestInput.RagOperationType.ToString());
                    }
                }

                // Unauthorized is mapped by operation type: document save for Analyze, settings
                // for CreateEmbedding, and a generic unauthorized error for the rest.
                if (statusCode == HttpStatusCode.Unauthorized)
                {
                    if (requestInput.RagOperationType == AIRagOperationType.Analyze)
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagSaveDocumentAuthFailure);
                    }
                    else if (requestInput.RagOperationType == AIRagOperationType.CreateEmbedding)
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagSettingsAuthFailure);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagHttpRequestUnauthorized, ex);
                    }
                }

                // 429 with a message uses the token-limit code for TungstenService (set only by
                // the synchronous path) or the rate-limit code, with the message as argument;
                // without a message a generic rate-limit error is thrown.
                if ((int)statusCode == tooManyRequestSatusCode)
                {
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        if(isTungstenProvider)
                        {
                            throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.SapientEmbeddingExceedTokenLimit, ex, errorMessage);
                        }
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagItemCreationRateLimit, ex, errorMessage);
                    }
                    throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagItemCreationRateLimitExceeded, ex);
                }

                // Forbidden is not thrown: the output carries the content-filtering error code and
                // its message string.
                if (statusCode == HttpStatusCode.Forbidden)
                {
                    output.StatusCode = HttpStatusCode.Forbidden;
                    output.ErrorCode = AgilityResultsErrorCodes.AIProviderContentFilteringError;
                    output.ErrorMessage = ErrorStrings.GetErrorString(AgilityResultsErrorCodes.AIProviderContentFilteringError);
                    return;
                }

                // Fallback for any other status: an ApplicationException passes its error code to
                // the output and returns; otherwise the exception is rethrown wrapped, with an
                // inner WebException taking priority.
                output.ErrorMessage = ex.Message;
                output.StatusCode = HttpStatusCode.InternalServerError;
                if (ex is ApplicationException)
                {
                    output.ErrorCode = ((ApplicationException)ex).ErrorCode;
                    return;
                }
                if (ex.InnerException != null && ex.InnerException is WebException)
                {
                    throw ExceptionHandler.CreateException(ex.InnerException, ex.InnerException.Message);
                }
                throw ExceptionHandler.CreateException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Returns an error message only for a JSON body whose error object has a code; a body that
        /// is not JSON, or has no error.code, gives an empty string. For 429 mode the raw
        /// error.message is returned; for OperationNotAllowed one field name is removed from the
        /// message; for a non-empty code a nested JSON message is looked for; for an empty code the
        /// "TA_SYSTEM_" prefix is stripped.
        /// </summary>
        private string GetErrorMessageFromResponseText(string responseText, System.Exception ex, bool getManyRequestErrorMessage = false)
        {
            string errorMessageResult = string.Empty;
            bool shouldLogException = ShouldLogException(ex);
            if (JsonConverter.IsJsonFormat(responseText))
            {
                var jsonHttpResponse = JObject.Parse(responseText);
                // Any JSON body is logged as a fault, before its shape is checked, unless the
                // exception is excluded or this is the 429 message lookup.
                if (shouldLogException && !getManyRequestErrorMessage)
                {
                    ExceptionHandler.LogUserExceptionAndProcessAsFault(new UserException(responseText));
                }
                if (jsonHttpResponse["error"] != null && jsonHttpResponse["error"]["code"] != null)
                {
                    if (getManyRequestErrorMessage)
                    {
                        return jsonHttpResponse["error"]["message"].ToString();
                    }
                    else
                    {
                        if (jsonHttpResponse["error"]["code"].ToString() == "OperationNotAllowed")
                        {
                            string textToRemove = "'TA_SYSTEM_CHUNK_VECTORS',";
                            return jsonHttpResponse["error"]["message"].ToString().Replace(textToRemove, string.Empty);
                        }
                        else if (!string.IsNullOrEmpty(jsonHttpResponse["error"]["code"].ToString()))
                        {
                            // When no nested message is found, control falls through and an empty
                            // string is returned.
                            string actualErrorMessage = GetActualErrorMessage(jsonHttpResponse);
                            if (!string.IsNullOrEmpty(actualErrorMessage))
                            {
                                return actualErrorMessage;
                            }
                        }
                        else if (string.IsNullOrEmpty(jsonHttpResponse["error"]["code"].ToString()))
                        {
                            return jsonHttpResponse["error"]["message"].ToString().Replace("TA_SYSTEM_", string.Empty);
                        }

                    }
                }
            }
            return errorMessageResult;
        }

        /// <summary>
        /// Returns false only for a UserException carrying one of the two listed codes; a null or
        /// any other exception gives true.
        /// </summary>
        private bool ShouldLogException(System.Exception ex)
        {
            bool shouldLogException = true;  // Assume we want to log by default
            if (ex is UserException userEx &&
                (userEx.ErrorCode == AgilityResultsErrorCodes.DynamicIndexNameIsNotValid ||  //Generic -> Dynamic index name is longer than 128 (Messes up our slack channel)
                 userEx.ErrorCode == AgilityResultsErrorCodes.RagUnknownPromptResult)) //Message needs clean up
            {
                shouldLogException = false;
            }
            return shouldLogException;
        }

        /// <summary>
        /// Looks inside error.message for an embedded {"error": ...} object and returns its inner
        /// message. Example: a message containing {"error":{"message":"Bad input\r\n"}}, with the
        /// backslashes as literal characters, gives "Bad input". A missing or unparsable embedded
        /// object gives an empty string or null.
        /// </summary>
        private string GetActualErrorMessage(JObject reader)
        {
            string? errorMessage = reader["error"]?["message"]?.ToString();
            string actualErrorMessage = string.Empty;
            if (!string.IsNullOrEmpty(errorMessage))
            {
                string? jsonMessage = ExtractJsonObject(errorMessage, "{\"error\":");
                if (!string.IsNullOrEmpty(jsonMessage))
                {
                    try
                    {
                        // Removes the literal four-character sequence backslash r backslash n, not
                        // real line breaks; a JsonReaderException leaves the result empty.
                        actualErrorMessage = JObject.Parse(jsonMessage)["error"]?["message"]?.ToString().Replace("\\r\\n", string.Empty);
                    }
                    catch (JsonReaderException)
                    {
                        //error ignored
                    }
                }
            }
            return actualErrorMessage;
        }

        // Method to extract a JSON object from a text segment.
        private string? ExtractJsonObject(string text, string jsonStartToken)
        {
            // Find the start of the JSON object in the given text.
            int startIndex = text.IndexOf(jsonStartToken, StringComparison.Ordinal);
            if (startIndex < 0)
            {
                return null; // No JSON object found.
            }

            // Counts braces from the start token until they balance. Example: in x
            // {"error":{"a":1}} y the count goes 1, 2, 1, 0 and stops at the last brace, so
            // exactly the object is returned. Braces inside string values are counted too.
            int braceCount = 0;
            int endIndex = -1;

            // Scan for the matching closing brace.
            for (int i = startIndex; i < text.Length; i++)
            {
                if (text[i] == '{')
                {
                    braceCount++;
                }
                else if (text[i] == '}')
                {
                    braceCount--;
                }

                if (braceCount == 0)
                {
                    endIndex = i;
                    break;
                }
            }

            // When the braces never balance, endIndex stays -1 and null is returned.
            if (endIndex > startIndex)
            {
                // Extract the JSON substring.
                return text.Substring(startIndex, endIndex - startIndex + 1);
            }
            return null;
        }

        /// <summary>
        /// Adds each key of the collection to the client's default headers, which are then sent
        /// with every later request made by that client.
        /// </summary>
        private void AddHeaders(System.Collections.Specialized.NameValueCollection headers, HttpClient httpClient)
        {
            foreach (string key in headers)
            {
                httpClient.DefaultRequestHeaders.Add(key, headers[key]);
            }
        }

        /// <summary>
        /// Polls a GET until the JSON "status" leaves "running", sleeping one second between
        /// requests, for at most AnalyzeResultRetryCount extra requests. Example: with a count of 5
        /// and a job that stays running, 6 requests are made over about 5 seconds and
        /// RagUnknownAnalyzeResult is thrown. A failed first response, or a body that is not JSON,
        /// is returned without polling.
        /// </summary>
        private HttpResponseMessage GetDataWithWait(RequestInput requestInput, Uri url)
        {
            var response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers);
            string responseText = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode && JsonConverter.IsJsonFormat(responseText))
            {
                var jsonHttpResponse = JObject.Parse(responseText);
                string currentStatus = jsonHttpResponse["status"].ToString();
                int count = 0;
                // The running test ignores case; the final test below compares "succeeded"
                // exactly.
                while (currentStatus.ToUpperInvariant() == "running".ToUpperInvariant() && count < ApplicationSettings.AnalyzeResultRetryCount) //- Can't do with index exists
                {
                    Thread.Sleep(1000);
                    count++;
                    response = RagHttpClient.SendAsyncWithGetAwaiter(requestInput.HttpMethod, url, requestInput.Timeout, requestInput.Headers);
                    responseText = response.Content.ReadAsStringAsync().Result;
                    // A failed poll is returned as it is, so GetResponse handles its status.
                    if (!response.IsSuccessStatusCode)
                    {
                        return response;
                    }

                    jsonHttpResponse = JObject.Parse(responseText);
                    currentStatus = jsonHttpResponse["status"].ToString();
                }
                // Any final status other than "succeeded", including one that is still running
                // when the count runs out, raises RagUnknownAnalyzeResult.
                if (currentStatus != "succeeded") //- Can't do with index exists
                {
                    throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagUnknownAnalyzeResult);
                }
            }
            return response;
        }

        /// <summary>
        /// POST version of the polling loop for the proxy, where the analyze JSON is wrapped in
        /// AnalyzeResultOutput.Result. A failed first response is returned without polling.
        /// </summary>
        private HttpResponseMessage PostDataWithWaitUsingProxy(RequestInput requestInput, Uri url, StringContent httpContent)
        {
            var response = RagHttpClient.SendAsyncWithGetAwaiter(HttpMethod.Post, url, requestInput.Timeout, requestInput.Headers, httpContent);
            string responseText = response.Content.ReadAsStringAsync().Result;
            bool isSuccessStatusCode = true;

            if (response.IsSuccessStatusCode)
            {
                // A null deserialization skips polling, and the response is returned as it came.
                var proxyResponse = JsonConvert.DeserializeObject<AnalyzeResultOutput>(responseText);
                if (proxyResponse != null)
                {
                    responseText = proxyResponse.Result;

                    var jsonHttpResponse = JObject.Parse(responseText);
                    string currentStatus = jsonHttpResponse["status"].ToString();
                    int count = 0;
                    HttpStatusCode statusCodeTemp = HttpStatusCode.OK;
                    var resultOutput = new RagOutput();
                    while (currentStatus.ToUpperInvariant() == "running".ToUpperInvariant() && count < ApplicationSettings.AnalyzeResultRetryCount) //- Can't do with index exists
                    {
                        Thread.Sleep(1000);
                        count++;
                        // Each poll re-posts JsonBody with a new StringContent instead of reusing
                        // the content that was already sent.
                        using (var httpContentInput = new StringContent(requestInput.JsonBody, Encoding.UTF8, "application/json"))
                        {
                            response = RagHttpClient.SendAsyncWithGetAwaiter(HttpMethod.Post, url, requestInput.Timeout, requestInput.Headers, httpContentInput);
                            responseText = response.Content.ReadAsStringAsync().Result;
                            if (response.IsSuccessStatusCode)
                            {
                                proxyResponse = JsonConvert.DeserializeObject<AnalyzeResultOutput>(responseText);
                                if (proxyResponse != null)
                                {
                                    responseText = proxyResponse.Result;
                                }

                                // An empty Result keeps the previous parsed document, so the
                                // status stays what the last poll read.
                                if (!String.IsNullOrEmpty(responseText))
                                {
                                    jsonHttpResponse = JObject.Parse(responseText);
                                }

                                currentStatus = jsonHttpResponse["status"].ToString();
                            }
                            else
                            {
                                // A failed poll stops the loop and the failing response is
                                // returned so that GetResponse handles its status;
                                // ProcessAIProxyError may throw first, and its result goes into a
                                // scratch output.
                                isSuccessStatusCode = false;

                                responseText = ProcessAIProxyError(responseText, resultOutput, AIRagOperationType.GetAnalyzeResult, statusCodeTemp, response.StatusCode);
                                break;
                            }
                        }
                    }
                    // The succeeded check is skipped after a failed poll so that the HTTP failure,
                    // not RagUnknownAnalyzeResult, is reported.
                    if (isSuccessStatusCode && currentStatus != "succeeded") //- Can't do with index exists
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagUnknownAnalyzeResult);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Builds a new output with RequestTimeout and the provider-timeout message; ResponseText
        /// and CompleteResponseText stay unset at this point.
        /// </summary>
        private RagOutput HandleTimeout()
        {
            RagOutput ragResponse = new RagOutput();
            ragResponse.ErrorMessage = ErrorStrings.GetErrorString(AgilityResultsErrorCodes.RagProviderRequestTimedOut);
            ragResponse.StatusCode = HttpStatusCode.RequestTimeout;
            return ragResponse;
        }

        /// <summary>
        /// Maps a JSON error body from the proxy to a user exception. Four ErrorCode strings each
        /// throw a specific error code. Any other code returns InnerErrorMessage when it is not
        /// blank, and otherwise throws with ErrorMessage. Text that is not JSON, or that
        /// deserializes to null, is returned unchanged.
        /// </summary>
        private string ProcessAIProxyError(string responseText, RagOutput output, AIRagOperationType ragOperationType, HttpStatusCode statusCode, HttpStatusCode responseStatusCode)
        {
            if (JsonConverter.IsJsonFormat(responseText))
            {
                var proxyError = JsonConvert.DeserializeObject<ErrorOutput>(responseText);
                if (proxyError != null)
                {
                    // The proxy's ErrorCode arrives as a string and is compared as text.
                    if (proxyError.ErrorCode == "-2147199981")
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagServerTimedOut);
                    }
                    else if (proxyError.ErrorCode == "-2147199955")
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.DynamicIndexNameIsNotValid);
                    }
                    else if (proxyError.ErrorCode == "-2147199977")
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagInvalidOperationOnIndex);
                    }
                    else if (proxyError.ErrorCode == "-2146233088")
                    {
                        throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagProxyServiceInvalidDocumentURI);
                    }
                    statusCode = responseStatusCode;
                    if (!string.IsNullOrWhiteSpace(proxyError.InnerErrorMessage))
                    {
                        return proxyError.InnerErrorMessage;
                    }
                    throw ExceptionHandler.CreateUserException(proxyError.ErrorMessage);
                }
                return responseText;
            }

            return responseText;
        }

        /// <summary>
        /// Copies fields from a successful proxy body into output by operation type; other
        /// operation types, and bodies that are not JSON, leave output unchanged.
        /// </summary>
        private void ProcessAIProxyResponse(string responseText, RagOutput output, AIRagOperationType ragOperationType)
        {

            Logger.LogMessage($"ProcessAIProxyResponse responseText{responseText}");
            if (JsonConverter.IsJsonFormat(responseText))
            {
                if (ragOperationType == AIRagOperationType.CreateEmbedding)
                {
                    var embeddingOutput = JsonConvert.DeserializeObject<CreateEmbeddingsOutput>(responseText);
                    if (embeddingOutput != null)
                    {

                        var jsonHttpResponse = JObject.Parse(responseText);

                        // TotalTokens is input plus output tokens, for example 120 + 0 = 120 for
                        // an embedding call.
                        output.TotalTokens = embeddingOutput.InputTokensUsed + embeddingOutput.OutputTokensUsed;
                        // EmbeddedString holds the "embeddings" array as raw JSON text, while
                        // EmbeddingCount comes from the typed copy.
                        output.EmbeddedString = jsonHttpResponse["embeddings"].ToString();
                        output.EmbeddingCount = embeddingOutput.Embeddings.Count;
                    }
                }
                else if (ragOperationType == AIRagOperationType.Analyze)
                {
                    Logger.LogMessage($"ProcessAIProxyResponse Analyze start{responseText}");
                    var analyzeResponse = JsonConvert.DeserializeObject<AnalyzeDocumentOutput>(responseText);
                    if (analyzeResponse != null)
                    {
                        output.ResultId = analyzeResponse.ResultId;
                        Logger.LogMessage($"ProcessAIProxyResponse Analyze ResultId{output.ResultId}");
                    }
                    Logger.LogMessage($"ProcessAIProxyResponse Analyze end{responseText}");
                }
                else if (ragOperationType == AIRagOperationType.GetAnalyzeResult)
                {
                    var analyzeResultResponse = JsonConvert.DeserializeObject<AnalyzeResultOutput>(responseText);
                    if (analyzeResultResponse != null)
                    {
                        output.ResponseText = analyzeResultResponse.Result;
                    }
                }
                else if (ragOperationType == AIRagOperationType.Search)
                {
                    var searchResponse = JsonConvert.DeserializeObject<IndexSearchOutput>(responseText);
                    if (searchResponse != null)
                    {
                        output.Context = searchResponse.Context;
                        output.Count = searchResponse.Count;
                        // Each search value keeps only Score and UniqueId; other chunk fields are
                        // not copied.
                        output.Values = new List<JsonClasses.DocumentChunk>();
                        foreach (var value in searchResponse.Values)
                        {
                            output.Values.Add(new JsonClasses.DocumentChunk
                            {
                                Score = value.Score,
                                UniqueId = value.UniqueId,
                            });
                        }
                    }
                }
                else if (ragOperationType == AIRagOperationType.ExecutePrompt)
                {
                    var promptOutput = JsonConvert.DeserializeObject<ExecuteSearchOutput>(responseText);
                    if (promptOutput != null)
                    {
                        // A ResultId means the prompt is still being processed: only the id and
                        // status are returned, for a later fetch.
                        if (!string.IsNullOrEmpty(promptOutput.ResultId))
                        {
                            output.ResultId = promptOutput.ResultId;
                            output.ResultStatus = (ExecutePromptResultStatus)(int)promptOutput.ResultStatus;
                        }
                        else if (promptOutput.ResultStatus == (short)ExecutePromptResultStatus.Completed)
                        {
                            // Example: 100 input, 40 output and 20 cached input tokens give a
                            // TotalTokens of 160.
                            output.TotalTokens = promptOutput.InputTokensUsed + promptOutput.OutputTokensUsed + promptOutput.InputCachedTokensUsed;
                            foreach (var choice in promptOutput.Choices)
                            {
                                // Citations stay null when the choice has none.
                                var citations = choice.Citations?.Select(citation => new JsonClasses.Citation
                                {
                                    Content = citation.Content,
                                    Title = citation.Title,
                                    Url = citation.Url,
                                    FilePath = citation.FilePath,
                                    ChunkId = citation.ChunkId,
                                    DocumentId = citation.DocumentId
                                }).ToList();
                                output.Choices.Add(new JsonClasses.Choice
                                {
                                    Index = choice.Index,
                                    FinishReason = choice.FinishReason,
                                    Message = new JsonClasses.RagMessage
                                    {
                                        Role = choice.Role,
                                        EndTurn = choice.EndTurn,
                                        Content = choice.Content,
                                        Context = new JsonClasses.RagContext
                                        {
                                            Intent = choice.Intent,
                                            Citations = citations
                                        }
                                    },
                                });
                            }
                        }
                        else
                        {
                            // A prompt result with neither a ResultId nor Completed status is an
                            // unknown result; ShouldLogException keeps this code out of the fault
                            // log.
                            throw ExceptionHandler.CreateUserException(AgilityResultsErrorCodes.RagUnknownPromptResult);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds tool calls from streamed fragments keyed by index. When a fragment's index
        /// differs from the previous one, the call built so far is added to output.ToolCalls and
        /// the argument builder is cleared; the last call is added when finish_reason is
        /// "tool_calls". Example: fragments (0, name f, args {"a"), (0, args :1}), (1, name g, args
        /// {}) then the finish chunk add f with {"a":1} when index 1 arrives, and g with {} at the
        /// finish. Name, id and type are not reset between calls, so each keeps its last non-empty
        /// value.
        /// </summary>
        private void ProcessToolCallsFromStreamResponse(dynamic completionChunk, ref bool excludeResponseInStream, ref int currentToolCallIndex, ref int previousToolCallIndex,
            ref string toolCallFunctionName, StringBuilder toolCallFunctionArguments, ref string toolCallFunctionId, ref string toolCallFunctionType, RagOutput output)
        {
            try
            {
                var toolCall = completionChunk?.choices[0]?.delta?.tool_calls;
                string finishReason = completionChunk?.choices[0]?.finish_reason;
                if (toolCall != null)
                {
                    // Text is held back from the stream while tool-call deltas arrive.
                    excludeResponseInStream = true;

                    foreach (dynamic toolCallElement in toolCall)
                    {
                        try
                        {
                            // index -1 stays "none seen", so the first fragment never adds a call.
                            currentToolCallIndex = toolCallElement?.index;
                            if (previousToolCallIndex > -1 && currentToolCallIndex != previousToolCallIndex)
                            {
                                var toolCalFuncObj = new OpenAIResponseToolCall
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
                                    output.ToolCalls = new List<OpenAIResponseToolCall>();
                                }
                                output.ToolCalls.Add(toolCalFuncObj);
                                toolCallFunctionArguments.Clear();
                            }
                            if (currentToolCallIndex > -1)
                            {
                                if (!string.IsNullOrEmpty((string)toolCallElement.function?.name))
                                {
                                    toolCallFunctionName = toolCallElement.function?.name;
                                }
                                // Argument fragments are appended for every fragment, so a call's
                                // JSON is built piece by piece.
                                toolCallFunctionArguments.Append(toolCallElement.function?.arguments);
                                if (!string.IsNullOrEmpty((string)toolCallElement.id))
                                {
                                    toolCallFunctionId = toolCallElement.id;
                                }
                                if (!string.IsNullOrEmpty((string)toolCallElement.type))
                                {
                                    toolCallFunctionType = toolCallElement.type;
                                }
                                previousToolCallIndex = currentToolCallIndex;
                            }                            
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            //Do nothing
                        }
                    }
                }
                else if (finishReason != null && finishReason.ToString() == "tool_calls")
                {
                    // Text may be written to the stream again from this chunk on.
                    excludeResponseInStream = false;
                    // Nothing is added if no tool-call fragment was ever seen.
                    if (currentToolCallIndex > -1)
                    {
                        var toolCalFuncObj = new OpenAIResponseToolCall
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
                            output.ToolCalls = new List<OpenAIResponseToolCall>();
                        }
                        output.ToolCalls.Add(toolCalFuncObj);
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Replaces output.ToolCalls with a copy of the final result's tool calls; when there are
        /// none, output is left as it is.
        /// </summary>
        private void PopulateToolCallDetails(ExecuteSearchOutput promptOutput, RagOutput output)
        {
            if (promptOutput.ToolCalls != null && promptOutput.ToolCalls.Count > 0)
            {
                output.ToolCalls = new();
                foreach (var toolCall in promptOutput.ToolCalls)
                {
                    var toolCalFuncObj = new OpenAIResponseToolCall
                    {
                        FunctionCall = new OpenAIResponseFunctionCall
                        {
                            Name = toolCall.FunctionCall.Name,
                            Arguments = toolCall.FunctionCall.Arguments
                        },
                        ToolId = toolCall.ToolId,
                        ToolType = toolCall.ToolType
                    };
                    output.ToolCalls.Add(toolCalFuncObj);
                }
            }
        }
    }
}
