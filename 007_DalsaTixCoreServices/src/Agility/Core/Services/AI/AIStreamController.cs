/*
 * Exposes two POST endpoints that stream AI output to the client: a generative chat prompt, which
 * is routed to an MCP client path when MCP server IDs are supplied, and a RAG search. Each
 * endpoint first copies selected request headers into request cookies and reads a session id
 * header. It then returns a PushStreamContent whose callback hands the raw output stream to
 * AIService, which writes its own streamed content there. When the service call finishes, the
 * final result is serialized to JSON and written once more between two fixed marker strings,
 * unless the request was cancelled. Exceptions go to the same stream in the same wrapped form.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Agility.Core.Services.AI
{
    /// <summary>
    /// This class has all the streaming endpoints which are used by Generic AI and RAG AI services.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class AIStreamController : ApiController
    {
        /// <summary>
        /// Execute Generative AI chat prompt / with MCP server.
        /// </summary>
        /// <param name="request"> GenerativeAIChatPromptInputs request</param>
        /// <param name="cancellationToken">cancellationToken</param>
        /// <returns> HttpResponseMessage.</returns>
        [HttpPost]
        [Route("services/core/ai/chatprompt/execute")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught for logging purposes")]
        public HttpResponseMessage ExecuteGenerativeAIChatPromptAsync([FromBody] GenerativeAIChatPromptInputs request, CancellationToken cancellationToken)
        {
            AIService aiService = new AIService();
            GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();
            // The session id and cookie work happen here, while the action runs; the stream
            // callback below runs only later, once the response content is being pushed.
            string sessionId = AddNecessaryCookiesAndGetSessionId();
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new PushStreamContent(async (Stream outputStream, HttpContent content, TransportContext context) =>
                {
                    // The writer wraps the same stream the service writes to, so its final line
                    // lands after everything the service already streamed. Disposing it in the
                    // finally block also closes the output stream, which ends the pushed response.
                    var writer = new StreamWriter(outputStream);
                    try
                    {
                        // A non-null, non-empty MCPServerIDs list selects the MCP client path; a
                        // null or empty list falls through to the plain chat prompt.
                        if (request.MCPServerIDs is not null && request.MCPServerIDs.Count > 0)
                        {
                            generativeAIOutput = await aiService.ExecuteMCPClientAsync(sessionId, request, outputStream, cancellationToken);
                        }
                        else
                        {
                            generativeAIOutput = await aiService.ExecuteGenerativeAIChatPromptAsync(sessionId, request, outputStream, cancellationToken);
                        }
                        string output = JsonConvert.SerializeObject(generativeAIOutput);
                        // After cancellation the final JSON is skipped, so the client receives
                        // only what the service streamed before that point.
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            // Framing the JSON between the two fixed markers lets the client
                            // separate the final result from the streamed text before it; the
                            // error path and the RAG endpoint use the same pair.
                            await writer.WriteLineAsync("3cdf009f-3d1b-48ba-aa37-0f18de2075a8" + output + "70172e89-3da1-4a50-9172-0f6a3f397a73");
                            await writer.FlushAsync();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Failures are reported inside the stream rather than by status code,
                        // because the 200 status line is already fixed once content is being
                        // pushed.
                        await HandleExceptionAsync(writer, ex);
                    }
                    finally
                    {
                        writer.Dispose();
                    }
                }, "text/event-stream")
            };
        }

        /// <summary>
        /// Execute Rag Search.
        /// </summary>
        /// <param name="settings">RagSearchInput settings</param>
        /// <param name="cancellationToken">cancellationToken</param>
        /// <returns>HttpResponseMessage.</returns>
        [HttpPost]
        [Route("services/core/ai/rag/search")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught for logging purposes")]
        public async Task<HttpResponseMessage> ExecuteRagSearch([FromBody] RagSearchInput settings, CancellationToken cancellationToken)
        {
            // CreateResponse yields a 200 response; as in the chat endpoint, the real content is
            // produced later by the push callback.
            var response = Request.CreateResponse();
            AIService aiService = new AIService();
            string sessionId = AddNecessaryCookiesAndGetSessionId();
            RagSearchResult? ragSearchResult = new RagSearchResult();
            response.Content = new PushStreamContent(async (Stream outputStream, HttpContent content, TransportContext context) =>
            {
                var writer = new StreamWriter(outputStream);
                try
                {
                    // The service receives the raw output stream and may write partial results to
                    // it before returning the final RagSearchResult.
                    ragSearchResult = await aiService.ExecuteRagSearchAsync(sessionId, settings, outputStream, cancellationToken);
                    string output = JsonConvert.SerializeObject(ragSearchResult);
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        await writer.WriteLineAsync("3cdf009f-3d1b-48ba-aa37-0f18de2075a8" + output + "70172e89-3da1-4a50-9172-0f6a3f397a73");
                        await writer.FlushAsync();
                    }
                }
                catch (Exception ex)
                {
                    await HandleExceptionAsync(writer, ex);
                }
                finally
                {
                    writer.Dispose();
                }
            }, "text/event-stream");

            return response;
        }

        /// <summary>
        /// Handle exception and write to stream.
        /// </summary>
        /// <param name="writer">StreamWriter</param>
        /// <param name="ex">Exception</param>
        private static async Task HandleExceptionAsync(StreamWriter writer, Exception ex)
        {
            // The numeric code comes from ExceptionHandler.GetErrorCode cast to int, paired with
            // the exception's message.
            ApplicationError applicationError = new ApplicationError { ErrorMessage = ex.Message, ErrorCode = (int)ExceptionHandler.GetErrorCode(ex) };
            // With TypeNameHandling.All the error JSON carries $type entries, which the success
            // payloads, serialized with default settings, do not.
            var jsonSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };
            string output = JsonConvert.SerializeObject(applicationError, jsonSettings);
            await writer.WriteLineAsync("3cdf009f-3d1b-48ba-aa37-0f18de2075a8" + output + "70172e89-3da1-4a50-9172-0f6a3f397a73");
            await writer.FlushAsync();
        }

        /// <summary>
        /// Reads five headers, taking the first value of each or null when absent. Only sessionId
        /// is returned; the other four are written into the current request's cookie collection so
        /// later code in this request reads them as cookies. Absent headers leave their cookies
        /// untouched.
        /// </summary>
        private string AddNecessaryCookiesAndGetSessionId()
        {
            string sessionId = Request.Headers.TryGetValues("sessionId", out IEnumerable<string> values) ? values.FirstOrDefault() : null;
            var workspaceSessionID = Request.Headers.TryGetValues("WORKSPACE_SESSION_ID", out IEnumerable<string> values1) ? values1.FirstOrDefault() : null;
            var csrfGenericToken = Request.Headers.TryGetValues("CSRFGenericToken", out IEnumerable<string> values2) ? values2.FirstOrDefault() : null;
            var session_Id = Request.Headers.TryGetValues("SESSION_ID", out IEnumerable<string> values3) ? values3.FirstOrDefault() : null;
            var disallowDesignerSession = Request.Headers.TryGetValues("DisallowDesignerSession", out IEnumerable<string> values4) ? values4.FirstOrDefault() : null;
            // Without a current HttpContext no cookies are touched, but the session id header is
            // still returned.
            if (HttpContext.Current != null)
            {
                // Example: header WORKSPACE_SESSION_ID: abc with UseHostPrefixForCookies on sets
                // cookie __HOST-WORKSPACE_SESSION_ID to abc, overwriting an existing cookie of
                // that name or adding a new one.
                if (workspaceSessionID != null)
                {
                    string key = "WORKSPACE_SESSION_ID";
                    if (ApplicationSettings.UseHostPrefixForCookies)
                        key = "__HOST-WORKSPACE_SESSION_ID";
                    if (HttpContext.Current.Request.Cookies.Get(key) is HttpCookie cookie)
                        cookie.Value = workspaceSessionID;
                    else
                        HttpContext.Current.Request.Cookies.Add(new HttpCookie(key, workspaceSessionID));

                }
                // Same overwrite-or-add rule as above, for the CSRF token header.
                if (csrfGenericToken != null)
                {
                    string key = "CSRFGenericToken";
                    if (ApplicationSettings.UseHostPrefixForCookies)
                        key = "__HOST-CSRFGenericToken";
                    if (HttpContext.Current.Request.Cookies.Get(key) is HttpCookie cookie1)
                        cookie1.Value = csrfGenericToken;  
                    else
                        HttpContext.Current.Request.Cookies.Add(new HttpCookie(key, csrfGenericToken));
                }
                // Same overwrite-or-add rule, for the SESSION_ID header; this is separate from the
                // sessionId header that the method returns.
                if (session_Id != null)
                {

                    string key = "SESSION_ID";
                    if (ApplicationSettings.UseHostPrefixForCookies)
                        key = "__HOST-SESSION_ID";
                    if (HttpContext.Current.Request.Cookies.Get(key) is HttpCookie sesionIdCookie)
                        sesionIdCookie.Value = session_Id;
                    else
                        HttpContext.Current.Request.Cookies.Add(new HttpCookie(key, session_Id));
                }

                if (disallowDesignerSession != null)
                { 
                    string key = "DisallowDesignerSession";
                    if (ApplicationSettings.UseHostPrefixForCookies)
                        key = "__HOST-DisallowDesignerSession";
                    if (HttpContext.Current.Request.Cookies.Get(key) is HttpCookie disallowDesignerSessionCookie)
                    {
                        disallowDesignerSessionCookie.Value = disallowDesignerSession;
                        // Returning early here gives the same value as the final return, since
                        // this cookie is the last one handled.
                        return sessionId;
                    }
                    else
                        HttpContext.Current.Request.Cookies.Add(new HttpCookie(key, disallowDesignerSession));
                }


            }
            return sessionId;
        }

        /// <summary>
        /// AIStreamController constructor
        /// </summary>
        public AIStreamController()
        {
        }
    }
}
