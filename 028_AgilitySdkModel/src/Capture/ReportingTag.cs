/*
 * Holds a reporting tag's Id and Name for serialization and for conversion to and from the core
 * model. Both setters store into a private field and then raise PropertyChanged with the
 * property's name on every assignment, even when the value is unchanged. As a result,
 * ConvertFromCoreModel raises two notifications, Id first and then Name. The class has no
 * ExtensionData, so undeclared incoming elements are not kept.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ComponentModel = System.ComponentModel;
using CodeAnalysis = System.Diagnostics.CodeAnalysis;
using ServerCommon = DalsaTix.Core.Model.Common;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Name = "ReportingTag", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ReportingTag : ICoreModelConvertible<DalsaTix.Core.Model.Capture.ReportingTag>
  {
    private string id;
    private string name;

    public event ComponentModel.PropertyChangedEventHandler PropertyChanged;

    #region ICoreModelConvertible<ReportingTag> Members

    public DalsaTix.Core.Model.Capture.ReportingTag ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.ReportingTag
      {
        Id = this.Id,
        Name = this.Name
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ReportingTag coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
    }

    #endregion

    /// <summary>
    /// Order 0 writes Id ahead of Name (Order 1) in the serialized element.
    /// </summary>
    [DataMember(Name = "Id", Order = 0, IsRequired = false)]
    public string Id 
    {
      get
      {
        return id;
      }
      set
      {
        id = value;
        OnPropertyChanged("Id");
      }
    }

    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name 
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
        OnPropertyChanged("Name");
      }
    }

    [CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
    private void OnPropertyChanged(string propertyName)
    {
      // Raising is skipped when there are no subscribers, because invoking a null delegate would
      // throw.
      if (PropertyChanged != null)
        PropertyChanged(this, new ComponentModel.PropertyChangedEventArgs(propertyName));
    }
  }
}
