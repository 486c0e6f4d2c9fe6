/*
 * Exposes a page entity's annotation list through IList<IAnnotation>, passing each call on to
 * _page.Annotations or to the page itself. The mutating members (indexer set, Add, Clear, Remove,
 * Insert, RemoveAt) first call Validate, which blocks changes when the page's parent has no
 * connected collections or is read-only. Reads skip that check. Items are cast to the concrete
 * Annotation class before they are stored.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;

  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Caching;
  using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
  using Galtarix.CEBPM.DataLayer.Domain;
  using Galtarix.CEBPM.DataLayer.Exceptions;
  using Galtarix.CEBPM.DataLayer.Implementation.Data;
  using Galtarix.CEBPM.DataLayer.Properties;
  
  class AnnotationsCollection : IList<IAnnotation>
  {
    #region Fields
    protected static readonly Logger Logger = Logger.GetAssemblyLogger<BarcodesCollection>();    
    private readonly PageEntity _page;
    /// <summary>
    /// Prefix for log lines; it evaluates to "IAnnotationsCollection".
    /// </summary>
    protected readonly string CollectionName = "I" + typeof(AnnotationsCollection).Name;        
    #endregion

    #region Constructors

    public AnnotationsCollection(PageEntity page)
    {
      // A null page is rejected here, so the other members can dereference _page without checks.
      if (page == null)
      {
        throw new ArgumentNullException("page");
      }

      _page = page;
    }
    #endregion

    #region IList<IAnnotation> Members
    
    public int Count
    {
      get { return _page.Annotations.Count; }
    }

    public bool IsReadOnly
    {
      // Read-only state belongs to the page's parent rather than to this wrapper; Validate relies
      // on it to refuse writes.
      get { return _page.Parent.IsReadOnly; }
    }

    public IAnnotation this[int index]
    {
      get { return _page.Annotations[index]; }

      //// NOTE: underlying ObservableCollection does not provide mechanism to track changes 
      //// made to existing item (in this case by assigning a new value to his[index] item ).
      set
      {
        // Validate runs before the null and type checks, so a locked document reports the lock
        // error even when the value is bad.
        Validate();

        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        // Only the concrete Annotation class can be stored; any other IAnnotation implementation
        // raises ArgumentException.
        var annotation = value as Annotation;
        if (annotation == null)
        {
          throw new ArgumentException(Resources.ArgumentTypeNotExpected, "value");
        }

        _page.Annotations[index] = annotation;
      }
    }

    public IEnumerator<IAnnotation> GetEnumerator()
    {
      return _page.Annotations.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void Add(IAnnotation item)
    {
      Logger.LogInfo(CollectionName + ".Add(item)");

      Validate();

      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      //// NOTE: we do not want to have public access to the annotations via interfaces, these methods are only accessible internally
      var annotation = item as Annotation;
      // Adding goes through PageEntity.AddAnnotation instead of writing to the list directly, as
      // Insert does.
      _page.AddAnnotation(annotation);
    }

    public void Clear()
    {
      Logger.LogInfo(CollectionName + ".Clear()");

      Validate();

      _page.Annotations.Clear();
    }

    public bool Contains(IAnnotation item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      // Queries such as this one skip Validate, so they work on read-only documents.
      return _page.Annotations.Contains(item);
    }

    public void CopyTo(IAnnotation[] array, int arrayIndex)
    {
      // Copies through a temporary list, so List<T>.CopyTo bounds apply; for example, 3 items
      // copied at index 2 need an array of length 5 or more.
      _page.Annotations.OfType<IAnnotation>().ToList().CopyTo(array, arrayIndex);
    }

    public bool Remove(IAnnotation item)
    {
      Logger.LogInfo(CollectionName + ".Remove(item)");

      Validate();

      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      return _page.Annotations.Remove(item as Annotation);
    }

    public int IndexOf(IAnnotation item)
    {
      Logger.LogInfo(CollectionName + ".IndexOf(item)");

      var annotation = item as Annotation;
      // Skips Validate and the null check, so lookups work on locked documents.
      return _page.Annotations.IndexOf(annotation);
    }

    public void Insert(int index, IAnnotation item)
    {
      Logger.LogInfo(CollectionName + ".Insert(index, item)");

      Validate();

      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      var barcode = item as Annotation;     
      if (barcode == null)
      {
        throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
      }

      // The index is passed unchanged, so out-of-range values are rejected by the underlying list.
      _page.Annotations.Insert(index, barcode);
    }

    public void RemoveAt(int index)
    {
      Logger.LogInfo(CollectionName + ".RemoveAt(index)");

      Validate();

      _page.Annotations.RemoveAt(index);
    }

    private void Validate()
    {
      // A partially loaded document is checked first, so a document that is both partial and
      // read-only reports RepositoryException rather than the lock exception.
      if (!_page.Parent.HasConnectedCollections)
      {
        throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
      } 

      if (IsReadOnly)
      {
        throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
      }
    }
    #endregion
  }
}
