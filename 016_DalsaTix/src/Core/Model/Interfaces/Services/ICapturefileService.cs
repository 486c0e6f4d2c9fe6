using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract of the capture file service
    /// </summary>
    [ServiceContract]
    public interface ICapturefileService
    {
    }
}
