namespace Galtarix.TransConf.Repository.Interface.ServiceInterfaces
{
    /// <summary>
    /// A connection to the Transformation configuration repository, handed in by the host.
    /// </summary>
    public interface IRepositoryConnector
    {
        bool IsConnected();

        ILicensingService GetLicensingService();
    }
}
