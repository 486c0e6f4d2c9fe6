/*
 * Reports, as a bool, whether the given storage account connection string validates.
 */
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Interfaces.Azure
{
    public interface IBlobStorageHelper
    {
        bool ValidateStorageConnection(string storageAccountConnectionString);
    }
}
