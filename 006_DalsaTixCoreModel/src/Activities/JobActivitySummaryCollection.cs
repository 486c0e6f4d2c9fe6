/*
 * Collection data contract of JobActivitySummary items, with missing-XML-comment warnings
 * suppressed.
 */
#pragma warning disable 1591

namespace DalsaTix.Core.Model.Activities
{
  #region Namespaces.

  using System.Runtime.Serialization;

  #endregion

  [CollectionDataContract]
  public class JobActivitySummaryCollection : BaseCollection<JobActivitySummary>
  {

  }
}
