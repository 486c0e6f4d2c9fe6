/*
 * Holds one filter criterion as a serializable data contract: a data reference, a function, an
 * operator and a value. It copies these field by field to and from the core model type. Function
 * is stored here as a plain int and is cast to the core FunctionType enum on the way out and back
 * to int on the way in. Only Operator and Value report changes through PropertyChanged.
 */
namespace Agility.Sdk.Model.BusinessEvents
{
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;

  [DataContract(Name = "TargetDefinitionCriteria", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class TargetDefinitionCriteria : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.TargetDefinitionCriteria>, INotifyPropertyChanged, IExtensibleDataObject
  {
    public event PropertyChangedEventHandler PropertyChanged;
    [DataMember(Name = "Id", Order = 1, IsRequired = false)]
    public string Id { get; set; }
    [DataMember(Name = "DataId", Order = 2, IsRequired = false)]
    public string DataId { get; set; }
    [DataMember(Name = "DataName", Order = 3, IsRequired = false)]
    public string DataName { get; set; }
    /// <summary>
    /// Neither conversion checks the int against the enum's members, so any value round-trips
    /// unchanged; for example, 2 becomes (FunctionType)2 and converts back to 2.
    /// </summary>
    [DataMember(Name = "Function", Order = 4, IsRequired = false)]
    public int Function { get; set; }
    [DataMember(Name = "Operator", Order = 5, IsRequired = false)]
    public string Operator { get => filterOperator;
      set { filterOperator = value; OnPropertyChanged("Operator"); }      
    }
    /// <summary>
    /// Because this is typed as object, the serializer has to be able to resolve the runtime type
    /// of whatever value is stored here.
    /// </summary>
    [DataMember(Name = "Value", Order = 6, IsRequired = false)]
    public Object Value { get => filterValue;
      set { filterValue = value; OnPropertyChanged("Value"); }
    }

    #region IExtensibleDataObject
    public ExtensionDataObject ExtensionData { get => extensionDataObjectvalue; set => extensionDataObjectvalue = value; }
    private ExtensionDataObject extensionDataObjectvalue;

    #endregion

    private string filterOperator;

    private Object filterValue;

    public DalsaTix.Core.Model.BusinessEvents.TargetDefinitionCriteria ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.BusinessEvents.TargetDefinitionCriteria
      {
        Id = this.Id,
        DataId = this.DataId,
        DataName = this.DataName,
        Function = (DalsaTix.Core.Model.Enumerations.FunctionType)this.Function,
        Operator = this.Operator,
        Value = this.Value
      };
    }

    /// <summary>
    /// The assignments go through the properties, so converting raises PropertyChanged for Operator
    /// and Value but not for the other four fields.
    /// </summary>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.TargetDefinitionCriteria coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.Id = coreModelObject.Id;
      this.DataId = coreModelObject.DataId;
      this.DataName = coreModelObject.DataName;
      this.Function = (int)coreModelObject.Function;
      this.Operator = coreModelObject.Operator;
      this.Value = coreModelObject.Value;
    }

    // Create the OnPropertyChanged method to raise the event
    private void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate to a local keeps the null check and the call on the same delegate,
      // even if subscribers change in between.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }

  }
}
