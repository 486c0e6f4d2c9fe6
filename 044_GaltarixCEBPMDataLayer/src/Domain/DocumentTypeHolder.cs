/*
 * Keeps a document type, the type it had before redirection, an optional variant identity and two
 * case-insensitive maps of per-activity-variant flags. A holder built from a Base64 string stays
 * undecoded until a data property getter or setter, or Equals, first runs. EnsureDocTpyesLoaded
 * then decodes once under a lock, copies the decoded fields in and drops the string. Clone on an
 * unloaded holder only passes the string on, so copying does not force decoding.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
  [ObjectType(Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
  internal class DocumentTypeHolder
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DocumentTypeVariantIdentity _documentTypeVariantIdentity;

    private string _serializedData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object _deserializeLock = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DocumentTypeEntity _originalDocumentType = new DocumentTypeEntity();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DocumentTypeEntity _originalTypeBeforeRedirection = new DocumentTypeEntity();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, bool> _activityVariantValidityStates = new Dictionary<string, bool>(System.StringComparer.InvariantCultureIgnoreCase);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, bool> _activityVariantVerificationStates = new Dictionary<string, bool>(System.StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Starts true so a holder from the parameterless constructor is ready with its empty defaults;
    /// only the string constructor clears it.
    /// </summary>
    private bool _loaded = true;

    #region Constructors

    public DocumentTypeHolder()
    {
    }

    public DocumentTypeHolder(string serialaziedData)
    {
      // Nothing is checked here, so a bad string only fails later, at the first property access.
      _serializedData = serialaziedData;
      _loaded = false;
    }

    #endregion

    [ObjectTypeMember]
    public DocumentTypeEntity OriginalDocumentType
    {
      get
      {
        EnsureDocTpyesLoaded();
        return _originalDocumentType;
      }
      set
      {
        // Setters load too, so a later decode cannot overwrite a value assigned before the first
        // access.
        EnsureDocTpyesLoaded();
        _originalDocumentType = value;
      }
    }

    [ObjectTypeMember]
    public DocumentTypeEntity OriginalTypeBeforeRedirection
    {
      get
      {
        EnsureDocTpyesLoaded();
        return _originalTypeBeforeRedirection;
      }
      set
      {
        EnsureDocTpyesLoaded();
        _originalTypeBeforeRedirection = value;
      }
    }

    [ObjectTypeMember(Version = 2)]
    public DocumentTypeVariantIdentity DocumentTypeVariantIdentity
    {
      get
      {
        EnsureDocTpyesLoaded();
        return _documentTypeVariantIdentity;
      }
      set
      {
        EnsureDocTpyesLoaded();
        _documentTypeVariantIdentity = value;
      }
    }

    [ObjectTypeMember(Version = 2)]
    public Dictionary<string, bool> ActivityVariantValidityStates
    {
      get
      {
        EnsureDocTpyesLoaded();
        return _activityVariantValidityStates;
      }
      set
      {
        EnsureDocTpyesLoaded();
        _activityVariantValidityStates = value;
      }
    }

    [ObjectTypeMember(Version = 2)]
    public Dictionary<string, bool> ActivityVariantVerificationStates
    {
      get
      {
        EnsureDocTpyesLoaded();
        return _activityVariantVerificationStates;
      }
      set
      {
        EnsureDocTpyesLoaded();
        _activityVariantVerificationStates = value;
      }
    }

    public bool IsDeserialized
    {
      get
      {
        return _loaded;
      }
    }

    public string SerializedData
    {
      get
      {
        // Null once the holder is loaded, since loading clears the string.
        return _serializedData;
      }
    }

    public DocumentTypeHolder Clone()
    {
      // An unloaded holder is copied by handing the same string to a new holder; each copy decodes
      // on its own later.
      if (!_loaded)
      {
        return new DocumentTypeHolder(_serializedData);
      }

      var result = new DocumentTypeHolder
      {
        _originalDocumentType = _originalDocumentType.Clone(),
        _originalTypeBeforeRedirection = _originalTypeBeforeRedirection.Clone(),
        _documentTypeVariantIdentity = _documentTypeVariantIdentity == null ? null : _documentTypeVariantIdentity.Clone()
      };

      // The new holder's maps always use the case-insensitive comparer, so if a replaced source
      // map holds keys that differ only in case, such as "A" and "a", Add throws.
      if (_activityVariantValidityStates != null)
      {
        foreach (var validityState in _activityVariantValidityStates)
        {
          result._activityVariantValidityStates.Add(validityState.Key, validityState.Value);
        }
      }

      if (_activityVariantVerificationStates != null)
      {
        foreach (var validityState in _activityVariantVerificationStates)
        {
          result._activityVariantVerificationStates.Add(validityState.Key, validityState.Value);
        }
      }

      return result;
    }

    internal bool Equals(DocumentTypeHolder holder)
    {
      if (holder == null)
      {
        return false;
      }

      // Only this holder is loaded here; the other one loads when its OriginalDocumentType
      // property is read below, before its fields are used.
      EnsureDocTpyesLoaded();

      if (!IsDeserialized && holder.IsDeserialized)
      {
        return false;
      }

      if (!_originalDocumentType.Equals(holder.OriginalDocumentType) || !_originalTypeBeforeRedirection.Equals(holder._originalTypeBeforeRedirection))
      {
        return false;
      }

      // Two null identities count as equal; one null and one set do not.
      var documentTypeVariantIdentitiesAreEqual = _documentTypeVariantIdentity != null && holder._documentTypeVariantIdentity != null
        ? _documentTypeVariantIdentity.Equals(holder._documentTypeVariantIdentity)
        : object.Equals(_documentTypeVariantIdentity, holder._documentTypeVariantIdentity);

      if (!documentTypeVariantIdentitiesAreEqual)
      {
        return false;
      }

      // SequenceEqual compares key/value pairs in enumeration order, so both maps must list the
      // same pairs in the same order to match.
      return _activityVariantValidityStates.SequenceEqual(holder._activityVariantValidityStates) &&
             _activityVariantVerificationStates.SequenceEqual(
               holder._activityVariantVerificationStates);
    }

    private void EnsureDocTpyesLoaded()
    {
      // Double-checked locking: the outer test skips the lock once loaded, and the inner one stops
      // a waiting thread from decoding a second time.
      if (!_loaded)
      {
        lock (_deserializeLock)
        {
          if (!_loaded)
          {
            var serializer = new DocumentTypeSerializer();
            DocumentTypeHolder deserializedHolder;
            // FromBase64String throws on a null or malformed string; _loaded then stays false, and
            // the next access tries again.
            using (var mrstr = new MemoryStream(System.Convert.FromBase64String(_serializedData)))
            {
              mrstr.Seek(0, SeekOrigin.Begin);
              // The target comes from the parameterless constructor, so it is already loaded and
              // its own accessors do not start decoding.
              deserializedHolder = serializer.Deserialize(new DocumentTypeHolder(), mrstr);
            }

            // When the serializer yields null, the defaults stay, yet the holder is still marked
            // loaded and the string is dropped.
            if (deserializedHolder != null)
            {
              _originalDocumentType = deserializedHolder._originalDocumentType;
              _originalTypeBeforeRedirection = deserializedHolder._originalTypeBeforeRedirection;
              _documentTypeVariantIdentity = deserializedHolder._documentTypeVariantIdentity;
              _activityVariantValidityStates = deserializedHolder._activityVariantValidityStates;
              _activityVariantVerificationStates = deserializedHolder._activityVariantVerificationStates;
            }
            _serializedData = null;
            _loaded = true;
          }
        }
      }
    }
  }
}
