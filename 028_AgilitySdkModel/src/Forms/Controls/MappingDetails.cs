/*
 * Holds one Source and Value pair of strings for a list control, sends it across the service
 * boundary as a data contract and converts it to and from the core MappingDetails type.
 * ExtensionData keeps any payload elements the contract does not know, so they survive a
 * deserialize and serialize round trip. The property setters notify listeners through
 * OnPropertyChanged. ConvertFromCoreModel writes the backing fields directly, so it raises no
 * PropertyChanged event.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
   /// <summary>
   /// Mapping for a list control.
   /// </summary>
   [DataContract(Name = "MappingDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class MappingDetails : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.MappingDetails>
   {
      /// <summary>
      /// Object data extension
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      private ExtensionDataObject extensionDataObjectvalue;
      private string source;
      private string value;

      /// <summary>
      /// Event occurs when property is changed
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      public event PropertyChangedEventHandler PropertyChanged;


      /// <summary>
      /// Gets or sets the data extension for gets
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      public ExtensionDataObject ExtensionData
      {
         get
         {
            return extensionDataObjectvalue;
         }
         set
         {
            // DataContractSerializer fills this with members it finds in the payload but not in
            // this contract, and writes them back out when it serializes.
            extensionDataObjectvalue = value;
         }
      }

      /// <summary>
      /// Source
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      [DataMember(Name = "Source", Order = 1, IsRequired = false)]
      public string Source
      {
         get
         {
            return source;
         }
         set
         {
            // Unlike the form control setters, this one raises PropertyChanged even when the new
            // value equals the old one.
            source = value;
            OnPropertyChanged("Source");
         }
      }

      /// <summary>
      /// Value
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      [DataMember(Name = "Value", Order = 1, IsRequired = false)]
      public string Value
      {
         get
         {
            return value;
         }
         set
         {
            // The field needs the this qualifier because the setter's implicit value parameter has
            // the same name.
            this.value = value;
            OnPropertyChanged("Value");
         }
      }

      #region ICoreModelConvertible<MappingDetails> Members

      /// <summary>
      /// ConvertToCoreModel
      /// </summary>
      /// <returns>MappingDetails</returns>
      public DalsaTix.Core.Model.Forms.Controls.MappingDetails ConvertToCoreModel()
      {
         // Returns a new core object with only the two strings copied, so ExtensionData does not
         // reach the core model.
         var retVal = new DalsaTix.Core.Model.Forms.Controls.MappingDetails
          {
             Source = Source,
             Value = Value
          };
         return retVal;
      }

      /// <summary>
      /// ConvertFromCoreModel
      /// </summary>
      /// <param name="coreModelObject">MappingDetails</param>
      public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.MappingDetails coreModelObject)
      {
         Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

         // Assigning the fields rather than the properties skips change notification, so bound
         // listeners are not told of the new values.
         this.source = coreModelObject.Source;
         this.value = coreModelObject.Value;
      }
      #endregion

      /// <summary>
      /// OnPropertyChanged
      /// </summary>
      /// <param name="propertyName">ProperyName</param>
      [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
      private void OnPropertyChanged(string propertyName)
      {
         // Copying the delegate first means a handler that unsubscribes on another thread between
         // the null check and the call cannot cause a null reference.
         var tempEvent = PropertyChanged;
         if (tempEvent != null)
         {
            var args = new PropertyChangedEventArgs(propertyName);
            tempEvent(this, args);
         }
      }
   }
}
