/*
 * Bundles a Process with three variable summary collections, two PermissionType values, an
 * associated process summary, a work queue definition, warnings and a quick app identity.
 * Initialize creates nothing, so every reference member, collections included, is null until
 * assigned or read from a stream. Readers therefore need null checks.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.QuickApps;

namespace DalsaTix.Core.Model.Processes
{
  [DataContract]
  public class ProcessWithData
  {
    #region Constructors

    public ProcessWithData()
    {
      this.Initialize();
    }
    #endregion

    #region Serialization Control

    [DataMember]
    public Process Process { get; set; }

    [DataMember]
    public VariableSummaryCollection Variables { get; set; }

    [DataMember]
    public VariableSummaryCollection CaseVariables { get; set; }

    [DataMember]
    public VariableSummaryCollection ServerVariables { get; set; }

    [DataMember]
    public PermissionType ACLPermission { get; set; }

    [DataMember]
    public PermissionType ProcessMaintenanceAccess { get; set; }

    [DataMember]
    public ProcessSummary AssociatedProcess { get; set; }

    [DataMember]
    public WorkQueueDefinition WorkQueueDefinition { get; set; }

    [DataMember]
    public StringCollection Warnings { get; set; }

    [DataMember]
    public QuickAppIdentity QuickAppIdentity { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // Initialize is empty, so members absent from the stream stay null, and the two
      // PermissionType members keep their zero value.
      this.Initialize();
    }

    #endregion
  }
}
