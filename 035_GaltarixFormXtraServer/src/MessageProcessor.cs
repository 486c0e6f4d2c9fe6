/*
 * Handles one binary FlatBuffers request from the IPC server and returns one encoded response.
 * ProcessMessage reads the RequestEnvelope and dispatches on its message type. A recognition
 * request has its image and settings converted to engine types, is run through the engine, and its
 * result is written into a ResponseEnvelope. A shutdown request produces no response; it is
 * signalled by throwing OperationCanceledException. EncodeException and the recognition path both
 * build their output through EnvelopeResponse.
 */
using System;
using System.Linq;
using Google.FlatBuffers;
using Microsoft.Extensions.Logging;

using IPC    = Galtarix.FormXtra.Server.Interface;
using IPCServer = FendeDor.IPC.Server.Interface;
using Utf8Json;

namespace Galtarix.FormXtra.Server
{
    // Inside the namespace, so that Engine names the alias and not the namespace Galtarix.FormXtra.Engine.
    using Engine = Galtarix.FormXtra.Engine.Interface;

    public class MessageProcessor : IPCServer.IProcessor
    {
        /// <summary>
        /// These sizes are only the builder's starting capacities; FlatBufferBuilder grows its
        /// buffer when a larger response is written.
        /// </summary>
        private const int ErrorResponseBufferSize       = 100;
        private const int RecognitionResponseBufferSize = 100;

        private readonly Engine.IEngine          _engine;
        private readonly ILogger<MessageProcessor> _log;

        public MessageProcessor(Engine.IEngine engine, ILogger<MessageProcessor> logger)
        {
            // Both dependencies are required up front, so the later code never checks them for
            // null.
            _engine = engine ?? throw new ArgumentNullException(nameof(engine));
            _log    = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public ArraySegment<byte> ProcessMessage(ArraySegment<byte> message)
        {
            // The buffer view starts at the segment's offset, and the root table is located
            // relative to that position.
            var requestEnvelope = IPC.RequestEnvelope.GetRootAsRequestEnvelope(
                new ByteBuffer(message.Array, message.Offset));

            switch (requestEnvelope.MessageType)
            {
                case IPC.Request.RecognitionRequest:
                    // Message<T>() returns a nullable value, so .Value throws
                    // InvalidOperationException if the union payload is absent.
                    return ProcessRecognitionRequest(requestEnvelope.Message<IPC.RecognitionRequest>().Value);

                case IPC.Request.ShutdownRequest:
                    throw new OperationCanceledException("Got shutdown request from the client.");

                default:
                // Any type not listed above ends up here, including an envelope with no message.
                throw new NotSupportedException($"Message type {requestEnvelope.MessageType} is not supported!");
            }

        }
        public ArraySegment<byte> EncodeException(Exception exception)
        {
            // Only the exception's message text is sent; its type and stack trace are not encoded.
            return EnvelopeResponse(ErrorResponseBufferSize, IPC.Response.ErrorResponse, fbb =>
                    IPC.ErrorResponse.CreateErrorResponse(fbb, fbb.CreateString(exception.Message)));
        }

        private ArraySegment<byte> ProcessRecognitionRequest(IPC.RecognitionRequest request)
        {
            _log.LogDebug("START: ProcessRecognitionRequest");

            var pixelFormat = request.ImagePixelFormat.ToEngineInterface();

            var imageWidth  = request.ImageWidth;

            var imageHeight = request.ImageHeight;

            var imageStride = request.ImageStride;

            var imageDPI    = request.ImageDPI;

            var enginePixelFormat = pixelFormat;

            // .Value throws if the request carries no image byte vector.
            var imageBytes = request.GetImageBytes().Value;

            // The product is computed in long so it cannot overflow int. For example, a stride of
            // 50000 and a height of 50000 give 2.5 billion. With height 10 and stride 100, at
            // least 1000 bytes are needed, so a 999-byte buffer is rejected. A larger buffer is
            // accepted.
            if (imageWidth < 0 || imageHeight < 0 || imageStride < 0 ||
                (long) imageStride * imageHeight > imageBytes.Count)
            {
                throw new ArgumentException(
                    $"Image dimensions (height {imageHeight}, stride {imageStride}) do not match the image buffer size {imageBytes.Count}.");
            }

            Engine.Image image = new Engine.Image(imageWidth, imageHeight, imageStride, imageDPI, enginePixelFormat, imageBytes);


            _log.LogDebug($"Loading vocabulary files. File count: {request.VocabularyFilesLength}");

            // The entries are copied in order into a plain array. A request with no entries yields
            // an empty array rather than null.
            var vocabularyFiles = new string[request.VocabularyFilesLength];

            for (int i = 0; i < vocabularyFiles.Length; i++)
            {

                vocabularyFiles[i] = request.VocabularyFiles(i);

            }

            _log.LogDebug("Vocabulary files loading completed.");


            var language            = request.Language.ToEngineInterface();

            var fieldType           = request.FieldType.ToEngineInterface();

            var writingStyle        = request.WritingStyle.ToEngineInterface();

            var speedAccuracyMode   = request.SpeedAccuracyMode.ToEngineInterface();

            var engineVocabularyFiles    = vocabularyFiles;

            var phoneFormat         = request.PhoneFormat.ToEngineInterface();

            var dateFormat          = request.DateFormat.ToEngineInterface();

            // ValidDates is optional. When it is absent, null is passed into the settings instead
            // of calling the conversion.
            var validDates          = request.ValidDates?.ToEngineInterface();

            var countryISO          = request.CountryISO.ToEngineInterface();

            var useCheckSum         = request.UseCheckSum;

            var template            = request.Template;

            var specialCharset      = request.SpecialCharset;

            var fullNameFormat      = request.FullNameFormat.ToEngineInterface();

            var removeNoise         = request.RemoveNoise;

            var lineRemovalMode     = request.LineRemovalMode.ToEngineInterface();

            var boxRemovalMode      = request.BoxRemovalMode.ToEngineInterface();

            var deskew              = request.Deskew;


            // The arguments are positional and must follow the constructor's parameter order.
            // Swapping two arguments of the same type would still compile.
            var recongitionSettings =
                new Engine.RecognitionSettings(
                    language,
                    fieldType,
                    writingStyle,
                    speedAccuracyMode,
                    engineVocabularyFiles, 
                    phoneFormat,
                    dateFormat,
                    validDates,
                    countryISO,
                    useCheckSum,
                    template,
                    specialCharset,
                    fullNameFormat,
                    removeNoise, 
                    lineRemovalMode,
                    boxRemovalMode, 
                    deskew); 


            // The settings are serialised to JSON before LogDebug is called, so this work is done
            // whichever log level is active.
            WriteSettingsToLog(recongitionSettings);


            _log.LogDebug("_engine.Recognize()");

            // The call is synchronous, and any engine exception propagates out of ProcessMessage
            // to the IPC server.
            var result = _engine.Recognize(image, recongitionSettings);

            _log.LogDebug("_engine.Recognize()");

            // ToArray builds every Character table, with its strings, before CreateVectorOfTables
            // starts the vector. FlatBuffers does not allow objects to be created while a vector
            // is being built.
            var response = EnvelopeResponse(RecognitionResponseBufferSize, IPC.Response.RecognitionResponse, fbb =>
                        IPC.RecognitionResponse.CreateRecognitionResponse(fbb, fbb.CreateString(result.TextResult), result.Confidence,
                            fbb.CreateVectorOfTables(result.Characters
                                                            .Select(c => IPC.Character.CreateCharacter(fbb, fbb.CreateString(c.Result.ToString()), c.Confidence, c.Left, c.Top, c.Width, c.Height))
                                                            .ToArray())));

            _log.LogDebug("END: ProcessRecognitionRequest");

            return response;
        }

        private void WriteSettingsToLog(object obj) 
            => _log.LogDebug(Utf8Json.JsonSerializer.ToJsonString(obj));

        private ArraySegment<byte> EnvelopeResponse<T>(int expectedSize, IPC.Response type, Func<FlatBufferBuilder, Offset<T>> factory) where T : struct
        {
            var flatBufferBuilder = new FlatBufferBuilder(expectedSize);

            // The factory is an argument, so it runs and builds the payload before the envelope
            // table is started. This keeps the construction from being nested.
            var completeMessage = IPC.ResponseEnvelope.CreateResponseEnvelope(flatBufferBuilder, type, factory(flatBufferBuilder).Value);

            flatBufferBuilder.Finish(completeMessage.Value);

            // FlatBufferBuilder writes from the back of its buffer toward the front, so the
            // message runs from Position to the end. For example, with a capacity of 100 and 40
            // bytes written, Position is 60 and the slice is 40 bytes long.
            return flatBufferBuilder.DataBuffer.ToArraySegment(flatBufferBuilder.DataBuffer.Position, flatBufferBuilder.DataBuffer.Length - flatBufferBuilder.DataBuffer.Position);
        }
    }
}
