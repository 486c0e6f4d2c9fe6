/*
 * These facts run the IPC Service.RunAsync over Fake channels and processors, and the Service
 * helper builds each service with a parent id for ProcessWatchdog. In the first fact the loop
 * skips an empty read, hands the next request to a processor that throws, sends the bytes from
 * EncodeException and rethrows, reading nothing more. In the second, every read is empty and the
 * parent is a short-lived sleep process. The service ends once that parent exits, and a new
 * service given the exited parent's id fails with ArgumentException.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FendeDor.IPC.Server;
using FendeDor.IPC.Server.Interface;
using Microsoft.Extensions.Logging.Abstractions;
using Tests.Common;
using Xunit;

namespace Tests.IPCServer
{
    /// <summary>
    /// The IPC server (038) as an engine worker runs it: the service loop over a channel, watched by
    /// the parent process watchdog. The named-pipe channel (named semaphore, message-mode pipe) is
    /// Windows only, so the channel is handed in.
    /// </summary>
    public class IPCServerTests
    {
        [Fact]
        public async Task AFailingRequestIsAnsweredWithTheEncodedErrorAndEndsTheService()
        {
            // The third request should never be read; if it were, read would reach 3 and the final
            // assertion would catch it.
            var requests = new[] { new byte[0], new byte[] { 1 }, new byte[] { 2 } };
            int read = 0;
            // read counts the ReadRequest calls, because each call advances it through the
            // requests array.
            var channel = new Fake<IChannel>().On("ReadRequest", a => new ArraySegment<byte>(requests[read++]));
            var processor = new Fake<IProcessor>()
                .On("ProcessMessage", a => { throw new InvalidOperationException("bad request"); })
                .On("EncodeException", a => new ArraySegment<byte>(Encoding.UTF8.GetBytes(((Exception)a[0]).Message)));

            using (var service = Service(channel.Object, processor.Object, Process.GetCurrentProcess().Id))
            {
                await Assert.ThrowsAsync<InvalidOperationException>(() => service.RunAsync());
            }

            // The empty read is skipped; the error answers the first request and nothing is read after it.
            Assert.Equal(new byte[] { 1 }, ((ArraySegment<byte>)Assert.Single(processor.CallsOf("ProcessMessage"))[0]).ToArray());
            var response = (ArraySegment<byte>)Assert.Single(channel.CallsOf("SendResponse"))[0];
            Assert.Equal("bad request", Encoding.UTF8.GetString(response.Array, response.Offset, response.Count));
            // Two reads were made, the empty one and the failing request, and none after the
            // error.
            Assert.Equal(2, read);
        }

        [Fact]
        public async Task TheServiceStopsWhenItsParentExitsAndFailsWhenTheParentIsGone()
        {
            // A client that went away: every read comes back empty.
            var channel = new Fake<IChannel>().On("ReadRequest", a => { Thread.Sleep(20); return new ArraySegment<byte>(new byte[0]); });
            // "sleep 1" gives a real parent process that exits after about a second.
            using (var parent = Process.Start(new ProcessStartInfo("sleep", "1") { UseShellExecute = false }))
            {
                using (var service = Service(channel.Object, new Fake<IProcessor>().Object, parent.Id))
                {
                    var run = service.RunAsync();
                    // The 60-second delay bounds the wait: if the service never stops, WhenAny
                    // returns the delay task and Assert.Same fails.
                    Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))));
                    await run;
                    Assert.True(parent.HasExited);
                }

                // The same id now belongs to a process that has exited, and RunAsync fails instead
                // of serving.
                using (var service = Service(channel.Object, new Fake<IProcessor>().Object, parent.Id))
                {
                    await Assert.ThrowsAsync<ArgumentException>(() => service.RunAsync());
                }
            }
        }

        private static Service Service(IChannel channel, IProcessor processor, int parentId)
        {
            return new Service(new Configuration(parentId), channel, processor,
                new ProcessWatchdog(NullLogger<ProcessWatchdog>.Instance), NullLogger<Service>.Instance);
        }

        /// <summary>
        /// This configuration carries the parent id that the watchdog watches.
        /// </summary>
        private sealed class Configuration : IConfiguration
        {
            public Configuration(int parentProcessId)
            {
                ParentProcessId = parentProcessId;
            }

            public string ChannelName => "ipc-test";

            public int ParentProcessId { get; }
        }
    }
}
