using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents a process exception
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification="This is a valid term for us")]
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessException : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessException>
  {
    /// <summary>
    /// ServerOnly and AvailableToUse are short flags passed through unchanged in both directions.
    /// No range is enforced here.
    /// </summary>
    private ProcessIdentity process;
    private short availableToUse;
    private short serverOnly;
    private string description;
    private string name;
    private string code;

    /// <summary>
    /// Constructor
    /// </summary>
    public ProcessException()
    {
      // Gives ConvertFromCoreModel a non-null Process to convert into. DataContractSerializer does
      // not run constructors, so a received instance has Process null unless the message carried
      // it.
      this.Process = new ProcessIdentity();
    }

    #region property

    /// <summary>
    /// Gets and sets the process identity
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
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

    /// <summary>
    /// Gets and sets the exception code
    /// </summary>
    [DataMember(Order = 2, IsRequired = false)]
    public string Code
    {
      get
      {
        return this.code;
      }
      set
      {
        this.code = value;
        this.OnPropertyChanged("Code");
      }
    }

    /// <summary>
    /// Gets and sets the exception name
    /// </summary>
    [DataMember(Order = 3, IsRequired = false)]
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
    /// Gets and sets the exception description text
    /// </summary>
    [DataMember(Order = 4, IsRequired = false)]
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
    /// Gets and sets the flag that indicates whether or not it is a server exception
    /// </summary>
    [DataMember(Order = 5, IsRequired = false)]
    public short ServerOnly
    {
      get
      {
        return this.serverOnly;
      }
      set
      {
        this.serverOnly = value;
        this.OnPropertyChanged("ServerOnly");
      }
    }

    /// <summary>
    /// Gets or sets a flag to indicate if this exception is available to use
    /// </summary>
    [DataMember(Order = 6, IsRequired = false)]
    public short AvailableToUse
    {
      get
      {
        return this.availableToUse;
      }
      set
      {
        this.availableToUse = value;
        this.OnPropertyChanged("AvailableToUse");
      }
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IExtensibleDataObject implementation

    /// <summary>
    /// Keeps unknown elements from newer contract versions so they are written back out unchanged.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Implementation of the ICoreModelConvertible interface

    /// <summary>
    /// Converts this instance to its core model counterpart
    /// </summary>
    /// <returns>an instance of ProcessException</returns>
    public DalsaTix.Core.Model.Processes.ProcessException ConvertToCoreModel()
    {
      var coreModelProcessException = new DalsaTix.Core.Model.Processes.ProcessException();
      // A null Process is skipped, which leaves the core Process at its initial value.
      if (this.Process != null)
      {
        coreModelProcessException.Process = this.Process.ConvertToCoreModel();
      }
      coreModelProcessException.Code = Code;
      coreModelProcessException.Name = Name;
      coreModelProcessException.Description = Description;
      coreModelProcessException.ServerOnly = ServerOnly;
      coreModelProcessException.AvailableToUse = AvailableToUse;
      return coreModelProcessException;
    }

    /// <summary>
    /// Converts a core model instance to an instance of this type
    /// and assigns the converted properties to this instance
    /// </summary>
    /// <param name="coreModelObject">the core model instance to convert from</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessException coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // Converts into the existing Process instead of creating one, so Process must be non-null
      // here, as the constructor leaves it.
      if (coreModelObject.Process != null)
      {
        this.Process.ConvertFromCoreModel(coreModelObject.Process);
      }
      this.Code = coreModelObject.Code;
      this.Name = coreModelObject.Name;
      this.Description = coreModelObject.Description;
      this.ServerOnly = coreModelObject.ServerOnly;
      this.AvailableToUse = coreModelObject.AvailableToUse;
    }

    #endregion
    private void OnPropertyChanged(string propertyName)
    {
      // The local copy stops a concurrent unsubscribe from nulling the delegate between the check
      // and the call.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
