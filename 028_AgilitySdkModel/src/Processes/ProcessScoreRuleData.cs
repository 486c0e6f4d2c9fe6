using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Rules;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents a process score rule data
  /// </summary>
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessScoreRuleData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessScoreRuleData>
  {
    /// <summary>
    /// Gets and sets the score data
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
    public string Score { get; set; }

    /// <summary>
    /// Gets and sets the criterion data
    /// </summary>
    [DataMember(Order = 2, IsRequired = false)]
    public CriterionCollection Criterion { get; set; }

    /// <summary>
    /// Gets and sets the rule of the process
    /// </summary>
    [DataMember(Order = 3, IsRequired = false)]
    public Rule RuleData { get; set; }

    #region IExtensibleDataObject implementation

    /// <summary>
    /// Keeps unknown elements from newer contract versions so they round-trip unchanged.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Implementation of the ICoreModelConvertible interface

    /// <summary>
    /// Converts this instance to its core model counterpart
    /// </summary>
    /// <returns>an instance of ProcessScoreRuleData</returns>
    public DalsaTix.Core.Model.Processes.ProcessScoreRuleData ConvertToCoreModel()
    {
      var coreModelProcessScoreRuleData = new DalsaTix.Core.Model.Processes.ProcessScoreRuleData();
      coreModelProcessScoreRuleData.Score = this.Score;
      if (this.Criterion != null)
      {
        // The core collection is created on the first item only. An empty Criterion therefore
        // leaves the core Criterion at its initial value, just as a null one does.
        foreach (DalsaTix.Core.Model.Processes.Criterion item in this.Criterion.ConvertToCoreModel())
        {
          if (coreModelProcessScoreRuleData.Criterion == null)
          {
            coreModelProcessScoreRuleData.Criterion = new DalsaTix.Core.Model.Processes.CriterionCollection();
          }
          coreModelProcessScoreRuleData.Criterion.Add(item);
        }
      }
      if (this.RuleData != null)
      {
        coreModelProcessScoreRuleData.RuleData = this.RuleData.ConvertToCoreModel();
      }
      return coreModelProcessScoreRuleData;
    }

    /// <summary>
    /// Converts a core model instance to an instance of this type
    /// and assigns the converted properties to this instance
    /// </summary>
    /// <param name="coreModelObject">the core model instance to convert from</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessScoreRuleData coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      this.Score = coreModelObject.Score;
      if (coreModelObject.Criterion != null)
      {
        // Always starts a new collection, so repeated conversion does not append to earlier
        // criteria. A null source keeps the current Criterion.
        Criterion = new CriterionCollection();
        this.Criterion.ConvertFromCoreModel(coreModelObject.Criterion);
      }
      if (coreModelObject.RuleData != null)
      {
        // RuleData is reused when present and created only if missing. A null core RuleData leaves
        // it unchanged.
        if (this.RuleData == null)
        {
          this.RuleData = new Rule();
        }
        this.RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
      }
    }

    #endregion
  }
}
