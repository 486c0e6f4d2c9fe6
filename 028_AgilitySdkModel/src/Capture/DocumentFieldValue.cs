/*
 * Carries one value of a document field between the SDK data contract and the core model. Going to
 * the core model, the Value object is handed over as it is. Coming from the core model,
 * ConvertFromCoreModel swaps known core collection types for new SDK collections filled from them
 * and keeps any other value unchanged. Change notification exists only as the PropertyChanged
 * event raised through OnPropertyChanged, because the auto-implemented Value setter does not raise
 * it.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Represents a field value associated with a document. This compares to the <see cref="DocumentField"/> which
    /// compares to the DocumentPage.
    /// </summary>
    [DataContract(Name = "DocumentFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFieldValue : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFieldValue>
    {
        /// <summary>
        /// Raised only when OnPropertyChanged is called; assigning Value does not trigger it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the value of the field. Will be a list of classification results in certain instances.
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public object Value { get; set; }

        #region Implementation of IExtensibleDataObject


        /// <summary>
        /// Gets or sets the Serializable extension data object, used for version negotiation
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Implementation of ICoreModelConvertible
        /// <summary>
        /// Returns a new core object whose Value is the same object as this one's. No per-type
        /// conversion happens in this direction, so an SDK collection held in Value reaches the
        /// core model still as an SDK collection.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentFieldValue ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.DocumentFieldValue
                   {
                       Value = this.Value
                   };
        }

        /// <summary>
        /// Converts from core-model object.
        /// </summary>
        /// <param name="coreModelObject">The core-model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentFieldValue coreModelObject)
        {
            // The argument is checked before Value is read from it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Starts from the raw core value. Each branch below may replace it, and whatever is
            // left is what gets stored at the end.
            var innerValue = coreModelObject.Value;

            // The checks form an else-chain, so the first matching type wins. For example, a core
            // BarcodeCollection fails this cast, matches the next one, and ends up as a new SDK
            // BarcodeCollection filled by its ConvertFromCoreModel.
            var collection = innerValue as DalsaTix.Core.Model.Capture.ClassificationResultCollection;
            if (collection != null)
            {
                var sdkModelValue = new ClassificationResultCollection();
                sdkModelValue.ConvertFromCoreModel(collection);
                innerValue = sdkModelValue;
            }
            else
            {
                var barcodeCollection = innerValue as DalsaTix.Core.Model.Capture.BarcodeCollection;
                if (barcodeCollection != null)
                {
                    var sdkModelValue = new BarcodeCollection();
                    sdkModelValue.ConvertFromCoreModel(barcodeCollection);
                    innerValue = sdkModelValue;
                }
                else
                {
                    var patchcodeCollection = innerValue as DalsaTix.Core.Model.Capture.PatchcodeCollection;
                    if (patchcodeCollection != null)
                    {
                        var sdkModelValue = new PatchcodeCollection();
                        sdkModelValue.ConvertFromCoreModel(patchcodeCollection);
                        innerValue = sdkModelValue;
                    }
                    else
                    {
                        var pageCollection = innerValue as DalsaTix.Core.Model.Capture.PageCollection;
                        if (pageCollection != null)
                        {
                            var sdkModelValue = new PageCollection();
                            sdkModelValue.ConvertFromCoreModel(pageCollection);
                            innerValue = sdkModelValue;
                        }
                        else
                        {
                            // Strings are added to a new SDK StringCollection with AddRange rather
                            // than through a ConvertFromCoreModel call. At this point the cast of
                            // coreModelObject.Value reads the same object as innerValue.
                            if (innerValue is DalsaTix.Core.Model.StringCollection)
                            {
                                var sdkModelValue = new StringCollection();
                                sdkModelValue.AddRange((DalsaTix.Core.Model.StringCollection)coreModelObject.Value);
                                innerValue = sdkModelValue;
                            }
                            else
                            {
                                // This is the last check; if it also fails, innerValue keeps the
                                // original object. A null core Value fails every cast and is
                                // stored as null.
                                var fieldDataCollection = innerValue as DalsaTix.Core.Model.Capture.RuntimeFieldDataCollection;
                                if (fieldDataCollection != null)
                                {
                                    var sdkModelValue = new RuntimeFieldDataCollection();
                                    sdkModelValue.ConvertFromCoreModel(fieldDataCollection);
                                    innerValue = sdkModelValue;
                                }
                            }
                        }
                    }
                }
            }

            this.Value = innerValue;
        }
        #endregion

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot lead to invoking a null delegate.
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                changed(this, args);
            }
        }
    }
}
