/*
 * Holds the verification options for a capture field and raises PropertyChanged from every setter.
 * ConvertToCoreModel and ConvertFromCoreModel copy the three flags directly. VerificationMode is
 * stored as a short and cast to and from the core enum, which keeps the wire format numeric. The
 * constructor sets the defaults a new instance starts with, but only when it is built in code.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ComponentModel = System.ComponentModel;
using CodeAnalysis = System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Integration;
using ServerCommon = DalsaTix.Core.Model.Common;
using ServerCapture = DalsaTix.Core.Model.Capture;
namespace Agility.Sdk.Model.Capture.Verification
{
  [DataContract(Name = "VerificationSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class VerificationSettings : IExtensibleDataObject, ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Verification.VerificationSettings>
  {
    private bool isVerificationDisplayField;
    private short verificationMode;
    private bool canChangeFieldValue;
    private bool showFieldValueIfNoMatch;

    public event ComponentModel.PropertyChangedEventHandler PropertyChanged;

    #region ICoreModelConvertible<VerificationSettings> Members

    /// <summary>
    /// Builds a new core object on each call, so later edits to this instance do not reach the
    /// returned object.
    /// </summary>
    public DalsaTix.Core.Model.Capture.Verification.VerificationSettings ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.Verification.VerificationSettings
      {
        IsVerificationDisplayField = this.IsVerificationDisplayField,
        VerificationMode = (DalsaTix.Core.Model.Enumerations.CaptureFieldVerificationMode)this.VerificationMode,
        CanChangeFieldValue= this.CanChangeFieldValue,
        ShowFieldValueIfNoMatch=this.ShowFieldValueIfNoMatch
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Verification.VerificationSettings coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.IsVerificationDisplayField = coreModelObject.IsVerificationDisplayField;
      // Going the other way, the enum's underlying number is narrowed to short, so values outside
      // the short range would not keep their number.
      this.VerificationMode = (short)coreModelObject.VerificationMode;
      this.CanChangeFieldValue = coreModelObject.CanChangeFieldValue;
      this.ShowFieldValueIfNoMatch = coreModelObject.ShowFieldValueIfNoMatch;
    }

    #endregion

    /// <summary>
    /// DataContractSerializer creates instances without running this constructor. A deserialized
    /// message that omits CanChangeFieldValue therefore leaves it false, not true.
    /// </summary>
    public VerificationSettings()
    {
      // These assignments go through the setters and raise PropertyChanged, but nothing can have
      // subscribed yet during construction.
      this.CanChangeFieldValue = true;
      this.IsVerificationDisplayField = false;
    }

    [DataMember(Name = "IsVerificationDisplayField", Order = 1, IsRequired = false)]
    public bool IsVerificationDisplayField
    {
      get
      {
        return isVerificationDisplayField;
      }
      set
      {
        isVerificationDisplayField = value;
        OnPropertyChanged("IsVerificationDisplayField");
      }
    }
    [DataMember(Name = "VerificationMode", Order = 2, IsRequired = false)]
    public short VerificationMode
    {
      get
      {
        return verificationMode;
      }
      set
      {
        verificationMode = value;
        OnPropertyChanged("VerificationMode");
      }
    }
    [DataMember(Name = "CanChangeFieldValue", Order = 3, IsRequired = false)]
    public bool CanChangeFieldValue
    {
      get
      {
        return canChangeFieldValue;
      }
      set
      {
        canChangeFieldValue = value;
        OnPropertyChanged("CanChangeFieldValue");
      }
    }
    /// <summary>
    /// This member shares Order 3 with CanChangeFieldValue. Within one order the serializer sorts
    /// members alphabetically, so CanChangeFieldValue is written before ShowFieldValueIfNoMatch.
    /// </summary>
    [DataMember(Name = "ShowFieldValueIfNoMatch", Order = 3, IsRequired = false)]
    public bool ShowFieldValueIfNoMatch
    {
      get
      {
        return showFieldValueIfNoMatch;
      }
      set
      {
        showFieldValueIfNoMatch = value;
        OnPropertyChanged("ShowFieldValueIfNoMatch");
      }
    }


    public ExtensionDataObject ExtensionData { get; set; }


    /// <summary>
    /// This method is protected, so derived types can raise notifications for properties of their
    /// own.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new ComponentModel.PropertyChangedEventArgs(propertyName));
    }
  }
}
