using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Domain
{
  /// <summary>
  ///   Page entity.
  /// </summary>
  [DebuggerDisplay("Page {Id}")]
  [ObjectType(Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
  public class PageEntity : Entity<Guid?>, IExtendedDataEntity, IChildEntity<DocumentEntity, FolderEntity>, ITransferableEntity
  {
    #region Non-public members

    /// <summary>
    /// The persisted link rows between this page and its extensions; Extensions is derived from
    /// this set, so it is the source of truth for which extensions belong to the page.
    /// </summary>
    [ObjectTypeMember]

    // ReSharper disable once InconsistentNaming
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ISet<PageExtensionEntity> _pageExtensions = new HashSet<PageExtensionEntity>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<ClassificationResult> _layoutClassificationResults = new List<ClassificationResult>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<ClassificationResult> _contentClassificationResults = new List<ClassificationResult>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<ClassificationResult> _tdsResults = new List<ClassificationResult>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<Annotation> _annotations = new List<Annotation>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<Barcode> _barcodes = new List<Barcode>();

    /// <summary>
    /// Not readonly because SetTextLines swaps in a whole new list after loading.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<TextLine> _textLines = new List<TextLine>();

    /// <summary>
    /// Built lazily from _pageExtensions on first access to Extensions and reset to null after
    /// deserialization so it is rebuilt.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ISet<ExtensionEntity> _extensions;

    /// <summary>
    /// Built lazily from Extensions; names must be unique, since ToDictionary throws on a duplicate
    /// name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IDictionary<String, ExtensionEntity> _extensionsDictionary;

    /// <summary>
    /// Starts at -1, the low end of the documented range, until a real angle is set.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _rotation = -1;
    #endregion

    #region Public Members
    #region Serializable

    #region ExtensionEntity

    /// <summary>
    /// Gets extensions of this page.
    /// </summary>
    /// <value>
    /// A collection of extensions of this page.
    /// </value>
    [ObjectTypeMember]
    public virtual ICollection<ExtensionEntity> Extensions
    {
      // The first read builds the set, so later changes made through AddExtension and
      // RemoveExtension go to this same instance.
      get { return _extensions ?? (_extensions = GetExtensions()); }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual object ObjExtensions
    {
      get
      {
        // Returns the raw field without building it, so it is null until Extensions has been read.
        return _extensions;
      }
    }
    #endregion

    #region DocumentEntity

    /// <summary>
    /// Gets a document this page belongs to.
    /// </summary>
    /// <value>
    /// A document this page belongs to.
    /// </value>
    public virtual DocumentEntity Parent { get; set; }

    #endregion

    #region FolderEntity

    /// <summary>
    /// Gets a <see cref="FolderEntity">root folder</see>.
    /// </summary>
    /// <value>
    /// A <see cref="FolderEntity">root folder</see>.
    /// </value>
    public virtual FolderEntity RootContainer
    {
      get
      {
        return Parent != null ? Parent.RootFolder : null;
      }
    }

    #endregion

    #region Other

    /// <summary>
    /// Gets or sets a page index in the document.
    /// </summary>
    /// <value>
    /// A page index.
    /// </value>
    [ObjectTypeMember]
    public virtual int Index
    {
      get
      {
        // Derived from the position in the parent's page list, e.g. the third page gives 2; a page
        // with no parent gives -1, which MovablePersistentBag treats as detached.
        return Parent != null ? Parent.Pages.IndexOf(this) : -1;
      }
      // The setter ignores its value because the index is always computed from the parent.
      set { }
    }

    /// <summary>
    /// Gets or sets an image of the page.
    /// </summary>
    /// <value>
    /// An image of the page.
    /// </value>
    [ObjectTypeMember]
    public virtual BinaryEntity ImageFile { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the page is rejected.
    /// </summary>
    /// <value>
    /// <c>true</c> if the page is rejected by user; otherwise, <c>false</c>.
    /// </value>
    [ObjectTypeMember]
    public virtual Boolean Rejected { get; set; }

    /// <summary>
    /// Gets or sets a value indicating a reason why the page is rejected.
    /// </summary>
    /// <value>
    /// A text rejection reason.
    /// </value>
    [ObjectTypeMember]
    public virtual String RejectionReason { get; set; }

    /// <summary>
    /// Gets or sets a page rotation angle in degrees clockwise, in the range -1 to 359.
    /// </summary>
    /// <value>
    /// A page rotation angle in degrees clockwise.
    /// </value>
    [ObjectTypeMember]
    public virtual Int32 Rotation
    {
      get
      {
        return _rotation;
      }
      set
      {
        _rotation = value;
      }
    }

    /// <summary>
    /// Gets or sets whether the page is split page.
    /// </summary>
    /// <value>
    /// <c>true</c> if the page is split page; otherwise, <c>false</c>.
    /// </value>
    [ObjectTypeMember]
    public virtual bool SplitPage { get; set; }

    /// <summary>
    /// Gets or sets whether the extraction engine skips OCR on the page.
    /// </summary>
    [ObjectTypeMember]
    public virtual bool SuppressOcr { get; set; }

    /// <summary>
    /// Gets or sets whether the page has right-to-left layout.
    /// </summary>
    /// <value>
    /// <c>true</c> if the page has right-to-left layout; otherwise, <c>false</c>.
    /// </value>
    [ObjectTypeMember]
    public virtual Boolean RightToLeft { get; set; }

    /// <summary>
    /// Gets or sets a side of the page. 
    /// </summary>
    /// <value>
    /// <value>
    /// 0 - Both; 1 - Front; 2 - Reverse; 3 - Unknown. Defined in the specification.
    /// </value>
    /// A side of the page.
    /// </value>
    [ObjectTypeMember]
    public virtual Int32 Side { get; set; }

    /// <summary>
    /// Gets or sets an id of the page.
    /// </summary>
    /// <value>
    /// An id of the page.
    /// </value>
    [ObjectTypeMember]
    public virtual String SheetId { get; set; }

    /// <summary>
    /// Gets or sets a page width in pixel.
    /// </summary>
    /// <value>
    /// A page width in pixel.
    /// </value>
    [ObjectTypeMember]
    public virtual Int32 Width { get; set; }

    /// <summary>
    /// Gets or sets a page height in pixel.
    /// </summary>
    /// <value>
    /// A page height in pixel.
    /// </value>
    [ObjectTypeMember]
    public virtual Int32 Height { get; set; }

    /// <summary>
    /// Gets or sets a horizontal resolution. It is a count of pixels in the Width per the number of units (inches, centimeters, etc.)
    /// in the non-metric system or per metric unit (meter) in the metric system.
    /// </summary>
    /// <value>
    /// A horizontal resolution in pixel.
    /// </value>
    [ObjectTypeMember]
    public virtual Single HorizontalResolution { get; set; }

    /// <summary>
    /// Gets or sets a vertical resolution in pixel. It is a count of pixels in the Height per the number of units
    /// (inches, centimeters, etc.) in the non-metric system or per metric unit (meter) in the metric system.
    /// </summary>
    /// <value>
    /// A vertical resolution in pixel.
    /// </value>
    [ObjectTypeMember]
    public virtual Single VerticalResolution { get; set; }

    /// <summary>
    /// Gets or sets original page id.
    /// </summary>
    [ObjectTypeMember]
    public virtual Guid? OriginalId { get; set; }

    #endregion

    /// <summary>
    /// Gets a read-only list of <see cref="TextLine"/>s of the page.
    /// </summary>
    /// <value>
    /// A read-only list of <see cref="TextLine"/>s of the page.
    /// </value>
    [DebuggerDisplay(@"Count = {TextLines.Count}")]
    public virtual IList<TextLine> TextLines
    {
      get { return _textLines; }
    }

    /// <summary>
    /// Gets a read-only list of <see cref="Annotation"/>s of the page.
    /// </summary>
    /// <value>
    /// A read-only list of <see cref="Annotation"/>s of the page.
    /// </value>
    [ObjectTypeMember]
    [DebuggerDisplay(@"Count = {Annotations.Count}")]
    public virtual IList<Annotation> Annotations
    {
      get { return _annotations; }
    }

    /// <summary>
    /// Gets a read-only list of <see cref="Barcode">barcodes</see> of the page.
    /// </summary>
    /// <value>
    /// A read-only list of <see cref="Barcode">barcodes</see> of the page.
    /// </value>
    [ObjectTypeMember]
    [DebuggerDisplay(@"Count = {Barcodes.Count}")]
    public virtual IList<Barcode> Barcodes
    {
      get { return _barcodes; }
    }

    /// <summary>
    /// Gets a read-only list of <see cref="ClassificationResult">content classification results</see> of the page.
    /// </summary>
    /// <value> 
    /// A read-only list of <see cref="ClassificationResult">content classification results</see> of the page. 
    /// </value>
    /// 
    [ObjectTypeMember]
    [DebuggerDisplay(@"Count = {ContentClassificationResults.Count}")]
    public virtual IList<ClassificationResult> ContentClassificationResults
    {
      get
      {
        return _contentClassificationResults;
      }
    }

    /// <summary>
    /// Gets a read-only list of <see cref="ClassificationResult">layout classification results</see> of the page.
    /// </summary>
    /// <value> 
    /// A read-only list of <see cref="ClassificationResult">layout classification results</see> of the page. 
    /// </value>
    /// 
    [ObjectTypeMember]
    [DebuggerDisplay(@"Count = {LayoutClassificationResults.Count}")]
    public virtual IList<ClassificationResult> LayoutClassificationResults
    {
      get
      {
        return _layoutClassificationResults;
      }
    }

    /// <summary>
    /// Gets a read-only list of <see cref="ClassificationResult">TDS results</see> of the page.
    /// </summary>
    /// <value> 
    /// A read-only list of <see cref="ClassificationResult">TDS results</see> of the page. 
    /// </value>
    /// 
    [ObjectTypeMember]
    [DebuggerDisplay(@"Count = {TdsResults.Count}")]
    public virtual IList<ClassificationResult> TdsResults
    {
      get
      {
        return _tdsResults;
      }
    }

    /// <summary>
    /// Gets or sets TextLinesBinaryDataEntity.
    /// </summary>
    /// <value>
    /// The binary data entity.
    /// </value>
    [ObjectTypeMember]
    public virtual BinaryEntity TextLinesBinaryDataEntity { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether page rejected by failure.
    /// </summary>
    /// <value>
    /// <c>true</c> if page rejected by failure; otherwise, <c>false</c>.
    /// </value>
    [ObjectTypeMember(Version = 2)]
    public virtual Boolean RejectedByFailure { get; set; }

    #endregion

    #region Non-public members

    /// <summary>
    /// Gets or sets a value indicating whether the page is deleted (for internal use only).
    /// </summary>
    [ObjectTypeMember]
    protected internal virtual bool IsDeleted { get; set; }

    /// <summary>
    /// Gets a dictionary for quick access to extensions by name.
    /// </summary>
    /// <value>
    /// Dictionary for quick access to extensions by name.
    /// </value>
    protected virtual IDictionary<String, ExtensionEntity> ExtensionsDictionary
    {
      // Reading Extensions here first makes sure _extensions is built before AddExtension writes
      // to it directly.
      get { return _extensionsDictionary ?? (_extensionsDictionary = Extensions.ToDictionary(ext => ext.Name)); }
    }

    #endregion

    #region Methods

    #region Static

    #endregion

    #region Public

    /// <summary>
    /// Attaches the extension to the page.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="extension"/> is <c>null</c>.</para>
    /// </exception>
    public virtual void AddExtension(ExtensionEntity extension)
    {
      if (extension == null)
      {
        throw new ArgumentNullException(nameof(extension));
      }

      // This comes first so that a duplicate name throws before the set and the link rows are
      // changed, keeping all three in step.
      ExtensionsDictionary.Add(extension.Name, extension);
      // _extensions is not null here because the ExtensionsDictionary call above read Extensions.
      _extensions.Add(extension);
      // The link row is what gets stored; without it the extension would not come back when the
      // page is reloaded.
      _pageExtensions.Add(new PageExtensionEntity { Entity = extension, Owner = this });
    }

    /// <summary>
    /// Detaches the extension from the page.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="extension"/> is <c>null</c>.</para>
    /// </exception>
    public virtual void RemoveExtension(ExtensionEntity extension)
    {
      if (extension == null)
      {
        throw new ArgumentNullException(nameof(extension));
      }

      // Removal works by name, so an extension that shares its name with another one would remove
      // that entry from the dictionary.
      ExtensionsDictionary.Remove(extension.Name);
      _extensions.Remove(extension);

      if (extension.BinaryData != null)
      {
        // Marking the binary as an orphan lets it be collected as garbage once nothing refers to
        // it.
        extension.BinaryData.IsOrphan = true;
      }

      // The link row is found by equality with the entity itself, not by id, so this also works
      // for extensions that have not been saved yet.
      var pageExtEntity = _pageExtensions.FirstOrDefault(e => e.Entity.Equals(extension));
      if(pageExtEntity != null)
      {
        _pageExtensions.Remove(pageExtEntity);
      }

      // Detaching the binary needs the document context, so it is done only when the page belongs
      // to a document.
      if (Parent != null)
      {
        extension.DetachBinary(Parent.Context);
      }
    }

    /// <summary>
    /// Gets the extension with the given name.
    /// </summary>
    public virtual ExtensionEntity GetExtensionByName(String name)
    {
      ExtensionEntity value;
      return ExtensionsDictionary.TryGetValue(name, out value) ? value : null;
    }

    /// <summary>
    /// Creates and adds a new instance of the <see cref="Annotation"/> class to the page.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="annotation"/> is <c>null</c>.</para>
    /// </exception>
    public virtual void AddAnnotation(Annotation annotation)
    {
      if (annotation == null)
      {
        throw new ArgumentNullException(nameof(annotation));
      }
      Annotations.Add(annotation);
    }

    /// <summary>
    /// Creates and adds a new instance of the <see cref="Barcode">barcode</see> to the page.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="barcode"/> is <c>null</c>.</para>
    /// </exception>
    public virtual void AddBarcode(Barcode barcode)
    {
      if (barcode == null)
      {
        throw new ArgumentNullException(nameof(barcode));
      }
      Barcodes.Add(barcode);
    }

    /// <summary>
    /// Creates and adds a new instance of the <see cref="TextLine"/> class to the page.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="textLine"/> is <c>null</c>.</para>
    /// </exception>
    public virtual void AddTextLine(TextLine textLine)
    {
      if (textLine == null)
      {
        throw new ArgumentNullException(nameof(textLine));
      }

      textLine.Page = this;
      TextLines.Add(textLine);
    }

    /// <summary>
    /// Gets an intermediate entity linking the conversion with the specified extension.
    /// </summary>
    /// <param name="extension">An extension.</param>
    /// <returns>
    /// An intermediate entity.
    /// </returns>
    public virtual Entity<Guid?> GetIntermediateExtensionEntity(ExtensionEntity extension)
    {
      // An extension without an id never matches, so it returns null rather than comparing null
      // ids.
      return extension.Id.HasValue ? _pageExtensions.FirstOrDefault(e => e.Entity.Id.Equals(extension.Id)) : null;
    }

    /// <summary>
    /// Performs a copy of the page instance but does not copy child entities.
    /// The persistence state of the copy is reset with calls to <see cref="Entity.ResetId"/>.
    /// </summary>
    /// <returns>
    /// A copy of the entity.
    /// </returns>
    public virtual PageEntity Clone()
    {
      // Id, OriginalId, ImageFile, TextLinesBinaryDataEntity, IsDeleted and all child lists are
      // left out, so the copy starts with no identity and no children.
      return new PageEntity
      {
        Rejected = Rejected,
        RejectionReason = RejectionReason,
        Rotation = Rotation,
        Side = Side,
        SplitPage = SplitPage,
        SuppressOcr = SuppressOcr,
        RightToLeft = RightToLeft,
        HorizontalResolution = HorizontalResolution,
        VerticalResolution = VerticalResolution,
        Width = Width,
        Height = Height,
        SheetId = SheetId,
        RejectedByFailure = RejectedByFailure,
      };
    }

    /// <summary>
    /// Clears the ids of the link rows so they are inserted as new rows, for example when the page
    /// is transferred.
    /// </summary>
    public virtual void ResetIntermediateObjectsIds()
    {
      foreach (var pageExtension in _pageExtensions)
      {
        pageExtension.ResetId();
      }
    }


    public virtual void GenerateId()
    {
      // A page that already has an id keeps it, so calling this again does nothing.
      if(Id != null)
        return;

      var generator = new TransferIdentifierGenerator();
      Id = (Guid)generator.Generate(null, this);
    }

    #endregion

    
    #endregion
    #endregion
    #region Other ( protected internal, internal etc. )

    #region Methods

    #region Static

    #endregion

    #region Public

    /// <summary>
    /// Sets <see cref="TextLines"/>, replacing the contents of the associated collection with the given one.
    /// </summary>
    protected internal virtual void SetTextLines(IList<TextLine> textLines)
    {
      // The given list is kept as it is, not copied, so later changes made by the caller are seen
      // by the page.
      _textLines = textLines;
      FixTextLinesAssociations();
    }

    #endregion

    /// <summary>
    /// <para>
    /// Resolves cross-references between <see cref="PageEntity"/> and its children after the entity has been loaded.
    /// </para>
    /// <para>
    /// Otherwise:
    /// <para>
    /// - the <see cref="TextLine.Page"/> will be null
    /// </para>
    /// <para>
    /// - the <see cref="ExtensionEntity.Owner"/> will be null
    /// </para>
    /// </para>
    /// </summary>
    protected internal virtual void UpdateInternalReferences()
    {
      // Reading Extensions here also builds the set from the link rows when it has not been built
      // yet.
      foreach (IOwnedEntity<PageEntity> extension in Extensions)
      {
        extension.Owner = this;
      }

      foreach (Annotation annotationImpl in Annotations)
      {
        annotationImpl.Page = this;
      }

      foreach (Barcode barcode in Barcodes)
      {
        barcode.Page = this;
      }

      foreach(ClassificationResult classificationResult in ContentClassificationResults)
      {
        classificationResult.PageEntity = this;
      }

      foreach (ClassificationResult classificationResult in LayoutClassificationResults)
      {
        classificationResult.PageEntity = this;
      }

      foreach (ClassificationResult classificationResult in TdsResults)
      {
        classificationResult.PageEntity = this;
      }

      // Text lines are done last, through the same helper SetTextLines uses.
      FixTextLinesAssociations();
    }

    /// <summary>
    /// The source is not read; only the back-references of the children are restored.
    /// </summary>
    protected internal override void CopyMemoryState(Entity<Guid?> source)
    {
      UpdateInternalReferences();
    }

    #endregion

    #region Methods

    #region Static

    #endregion

    #region Non-public

    /// <summary>
    /// Updates <see cref="TextLine"/>s' references to the <see cref="PageEntity"/> that owns them after the <see cref="PageEntity"/> is loaded.
    /// </summary>
    private void FixTextLinesAssociations()
    {
      foreach (TextLine textLineImpl in TextLines)
      {
        textLineImpl.Page = this;
      }
    }

    /// <summary>
    /// Clearing _extensions makes the next read rebuild it from the deserialized link rows instead
    /// of using a stale set.
    /// </summary>
    [OnDeserialized]
    // ReSharper disable once UnusedMember.Local
    private void OnDeserialized(StreamingContext context)
    {
      _extensions = null;
      UpdateInternalReferences();
    }

    #endregion

    #region Serializable

    #region ExtensionEntity

    private ISet<ExtensionEntity> GetExtensions()
    {
      // Every new set is a copy, so changes to it do not reach _pageExtensions; that is why
      // AddExtension updates both.
      return new HashSet<ExtensionEntity>(_pageExtensions.Select(e => e.Entity).ToList()); 
    }
    #endregion

    #endregion

    #endregion

    #endregion
  }
}
