using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// An input variable a new job of a process starts with: its id, type, value, display name and
  /// display properties.
  /// </summary>
  [DataContract(Name = "ProcessInputVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessInputVariable : IExtensibleDataObject
  {
    [DataMember(Order = 1, IsRequired = false)]
    public string Id { get; set; }

    [DataMember(Order = 2, IsRequired = false)]
    public short VariableType { get; set; }

    [DataMember(Order = 3, IsRequired = false)]
    public object Value { get; set; }

    [DataMember(Order = 4, IsRequired = false)]
    public string DisplayName { get; set; }

    [DataMember(Order = 5, IsRequired = false)]
    public VariableDisplayProperties VariableDisplayProperties { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  }

  /// <summary>
  /// The input variables a new job of a process starts with.
  /// </summary>
  [CollectionDataContract(Name = "ProcessInputVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessInputVariableCollection : List<ProcessInputVariable>
  {
  }
}
