namespace Agility.Sdk.Model.Capture
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Capture;

    /// <summary>
    /// Represents instance of PageData2 class.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1724:TypeNamesShouldNotMatchNamespaces",
        Justification = "Required")]
    [DataContract(
        Name = "PageData2",
        Namespace = "http://schemas.example/agility/services/sdk")]
    public class PageData2 : PageData, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageData>
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="PageData2"/> class.
        /// </summary>
        public PageData2()
        {
            // Instances built with new start with an empty collection, so ConvertToCoreModel can
            // call into Barcodes. The data contract serializer does not run constructors, so a
            // deserialized page holds whatever Barcodes value the message carried.
            Barcodes = new BarcodeCollection();
        }

        /// <summary>
        /// The property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating Index page index.
        ///</summary>
        [DataMember(
            Name = "Index",
            Order = 1,
            IsRequired = false)]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use sheet id.
        ///</summary>
        [DataMember(
            Name = "UseSheetId",
            Order = 2,
            IsRequired = false)]
        public bool UseSheetId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Sheet Id.
        ///</summary>
        [DataMember(
            Name = "SheetId",
            Order = 3,
            IsRequired = false)]
        public string SheetId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use is front.
        ///</summary>
        [DataMember(
            Name = "UseIsFront",
            Order = 4,
            IsRequired = false)]
        public bool UseIsFront { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is Front.
        ///</summary>
        [DataMember(
            Name = "IsFront",
            Order = 5,
            IsRequired = false)]
        public bool IsFront { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use horizontal resolution.
        ///</summary>
        [DataMember(
            Name = "UseHorizontalResolution",
            Order = 6,
            IsRequired = false)]
        public bool UseHorizontalResolution { get; set; }
        
         /// <summary>
        /// Gets or sets a value indicating Horizontal resolution.
        ///</summary>
        [DataMember(
            Name = "HorizontalResolution",
            Order = 7,
            IsRequired = false)]
        public float HorizontalResolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use vertical resolution.
        ///</summary>
        [DataMember(
            Name = "UseVerticalResolution",
            Order = 8,
            IsRequired = false)]
        public bool UseVerticalResolution { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating Vertical resolution.
        ///</summary>
        [DataMember(
            Name = "VerticalResolution",
            Order = 9,
            IsRequired = false)]
        public float VerticalResolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use rotation type.
        ///</summary>
        [DataMember(
            Name = "UseRotationType",
            Order = 10,
            IsRequired = false)]
        public bool UseRotationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Rotation type.
        ///</summary>
        [DataMember(
            Name = "RotationType",
            Order = 11,
            IsRequired = false)]
        public short RotationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use barcodes
        /// </summary>
        [DataMember(Name = "UseBarcodes", Order = 12, IsRequired = false)]
        public bool UseBarcodes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating barcodes.
        /// </summary>
        [DataMember(Name = "Barcodes", Order = 13, IsRequired = false)]
        public BarcodeCollection Barcodes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use layout height.
        ///</summary>
        [DataMember(
            Name = "UseLayoutHeight",
            Order = 14,
            IsRequired = false)]
        public bool UseLayoutHeight { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating Layout height.
        ///</summary>
        [DataMember(
            Name = "LayoutHeight",
            Order = 15,
            IsRequired = false)]
        public int LayoutHeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use layout width.
        ///</summary>
        [DataMember(
            Name = "UseLayoutWidth",
            Order = 16,
            IsRequired = false)]
        public bool UseLayoutWidth { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating Layout width.
        ///</summary>
        [DataMember(
            Name = "LayoutWidth",
            Order = 17,
            IsRequired = false)]
        public int LayoutWidth { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the Use imprinted text.
        ///</summary>
        [DataMember(
            Name = "UseImprintedText",
            Order = 18,
            IsRequired = false)]
        public bool UseImprintedText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Imprinted text.
        ///</summary>
        [DataMember(
            Name = "ImprintedText",
            Order = 19,
            IsRequired = false)]
        public string ImprintedText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Use VRS processed.
        ///</summary>
        [DataMember(
            Name = "UseVrsProcessed",
            Order = 20,
            IsRequired = false)]
        public bool UseVrsProcessed { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating if the Vrs Is Processed.
        ///</summary>
        [DataMember(
            Name = "VrsProcessed",
            Order = 21,
            IsRequired = false)]
        public bool VrsProcessed { get; set; }

        /// <summary>
        /// The object converted to core model.
        /// </summary>
        /// <returns>Represents ConvertToCoreModel method.</returns>
        public new DalsaTix.Core.Model.Capture.PageData ConvertToCoreModel()
        {
            // The base conversion creates the core object and fills the inherited members first.
            // The members below are then written onto that same object.
            DalsaTix.Core.Model.Capture.PageData coreModel = base.ConvertToCoreModel();
            
            // Each Use flag is copied next to its value, and both are copied as they stand. A
            // value is still copied when its flag is false, so the core model receives the value
            // in either case.
            coreModel.Index = Index;
            coreModel.UseSheetId = UseSheetId;
            coreModel.SheetId = SheetId;
            coreModel.UseIsFront = UseIsFront;
            coreModel.IsFront = IsFront;
            coreModel.UseHorizontalResolution = UseHorizontalResolution;
            coreModel.HorizontalResolution = HorizontalResolution;
            coreModel.UseVerticalResolution = UseVerticalResolution;
            coreModel.VerticalResolution = VerticalResolution;
            coreModel.UseRotationType = UseRotationType;
            coreModel.RotationType = RotationType;
            coreModel.UseBarcodes = UseBarcodes;
            // Barcodes go only into a collection the base conversion already created. If
            // coreModel.Barcodes is null, no barcodes are carried over, even when UseBarcodes is
            // true.
            if (coreModel.Barcodes != null && Barcodes != null)
            {
                // This fills the core model's existing collection in place instead of assigning a
                // new reference to coreModel.Barcodes.
                Barcodes.ConvertCollectionToCoreModel(coreModel.Barcodes);
            }

            coreModel.UseLayoutHeight = UseLayoutHeight;
            coreModel.LayoutHeight = LayoutHeight;
            coreModel.UseLayoutWidth = UseLayoutWidth;
            coreModel.LayoutWidth = LayoutWidth;
            coreModel.UseImprintedText = UseImprintedText;
            coreModel.ImprintedText = ImprintedText;
            coreModel.UseVrsProcessed = UseVrsProcessed;
            coreModel.VrsProcessed = VrsProcessed;

            // The returned object is the one the base conversion produced, now carrying both the
            // inherited members and the page members.
            return coreModel;
        }

        /// <summary>
        /// The object converted from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DalsaTix.Core.Model.Capture.PageData coreModel = coreModelObject;

            if (coreModelObject != null)
            {
                // Inherited members are copied before the page members, matching the order used in
                // ConvertToCoreModel.
                base.ConvertFromCoreModel(coreModelObject);

                Index = coreModelObject.Index;
                UseSheetId = coreModelObject.UseSheetId;
                SheetId = coreModelObject.SheetId;
                UseSheetId = coreModelObject.UseSheetId;
                UseIsFront = coreModelObject.UseIsFront;
                IsFront = coreModelObject.IsFront;
                UseHorizontalResolution = coreModelObject.UseHorizontalResolution;
                HorizontalResolution = coreModelObject.HorizontalResolution;
                UseVerticalResolution = coreModelObject.UseVerticalResolution;
                VerticalResolution = coreModelObject.VerticalResolution;
                UseRotationType = coreModelObject.UseRotationType;
                RotationType = coreModelObject.RotationType;
                UseBarcodes = coreModelObject.UseBarcodes;
                // Barcodes are replaced only when the core model holds at least one. With a null
                // or empty core collection, the current Barcodes stay as they are, for example the
                // empty collection set by the constructor.
                if (coreModel.Barcodes != null && coreModel.Barcodes.Count > 0)
                {
                    // A new collection replaces the current one rather than being converted into,
                    // so barcodes held before this call are not part of the result.
                    Barcodes = new BarcodeCollection();
                    Barcodes.ConvertFromCoreModel(coreModelObject.Barcodes);
                }

                UseLayoutHeight = coreModelObject.UseLayoutHeight;
                LayoutHeight = coreModelObject.LayoutHeight;
                UseLayoutWidth = coreModelObject.UseLayoutWidth;
                LayoutWidth = coreModelObject.LayoutWidth;
                UseImprintedText = coreModelObject.UseImprintedText;
                ImprintedText = coreModelObject.ImprintedText;
                UseVrsProcessed = coreModelObject.UseVrsProcessed;
                VrsProcessed = coreModelObject.VrsProcessed;
            }
        }

        /// <summary>
        /// The on property changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local. If a subscriber is removed on another thread
            // between the null check and the call, the call still uses a non-null delegate.
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                eventHandler(this, e);
            }
        }
    }
}
