using System;
using System.Net;
using Tests.Common;
using Xunit;

namespace Tests.CoreWorker
{
    public class CoreWorkerTests
    {
        [Fact]
        public void TheWorkerProgramStartsAndAsksTheCoreServerServiceOfItsSettingsForTheServerSettings()
        {
            // The core services' address of the program's configuration (this machine).
            var coreServices = new HttpListener();
            coreServices.Prefixes.Add("http://localhost:80/TotalAgility/Services/Core/");
            coreServices.Start();
            var worker = ProgramRunner.Start(ProgramRunner.Exe("008_DalsaTixCoreWorker/Service", "DalsaTix.Core.Worker.Service"), "-console");
            try
            {
                var request = coreServices.GetContextAsync();
                Assert.True(request.Wait(TimeSpan.FromSeconds(120)), "the worker made no call to the core services");

                var context = request.Result;
                string action = context.Request.Headers["SOAPAction"];
                context.Response.StatusCode = 503;
                context.Response.Close();

                Assert.EndsWith("/Services/Core/ServerService.svc", context.Request.Url.AbsolutePath);
                Assert.Contains("GetServerSettings", action);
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
    }
}
