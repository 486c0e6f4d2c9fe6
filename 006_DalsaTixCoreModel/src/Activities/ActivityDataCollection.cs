using System.Runtime.Serialization;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// This class defines a collection that provides runtime activity data
  /// </summary>
  [CollectionDataContract]
  public class ActivityDataCollection : BaseCollection< ActivityData >
  {
    /// <summary>
    /// Get or set runtime data
    /// </summary>
    /// <value>
    /// <c>true</c> if the collection holds runtime data; otherwise, <c>false</c>.
    /// </value>
    public bool RuntimeData { get; set; }

    /// <summary>
    /// Converts to activity data.
    /// </summary>
    /// <param name="activities">The activities.</param>
    public void ConvertToActivityData( ProcessActivityIdentityCollection activities )
    {
      // A null input leaves both the collection and RuntimeData unchanged. The items are appended
      // to any existing ones and do not replace them.
      if( activities != null )
      {
        foreach( ProcessActivityIdentity activity in activities )
        {
          this.Add( new ActivityData( activity ) );
        }
        // RuntimeData reflects only the most recent conversion, even when the collection already
        // held items of the other kind.
        this.RuntimeData = false;
      }
    }

    /// <summary>
    /// Converts to activity data.
    /// </summary>
    /// <param name="activities">The activities.</param>
    public void ConvertToActivityData( JobActivityIdentityCollection activities )
    {
      if( activities != null )
      {
        foreach( JobActivityIdentity activity in activities )
        {
          this.Add( new ActivityData( activity ) );
        }
        this.RuntimeData = true;
      }
    }

    /// <summary>
    /// Indicates if this collection has runtime or process data.
    /// </summary>
    /// <returns>If the first item in the collection contains a JobId it is runtime data otherwise it is process data.</returns>
    public bool HasRuntimeData()
    {
      // Only the first item is checked, on the assumption that the collection holds items of one
      // kind. An empty collection reports false. The result can differ from the RuntimeData
      // property.
      foreach( ActivityData item in this )
      {
        if( string.IsNullOrEmpty( item.JobId ) )
        {
          return false;
        }
        else
        {
          return true;
        }
      }
      return false;
    }
  }
}
