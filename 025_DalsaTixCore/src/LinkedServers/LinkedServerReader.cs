namespace DalsaTix.Core.LinkedServers
{
  using System.Transactions;
  using DalsaTix.Common.Database;
  using DalsaTix.Core.Model.Factories;
  using DalsaTix.Core.Model.LinkedServers;

  /// <summary>
  /// A means of retrieving information on Linked Servers from the Linked Servers Repository.
  /// </summary>
  public class LinkedServerReader
  {
    /// <summary>
    /// Gets a list of Linked Servers.
    /// </summary>
    /// <returns>A list of Linked Servers.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is fine")]
    public LinkedServerIdentityCollection GetLinkedServers()
    {
      LinkedServerIdentityCollection linkedServerCollection;
      // The read is run with the ambient transaction suppressed, so it neither joins nor can be
      // rolled back by any transaction the caller has open.
      using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
      {
        linkedServerCollection = RepositoryFactory.CreateLinkedServerRepository().GetLinkedServers();
        // Completing a suppressed scope commits nothing; it only marks the scope as finished
        // cleanly before disposal.
        ts.Complete();
      }
      return linkedServerCollection;
    }

    /// <summary>
    /// Gets a Linked Server.
    /// </summary>
    /// <param name="linkedServerIdentity">The linkedServerIdentity for which to retrieve a Linked Server.</param>
    /// <returns>A Linked Server.</returns>
    public LinkedServer GetLinkedServer(LinkedServerIdentity linkedServerIdentity)
    {
      LinkedServer linkedServer;
      using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
      {
        // The second argument asks the repository for the full record rather than a summary; an
        // identity with no match is handled by the repository.
        linkedServer = RepositoryFactory.CreateLinkedServerRepository().GetLinkedServer(linkedServerIdentity, true);
        ts.Complete();
      }
      return linkedServer;
    }

    /// <summary>
    /// Gets a Linked Server configured for sending report data from integration apps.
    /// </summary>
    /// <returns>The Linked Server.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
    public LinkedServer GetLinkedServerForSendingReportData()
    {
      LinkedServer linkedServer;
      // Suppressed like the other reads, so the lookup runs outside any caller transaction.
      using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
      {
        linkedServer = RepositoryFactory.CreateLinkedServerRepository().GetLinkedServerForSendingReportData();
        ts.Complete();
      }
      return linkedServer;
    }
  }
}
