#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;



namespace DalsaTix.Core.Model.Activities {
  /// <summary>
  /// This class defines a calculation script in a process.
  /// </summary>
  [DataContract]
  public class CalculationScript : ActivityNode {
    /// <summary>
    /// Initializes an instance of the <see cref="CalculationScript"/> object.
    /// </summary>
    public CalculationScript() {
      // TargetVariable and its Identity are created up front so that designers and serializers can
      // write into them without null checks. The strings start empty rather than null.
      this.TargetVariable = new VariableSummary();
      this.TargetVariable.Identity = new VariableIdentity();
      this.Description = string.Empty;
      this.CalculationCode = string.Empty;
      this.UseBusinessCalendar = false;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="CalculationScript"/> object.
    /// </summary>
    /// <param name="process">The process summary.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "process", Justification = "ok")]
    public CalculationScript(ProcessSummary process) {
      // The process argument is not used. This constructor sets the same defaults as the
      // parameterless one, so any change to the defaults has to be made in both places.
      this.TargetVariable = new VariableSummary();
      this.TargetVariable.Identity = new VariableIdentity();
      this.Description = string.Empty;
      this.CalculationCode = string.Empty;
      this.UseBusinessCalendar = false;
    }

    /// <summary>
    /// Gets or sets the calculation code associated to the node.
    /// </summary>
    /// <value>The calculation code.</value>
    [DataMember]
    public string CalculationCode { get; set; }

    /// <summary>
    /// Gets or sets the target variable for the calculation.
    /// </summary>
    /// <value>The target variable.</value>
    [DataMember]
    public VariableSummary TargetVariable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the calculation uses the business calendar.
    /// </summary>
    /// <value><c>true</c> if the business calendar is used; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool UseBusinessCalendar { get; set; }
  }

  /// <summary>
  /// This class defines a collection of calculation script objects.
  /// </summary>
  [CollectionDataContract]
  public class CalculationScriptCollection : BaseCollection<CalculationScript> {
    /// <summary>
    /// Marked CollectionDataContract so WCF serializes the collection as a list of
    /// CalculationScript items.
    /// </summary>
    public CalculationScriptCollection() { }
  }
}
