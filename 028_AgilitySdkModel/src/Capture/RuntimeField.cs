/*
 * Describes one runtime field value (Id, Name, table row and column, and an object-typed Value)
 * and converts it to and from the core RuntimeField. The known-type attributes let the
 * data-contract and XML serializers handle the runtime types that Value may hold. Instances start
 * with row and column set to -1 and with empty Id and Name, both when constructed and before
 * deserialization fills them. Converting out turns SDK barcode, word and annotation collections
 * into core ones, while converting in copies Value as it is.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Capture;

    /// <summary>
    /// KnownType serves the data-contract serializer and XmlInclude serves the XML serializer. Each
    /// type is listed for both, so the two lists cover the same set of types for the object-typed
    /// Value.
    /// </summary>
    [XmlInclude(typeof(RuntimeFieldData))]
    [KnownType(typeof(RuntimeFieldData))]
    [KnownType(typeof(BarcodeCollection))]
    [XmlInclude(typeof(BarcodeCollection))]
    [KnownType(typeof(WordCollection))]
    [XmlInclude(typeof(WordCollection))]
    [KnownType(typeof(CaptureAnnotationCollection))]
    [XmlInclude(typeof(CaptureAnnotationCollection))]
    [KnownType(typeof(object))]
    [XmlInclude(typeof(object))]
    [KnownType(typeof(object[]))]
    [XmlInclude(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(object[][]))]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RuntimeField")]
    public class RuntimeField : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeField>
    {
        /// <summary>
        /// Sets the defaults through Initialize, the same routine that the deserialization hook
        /// uses.
        /// </summary>
        public RuntimeField()
        {
            this.Initialize();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the table row.
        /// </summary>
        [DataMember(Name = "TableRow", Order = 1, IsRequired = false)]
        public int TableRow { get; set; }

        /// <summary>
        /// Gets or sets the table column.
        /// </summary>
        [DataMember(Name = "TableColumn", Order = 2, IsRequired = false)]
        public int TableColumn { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value
        {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the name associated with this particular Field Value.
        /// </summary>
        [DataMember(Name = "Name", Order = 4, IsRequired = false)]
        public string Name { get; set; }

        #region Implementation of IExtensibleDataObject


        /// <summary>
        /// Gets or sets the Serializable extension data object, used for version negotiation
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Implementation of ICoreModelConvertible

        /// <summary>
        /// Converts to core-model object.
        /// </summary>
        /// <returns>The <see cref="DalsaTix.Core.Model.Capture.RuntimeField" /> core-model object.</returns>
        public DalsaTix.Core.Model.Capture.RuntimeField ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Capture.RuntimeField();
            coreModel.Id = this.Id;
            coreModel.TableRow = this.TableRow;
            coreModel.TableColumn = this.TableColumn;
            // Value is tested against three SDK collection types in turn. The first match is
            // converted into a new, empty core collection via ConvertCollectionToCoreModel and
            // stored in place of the SDK one.
            var barcodeCollection = this.Value as BarcodeCollection;

            if (barcodeCollection != null)
            {
                var coreModelValue = new DalsaTix.Core.Model.Capture.BarcodeCollection();
                barcodeCollection.ConvertCollectionToCoreModel(coreModelValue);
                coreModel.Value = coreModelValue;
            }
            else
            {
                // Example: a Value holding an SDK WordCollection fails the barcode cast, matches
                // here, and the core model receives a new core WordCollection with the converted
                // words.
                var collection = this.Value as WordCollection;
                if (collection != null)
                {
                    var coreModelValue = new DalsaTix.Core.Model.Capture.WordCollection();
                    collection.ConvertCollectionToCoreModel(coreModelValue);
                    coreModel.Value = coreModelValue;
                }
                else
                {
                    var captureAnnotationCollection = this.Value as CaptureAnnotationCollection;
                    if (captureAnnotationCollection != null)
                    {
                        var coreModelValue = new DalsaTix.Core.Model.Capture.CaptureAnnotationCollection();
                        captureAnnotationCollection.ConvertCollectionToCoreModel(coreModelValue);
                        coreModel.Value = coreModelValue;
                    }
                    else
                    {
                        // Any other value, including null, strings or arrays, is stored as the
                        // same object without conversion.
                        coreModel.Value = this.Value;
                    }
                }
            }

            coreModel.Name = this.Name;

            return coreModel;
        }

        /// <summary>
        /// Converts from core-model object.
        /// </summary>
        /// <param name="coreModelObject">The <see cref="DalsaTix.Core.Model.Capture.RuntimeField" /> core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // No type check happens here, so a core collection in Value stays a core collection in
            // this SDK object rather than being turned back into an SDK one.
            this.Value = coreModelObject.Value;
            this.TableColumn = coreModelObject.TableColumn;
            this.TableRow = coreModelObject.TableRow;
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null check so that it cannot become null
            // between the check and the call.
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                changed(this, args);
            }
        }

        /// <summary>
        /// Defaults are -1 for TableRow and TableColumn and empty strings for Id and Name, so
        /// neither string starts out null.
        /// </summary>
        private void Initialize()
        {
            this.TableRow = -1;
            this.TableColumn = -1;
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data-contract serializer creates the object without running the constructor, so
            // this hook re-applies the defaults. Members present in the payload then overwrite
            // them, and missing ones keep the -1 and empty-string values.
            this.Initialize();
        }
    }
}
