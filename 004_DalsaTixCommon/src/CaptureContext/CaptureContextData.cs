/*
 * Holds the capture context for one request (batch id, reporting flags, the validating component
 * and the current activity context) and returns one instance per call scope through Current.
 * Current first looks in the ASP.NET HttpContext items when a web context exists, and otherwise in
 * a thread-static field. On a miss, InstantiateFromRequest builds the context from an incoming WCF
 * message header. Failing that, it falls back to HTTP headers and then to a base64 JSON cookie,
 * and it stores the result. The activity methods mostly replace the activity context object rather
 * than edit it in place, and RestoreFromSerialized writes only into the thread-static slot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;
using System.Threading;
using System.Web;
using System.Net;
using DalsaTix.Common.Utilities;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace DalsaTix.Common.CaptureContext
{
    /// <summary>
    /// Only members marked DataMember travel in the WCF message header built by InjectToWcfRequest,
    /// so ActivityCacheId is not carried there.
    /// </summary>
    [Serializable]
    [DataContract]
    [SecuritySafeCritical]
    public sealed class CaptureContextData
    {
        public const string UploadFilesCookieName = "UploadFilesCookie";

        /// <summary>
        /// Used both as the WCF message header name (in the empty namespace) and as the HTTP
        /// request header name that carry the context.
        /// </summary>
        private const string RequestHeaderName = "CaptureContextDataHeader";
        private const string JobActivityHeaderName = "JobActivityDataHeader";
        /// <summary>
        /// Cookie whose value is URL-encoded, base64-encoded UTF-8 JSON holding an array of context
        /// headers, matched by activity instance id.
        /// </summary>
        private const string CookieName = "CaptureContextData";
        private const string IISContextInstanceName = "CaptureContextDataIISInstance";

        /// <summary>
        /// Read and written only when HttpContext.Current is null; each thread sees its own value,
        /// and it starts null on every thread.
        /// </summary>
        [ThreadStatic]
        private static CaptureContextData threadStaticContext;            

        /// <summary>
        /// Stored as a field so that null can be serialized; the ActivityContext getter replaces
        /// null with an empty context on first read.
        /// </summary>
        [DataMember]
        private TaldeRoActivityContext activityContext;

        /// <summary>
        /// JSON shape of the context HTTP header and of each cookie array element;
        /// ActivityInstanceId stays text and is parsed with Guid.TryParse, so a malformed id
        /// becomes Guid.Empty instead of failing.
        /// </summary>
        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Initiated by deserialization")]
        private class ContextDataHttpHeader
        {
            [DataMember(Name = "batchId")]
            public string BatchId { get; set; }

            [DataMember(Name = "systemChangeMode")]
            public bool SystemChangeMode { get; set; }

            [DataMember(Name = "activityInstanceId")]
            public string ActivityInstanceId { get; set; }
        }

        /// <summary>
        /// JSON shape of the job activity header; a number that does not fit a short makes
        /// deserialization fail, which DeserializeFromJson turns into null.
        /// </summary>
        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Initiated by deserialization")]
        private class JobActivityHttpHeader
        {
            [DataMember(Name = "jobId")]
            public string JobId { get; set; }

            [DataMember(Name = "nodeId")]
            public short NodeId { get; set; }

            [DataMember(Name = "embeddedProcessCount")]
            public short EmbeddedProcessCount { get; set; }
        }

        /// <summary>
        /// Combines both header shapes under the keys CaptureContextData and JobActivityData; read
        /// only by ContinueActivityExecution(string).
        /// </summary>
        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Initiated by deserialization")]
        private class UploadFilesCookie
        {
            [DataMember(Name = "CaptureContextData")]
            public ContextDataHttpHeader CaptureContextData { get; set; }

            [DataMember(Name = "JobActivityData")]
            public JobActivityHttpHeader JobActivityData { get; set; }
        }

        /// <summary>
        /// Never returns null: on a miss it builds and stores a context with Guid.Empty as the
        /// wanted activity id, so a later read in the same request or thread finds it.
        /// </summary>
        public static CaptureContextData Current
        {
            get
            {
                CaptureContextData context = ReadContext();

                if (context == null)
                {
                    LogTool.LogDebug("CaptureContextData.Current: context is not set, calling InstantiateFromRequest");
                    return InstantiateFromRequest(Guid.Empty);
                }

                return context;
            }
        }

        [DataMember]
        public string BatchId
        {
            get; set;
        }

        [DataMember]
        public bool BatchCacheHybridMode
        {
            get; set;
        }

        [DataMember]
        public string ContextStorageKey
        {
            get; set;
        }

        [DataMember(EmitDefaultValue = true)]
        public bool ReportingSystemChangeMode
        {
            get;
            set;
        }

        /// <summary>
        /// Overwritten on each InstantiateFromRequest from the ValidationContext WCF header; when
        /// that header is absent it keeps the value from the deserialized context header, or null
        /// for a new context.
        /// </summary>
        [DataMember]
        public short? ComponentExecutingValidation
        {
            get;
            set;
        }

        /// <summary>
        /// Creates an empty context (Guid.Empty, default job fields) on first read after
        /// construction or ClearActivityContext, so the Handle methods can set fields without null
        /// checks.
        /// </summary>
        public TaldeRoActivityContext ActivityContext
        {
            get
            {
                if (activityContext == null)
                {
                    activityContext = new TaldeRoActivityContext(Guid.Empty, new TaldeRoActivityContextBase());
                }
                return activityContext;
            }
        }

        /// <summary>
        /// Active exactly when BatchId is non-empty; DeactivateBatchCache sets it back to null.
        /// </summary>
        public bool IsBatchCacheActive
        {
            get
            {
                return !string.IsNullOrEmpty(BatchId);
            }
        }

        /// <summary>
        /// Set only by ActivateCaptureDocumentCache and cleared by DeactivateCaptureDocumentCache;
        /// not a DataMember, so it is dropped from the WCF header form.
        /// </summary>
        public int? ActivityCacheId
        {
            get;
            private set;
        }

        /// <summary>
        /// The context header is read first so that its ComponentExecutingValidation can serve as
        /// the default for the separate ValidationContext header, and both reads remove their
        /// header from the incoming message. The activityInstanceId argument matters only on the
        /// HTTP path. There it picks the matching cookie entry when the HTTP header gave no id.
        /// Example: no WCF header, no HTTP headers and no cookie give an empty context with null
        /// BatchId, which is still stored and returned.
        /// </summary>
        public static CaptureContextData InstantiateFromRequest(Guid activityInstanceId)
        {
            using (new ScopeLog("CaptureContextData.InstantiateFromRequest({0})", activityInstanceId))
            {
                CaptureContextData captureContextData = GetWcfHeaderValue<CaptureContextData>(RequestHeaderName);
                var defaultValidationContextValue = captureContextData?.ComponentExecutingValidation;
                short? validationContext = GetWcfHeaderValue<short?>("ValidationContext", defaultValidationContextValue);

                if (captureContextData == null)
                {
                    captureContextData = new CaptureContextData();

                    using (new ScopeLog("CaptureContextData.InitializeContextFromHttp(thread id={0})", Thread.CurrentThread.ManagedThreadId))
                    {
                        InitializeContextFromHttp(captureContextData, activityInstanceId);
                    }
                }
                else
                {
                    LogTool.LogDebug("Context is retrieved from WCF header");
                }

                captureContextData.ComponentExecutingValidation = validationContext;

                // Stored even when empty, so Current does not rebuild it again in the same request
                // or thread.
                StoreContext(captureContextData);

                return captureContextData;
            }
        }

        /// <summary>
        /// Writes only the thread-static slot; inside a web request ReadContext consults
        /// HttpContext.Items instead, so the restored value is not seen there.
        /// </summary>
        public static void RestoreFromSerialized(string serializedContext)
        {
            threadStaticContext = (CaptureContextData)CustomSerializer.DeserializeBinary(serializedContext, string.Empty, string.Empty);
        }

        public void ActivateCaptureDocumentCache(int activityCacheId)
        {
            ActivityCacheId = activityCacheId;
        }

        public void DeactivateCaptureDocumentCache()
        {
            ActivityCacheId = null;
        }

        /// <summary>
        /// Counterpart of RestoreFromSerialized, using the same two empty-string arguments.
        /// </summary>
        public string SerializeContext()
        {
            return CustomSerializer.SerializeBinary(this, string.Empty, string.Empty);
        }

        /// <summary>
        /// Starts a new activity with a fresh random instance id, copying job fields, and the
        /// classification group when the argument is a full activity context.
        /// </summary>
        public void BeginActivityExecution(TaldeRoActivityContextBase activityContextInfoBase)
        {
            activityContext = new TaldeRoActivityContext(Guid.NewGuid(), activityContextInfoBase);
        }

        /// <summary>
        /// Reads the field, not the property, so a null current context gives default job fields
        /// via the constructor; otherwise job fields and classification group are kept and only the
        /// id changes.
        /// </summary>
        public void ContinueActivityExecution(Guid activityInstanceId)
        {
            activityContext = new TaldeRoActivityContext(activityInstanceId, activityContext);
        }

        /// <summary>
        /// Rebuilds the activity context from upload-files cookie JSON with type NoActivity and no
        /// classification group. If the JSON does not parse, DeserializeFromJson returns null and
        /// the member accesses throw NullReferenceException. A non-empty but malformed id makes
        /// Guid.Parse throw FormatException.
        /// </summary>
        public void ContinueActivityExecution(string uploadFilesCookie)
        {
            var cookie = DeserializeFromJson<UploadFilesCookie>(uploadFilesCookie);

            var activityContextBase = new TaldeRoActivityContextBase
            {
                ActivityType = ReportingActivityType.NoActivity,
                JobId = cookie.JobActivityData.JobId,
                EmbeddedProcessCount = cookie.JobActivityData.EmbeddedProcessCount,
                NodeId = cookie.JobActivityData.NodeId
            };

            activityContext = new TaldeRoActivityContext
                (
                    string.IsNullOrEmpty(cookie.CaptureContextData.ActivityInstanceId) ?
                        Guid.Empty : Guid.Parse(cookie.CaptureContextData.ActivityInstanceId), 
                    activityContextBase
                );
            ReportingSystemChangeMode = cookie.CaptureContextData.SystemChangeMode;
        }

        public void ContinueActivityExecution(TaldeRoActivityContext activityContextProceed)
        {
            if (activityContextProceed == null)
            {
                throw new ArgumentNullException("activityContextProceed");
            }

            activityContext = new TaldeRoActivityContext(activityContextProceed.ActivityInstanceId, activityContextProceed);
        }

        /// <summary>
        /// Keeps the given object by reference, unlike the ContinueActivityExecution overloads
        /// which build a new one; null is accepted and the getter later recreates an empty context.
        /// </summary>
        public void SetActivityInformation(TaldeRoActivityContext activityContextInfo)
        {
            activityContext = activityContextInfo;
        }

        public void ClearActivityContext()
        {
            activityContext = null;
        }

        public void DeactivateBatchCache()
        {
            BatchId = null;
        }

        /// <summary>
        /// A null message is ignored; the header uses the name and empty namespace that
        /// GetWcfHeaderValue looks up, so a receiving InstantiateFromRequest takes it and removes
        /// it.
        /// </summary>
        public void InjectToWcfRequest(Message request)
        {
            if (request != null)
            {
                var header = new MessageHeader<CaptureContextData>(this);
                request.Headers.Add(header.GetUntypedHeader(RequestHeaderName, string.Empty));
            }
        }

        /// <summary>
        /// HttpContext takes precedence whenever present, matching ReadContext; Items.Add throws if
        /// the key already exists, and Current only reaches here after ReadContext found nothing.
        /// </summary>
        private static void StoreContext(CaptureContextData context)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items.Add(IISContextInstanceName, context);
            }
            else
            {
                threadStaticContext = context;
            }
        }

        /// <summary>
        /// Inside a web request the thread-static field is never read, even when it holds a value.
        /// </summary>
        private static CaptureContextData ReadContext()
        {
            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Items.Contains(IISContextInstanceName))
                {
                    LogTool.LogDebug("Context found in HttpContext.Current.Items");
                    return (CaptureContextData) HttpContext.Current.Items[IISContextInstanceName];
                }

                return null;
            }

            return threadStaticContext;
        }

        /// <summary>
        /// Does nothing without a WCF web operation context and incoming request, leaving the
        /// context empty. The JSON context header is tried first, then the plain BatchId header. If
        /// neither yields a batch id, the cookie entry for the effective activity id is tried, and
        /// if that fails the job activity header fills the job fields.
        /// </summary>
        private static void InitializeContextFromHttp(CaptureContextData captureContextData, Guid activityInstanceId)
        {
            var webOperationContext = WebOperationContext.Current;

            if (webOperationContext != null && webOperationContext.IncomingRequest != null)
            {
                try
                {
                    LogTool.LogDebug($"CaptureContextData.InitializeContextFromHttp, Request URL: {HttpContext.Current?.Request?.RawUrl}");
                    var headers = webOperationContext.IncomingRequest.Headers;
                    if (IsHeaderExists(headers.AllKeys, RequestHeaderName))
                    {
                        HandleThinClientActivityGeneralCases(captureContextData, headers);
                    }
                    else if (IsHeaderExists(headers.AllKeys, "BatchId"))
                    {
                        captureContextData.BatchId = headers.Get("BatchId");
                        LogTool.LogDebug("CaptureContextData.InitializeContextFromHttp: Context is set from old GeneralConstants.BatchIdHeader header. Batch id: {0}",
                            captureContextData.BatchId);
                    }

                    // Both headers are removed from the incoming request after being read.
                    headers.Remove(RequestHeaderName);
                    headers.Remove("BatchId");

                    if (string.IsNullOrEmpty(captureContextData.BatchId))
                    {                        
                        // An id taken from the context header wins over the caller's argument.
                        // Example: the header carried no parseable id, so Guid.Empty triggers use
                        // of the argument for cookie matching.
                        Guid capturedActivityInstanceId = captureContextData.ActivityContext.ActivityInstanceId == Guid.Empty
                             ? activityInstanceId
                             : captureContextData.ActivityContext.ActivityInstanceId;
                        LogTool.LogDebug("CaptureContextData.InitializeContextFromHttp: as batch id is null, retrieving it from cookies, activityInstanceId = {0}", capturedActivityInstanceId);
                        string cookieHeader = webOperationContext.IncomingRequest.Headers[HttpRequestHeader.Cookie];

                        if (cookieHeader != null) // cookie requested e.g. for thin client validation case
                        {
                            if (!HandleThinClientActivitySecureCase(captureContextData, cookieHeader, capturedActivityInstanceId))
                            {
                                HandleOrdinaryActivityCase(captureContextData, headers);
                            }
                        }
                        else // cookie hasn't been requested e.g. for ordinary get (png is an example) http
                        {
                            LogTool.LogDebug("CaptureContextData.InitializeContextFromHttp: No cookie found");
                            HandleOrdinaryActivityCase(captureContextData, headers);
                        }
                    }
                }
                catch (InvalidOperationException) // An OperationContext is not available.
                {
                }
                catch(Exception ex)
                {
                    // Other exceptions are logged and rethrown, whereas InvalidOperationException
                    // is swallowed and leaves the context as far as it was filled.
                    LogTool.LogDebug($"CaptureContextData.InitializeContextFromHttp got exception: {ex.ToString()}");
                    throw;
                }
            }
        }

        /// <summary>
        /// A header that fails to parse leaves BatchId null so the cookie path is tried next; a
        /// parsed header without a batch id also falls through but keeps the activity id it set.
        /// </summary>
        private static void HandleThinClientActivityGeneralCases(CaptureContextData captureContextData, WebHeaderCollection headers)
        {
            var sContextHeader = headers.Get(RequestHeaderName);
            var contextHeader = DeserializeFromJson<ContextDataHttpHeader>(sContextHeader);

            if (!UpdateContextFromHeaderJson(captureContextData, contextHeader))
            {
                LogTool.LogError($"CaptureContextData.InitializeContextFromHttp: failed to deserialize header:\n{sContextHeader}");
                captureContextData.BatchId = null;
                return;
            }

            if (string.IsNullOrEmpty(captureContextData.BatchId))
            {
                LogTool.LogDebug("CaptureContextData.InitializeContextFromHttp: HTTP header is parsed, but there is no batch id:\n{0}", sContextHeader);
            }
        }

        /// <summary>
        /// Sets type NoActivity and the job fields on the activity context without touching its
        /// instance id; a missing or unparsable header changes nothing.
        /// </summary>
        private static void HandleOrdinaryActivityCase(CaptureContextData captureContextData, WebHeaderCollection headers)
        {
            if (IsHeaderExists(headers.AllKeys, JobActivityHeaderName))
            {
                var jobActivityHeader = DeserializeFromJson<JobActivityHttpHeader>(headers.Get(JobActivityHeaderName));

                if (jobActivityHeader != null)
                {
                    captureContextData.ActivityContext.ActivityType = ReportingActivityType.NoActivity;
                    captureContextData.ActivityContext.JobId = jobActivityHeader.JobId;
                    captureContextData.ActivityContext.NodeId = jobActivityHeader.NodeId;
                    captureContextData.ActivityContext.EmbeddedProcessCount = jobActivityHeader.EmbeddedProcessCount;
                }
                else
                {
                    LogTool.LogDebug("CaptureContextData.InitializeContextFromHttp: could not parse job and activity information.");
                }
            }
        }

        /// <summary>
        /// The cookie header is split on ';' into name=value pairs. The value is URL-decoded,
        /// unescaped again, base64-decoded and read as a UTF-8 JSON array. The first entry whose
        /// parsed id equals the wanted id wins. Example: a wanted Guid.Empty matches entries with
        /// an empty or unparsable id. Invalid base64 throws FormatException up to
        /// InitializeContextFromHttp, and JSON that fails to parse gives a null array that the
        /// foreach dereferences.
        /// </summary>
        private static bool HandleThinClientActivitySecureCase(CaptureContextData captureContextData, string cookieHeader, Guid activityIntanceId)
        {
            var splitHash = cookieHeader.Split(';');
            // Matches the cookie by its exact name; the first hit wins.
            var searchableCookie = splitHash.FirstOrDefault(ch => ch.Trim().StartsWith(CookieName + "=", StringComparison.Ordinal));
            if (!string.IsNullOrEmpty(searchableCookie))
            {
                // Takes the text after the first '=' up to any further '='.
                var encodedJson = HttpUtility.UrlDecode(searchableCookie.Split('=')[1]);

                if (!string.IsNullOrEmpty(encodedJson))
                {
                    var contextArray = DeserializeFromJson<ContextDataHttpHeader[]>(Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(encodedJson))));
                    
                    foreach (var contextData in contextArray)
                    {
                        if (!Guid.TryParse(contextData.ActivityInstanceId, out var cookieActivityInstanceId))
                        {
                            cookieActivityInstanceId = Guid.Empty;
                        }

                        if (cookieActivityInstanceId == activityIntanceId && UpdateContextFromHeaderJson(captureContextData, contextData))
                        {
                            return true;
                        }
                    }

                    LogTool.LogDebug($"CaptureContextData.InitializeContextFromHttp: Couldn't find batch id. Header:\n{encodedJson}");
                }
            }
            else
            {
                LogTool.LogDebug($"CaptureContextData.InitializeContextFromHttp: couldn't split cookie data:\n{splitHash}");
            }

            return false;
        }

        /// <summary>
        /// Overwrites BatchId and the system change mode even with null or false. It always
        /// rebuilds the activity context with the parsed header id, or Guid.Empty, keeping the job
        /// fields. Returns false only for a null header.
        /// </summary>
        private static bool UpdateContextFromHeaderJson(CaptureContextData captureContextData, ContextDataHttpHeader contextData)
        {
            if (contextData != null)
            {
                captureContextData.BatchId = contextData.BatchId;                
                captureContextData.ReportingSystemChangeMode = contextData.SystemChangeMode;
                if (Guid.TryParse(contextData.ActivityInstanceId, out var activityInstanceId))
                {
                     captureContextData.ContinueActivityExecution(activityInstanceId);
                }
                else
                {
                     captureContextData.ContinueActivityExecution(Guid.Empty);
                }
                LogTool.LogDebug("CaptureContextData.UpdateContextFromHeaderJson: Context is set from HTTP headers: Batch id: {0}",
                    contextData.BatchId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive ordinal match, as HTTP header names are case-insensitive.
        /// </summary>
        private static bool IsHeaderExists(IEnumerable<string> headersAllKeys, string header)
        {
            return headersAllKeys.Any(key => String.Compare(key, header, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Looks the header up in the empty namespace of the current WCF message and removes it
        /// after reading, so each header is consumed once; without an operation context or header
        /// the supplied default is returned.
        /// </summary>
        private static T GetWcfHeaderValue<T>(string name, T defaultValue = default(T))
        {
            var operationContext = OperationContext.Current;
            if (operationContext != null && operationContext.IncomingMessageHeaders != null)
            {
                var index = operationContext.IncomingMessageHeaders.FindHeader(name, string.Empty);
                if (index > -1)
                {
                    var result = operationContext.IncomingMessageHeaders.GetHeader<T>(index);
                    operationContext.IncomingMessageHeaders.RemoveAt(index);
                    return result;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Any failure, including null input or malformed JSON, yields null, so callers must check
        /// the result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Expected")]
        private static T DeserializeFromJson<T>(string serializedData)
            where T : class
        {
            try
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(serializedData)))
                {
                    return serializer.ReadObject(ms) as T;
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
