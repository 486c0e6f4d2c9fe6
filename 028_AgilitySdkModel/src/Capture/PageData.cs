/*
 * Holds one page's binary content, MIME type, base64 text and runtime fields as a serializable
 * contract, and converts it to and from the core page model. Conversion copies the byte array
 * reference and the strings directly and delegates the runtime fields to their collection. A
 * property-change event and its raiser let observers be notified.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Capture
{
  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class PageData : System.ComponentModel.INotifyPropertyChanged, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageData>
  {
    public PageData()
    {
      this.RuntimeFields = new RuntimeFieldCollection();
      this.Data = null;
      //Don't send Mimetype and base64 until someone wants them
      this.MimeType = string.Empty;
      this.Base64Data = string.Empty;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
    [DataMember(IsRequired = false, Name = "Data", Order = 1)] 
    public byte[] Data { get; set; }

    [DataMember(IsRequired = false, Name = "MimeType", Order = 2)] 
    public string MimeType { get; set; }

    [DataMember(IsRequired = false, Name = "RuntimeFields", Order = 3)] 
    public RuntimeFieldCollection RuntimeFields { get; set; }

    [DataMember(IsRequired = false, Name = "Base64Data", Order = 4)]
    public string Base64Data { get; set; }

    #region ICoreModelConvertible<PageData> Members

    public DalsaTix.Core.Model.Capture.PageData ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Capture.PageData returnValue = new DalsaTix.Core.Model.Capture.PageData();
      returnValue.MimeType = this.MimeType;
      // Assigns the same array, so later changes to its bytes show in both objects.
      returnValue.Data = this.Data;
      returnValue.Base64Data = this.Base64Data;
      // No deserialization hook recreates RuntimeFields here, so a received message without that
      // element leaves it null; this guard then skips the fields.
      if (this.RuntimeFields != null)
      {
        this.RuntimeFields.ConvertCollectionToCoreModel(returnValue.RuntimeFields);
      }
      return returnValue;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageData coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      if (coreModelObject != null)
      {
        this.Data = coreModelObject.Data;
        this.MimeType = coreModelObject.MimeType;
        this.Base64Data = coreModelObject.Base64Data;
        // A fresh collection replaces the current one only when the core page has at least one
        // field; with a count of 0 or a null collection, the existing RuntimeFields stays
        // untouched.
        if (coreModelObject.RuntimeFields != null && coreModelObject.RuntimeFields.Count > 0)
        {
          this.RuntimeFields = new RuntimeFieldCollection();
          this.RuntimeFields.ConvertFromCoreModel(coreModelObject.RuntimeFields);
        }
      }
    }

    #endregion ICoreModelConvertible<PageData> Members
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
    private void OnPropertyChanged(string propertyName)
    {
      // Copying the handler first means an unsubscribe on another thread between the check and the
      // call cannot leave a null delegate to invoke.
      PropertyChangedEventHandler localEvent = this.PropertyChanged;
      if (localEvent != null)
      {
        PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
        localEvent(this, eventArgs);
      }
    }
  }
}
