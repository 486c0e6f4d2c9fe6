/*
 * Data contract for what an activity produces: output variables, set time, cost, logging text and
 * digital-assistant settings. A constructed instance starts with empty variables and settings,
 * while the nullable time and cost stay null until assigned.
 */
namespace DalsaTix.Core.Model.Activities
{
  #region Namespaces.

  using System;
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Variables;

  #endregion

  [DataContract]
  public class JobActivityOutput
  {
    [DataMember]
    public VariableCollection OutputVariables
    {
      get => this.outputVariables;
      set => this.outputVariables = value;
    }

    [DataMember]
    public DateTime? SetTime { get; set; }

    [DataMember]
    public double? Cost { get; set; }

    [DataMember]
    public string LoggingData { get; set; }
    [DataMember]
    public DigitalAssistantActivitySettings DigitalAssistantActivitySettings { get; set; }

    public JobActivityOutput()
    {
      this.DigitalAssistantActivitySettings = new DigitalAssistantActivitySettings();
    }


    /// <summary>
    /// A deserialized instance takes this collection from the payload instead.
    /// </summary>
    private VariableCollection outputVariables = new VariableCollection();
  }
}
