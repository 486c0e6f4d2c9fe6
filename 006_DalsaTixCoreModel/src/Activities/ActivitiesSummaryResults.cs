using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Contains a paged collection of Activity summary results.
  /// </summary>
  [DataContract]
  public class ActivitiesSummaryResults
  {
    private JobActivitiesSummaryCollection queryResults;
    /// <summary>
    /// Counts every match of the query, not just this page, so it can exceed the number of items in
    /// QueryResults.
    /// </summary>
    private int totalCount;

    public ActivitiesSummaryResults()
    {
      Initialize();
    }

    /// <summary>
    /// Collection of Activity summary data that is for one page of the search results
    /// </summary>
    [DataMember]
    public JobActivitiesSummaryCollection QueryResults
    {
      get { return queryResults; }
      set { queryResults = value; }
    }

    /// <summary>
    /// Total number of Activity summary results returned by the query
    /// </summary>
    [DataMember]
    public int TotalCount
    {
      get { return totalCount; }
      set { totalCount = value; }
    }
    
    /// <summary>
    /// Only the constructor calls this. There is no OnDeserializing hook, so a deserialized payload
    /// without QueryResults leaves it null.
    /// </summary>
    private void Initialize()
    {
      queryResults = new JobActivitiesSummaryCollection();
      totalCount = 0;
    }
  }
}
