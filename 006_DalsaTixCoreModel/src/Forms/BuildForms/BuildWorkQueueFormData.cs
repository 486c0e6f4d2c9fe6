using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildWorkQueueFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the work queue columns to display
    /// </summary>
    /// <value>The work queue columns to display </value>
    [DataMember]
    public Controls.WorkQueueColumnIdentityCollection WorkQueueColumns { get; set; }
    /// <summary>
		/// Gets or sets the work type to display
    /// </summary>
    /// <value>The work type to display </value>
    [DataMember]
    public WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkType { get; set; }
  }
}
