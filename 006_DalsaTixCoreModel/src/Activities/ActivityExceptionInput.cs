using System;
using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// This class defines Activity Exception Input
  /// </summary>
  public class ActivityExceptionInput
  {
    /// <summary>
    /// Holds the details of a failed activity execution. All arguments are stored as given, with no
    /// null checks.
    /// </summary>
    public ActivityExceptionInput(System.Exception exception, bool executing, string methodName, string assemblyId, Enumerations.ActivityType activityType, string processName, string activityName, JobActivity jobActivity, JobActivityIdentity jobActivityIdentity)
    {
      this.Exception       = exception;
      this.Executing       = executing;
      this.MethodName      = methodName;
      this.AssemblyId      = assemblyId;
      this.ActivityType    = activityType;
      this.ProcessName     = processName;
      this.ActivityName    = activityName;
      this.JobActivity     = jobActivity;
      this.JobActivityIdentity = jobActivityIdentity;
      // AutomaticActivityErrorInfo always starts as a new empty instance, so handlers can fill it
      // in without a null check. CustomData starts as null.
      this.AutomaticActivityErrorInfo = new DalsaTix.Core.Model.CustomException.AutomaticActivityErrorInfo();
    }

    /// <summary>
    /// Indicates if the user is currently in activity execution.
    /// </summary>
    public bool Executing { get; set; }
    
    /// <summary>
    /// Obtains/sets the MethodName
    /// </summary>
    public string MethodName { get; set; }    
    
    /// <summary>
    /// Obtains/sets the activity assembly.
    /// </summary>
    public string AssemblyId { get; set; }
    
    /// <summary>
    /// Obtains/sets the activity type.
    /// </summary>
    public DalsaTix.Core.Model.Enumerations.ActivityType ActivityType { get; set; }
    
    /// <summary>
    /// Obtains/sets the JobActivity
    /// </summary>
    public JobActivity JobActivity { get; set; }
    
    /// <summary>
    /// Obtains/sets the JobActivityIdentity
    /// </summary>
    public JobActivityIdentity JobActivityIdentity { get; set; }
    
    /// <summary>
    /// Includes the error that occurred leading to the exception during the automatic activity execution.
    /// </summary>
    public DalsaTix.Core.Model.CustomException.AutomaticActivityErrorInfo AutomaticActivityErrorInfo { get; set; }
    
    /// <summary>
    /// Exception occurred in processing the activity.
    /// </summary>
    public System.Exception Exception { get; set; }

    /// <summary>
    /// Indicates the process name from where the exception occurred.
    /// </summary>
    public string ProcessName { get; set; }

    /// <summary>
    /// Indicates the activity name from where the exception occurred.
    /// </summary>
    public string ActivityName { get; set; }
    
    /// <summary>
    /// Custom data that can be used to supplement retry.
    /// </summary>
    public object CustomData { get; set; }
    

  }
}
