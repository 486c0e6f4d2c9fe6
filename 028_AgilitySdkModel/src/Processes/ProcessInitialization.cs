/*
 * Carries the input variables used to start a process and maps them both ways between SDK
 * ProcessInputVariable items and core JobVariable items. ConvertToCoreModel builds a fresh core
 * object, while ConvertFromCoreModel rewrites this instance. The short VariableType is cast to and
 * from the core enumeration by numeric value, so both sides must keep the same numbering.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents a process initialization
  /// </summary>
  [XmlInclude(typeof(object[][]))]
  [KnownType(typeof(object[][]))]
  [XmlInclude(typeof(object[]))]
  [KnownType(typeof(object[]))]
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessInitialization : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessInitialization>
  {
    /// <summary>
    /// Gets and sets the initialization process input variables
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
    public ProcessInputVariableCollection InputVariables { get; set; }

    #region IExtensibleDataObject implementation

    /// <summary>
    /// Holds members of an incoming contract that this type does not declare, so a round trip
    /// through the data contract serializer keeps them.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Implementation of the ICoreModelConvertible interface

    /// <summary>
    /// Converts this instance to its core model counterpart
    /// </summary>
    /// <returns>an instance of ProcessInitialization</returns>
    public DalsaTix.Core.Model.Processes.ProcessInitialization ConvertToCoreModel()
    {
      var coreModelProcessInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization();
      // When InputVariables is null the core InputVariables is never assigned and keeps whatever
      // the core type gives it; an empty SDK collection yields an empty core collection.
      if (this.InputVariables != null)
      {
        coreModelProcessInitialization.InputVariables = new DalsaTix.Core.Model.Variables.JobVariableCollection();
        foreach (ProcessInputVariable item in this.InputVariables)
        {
          // Only Id, VariableType, Value and DisplayName are copied to each core variable.
          DalsaTix.Core.Model.Variables.JobVariable iterator = new DalsaTix.Core.Model.Variables.JobVariable();
          iterator.Id = item.Id;
          iterator.VariableType = (DalsaTix.Core.Model.Enumerations.VariableType)item.VariableType;
          iterator.Value = item.Value;
          iterator.DisplayName = item.DisplayName;
          coreModelProcessInitialization.InputVariables.Add(iterator);
        }
      }
      return coreModelProcessInitialization;
    }

    /// <summary>
    /// Converts a core model instance to an instance of this type
    /// and assigns the converted properties to this instance
    /// </summary>
    /// <param name="coreModelObject">the core model instance to convert from</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessInitialization coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      if (coreModelObject.InputVariables != null)
      {
        // A non-null core list replaces any existing collection rather than merging into it; a
        // null core list leaves the current InputVariables untouched.
        this.InputVariables = new ProcessInputVariableCollection();
        foreach (DalsaTix.Core.Model.Variables.JobVariable item in coreModelObject.InputVariables)
        {
          ProcessInputVariable inputVariable =new ProcessInputVariable();
          inputVariable.Id = item.Id;
          inputVariable.VariableType = (short)item.VariableType;
          inputVariable.Value = item.Value;
          inputVariable.DisplayName = item.DisplayName;
          // Display properties are built only when the core variable has them; otherwise that
          // property stays as a new ProcessInputVariable sets it.
          if (item.VariableDisplayProperties != null)
          {
            inputVariable.VariableDisplayProperties = new VariableDisplayProperties();
            inputVariable.VariableDisplayProperties.ConvertFromCoreModel(item.VariableDisplayProperties);
          }
          this.InputVariables.Add(inputVariable);
        }
      }
    }

    #endregion
  }
}
