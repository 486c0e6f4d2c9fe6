using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Nodes
{
  /// <summary>
  /// Identity of a node.
  /// </summary>
  [DataContract(Name = "NodeIdentity2",
    Namespace = "http://www.docvendor.example/agility/services/sdk")]
  public class NodeIdentity2 : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.NodeIdentity>
  {
    #region Member Variables

    private ExtensionDataObject extensionDataObjectvalue;
    /// <summary>
    /// Id is a signed 16-bit value, so it ranges from -32768 to 32767.
    /// </summary>
    private Int16 id;
    private string name;

    #endregion

    #region Events
    /// <summary>
    ///   Occurs when the System.ComponentModel.PropertyChangedEventArgs.PropertyName property
    /// of a component changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region Type Properties

    /// <summary>
    /// Gets or sets the Identifier
    /// </summary>
    [DataMember(Name = "Id", Order = 1, IsRequired = false)]
    public Int16 Id
    {
      get
      {
        return id;
      }

      set
      {
        id = value;
        // Raised on every assignment, even when the value does not change.
        OnPropertyChanged("Id");
      }
    }

    /// <summary>
    /// Gets or sets the Name
    /// </summary>
    [DataMember(Name = "Name", Order = 2, IsRequired = false)]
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

    #endregion

    #region Read-Only Properties

    /// <summary>
    /// Support the Add-Ins extension data object that will be stored in the database.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
      get
      {
        // Holds members from a newer data contract so they survive reserialization; the conversion
        // methods never copy it.
        return extensionDataObjectvalue;
      }

      set
      {
        this.extensionDataObjectvalue = value;
      }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Convert to core model.
    /// </summary>
    /// <returns>Core model object.</returns>
    public DalsaTix.Core.Model.Nodes.NodeIdentity ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Nodes.NodeIdentity()
      {
        Id = this.Id,
        Name = this.Name
      };
    }

    /// <summary>
    /// Convert from core model.
    /// </summary>
    /// <param name="coreModelObject">Core model object.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.NodeIdentity coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Setting through the properties raises PropertyChanged for Id and then Name, once each per
      // conversion.
      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
    }

    #endregion

    #region Private methods
    private void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate to a local means a handler removed on another thread after the null
      // check cannot cause a call through null.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
    #endregion
  }
}
