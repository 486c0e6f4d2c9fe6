namespace DalsaTix.Core.Model.Processes
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  /// <summary>
  /// A collection of process identities.
  /// </summary>
  [CollectionDataContract]
  [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Does not need to implement a generic interface.")]
  public class ProcessIdentityCollection : BaseCollection<ProcessIdentity>
  {
    /// <summary>
    /// Finds the process identity.
    /// </summary>
    /// <param name="findProcess">The process to find.</param>
    /// <returns>
    /// The found process identity.
    /// </returns>
    public ProcessIdentity FindProcessIdentity(ProcessIdentity findProcess)
    {
      // Matches on id alone, ignoring version, and returns null when nothing matches; reading Id
      // on either side may trigger a service lookup.
      return this.Find(delegate(ProcessIdentity tempId)
      {
        return tempId.Id == findProcess.Id;
      });
    }

    /// <summary>
    /// Adds the unique.
    /// </summary>
    /// <param name="process">The process.</param>
    public void AddUnique(ProcessIdentity process)
    {
      if (process != null && this.Find(delegate(ProcessIdentity x)
        {
          // Two identities count as duplicates only when both id and version match, so several
          // versions of one process can coexist.
          return x.Id == process.Id && x.Version == process.Version;
        }) == null)
      {
        // Null entries are skipped without error.
        this.Add(process);
      }
    }

    /// <summary>
    /// Adds the unique range.
    /// </summary>
    /// <param name="processes">The processes.</param>
    public void AddUniqueRange(ProcessIdentityCollection processes)
    {
      // A null or empty source collection leaves this collection unchanged.
      if (processes != null && processes.Count > 0)
      {
        foreach (ProcessIdentity process in processes)
        {
          this.AddUnique(process);
        }
      }
    }
  }
}
