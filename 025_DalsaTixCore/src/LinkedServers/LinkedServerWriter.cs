namespace DalsaTix.Core.LinkedServers
{
  using System.Transactions;
  using DalsaTix.Common.Database;
  using DalsaTix.Core.Model.Factories;
  using DalsaTix.Core.Model.LinkedServers;

  /// <summary>
  /// A means of writing information on Linked Servers to the Linked Servers Repository.
  /// </summary>
  public class LinkedServerWriter
  {
    /// <summary>
    /// Adds a Linked Server to the list of available Linked Servers.
    /// </summary>
    /// <param name="linkedServer">The Linked Server that is to be added.</param>
    public LinkedServerIdentity AddLinkedServer(LinkedServer linkedServer)
    {
      LinkedServerIdentity id;
      // Unlike the reads, writes use the default scope option, so they join a caller's transaction
      // when one is open.
      using (TransactionScope ts = TransactionFactory.CreateTransaction())
      {
        // The identity is captured inside the scope and returned only after the scope has been
        // completed and disposed.
        id = RepositoryFactory.CreateLinkedServerRepository().AddLinkedServer(linkedServer);
        // Without this call the scope rolls back on disposal, and any exception thrown by the
        // repository skips it so the add is undone.
        ts.Complete();
      }
      return id;
    }

    /// <summary>
    /// Updates a Linked Server.
    /// </summary>
    /// <param name="linkedServer">The Linked Server that is to be updated.</param>
    public void UpdateLinkedServer(LinkedServer linkedServer)
    {
      using (TransactionScope ts = TransactionFactory.CreateTransaction())
      {
        // If the repository throws, Complete is skipped and the update is rolled back with the
        // scope.
        RepositoryFactory.CreateLinkedServerRepository().UpdateLinkedServer(linkedServer);
        ts.Complete();
      }
    }

    /// <summary>
    /// Deletes a Linked Server.
    /// </summary>
    /// <param name="linkedServerIdentity">The linkedServerIdentity that is to be deleted.</param> 
    public void DeleteLinkedServer(LinkedServerIdentity linkedServerIdentity)
    {
      using (TransactionScope ts = TransactionFactory.CreateTransaction())
      {
        // An exception here leaves the scope incomplete, so the delete is rolled back.
        RepositoryFactory.CreateLinkedServerRepository().DeleteLinkedServer(linkedServerIdentity);
        ts.Complete();
      }
    }
  }
}
