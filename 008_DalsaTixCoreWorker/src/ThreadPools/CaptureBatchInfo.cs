/*
 * Holds a worker task and a short activity type as data-contract members, so both are carried when
 * the object is serialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Worker.ThreadPools
{

  [DataContract()]
  public class CaptureBatchInfo
  {

    /// <summary>
    /// Stays zero unless a caller sets ActivityType.
    /// </summary>
    private short activityType = 0;
    private DalsaTix.Core.Model.Server.WorkerTask workerTask;

    public CaptureBatchInfo()
    {
    }

    [DataMember()]
    public DalsaTix.Core.Model.Server.WorkerTask WorkerTask
    {
      get { return this.workerTask; }
      set { this.workerTask = value; }
    }

    [DataMember()]
    public short ActivityType
    {
      get { return this.activityType; }
      set { this.activityType = value; }
    }
  }
}
