/*
 * Contract for deleting a named table given a storage connection string.
 */
namespace DalsaTix.Core.Model.Interfaces.Azure
{
    public interface ITableStorage
    {
        void DeleteTable(string tableStorageName, string storageConnectionString);
    }
}
