namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
  using System;

  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Caching;

  /// <summary>
  /// Serialized subtypes: Alternative always, Barcode only in the Document and FolderHierarchy
  /// scenarios.
  /// </summary>
  [ObjectType]
  [SubType(Type = typeof(Alternative))]
  [SubType(Type = typeof(Barcode), Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
  public abstract class CellBaseData : ICellBaseData
  {
    #region Fields

    [ObjectTypeMember]
    private string _text;

    [ObjectTypeMember]
    private int _left;

    [ObjectTypeMember]
    private int _top;

    [ObjectTypeMember]
    private int _width;

    [ObjectTypeMember]
    private int _height;
    #endregion

    #region Constructors

    protected CellBaseData()
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets text stored in this cell.
    /// </summary>
    /// <remarks>May throw <see cref="ObjectReadOnlyException"/> if document is opened as read-only.</remarks>
    public virtual string Text
    {
      get { return Sync.Read(() => _text); }
      set 
      {
        // OnChanging and OnChanged run inside the write scope, so hooks observe the change under
        // the same lock.
        Sync.Write(
          () =>
          {
            OnChanging();
            _text = value;
            OnChanged();
          });
      }
    }

    /// <summary>
    /// Gets or sets left offset in 100-DPI grid.
    /// </summary>
    /// <remarks>May throw <see cref="ObjectReadOnlyException"/> if document is opened as read-only.</remarks>
    public int Left
    {
      get { return Sync.Read(() => _left); }
      set
      {
        Sync.Write(
          () =>
          {
            OnChanging();
            _left = value;
            OnChanged();
          });
      }
    }

    /// <summary>
    /// Gets or sets top offset in 100-DPI grid.
    /// </summary>
    /// <remarks>May throw <see cref="ObjectReadOnlyException"/> if document is opened as read-only.</remarks>
    public int Top
    {
      get { return Sync.Read(() => _top); }
      set
      {
        Sync.Write(
          () =>
          {
            OnChanging();
            _top = value;
            OnChanged();
          });
      }
    }

    /// <summary>
    /// Gets or sets the cell's width in pixels.
    /// </summary>
    /// <remarks>May throw <see cref="ObjectReadOnlyException"/> if document is opened as read-only.</remarks>
    public int Width
    {
      get { return Sync.Read(() => _width); }
      set
      {
        Sync.Write(
          () =>
          {
            OnChanging();
            _width = value;
            OnChanged();
          });
      }
    }

    /// <summary>
    /// Gets or sets the cell's height in pixels.
    /// </summary>
    /// <remarks>May throw <see cref="ObjectReadOnlyException"/> if document is opened as read-only.</remarks>
    public int Height
    {
      get { return Sync.Read(() => _height); }
      set
      {
        Sync.Write(
          () =>
          {
            OnChanging();
            _height = value;
            OnChanged();
          });
      }
    }

    #endregion

    /// <summary>
    /// Base auto-property; Alternative overrides it with a getter-only Sync, so setting Sync on an
    /// Alternative has no effect.
    /// </summary>
    internal virtual SynchronizationScope Sync { get; set; }

    protected virtual void OnChanged()
    {
    }

    protected virtual void OnChanging()
    {
    }
  }
}
