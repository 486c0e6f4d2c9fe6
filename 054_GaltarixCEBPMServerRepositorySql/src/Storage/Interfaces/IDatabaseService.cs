namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    /// <summary>
    /// A storage service that StorageServiceFactory hands out or that a caller registers there.
    /// </summary>
    internal interface IDatabaseService
    {
    }
}
