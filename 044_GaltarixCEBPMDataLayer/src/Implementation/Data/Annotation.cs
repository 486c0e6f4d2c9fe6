namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
  using System;
  using System.Xml.Serialization;

  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Caching;
  using Galtarix.CEBPM.DataLayer.Domain;
  using Galtarix.CEBPM.DataLayer.Exceptions;
  using Galtarix.CEBPM.DataLayer.Properties;

  /// <summary>
  /// Represents an annotation 
  /// </summary>
  [ObjectType(Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
  public class Annotation : IAnnotation
  {
    #region Fields

    private SynchronizationScope _sync;
    private PageEntity _pageEntity;

    private int _left;

    private int _top;

    private string _text;

    private string _author;

    private DateTime _timestamp;
    #endregion

    #region Constructors

    /// <summary>
    /// Needed by serializer.
    /// </summary>
    public Annotation()
      : this(null)
    {
    }

    internal Annotation(PageEntity pageEntity)
    {
      _pageEntity = pageEntity;
     
      CreateSynchronizationScope();
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets/sets the annotation's left-top X location.
    /// </summary>
    /// <remarks>Throws an <see cref="RepositoryObjectLockException"/> if document is readonly.
    /// </remarks>
    [ObjectTypeMember]
    public int Left
    {
      get { return _sync.Read(() => _left); }
      set { _sync.Write(() => _left = value); }
    }

    /// <summary>
    /// Gets/sets the annotation's left-top Y location.
    /// </summary>
    /// <remarks>Throws an <see cref="RepositoryObjectLockException"/> if document is readonly.
    /// </remarks>
    [ObjectTypeMember]
    public int Top
    {
      get { return _sync.Read(() => _top); }
      set { _sync.Write(() => _top = value); }
    }

    /// <summary>
    /// Gets/sets the annotation's text.
    /// </summary>
    /// <remarks>Throws an <see cref="RepositoryObjectLockException"/> if document is readonly.
    /// </remarks>
    [ObjectTypeMember]
    public string Text
    {
      get { return _sync.Read(() => _text); }
      set { _sync.Write(() => _text = value); }
    }
    
    /// <summary>
    /// Gets/sets the annotation's author.
    /// </summary>
    /// <remarks>Throws an <see cref="RepositoryObjectLockException"/> if document is readonly.
    /// </remarks>
    [ObjectTypeMember]
    public string Author 
    {
      get { return _sync.Read(() => _author); }
      set { _sync.Write(() => _author = value); }
    }

    /// <summary>
    /// Gets/sets the annotation's time stamp.
    /// </summary>
    /// <remarks>Throws an <see cref="RepositoryObjectLockException"/> if document is readonly.
    /// </remarks>
    [ObjectTypeMember]
    public DateTime Timestamp 
    {
      get { return _sync.Read(() => _timestamp); }
      set { _sync.Write(() => _timestamp = value); }
    }

    [XmlIgnore]
    internal virtual PageEntity Page
    {
      get { return _pageEntity; }
      set { _pageEntity = value; }
    }
    #endregion

    #region Methods

    public Annotation Clone()
    {      
      // The copied _sync would still check the original's page, so the clone gets its own scope.
      var clone = MemberwiseClone() as Annotation;
      clone.CreateSynchronizationScope();
      return clone;
    }

    private void CreateSynchronizationScope()
    {
      // Lock state is read through the page's parent on each access; a missing page or parent
      // counts as writable.
      Func<bool> change = () => _pageEntity != null && _pageEntity.Parent != null && _pageEntity.Parent.IsReadOnly;

      Action validate = () =>
        {         
          // Rejects writes on a partially loaded document, matching
          // AnnotationsCollection.Validate.
          if (_pageEntity != null && _pageEntity.Parent != null && !_pageEntity.Parent.HasConnectedCollections)
          {
            throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
          }
        };

      _sync = SynchronizationScope.Create(change, validate);
    }
    #endregion
  }
}
