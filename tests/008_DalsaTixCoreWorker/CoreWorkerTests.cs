/*
 * Starts the worker program as a console process against an HttpListener that stands in for the
 * core services, and checks the calls it makes. Answer runs on a background task; it replies to
 * each SOAP call and then adds "file operation" text to a blocking collection, which the tests
 * consume in order, each take with a time-out. The first test expects settings to be read first,
 * then worker tasks to be taken, then the session time-out task to query the resource service,
 * with the worker still alive. The second test has Answer fault CompleteWorkerTaskWithHistory and
 * waits for the fault text in the worker's output. Both kill the worker and stop the listener in
 * finally, which makes GetContext throw and ends Answer's loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using Tests.Common;
using Xunit;

namespace Tests.CoreWorker
{
    public class CoreWorkerTests
    {
        [Fact]
        public void TheWorkerProgramTakesItsSettingsFromTheCoreServerServiceAndRunsItsWorkerLoop()
        {
            // The core services' address of the program's configuration (this machine): the server settings are the
            // defaults, the worker tasks a session time-out task (a 20 minutes time-out), any other call gets an empty answer.
            var calls = new BlockingCollection<string>();
            var coreServices = new HttpListener();
            coreServices.Prefixes.Add("http://localhost:80/TaldeRo/Services/Core/");
            coreServices.Start();
            // Started before the program so that its first call finds a listener waiting.
            Task.Run(() => Answer(coreServices, calls));
            var worker = ProgramRunner.Start(ProgramRunner.Exe("008_DalsaTixCoreWorker/Service", "DalsaTix.Core.Worker.Service"), "-console");
            try
            {
                string call;
                // The first call recorded must be the settings read; TryTake waits up to 120
                // seconds for it.
                Assert.True(calls.TryTake(out call, TimeSpan.FromSeconds(120)), "the worker made no call to the core services");
                Assert.Equal("ServerService.svc IServerService/GetServerSettings", call);

                // Calls in between are skipped until the worker loop takes its tasks.
                while (call != "ServerService.svc IServerService/TakeWorkerTasks")
                {
                    Assert.True(calls.TryTake(out call, TimeSpan.FromSeconds(120)), "the worker loop took no worker tasks");
                }

                // the session time-out task asks the core resource service for the timed-out sessions
                DateTime deadline = DateTime.Now.AddSeconds(120);
                // The deadline bounds the whole wait, since each TryTake alone could wait another
                // 120 seconds for every unrelated call.
                while (call != "ResourceService.svc IResourceService/GetResourcesExceededTimeout")
                {
                    Assert.True(DateTime.Now < deadline && calls.TryTake(out call, TimeSpan.FromSeconds(120)), "the session time-out task made no call to the core resource service");
                }

                Assert.False(worker.HasExited);
            }
            finally
            {
                // Kill is only called on a running process, because it throws on one that has
                // already exited.
                if (!worker.HasExited)
                {
                    worker.Kill();
                }

                coreServices.Stop();
            }
        }

        [Fact]
        public void TheWorkerStartedWithItsShippedConfigurationLogsACompletionTheCoreRefuses()
        {
            // The core services of the first test, which refuse the completion of the session time-out task with a fault.
            var calls = new BlockingCollection<string>();
            var coreServices = new HttpListener();
            coreServices.Prefixes.Add("http://localhost:80/TaldeRo/Services/Core/");
            coreServices.Start();
            Task.Run(() => Answer(coreServices, calls, "CompleteWorkerTaskWithHistory"));
            var lines = new BlockingCollection<string>();
            var worker = ProgramRunner.Start(ProgramRunner.Exe("008_DalsaTixCoreWorker/Service", "DalsaTix.Core.Worker.Service"), "-console", true);
            // The event reports null at the end of the stream; mapping that to empty keeps
            // line.Contains from throwing.
            worker.OutputDataReceived += (sender, e) => lines.Add(e.Data ?? string.Empty);
            worker.BeginOutputReadLine();
            try
            {
                string call;
                // Consumes calls until the worker has tried to complete a task, which is the call
                // the listener refuses.
                do
                {
                    Assert.True(calls.TryTake(out call, TimeSpan.FromSeconds(120)), "the worker completed no worker task");
                }
                while (call != "ServerService.svc IServerService/CompleteWorkerTaskWithHistory");

                string line;
                // Each line gets 20 seconds. Lines are read until one carries the fault text.
                do
                {
                    Assert.True(lines.TryTake(out line, TimeSpan.FromSeconds(20)), "the worker wrote no line of the completion the core refused");
                }
                while (!line.Contains(Refusal));
            }
            finally
            {
                if (!worker.HasExited)
                {
                    worker.Kill();
                }

                coreServices.Stop();
            }
        }

        /// <summary>
        /// Used both as the fault string sent and as the text expected in the worker's output.
        /// </summary>
        private const string Refusal = "The worker task is not taken by this worker";

        /// <summary>Answers the calls as the core services do, the operation refused (if any) with a fault.</summary>
        private static void Answer(HttpListener listener, BlockingCollection<string> calls, string refused = null)
        {
            // The loop has no other exit; it returns only when GetContext throws after the
            // listener stops.
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                // SOAPAction: "http://tempuri.org/IServerService/GetServerSettings"
                string action = context.Request.Headers["SOAPAction"].Trim('"');
                // The operation is the text after the last slash of the action.
                string operation = action.Substring(action.LastIndexOf('/') + 1);
                var body = new MemoryStream();
                // The response is buffered in body. leaveOpen keeps body usable after the writer
                // is disposed, and UTF8Encoding(false) writes no byte-order mark.
                using (var writer = new StreamWriter(body, new UTF8Encoding(false), 1024, true))
                {
                    if (operation == refused)
                    {
                        // A fault as a WCF service sends one: HTTP 500, a SOAP 1.1 Fault.
                        context.Response.StatusCode = 500;
                        writer.Write("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><s:Fault><faultcode>s:Client</faultcode><faultstring>" + Refusal + "</faultstring></s:Fault></s:Body></s:Envelope>");
                        writer.Flush();
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        body.WriteTo(context.Response.OutputStream);
                        context.Response.Close();
                        // The call is recorded only after the response is closed. Its form is the
                        // URL's last path segment and the action without its namespace, for
                        // example "ServerService.svc
                        // IServerService/CompleteWorkerTaskWithHistory".
                        calls.Add(Path.GetFileName(context.Request.Url.AbsolutePath) + " " + action.Substring("http://tempuri.org/".Length));
                        continue;
                    }

                    writer.Write("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + "Response xmlns=\"http://tempuri.org/\">");
                    // The flush puts the envelope's opening text into body before a serializer
                    // writes to body directly.
                    writer.Flush();
                    if (operation == "GetServerSettings")
                    {
                        // Default settings, serialized as the GetServerSettingsResult element.
                        new DataContractSerializer(typeof(ServerSettings), "GetServerSettingsResult", "http://tempuri.org/").WriteObject(body, new ServerSettings());
                    }
                    else if (operation == "TakeWorkerTasks")
                    {
                        var tasks = new WorkerTaskCollection();
                        // Every TakeWorkerTasks call hands out one session time-out task.
                        tasks.Add(new WorkerTask(WorkerTaskType.ProcessSessionTimeoutsSystemTask));
                        new DataContractSerializer(typeof(WorkerTaskCollection), "TakeWorkerTasksResult", "http://tempuri.org/").WriteObject(body, tasks);
                    }
                    else if (operation == "GetSessionTimeoutIntervalInMinutes")
                    {
                        writer.Write("<GetSessionTimeoutIntervalInMinutesResult>20</GetSessionTimeoutIntervalInMinutesResult>");
                    }
                    else
                    {
                        // Any other operation gets an empty result element.
                        writer.Write("<" + operation + "Result/>");
                    }

                    // Disposing the writer flushes this closing text into body before the response
                    // is written.
                    writer.Write("</" + operation + "Response></s:Body></s:Envelope>");
                }

                context.Response.ContentType = "text/xml; charset=utf-8";
                body.WriteTo(context.Response.OutputStream);
                context.Response.Close();
                calls.Add(Path.GetFileName(context.Request.Url.AbsolutePath) + " " + action.Substring("http://tempuri.org/".Length));
            }
        }
    }
}
