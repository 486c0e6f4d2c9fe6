using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents the events that people use to monitor progress on execution of the process
  /// and to be notified of errors
  /// </summary>
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessEvent : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessEvent>
  {
    /// <summary>
    /// Backing fields let each setter raise PropertyChanged. Every set notifies, even when the new
    /// value equals the old one.
    /// </summary>
    private string name;
    private ProcessIdentity process;
    private short scope;
    private string description;

    #region properties

    /// <summary>
    /// Gets and sets the name of the event
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
    public string Name
    {
      get
      {
        return this.name;
      }
      set
      {
        this.name = value;
        this.OnPropertyChanged("Name");
      }
    }

    /// <summary>
    /// Gets and sets the optional description of the event
    /// </summary>
    [DataMember(Order = 2, IsRequired = false)]
    public string Description
    {
      get
      {
        return this.description;
      }
      set
      {
        this.description = value;
        this.OnPropertyChanged("Description");
      }
    }

    /// <summary>
    /// Gets and sets the scope of the event
    /// </summary>
    [DataMember(Order = 3, IsRequired = false)]
    public short Scope
    {
      get
      {
        return this.scope;
      }
      set
      {
        this.scope = value;
        this.OnPropertyChanged("Scope");
      }
    }

    /// <summary>
    /// Gets and sets the identity of the process
    /// </summary>
    [DataMember(Order = 4, IsRequired = false)]
    public ProcessIdentity Process
    {
      get
      {
        return this.process;
      }
      set
      {
        this.process = value;
        this.OnPropertyChanged("Process");
      }
    }

    #endregion

    #region Implementation of the ICoreModelConvertible interface

    /// <summary>
    /// Converts this instance to its core model counterpart
    /// </summary>
    /// <returns>an instance of ProcessEvent</returns>
    public DalsaTix.Core.Model.Processes.ProcessEvent ConvertToCoreModel()
    {
      // Process is converted only when present. A null identity leaves the core Process at
      // whatever value the new core object starts with.
      var coreModelProcessEvent = new DalsaTix.Core.Model.Processes.ProcessEvent();
      coreModelProcessEvent.Name = this.Name;
      coreModelProcessEvent.Description = this.Description;
      coreModelProcessEvent.Scope = this.Scope;
      if (this.Process != null)
      {
        coreModelProcessEvent.Process = this.Process.ConvertToCoreModel();
      }
      return coreModelProcessEvent;
    }

    /// <summary>
    /// Converts a core model instance to an instance of this type
    /// and assigns the converted properties to this instance
    /// </summary>
    /// <param name="coreModelObject">the core model instance to convert from</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessEvent coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.Name = coreModelObject.Name;
      this.Description = coreModelObject.Description;
      this.Scope = coreModelObject.Scope;
      // A null core Process keeps the current Process rather than clearing it. Otherwise a fresh
      // ProcessIdentity is built, so no instance is shared with an earlier value.
      if (coreModelObject.Process != null)
      {
        var processIdentity = new ProcessIdentity();
        processIdentity.ConvertFromCoreModel(coreModelObject.Process);
        this.Process = processIdentity;
      }
    }

    #endregion
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IExtensibleDataObject implementation

    /// <summary>
    /// Holds elements from newer contract versions that this type does not declare, so they survive
    /// a read-then-write round trip.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    private void OnPropertyChanged(string propertyName)
    {
      // Copying the handler first means a subscriber removed between the null check and the call
      // cannot cause a null invocation.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
