using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "This is OK")]
  [DataContract]
  public class BuildScanCNJFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets processes to be deployed
    /// </summary>
    /// <value>The Processes to be deployed</value>
    [DataMember]
    public Processes.ProcessSummaryCollection Processes { get; set; }
    /// <summary>
		/// Gets or sets input variables to use
    /// </summary>
		/// <value>The input variables to use</value>
    [DataMember]
    public Variables.VariableCollection InputVariables { get; set; }
  }
}
