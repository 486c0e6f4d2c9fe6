/*
 * These facts drive the FormXtra Service and MessageProcessor without a pipe. QueueChannel replays
 * prebuilt FlatBuffers requests and keeps a copy of each response. RecognitionRequest and
 * ShutdownRequest build the request envelopes. The first fact queues a recognition followed by a
 * shutdown, runs the service to completion and decodes the single response. The second calls
 * ProcessMessage directly and turns the exception it throws into an ErrorResponse through
 * EncodeException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using FendeDor.IPC.Server;
using FendeDor.IPC.Server.Interface;
using Galtarix.FormXtra.Engine.Interface;
using Galtarix.FormXtra.Server;
using Google.FlatBuffers;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using IPC = Galtarix.FormXtra.Server.Interface;

namespace Tests.FormXtraServer
{
    /// <summary>
    /// The FormXtra worker as its host wires it: the IPC service (038) serving the message processor
    /// (035) over a channel; the named-pipe channel is Windows only, so the test hands messages in.
    /// </summary>
    public class FormXtraServerTests
    {
        [Fact]
        public async Task ServiceAnswersARecognitionRequestAndStopsOnShutdown()
        {
            // The 2x2 image with a stride of 2 needs 2*2 = 4 bytes, which is exactly the buffer
            // sent. The shutdown must come after it so that RunAsync returns; without it,
            // ReadRequest would dequeue from an empty Queue and throw InvalidOperationException.
            var channel = new QueueChannel(RecognitionRequest(2, 2, 2, new byte[4]), ShutdownRequest());
            var processor = new MessageProcessor(new Engine(), NullLogger<MessageProcessor>.Instance);
            using (var service = new Service(new Configuration(), channel, processor,
                new ProcessWatchdog(NullLogger<ProcessWatchdog>.Instance), NullLogger<Service>.Instance))
            {
                await service.RunAsync();
            }

            var response = IPC.ResponseEnvelope.GetRootAsResponseEnvelope(new ByteBuffer(channel.Responses[0]));
            // Only the recognition gets a response; the shutdown request gets none.
            Assert.Single(channel.Responses);
            Assert.Equal(IPC.Response.RecognitionResponse, response.MessageType);
            // A blank image yields a response with zero recognised characters.
            Assert.Equal(0, response.Message<IPC.RecognitionResponse>().Value.CharactersLength);
        }

        [Fact]
        public void AnImageSmallerThanItsStrideTimesHeightIsAnsweredWithAnError()
        {
            var processor = new MessageProcessor(new Engine(), NullLogger<MessageProcessor>.Instance);

            // Height 3 with stride 2 needs 2*3 = 6 bytes, but only 4 are sent, so ProcessMessage
            // throws ArgumentException.
            var error = Assert.Throws<ArgumentException>(() => processor.ProcessMessage(new ArraySegment<byte>(RecognitionRequest(2, 3, 2, new byte[4]))));
            // EncodeException gives back an ArraySegment, so the envelope is read from its Array
            // starting at its Offset.
            var bytes = processor.EncodeException(error);

            var response = IPC.ResponseEnvelope.GetRootAsResponseEnvelope(new ByteBuffer(bytes.Array, bytes.Offset));
            Assert.Equal(IPC.Response.ErrorResponse, response.MessageType);
            Assert.Equal(error.Message, response.Message<IPC.ErrorResponse>().Value.Message);
        }

        /// <summary>
        /// This builds a RequestEnvelope holding a RecognitionRequest for an 8 bpp indexed image at
        /// 300 DPI. The pixel vector is created before StartRecognitionRequest because FlatBuffers
        /// cannot build a vector while a table is open.
        /// </summary>
        private static byte[] RecognitionRequest(int width, int height, int stride, byte[] pixels)
        {
            var builder = new FlatBufferBuilder(64);
            var image = IPC.RecognitionRequest.CreateImageVector(builder, pixels);
            IPC.RecognitionRequest.StartRecognitionRequest(builder);
            IPC.RecognitionRequest.AddImagePixelFormat(builder, IPC.PixelFormat.Format8bppIndexed);
            IPC.RecognitionRequest.AddImageWidth(builder, width);
            IPC.RecognitionRequest.AddImageHeight(builder, height);
            IPC.RecognitionRequest.AddImageStride(builder, stride);
            IPC.RecognitionRequest.AddImageDPI(builder, 300);
            IPC.RecognitionRequest.AddImage(builder, image);
            var request = IPC.RecognitionRequest.EndRecognitionRequest(builder);
            // Finish makes the envelope the root, and SizedByteArray then returns only the bytes
            // in use, not the builder's whole buffer.
            builder.Finish(IPC.RequestEnvelope.CreateRequestEnvelope(builder, IPC.Request.RecognitionRequest, request.Value).Value);
            return builder.SizedByteArray();
        }

        /// <summary>
        /// The shutdown table has no fields, so only the union type recorded in the envelope tells
        /// the server what the request is.
        /// </summary>
        private static byte[] ShutdownRequest()
        {
            var builder = new FlatBufferBuilder(16);
            IPC.ShutdownRequest.StartShutdownRequest(builder);
            var request = IPC.ShutdownRequest.EndShutdownRequest(builder);
            builder.Finish(IPC.RequestEnvelope.CreateRequestEnvelope(builder, IPC.Request.ShutdownRequest, request.Value).Value);
            return builder.SizedByteArray();
        }

        /// <summary>
        /// ParentProcessId is the test process itself, so the watchdog sees a live parent for the
        /// whole run.
        /// </summary>
        private sealed class Configuration : IConfiguration
        {
            public string ChannelName => "formxtra-test";

            public int ParentProcessId => Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// The channel needs no handshake and holds nothing to release, so those two members are
        /// empty.
        /// </summary>
        private sealed class QueueChannel : IChannel
        {
            private readonly Queue<byte[]> _requests;

            public QueueChannel(params byte[][] requests)
            {
                _requests = new Queue<byte[]>(requests);
            }

            public List<byte[]> Responses { get; } = new List<byte[]>();

            public void DoHandshake()
            {
            }

            /// <summary>
            /// Each call takes the next request in the order given to the constructor, and an empty
            /// queue throws.
            /// </summary>
            public ArraySegment<byte> ReadRequest() => new ArraySegment<byte>(_requests.Dequeue());

            /// <summary>
            /// Only Count bytes from Offset are copied, so a stored response holds just that
            /// message and no longer depends on the caller's array.
            /// </summary>
            public void SendResponse(ArraySegment<byte> buffer)
            {
                var copy = new byte[buffer.Count];
                Array.Copy(buffer.Array, buffer.Offset, copy, 0, buffer.Count);
                Responses.Add(copy);
            }

            public void Dispose()
            {
            }
        }
    }
}
