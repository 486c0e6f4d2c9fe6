using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// Full definition of one process activity. Initialize creates only Identity. Every other
  /// reference member, including Notification and the collections, starts null until it is assigned
  /// or deserialized.
  /// </summary>
  [DataContract]
  public class ProcessActivity
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessActivity"/> class.
    /// </summary>
    public ProcessActivity()
    {
      Initialize();
    }
    [DataMember]
    public NodeIdentity Identity
    {
      get;
      set;
    }
    [DataMember]
    public NodeType NodeType
    {
      get
      {
        // NodeType has no storage of its own and reads and writes Identity. Both accessors throw
        // NullReferenceException whenever Identity is null.
        return Identity.NodeType;
      }
      set
      {
        // With no Order given, members are deserialized alphabetically, so Identity arrives before
        // NodeType. This setter then overwrites the node type carried inside Identity with the
        // separately serialized value. If the data carries a null Identity, this line throws.
        Identity.NodeType = value;
      }
    }
    [DataMember]
    public bool UsePreviousUser
    {
      get;
      set;
    }
    [DataMember]
    public short SkillLevel
    {
      get;
      set;
    }
    [DataMember]
    public short SecurityLevel
    {
      get;
      set;
    }
    [DataMember]
    public Duration TargetDuration
    {
      get;
      set;
    }
    [DataMember]
    public short Priority
    {
      get;
      set;
    }
    [DataMember]
    public bool Automatic
    {
      get;
      set;
    }
    [DataMember]
    public Duration LagDuration
    {
      get;
      set;
    }
    [DataMember]
    public double FixedCost
    {
      get;
      set;
    }
    [DataMember]
    public double ExpectedCost
    {
      get;
      set;
    }
    /// <summary>
    /// Associated File path
    /// </summary>
    [DataMember]
    public string AssociatedFile
    {
      get;
      set;
    }
    [DataMember]
    public string Description
    {
      get;
      set;
    }
    /// <summary>
    /// Indicates whether an activity is an exclusive or asynchronous activity.
    /// </summary>
    [DataMember]
    public ActivityRuntimeSetting RuntimeSetting
    {
      get;
      set;
    }
    [DataMember]
    public bool NegativeDuration
    {
      get;
      set;
    }
    /// <summary>
    /// Target time calculated with variation
    /// </summary>
    [DataMember]
    public string TargetTimeVaried
    {
      get;
      set;
    }
    /// <summary>
    /// Rag status of activity timing
    /// </summary>
    [DataMember]
    public RagStatus Rag
    {
      get;
      set;
    }
    /// <summary>
    /// calculated server-side based on presence of anything in DueDateTriggers.
    /// </summary>
    [DataMember]
    public bool HasDueDateTriggers
    {
      get;
      set;
    }
    [DataMember]
    public bool UseDueDateVaried
    {
      get;
      set;
    }
    /// <summary>
    /// Precondition calculated with default variable values
    /// </summary>
    [DataMember]
    public string PreconditionText
    {
      get;
      set;
    }
    /// <summary>
    /// Form file path
    /// </summary>
    [DataMember]
    public string Form
    {
      get;
      set;
    }
    /// <summary>
    /// Complex activity security settings which store resources allowed to perform an activity.
    /// </summary>
    [DataMember]
    public ActivityResources Resources
    {
      get;
      set;
    }
    /// <summary>
    /// Identifies what thread pool this activity is running on (if any). Used in conjunction with State
    /// </summary>
    [DataMember]
    public ThreadPoolIdentity ThreadPool
    {
      get;
      set;
    }

    #region 6.0 Properties

    [DataMember]
    public ActivityNotification Notification
    {
      get;
      set;
    }

    /// <summary>
    /// Inputs to the precondition
    /// </summary>
    [DataMember]
    public ActivityPreconditionCollection PreconditionInputs
    {
      get;
      set;
    }

    [DataMember]
    public TriggerCollection DueDateTriggers
    {
      get;
      set;
    }

    [DataMember]
    public BusinessEventCollection BusinessEvents
    {
      get;
      set;
    }

    [DataMember]
    public VariableCollection InputVariables
    {
      get;
      set;
    }

    [DataMember]
    public VariableCollection OutputVariables
    {
      get;
      set;
    }

    /// <summary>
    /// CreationDate of the Activity; used in SnapShot comparison as default CreationDate might be different
    /// </summary>
    [DataMember]
    public DateTime CreationDate
    {
      get;
      set;
    }

    /// <summary>
    /// Is true if a previous activity is the same type, in which case the properties of the activity must not be saved down
    /// </summary>
    [DataMember]
    public bool UseSameAsPrevious
    {
      get;
      set;
    }

    /// <summary>
    /// Flag indicating whether to attach associated file to a job or not.
    /// </summary>
    [DataMember]
    public bool AppendAssociatedFile
    {
      get;
      set;
    }

    /// <summary>
    /// Is true if a previous activity is the same "type" (i.e. Manual, Web Service, function, etc...). This property must always be saved,
    /// it is used to display the correct info on the Activity Properties dialog while a Process Definition is open.
    /// </summary>
    [DataMember]
    public bool UseSameAsPreviousType
    {
      get;
      set;
    }

    [DataMember]
    public string Purpose
    {
      get;
      set;
    }



    #endregion

    #region 7.3 Properties

    [DataMember]
    public short TaskId
    {
      get;
      set;
    }

    [DataMember]
    public bool AwaitingEvent
    {
      get;
      set;
    }

    [DataMember]
    public string Script
    {
      get;
      set;
    }

    [DataMember]
    public ScriptingLanguageIdentity ScriptingLanguage
    {
      get;
      set;
    }

    [DataMember]
    public bool PreloadRunDataExchangeFunction
    {
      get;
      set;
    }

    /// <summary>
    /// Encapsulates custom type properties - used in external web tasks.
    /// </summary>
    [DataMember]
    public string SettingsXml
    {
      get;
      set;
    }

    #endregion


    #region 7.6 Properties

    [DataMember]
    public string HelpText
    {
      get;
      set;
    }

    [DataMember]
    public Duration PendingDelayDuration
    {
      get;
      set;
    }

    #endregion

    /// <summary>
    /// Common .ctor initializations.
    /// </summary>
    private void Initialize()
    {
      // Must run before any NodeType access. The constructor and OnDeserializing both call it, so
      // NodeType has an Identity to use from construction and from the start of deserialization.
      Identity = new NodeIdentity();
    }

    /// <summary>
    /// On WCF deserializing .ctor initializations.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors. This hook gives Identity a value before
      // members are read, so data with a NodeType member but no Identity member still
      // deserializes.
      Initialize();
    }
  }
}
