#define CODE_ANALYSIS
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents document image
    /// </summary>    
    [DataContract(Name = "DocumentImage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentImage : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentImage>
    {
        /// <summary>
        /// PropertyChanged holder for INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image content
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required byte[]")]
        [DataMember(Name = "Image", Order = 1, IsRequired = false)]
        public byte[] Image { get; set; }

        /// <summary>
        /// MimeType
        /// </summary>
        [DataMember(Name = "MimeType", Order = 2, IsRequired = false)]
        public string MimeType { get; set; }

        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData { get; set; }       

        /// <summary>
        /// Convert the object to a CoreModel object
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentImage ConvertToCoreModel()
        {
            // Only MimeType and Image are carried, and neither is checked, so null content or a
            // null MIME type pass through.
            DalsaTix.Core.Model.Capture.DocumentImage coreModelObject = new DalsaTix.Core.Model.Capture.DocumentImage();
            coreModelObject.MimeType = this.MimeType;
            coreModelObject.Image = this.Image;            
            return coreModelObject;
        }

        /// <summary>
        /// Build the object from a CoreModel object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentImage coreModelObject)
        {
            // Throws through the validator on null. Otherwise both members are overwritten, with
            // null included.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MimeType = coreModelObject.MimeType;
            this.Image = coreModelObject.Image;            
        }

        /// <summary>
        /// Used to trigger NotifyPropertyChanged events
        /// </summary>
        /// <param name="propertyName">Name of the property changed</param>
        public void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised. Setting Image or
            // MimeType does not call this, so code that changes them must call it with the
            // property name.
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
