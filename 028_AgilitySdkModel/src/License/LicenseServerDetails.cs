/*
 * Holds a challenge value and a license server key, raises PropertyChanged whenever either is set,
 * and converts both to and from the core licensing type. Each setter stores the value and then
 * calls OnPropertyChanged. As a result, ConvertFromCoreModel raises two notifications, first for
 * Challenge and then for LicenseServerKey, which subscribers can observe between the two
 * assignments.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.License
{
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class LicenseServerDetails : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServerDetails>, IExtensibleDataObject
  {
    #region Membervariable

    private int challenge;
    private long licenseServerKey;

    #endregion

    #region Ctor
    public LicenseServerDetails()
    {
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    [DataMember(Name = "Challenge", Order = 1, IsRequired = false)]
    public int Challenge
    {
      get
      {
        return challenge;
      }
      // The event fires on every assignment, even when the new value equals the old one.
      set
      {
        challenge = value;
        OnPropertyChanged("Challenge");
      }
    }

    /// <summary>
    /// This shares Order 1 with Challenge, so the serializer places Challenge first by alphabetical
    /// order.
    /// </summary>
    [DataMember(Name = "LicenseServerKey", Order = 1, IsRequired = false)]
    public long LicenseServerKey
    {
      get
      {
        return licenseServerKey;
      }
      set
      {
        licenseServerKey = value;
        OnPropertyChanged("LicenseServerKey");
      }
    }
    #endregion

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServerDetails> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public ExtensionDataObject ExtensionData { get;  set; }

    /// <summary>
    /// ExtensionData is not passed to the core object; only the two values cross over.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseServerDetails ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Licensing.LicenseServerDetails()
      {
        Challenge = Challenge,
        LicenseServerKey = LicenseServerKey

      };
    }

    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseServerDetails coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
  
      Challenge = coreModelObject.Challenge;
      LicenseServerKey = coreModelObject.LicenseServerKey;
    }

    #endregion

    /// <summary>
    /// The handler is copied into a local before the null check. If the last subscriber is removed
    /// on another thread between the check and the call, the invocation still uses a non-null
    /// delegate. With no subscribers, nothing is raised.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
