/*
 * Defines the serializable annotation types exchanged by the SDK and converts each one to and from
 * its core model counterpart. AnnotationData holds the page index, location and size shared by
 * every annotation. Six subclasses add line, freehand, redaction, highlight, text and sticky-note
 * data, while AnnotationPen, AnnotationLineCap and AnnotationFont are nested value holders. Going
 * to the core model, a subclass creates its own core object, hands it to the base overload to copy
 * the shared fields, then copies its own fields and converts nested pens, caps and fonts through
 * their converters. Going back, it casts the core object to the matching core subclass, lets the
 * base copy the shared fields, then rebuilds nested objects as new instances.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Annotations
{
    #region AnnotationData
    /// <summary>
    /// Each XmlInclude and KnownType pair lets XmlSerializer and DataContractSerializer accept one
    /// of the six subclasses wherever AnnotationData is the declared type, such as the elements of
    /// AnnotationDataCollection. A new subclass needs its own pair here, or it cannot be serialized
    /// through the base type. Under data contract ordering, base members are written before derived
    /// ones, so a subclass member with Order = 1 still comes after Size.
    /// </summary>
    [XmlInclude(typeof(LineAnnotationData))]
    [KnownType(typeof(LineAnnotationData))]
    [XmlInclude(typeof(FreehandAnnotationData))]
    [KnownType(typeof(FreehandAnnotationData))]
    [XmlInclude(typeof(RedactionAnnotationData))]
    [KnownType(typeof(RedactionAnnotationData))]
    [XmlInclude(typeof(HighlightAnnotationData))]
    [KnownType(typeof(HighlightAnnotationData))]
    [XmlInclude(typeof(TextAnnotationData))]
    [KnownType(typeof(TextAnnotationData))]
    [XmlInclude(typeof(StickyNoteAnnotationData))]
    [KnownType(typeof(StickyNoteAnnotationData))]
    [DataContract(Name = "AnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AnnotationData : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public AnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Raised only through OnPropertyChanged; the auto-implemented properties in these classes
        /// do not raise it on their own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Source page index the annotation belongs to.
        /// </summary>
        [DataMember(Name = "PageIndex", Order = 1, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Position (0 - 1000 pixel coordinate) of the annotation.
        /// </summary>
        [DataMember(Name = "Location", Order = 2, IsRequired = false)]
        public System.Drawing.PointF Location { get; set; }

        /// <summary>
        /// Size (0 - 1000 pixel size) of the annotation.
        /// </summary>
        [DataMember(Name = "Size", Order = 3, IsRequired = false)]
        public System.Drawing.SizeF Size { get; set; }

        /// <summary>
        /// Keeps members from a newer contract that this type does not declare, so they survive a
        /// deserialize-then-serialize round trip. It takes no part in core conversion.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// A plain AnnotationData has no core counterpart of its own, so it yields null. Each
        /// subclass overrides this to create its specific core object and fill it through the
        /// overload that takes a core object.
        /// </summary>
        public virtual DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            return null;
        }

        /// <summary>
        /// Copies only the three shared fields into a core object the caller has already created
        /// and returns that same instance. This lets a subclass pass in, say, a core
        /// LineAnnotationData and cast the result back to that type. For example, PageIndex 2,
        /// Location (100, 250) and Size (300, 40) are written straight across with no scaling.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            // The check runs before the assignments, each of which would otherwise dereference the
            // target.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            coreModelObject.PageIndex = this.PageIndex;
            coreModelObject.Location = this.Location;
            coreModelObject.Size = this.Size;

            return coreModelObject;
        }

        /// <summary>
        /// Virtual so that a subclass override can cast the argument to its own core type and still
        /// reuse this shared copy through base. Called on its own, it sets only PageIndex, Location
        /// and Size and leaves every other member as it was.
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.PageIndex = coreModelObject.PageIndex;
            this.Location = coreModelObject.Location;
            this.Size = coreModelObject.Size;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null test and the call cannot leave a null delegate to be invoked.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
    #endregion

    #region AnnotationDataCollection
    /// <summary>
    /// Elements are declared as AnnotationData, so the known-type attributes on that class are what
    /// allow subclass instances inside this collection.
    /// </summary>
    [CollectionDataContract(Name = "AnnotationDataCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AnnotationDataCollection : BaseCollection<AnnotationData, DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public AnnotationDataCollection() : base(){}
    }
    #endregion

    #region AnnotationFont
    /// <summary>
    /// Represents the font properties of a text annotation.
    /// </summary>
    [DataContract(Name = "AnnotationFont", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AnnotationFont : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationFont>
    {
        public AnnotationFont()
            : base()
        {
        }

        /// <summary>
        /// Indicates if font should be bold.
        /// </summary>
        [DataMember(Name = "Bold", Order = 1, IsRequired = false)]
        public bool Bold { get; set; }

        /// <summary>
        /// Indicates if font should be italic.
        /// </summary>
        [DataMember(Name = "Italic", Order = 2, IsRequired = false)]
        public bool Italic { get; set; }

        /// <summary>
        /// Color with which the text should be painted.
        /// </summary>
        [DataMember(Name = "Color", Order = 3, IsRequired = false)]
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// Font name.
        /// </summary>
        [DataMember(Name = "Name", Order = 4, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Font size, in pixels.
        /// </summary>
        [DataMember(Name = "Size", Order = 5, IsRequired = false)]
        public float Size { get; set; }

        /// <summary>
        /// Same round-trip store as on AnnotationData; conversion ignores it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core font on every call, with all five values copied unchanged. It reads
        /// only its own properties, so there is no argument to validate.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Annotations.AnnotationFont ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Annotations.AnnotationFont()
            {
                Bold = this.Bold,
                Italic = this.Italic,
                Color = this.Color,
                Name = this.Name,
                Size = this.Size
            };
        }

        /// <summary>
        /// Overwrites all five properties from the core font, including a null Name, so no earlier
        /// value survives.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationFont coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Bold = coreModelObject.Bold;
            this.Italic = coreModelObject.Italic;
            this.Color = coreModelObject.Color;
            this.Name = coreModelObject.Name;
            this.Size = coreModelObject.Size;
        }
    }
    #endregion

    #region AnnotationLineCap
    /// <summary>
    /// Represents the properties of the ends of an annotation line.
    /// </summary>
    [DataContract(Name = "AnnotationLineCap", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AnnotationLineCap : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationLineCap>
    {
        public AnnotationLineCap()
            : base()
        {
        }

        /// <summary>
        /// Shape of the end of the line.
        /// </summary>
        [DataMember(Name = "Style", Order = 1, IsRequired = false)]
        public AnnotationLineCapStyle Style { get; set; }

        /// <summary>
        /// Size of the end of the line.
        /// </summary>
        [DataMember(Name = "Size", Order = 2, IsRequired = false)]
        public System.Drawing.SizeF Size { get; set; }

        /// <summary>
        /// Unknown contract members are kept here for round trips and are not converted.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The style crosses between the SDK and core AnnotationLineCapStyle enumerations by cast,
        /// which maps by underlying number rather than by name. Both enumerations must therefore
        /// give each shape the same number. A number with no matching member in the target
        /// enumeration still casts without error.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Annotations.AnnotationLineCap ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Annotations.AnnotationLineCap()
            {
                Style = (DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle)this.Style,
                Size = this.Size
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationLineCap coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The same numeric cast in the other direction; Size is a SizeF value and is copied
            // as-is.
            this.Style = (AnnotationLineCapStyle)coreModelObject.Style;
            this.Size = coreModelObject.Size;
        }
    }
    #endregion

    #region AnnotationPen
    /// <summary>
    /// Repesents the properties of a pen used to paint an annoation.
    /// </summary>
    [DataContract(Name = "AnnotationPen", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AnnotationPen : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationPen>
    {
        public AnnotationPen()
            : base()
        {
        }

        /// <summary>
        /// The color with which to paint the annotation.
        /// </summary>
        [DataMember(Name = "Color", Order = 1, IsRequired = false)]
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// The width, in pixels, with which to paint the line.
        /// </summary>
        [DataMember(Name = "Width", Order = 2, IsRequired = false)]
        public float Width { get; set; }

        /// <summary>
        /// Line properties of the start of the line.
        /// </summary>
        [DataMember(Name = "StartCap", Order = 3, IsRequired = false)]
        public AnnotationLineCap StartCap { get; set; }

        /// <summary>
        /// Line properties of the end of the line.
        /// </summary>
        [DataMember(Name = "EndCap", Order = 4, IsRequired = false)]
        public AnnotationLineCap EndCap { get; set; }

        /// <summary>
        /// Round-trip store for unknown members; not converted.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a fresh core pen each call; Color and Width are always copied.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Annotations.AnnotationPen ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.AnnotationPen corePen = new DalsaTix.Core.Model.Capture.Annotations.AnnotationPen();
            corePen.Color = this.Color;
            corePen.Width = this.Width;
            // A null cap is skipped, so the matching core cap keeps whatever the core pen's
            // constructor set. Each cap is converted independently, so a pen may end up with a
            // start cap and no end cap.
            if (this.StartCap != null)
            {
                corePen.StartCap = this.StartCap.ConvertToCoreModel();
            }
            if (this.EndCap != null)
            {
                corePen.EndCap = this.EndCap.ConvertToCoreModel();
            }
            return corePen;
        }

        /// <summary>
        /// Color and Width are always overwritten, but a cap is replaced only when the core pen has
        /// one. A null core cap leaves any existing StartCap or EndCap on this object in place.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationPen coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Color = coreModelObject.Color;
            this.Width = coreModelObject.Width;
            if (coreModelObject.StartCap != null)
            {
                // A new AnnotationLineCap is created rather than the existing one updated, so
                // references to an old cap object are not changed.
                this.StartCap = new AnnotationLineCap();
                this.StartCap.ConvertFromCoreModel(coreModelObject.StartCap);
            }
            if (coreModelObject.EndCap != null)
            {
                this.EndCap = new AnnotationLineCap();
                this.EndCap.ConvertFromCoreModel(coreModelObject.EndCap);
            }
        }
    }
    #endregion

    #region FreehandAnnotationData
    /// <summary>
    /// Represents annotation properties stored in a freehand annotation.
    /// </summary>
    [DataContract(Name = "FreehandAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class FreehandAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public FreehandAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Outline pen to paint freehand annotation with.
        /// </summary>
        [DataMember(Name = "Outline", Order = 1, IsRequired = false)]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Points (in pixel coordinates) that make up the freehand shape.
        /// </summary>
        [DataMember(Name = "Points", Order = 2, IsRequired = false)]
        public System.Collections.Generic.List<System.Windows.Point> Points { get; set; }

        /// <summary>
        /// Creates the core freehand object and lets the base fill page and geometry. It then
        /// converts the outline pen when one is set.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.FreehandAnnotationData coreModelObject = new DalsaTix.Core.Model.Capture.Annotations.FreehandAnnotationData();

            // Set values in base object first
            coreModelObject = (DalsaTix.Core.Model.Capture.Annotations.FreehandAnnotationData)base.ConvertToCoreModel(coreModelObject);
            if (this.Outline != null)
            {
                coreModelObject.Outline = this.Outline.ConvertToCoreModel();
            }
            if (this.Points != null)
            {
                // The list reference itself is assigned, so afterwards this object and the core
                // object share one List instance, and a change made through either is seen by
                // both. When Points is null, the core object's Points keeps its constructor value.
                coreModelObject.Points = this.Points;
            }

            return coreModelObject;
        }

        /// <summary>
        /// The cast throws InvalidCastException if given a core annotation of a different kind, for
        /// example a core LineAnnotationData. Callers must pass the matching core subtype.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Capture.Annotations.FreehandAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.FreehandAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            // When the core outline is null, any existing Outline is kept. Otherwise a new pen is
            // built from it.
            if (core.Outline != null)
            {
                this.Outline = new AnnotationPen();
                this.Outline.ConvertFromCoreModel(core.Outline);
            }
            // Unlike Outline, Points is assigned even when null, so a core object without points
            // clears this list. A non-null list is shared by reference, as in the other direction.
            this.Points = core.Points;
        }
    }
    #endregion

    #region HighlightAnnotationData
    /// <summary>
    /// Represents annotation properties stored in a highlight annotation.
    /// </summary>
    [DataContract(Name = "HighlightAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class HighlightAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public HighlightAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Fill color to fill the highlight annotation with.
        /// </summary>
        [DataMember(Name = "Fill", Order = 1, IsRequired = false)]
        public System.Drawing.Color Fill { get; set; }

        /// <summary>
        /// Same pattern as the other subclasses: a core highlight is created, filled with the base
        /// fields, then given Fill.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.HighlightAnnotationData coreModelData = new DalsaTix.Core.Model.Capture.Annotations.HighlightAnnotationData();

            // Set values in base object first
            coreModelData = (DalsaTix.Core.Model.Capture.Annotations.HighlightAnnotationData)base.ConvertToCoreModel(coreModelData);
            // Color is a struct, so Fill is copied by value, and a default Color.Empty passes
            // through unchanged.
            coreModelData.Fill = this.Fill;

            return coreModelData;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException for any core annotation that is not a core
            // HighlightAnnotationData.
            DalsaTix.Core.Model.Capture.Annotations.HighlightAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.HighlightAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            this.Fill = core.Fill;
        }
    }
    #endregion

    #region LineAnnotationData
    /// <summary>
    /// Represents annotation properties stored in line annotations.
    /// </summary>
    [DataContract(Name = "LineAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class LineAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public LineAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Absolute start point (in 0-1000 pixel coordinates) of the line annotation.
        /// </summary>
        [DataMember(Name = "StartPoint", Order = 1, IsRequired = false)]
        public System.Drawing.PointF StartPoint { get; set; }

        /// <summary>
        /// Absolute end point (in 0-1000 pixel coordinates) of the line annotation.
        /// </summary>
        [DataMember(Name = "EndPoint", Order = 2, IsRequired = false)]
        public System.Drawing.PointF EndPoint { get; set; }

        /// <summary>
        /// Outline pen to paint the line annotation with.
        /// </summary>
        [DataMember(Name = "Outline", Order = 3, IsRequired = false)]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// StartPoint and EndPoint are copied independently of the base Location and Size; neither
        /// is derived from the other here.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.LineAnnotationData coreModelData = new DalsaTix.Core.Model.Capture.Annotations.LineAnnotationData();

            // Set values in base object first
            coreModelData = (DalsaTix.Core.Model.Capture.Annotations.LineAnnotationData)base.ConvertToCoreModel(coreModelData);
            coreModelData.StartPoint = this.StartPoint;
            coreModelData.EndPoint = this.EndPoint;
            // A null Outline is skipped, leaving the core line's Outline at its constructor value.
            if (this.Outline != null)
            {
                coreModelData.Outline = this.Outline.ConvertToCoreModel();
            }

            return coreModelData;
        }

        /// <summary>
        /// Populate this object's properties with the specified core object's properties.
        /// </summary>
        /// <param name="coreModelObject">Core object instance / source.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast requires a core LineAnnotationData; any other core subtype throws
            // InvalidCastException before any field is changed.
            DalsaTix.Core.Model.Capture.Annotations.LineAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.LineAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            this.StartPoint = core.StartPoint;
            this.EndPoint = core.EndPoint;
            // A null core Outline keeps the current Outline; otherwise it is rebuilt as a new pen.
            if (core.Outline != null)
            {
                this.Outline = new AnnotationPen();
                this.Outline.ConvertFromCoreModel(core.Outline);
            }
        }
    }
    #endregion

    #region RedactionAnnotationData
    /// <summary>
    /// Represents annotation properties stored in redaction annotations.
    /// </summary>
    [DataContract(Name = "RedactionAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class RedactionAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public RedactionAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Fill color to fill the redacted area with.
        /// </summary>
        [DataMember(Name = "Fill", Order = 1, IsRequired = false)]
        public System.Drawing.Color Fill { get; set; }

        /// <summary>
        /// Outline pen of the redacted area.
        /// </summary>
        [DataMember(Name = "Outline", Order = 2, IsRequired = false)]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Creates a core redaction, fills the shared fields through the base overload, then copies
        /// Fill and converts the outline pen when one is set.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.RedactionAnnotationData coreModelData = new DalsaTix.Core.Model.Capture.Annotations.RedactionAnnotationData();
            coreModelData = (DalsaTix.Core.Model.Capture.Annotations.RedactionAnnotationData)base.ConvertToCoreModel(coreModelData);

            coreModelData.Fill = this.Fill;
            // Without an outline, the core redaction's Outline stays at its constructor value.
            if (this.Outline != null)
            {
                coreModelData.Outline = this.Outline.ConvertToCoreModel();
            }

            return coreModelData;
        }

        /// <summary>
        /// Fill is always overwritten. Outline is replaced only when the core has one, so a null
        /// core Outline leaves the existing pen untouched.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException unless the core object is a core
            // RedactionAnnotationData.
            DalsaTix.Core.Model.Capture.Annotations.RedactionAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.RedactionAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            this.Fill = core.Fill;
            if (core.Outline != null)
            {
                this.Outline = new AnnotationPen();
                this.Outline.ConvertFromCoreModel(core.Outline);
            }
        }
    }
    #endregion

    #region StickyNoteAnnotationData
    /// <summary>
    /// Represents annotation properties stored in sticky note annotations.
    /// </summary>
    [DataContract(Name = "StickyNoteAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class StickyNoteAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public StickyNoteAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Username/resource name of text author.
        /// </summary>
        [DataMember(Name = "Author", Order = 1, IsRequired = false)]
        public string Author { get; set; }

        /// <summary>
        /// Text of the sticky note.
        /// </summary>
        [DataMember(Name = "Text", Order = 2, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Timestamp of when the sticky note was made.
        /// </summary>
        [DataMember(Name = "Timestamp", Order = 3, IsRequired = false)]
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Author and Text are copied even when null. Timestamp is nullable, so a note without a
        /// time stays null rather than becoming a default DateTime.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.StickyNoteAnnotationData coreModelObject = new DalsaTix.Core.Model.Capture.Annotations.StickyNoteAnnotationData();

            // Set values in base object first
            coreModelObject = (DalsaTix.Core.Model.Capture.Annotations.StickyNoteAnnotationData)base.ConvertToCoreModel(coreModelObject);
            coreModelObject.Author = this.Author;
            coreModelObject.Text = this.Text;
            coreModelObject.Timestamp = this.Timestamp;

            return coreModelObject;
        }

        /// <summary>
        /// Every sticky-note property is overwritten, including with null values, so nothing from
        /// an earlier state survives.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException unless the core object is a core
            // StickyNoteAnnotationData.
            DalsaTix.Core.Model.Capture.Annotations.StickyNoteAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.StickyNoteAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            this.Author = core.Author;
            this.Text = core.Text;
            this.Timestamp = core.Timestamp;
        }
    }
    #endregion

    #region TextAnnotationData
    /// <summary>
    /// Represents annotation properties stored in text annotations.
    /// </summary>
    [DataContract(Name = "TextAnnotationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class TextAnnotationData : AnnotationData, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Annotations.AnnotationData>
    {
        public TextAnnotationData()
            : base()
        {
        }

        /// <summary>
        /// Text of the annotation.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Color with which to paint the background of the text annotation.
        /// </summary>
        [DataMember(Name = "Fill", Order = 2, IsRequired = false)]
        public System.Drawing.Color Fill { get; set; }

        /// <summary>
        /// Pen to paint the text outline with.
        /// </summary>
        [DataMember(Name = "Outline", Order = 3, IsRequired = false)]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Font to paint the text with.
        /// </summary>
        [DataMember(Name = "Font", Order = 4, IsRequired = false)]
        public AnnotationFont Font { get; set; }

        /// <summary>
        /// Text and Fill are copied unconditionally. Outline and Font are converted only when
        /// present, each through its own ConvertToCoreModel. For example, a text annotation with a
        /// font but no outline yields a core object whose Outline keeps its constructor value.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Annotations.AnnotationData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Annotations.TextAnnotationData coreModelData = new DalsaTix.Core.Model.Capture.Annotations.TextAnnotationData();

            // Set values in base object first
            coreModelData = (DalsaTix.Core.Model.Capture.Annotations.TextAnnotationData)base.ConvertToCoreModel(coreModelData);
            coreModelData.Text = this.Text;
            coreModelData.Fill = this.Fill;
            if (this.Outline != null)
            {
                coreModelData.Outline = this.Outline.ConvertToCoreModel();
            }
            if (this.Font != null)
            {
                coreModelData.Font = this.Font.ConvertToCoreModel();
            }

            return coreModelData;
        }

        /// <summary>
        /// Text and Fill are always overwritten. Outline and Font are recreated as new objects when
        /// the core has them and left untouched when it does not.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Annotations.AnnotationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException unless the core object is a core TextAnnotationData.
            DalsaTix.Core.Model.Capture.Annotations.TextAnnotationData core = (DalsaTix.Core.Model.Capture.Annotations.TextAnnotationData)coreModelObject;
            base.ConvertFromCoreModel(core);
            this.Text = core.Text;
            this.Fill = core.Fill;
            if (core.Outline != null)
            {
                this.Outline = new AnnotationPen();
                this.Outline.ConvertFromCoreModel(core.Outline);
            }
            if (core.Font != null)
            {
                this.Font = new AnnotationFont();
                this.Font.ConvertFromCoreModel(core.Font);
            }
        }
    }
    #endregion
}
