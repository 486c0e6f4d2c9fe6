/*
 * Moves capture binary data as raw streams: upload takes a Stream as its only argument and returns
 * a string, and download returns a Stream for a string id.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DalsaTix.Common;


namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name="ICaptureStreamingService")]
    public interface ICaptureStreamingService
    {
        [OperationContract()]
        string UploadCaptureBinaryData(System.IO.Stream data);

        [OperationContract()]
        System.IO.Stream GetCaptureBinaryDataStream(string binaryDataId);
    }
}
