/*
 * Wraps a field entity so that every property of the field is read and written through one
 * synchronization scope built in the constructor. Getters hand a lambda to the scope's Read and
 * setters hand theirs to Write, and the scope is also given OnWrite, which tells the entity it
 * changed. Whether the field is read-only is not stored; the scope asks the entity's owner each
 * time. Clone builds a detached copy of the entity, including table rows, OCR word ids and
 * alternatives, and wraps it in a new Field with a scope of its own.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Properties;

    /// <summary>
    /// Field object implementation over a <see cref="Domain.FieldEntity"/>.
    /// </summary>
    internal class Field : IField
    {
        /// <summary>
        /// The entity that every member reads from and writes to. It is not readonly because the
        /// internal FieldEntity setter can replace it.
        /// </summary>
        private FieldEntity _entity;
        /// <summary>
        /// Shared by all members. It is created once in the constructor and is not replaced, even
        /// when the entity is.
        /// </summary>
        private readonly SynchronizationScope _sync;

        public Field(FieldEntity entity)
        {
            if (entity == null)
            {
                // Rejected here so that the lambdas below, which dereference the entity, never
                // start out with null.
                throw new ArgumentNullException("entity");
            }

            // The lambdas handed to the scope capture this instance, not the entity value, so they
            // read the _entity field when they run. After the FieldEntity setter swaps the entity,
            // the read-only checks and change notifications follow the new entity.
            _entity = entity;

            // A field is read-only when its owner is; a field without owner is writable.
            _sync = SynchronizationScope.Create(() => _entity.Owner != null && _entity.Owner.IsReadOnly, OnWrite, null);
        }

        /// <summary>
        /// Internal access to the wrapped entity. Assigning it redirects every property of this
        /// wrapper to another entity without building a new scope.
        /// </summary>
        internal FieldEntity FieldEntity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        /// <summary>
        /// Gets the id of the field in its folder or document type, by which the services and the capture code find it;
        /// a field its type gives no id is known by its own.
        /// </summary>
        public string Id
        {
            // The entity's FieldId wins. GetIdAsString is called only when FieldId is null.
            get { return _sync.Read(() => _entity.FieldId ?? _entity.GetIdAsString()); }
        }

        /// <summary>
        /// Name is exposed read-only, as are Level, Inherited, FieldType, Table, UseInVerification,
        /// VerificationMode and DefaultValue; none of them has a setter on this class.
        /// </summary>
        public string Name
        {
            get { return _sync.Read(() => _entity.Name); }
        }

        public bool IsReadOnly
        {
            // Answered by the scope rather than through Read, so its value comes from the owner
            // check passed at construction and changes whenever the owner's IsReadOnly does.
            get { return _sync.IsReadOnly; }
        }

        public int Level
        {
            get { return _sync.Read(() => _entity.Level); }
        }

        public bool Inherited
        {
            get { return _sync.Read(() => _entity.Inherited); }
        }

        public FieldType FieldType
        {
            get { return _sync.Read(() => _entity.FieldType); }
        }

        public ITable Table
        {
            get { return _sync.Read(() => _entity.Table); }
        }

        public double Confidence
        {
            get { return _sync.Read(() => _entity.Confidence); }
            set
            {
                // Accepts -1 through 1 inclusive. For example, 0.75 and -1 pass, while 1.01 throws
                // before the scope is touched, so a rejected value never reaches Write.
                if (value < -1 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format(CultureInfo.InvariantCulture, Resources.ConfidenceShoulbeBeBetweenZeroAndOne, "Field"));
                }

                // Captures the already validated value, and the entity is changed only inside the
                // scope that was handed OnWrite at construction.
                _sync.Write(() => _entity.Confidence = value);
            }
        }

        public int Tag
        {
            get { return _sync.Read(() => _entity.Tag); }
            set { _sync.Write(() => _entity.Tag = value); }
        }

        public string StringTag
        {
            get { return _sync.Read(() => _entity.StringTag); }
            set { _sync.Write(() => _entity.StringTag = value); }
        }

        public bool UseForStatistics
        {
            get { return _sync.Read(() => _entity.UseForStatistics); }
            set { _sync.Write(() => _entity.UseForStatistics = value); }
        }

        public bool UseInVerification
        {
            get { return _sync.Read(() => _entity.UseInVerification); }
        }

        public FieldVerificationMode VerificationMode
        {
            get { return _sync.Read(() => _entity.VerificationMode); }
        }

        public bool SuppressTraining
        {
            get { return _sync.Read(() => _entity.SuppressTraining); }
            set { _sync.Write(() => _entity.SuppressTraining = value); }
        }

        public bool TrainingNeeded
        {
            get { return _sync.Read(() => _entity.TrainingNeeded); }
            set { _sync.Write(() => _entity.TrainingNeeded = value); }
        }

        public string ValidatedText
        {
            get { return _sync.Read(() => _entity.ValidatedText); }
            set { _sync.Write(() => _entity.ValidatedText = value); }
        }

        public bool Dirty
        {
            get { return _sync.Read(() => _entity.Dirty); }
            set { _sync.Write(() => _entity.Dirty = value); }
        }

        public string DefaultValue
        {
            get { return _sync.Read(() => _entity.DefaultValue); }
        }

        public Api.IReadOnlyCollection<IAlternative> Alternatives
        {
            // Each read builds a new read-only wrapper over the entity's alternatives cast to
            // IAlternative. Callers cannot add or remove through it and must use SetAlternatives
            // instead.
            get { return _sync.Read(() => new Collection.ReadOnlyCollection<IAlternative>(_entity.Alternatives.Cast<IAlternative>())); }
        }

        /// <summary>
        /// The Original position, page, validity, verification and text properties pair with Left,
        /// Top, Width, Height, PageIndex, Valid, Verified and Text further down, and Clone copies
        /// both sets.
        /// </summary>
        public int OriginalHeight
        {
            get { return _sync.Read(() => _entity.OriginalHeight); }
            set { _sync.Write(() => _entity.OriginalHeight = value); }
        }

        public int OriginalWidth
        {
            get { return _sync.Read(() => _entity.OriginalWidth); }
            set { _sync.Write(() => _entity.OriginalWidth = value); }
        }

        public int OriginalTop
        {
            get { return _sync.Read(() => _entity.OriginalTop); }
            set { _sync.Write(() => _entity.OriginalTop = value); }
        }

        public int OriginalLeft
        {
            get { return _sync.Read(() => _entity.OriginalLeft); }
            set { _sync.Write(() => _entity.OriginalLeft = value); }
        }

        public int OriginalPageIndex
        {
            get { return _sync.Read(() => _entity.OriginalPageIndex); }
            set { _sync.Write(() => _entity.OriginalPageIndex = value); }
        }

        public bool? OriginalValid
        {
            get { return _sync.Read(() => _entity.OriginalValid); }
            set { _sync.Write(() => _entity.OriginalValid = value); }
        }

        public bool OriginalVerified
        {
            get { return _sync.Read(() => _entity.OriginalVerified); }
            set { _sync.Write(() => _entity.OriginalVerified = value); }
        }

        public string OriginalText
        {
            get { return _sync.Read(() => _entity.OriginalText); }
            set { _sync.Write(() => _entity.OriginalText = value); }
        }

        public bool Preserve
        {
            get { return _sync.Read(() => _entity.Preserve); }
            set { _sync.Write(() => _entity.Preserve = value); }
        }

        public int PageIndex
        {
            get { return _sync.Read(() => _entity.PageIndex); }
            set { _sync.Write(() => _entity.PageIndex = value); }
        }

        public bool ExtractionConfident
        {
            get { return _sync.Read(() => _entity.ExtractionConfident); }
            set { _sync.Write(() => _entity.ExtractionConfident = value); }
        }

        public string ErrorDescription
        {
            get { return _sync.Read(() => _entity.ErrorDescription); }
            set { _sync.Write(() => _entity.ErrorDescription = value); }
        }

        public bool Valid
        {
            get { return _sync.Read(() => _entity.Valid); }
            set { _sync.Write(() => _entity.Valid = value); }
        }

        public bool ForcedValid
        {
            get { return _sync.Read(() => _entity.ForcedValid); }
            set { _sync.Write(() => _entity.ForcedValid = value); }
        }

        public DateTime? DateValue
        {
            // DateValue and DoubleValue are nullable, so null is stored and returned as it is
            // rather than turned into a default.
            get { return _sync.Read(() => _entity.DateValue); }
            set { _sync.Write(() => _entity.DateValue = value); }
        }

        public double? DoubleValue
        {
            get { return _sync.Read(() => _entity.DoubleValue); }
            set { _sync.Write(() => _entity.DoubleValue = value); }
        }

        public bool Verified
        {
            get { return _sync.Read(() => _entity.Verified); }
            set { _sync.Write(() => _entity.Verified = value); }
        }

        public string ForcedValidDescription
        {
            get { return _sync.Read(() => _entity.ForcedValidDescription); }
            set { _sync.Write(() => _entity.ForcedValidDescription = value); }
        }

        public string Text
        {
            get { return _sync.Read(() => _entity.Text); }
            set { _sync.Write(() => _entity.Text = value); }
        }

        public int Left
        {
            get { return _sync.Read(() => _entity.Left); }
            set { _sync.Write(() => _entity.Left = value); }
        }

        public int Top
        {
            get { return _sync.Read(() => _entity.Top); }
            set { _sync.Write(() => _entity.Top = value); }
        }

        public int Width
        {
            get { return _sync.Read(() => _entity.Width); }
            set { _sync.Write(() => _entity.Width = value); }
        }

        public int Height
        {
            get { return _sync.Read(() => _entity.Height); }
            set { _sync.Write(() => _entity.Height = value); }
        }

        public IEnumerable<int> GetOcrWordAssociations()
        {
            // ToList runs inside Read and returns a new list, so callers may change the result
            // without touching the entity's associations.
            return _sync.Read(() => _entity.OcrWordAssociations.ToList());
        }

        public void SetOcrWordAssociations(IEnumerable<int> wordIds)
        {
            if (wordIds == null)
            {
                throw new ArgumentNullException("wordIds");
            }

            // The input is copied with ToList inside Write, so the entity keeps a list of its own.
            // Later changes to the caller's sequence have no effect, and a lazy sequence is
            // enumerated only once, at this point.
            _sync.Write(() => _entity.OcrWordAssociations = wordIds.ToList());
        }

        public IAlternative CreateAlternative()
        {
            // Built directly over the entity, outside the scope's Read and Write. This method
            // itself does not add the new alternative to the entity's alternatives.
            return new Alternative(_entity);
        }

        public void SetAlternatives(IEnumerable<IAlternative> alternatives)
        {
            if (alternatives == null)
            {
                throw new ArgumentNullException("alternatives");
            }

            // Cast to the concrete Alternative type is checked while ToList enumerates, so an
            // IAlternative from another implementation throws InvalidCastException inside Write,
            // before the entity's SetAlternatives runs.
            _sync.Write(() => _entity.SetAlternatives(alternatives.Cast<Alternative>().ToList()));
        }

        /// <summary>
        /// Copies the field with its value into a new entity that belongs to no object.
        /// </summary>
        internal Field Clone()
        {
            return _sync.Read(() =>
            {
                // CloneDefinition supplies the defining part, and the value, position, flag and
                // Original properties are then copied one by one. A value property left off this
                // list reaches the clone only if CloneDefinition copies it.
                var clone = _entity.CloneDefinition();
                clone.Text = _entity.Text;
                clone.Left = _entity.Left;
                clone.Top = _entity.Top;
                clone.Width = _entity.Width;
                clone.Height = _entity.Height;
                clone.PageIndex = _entity.PageIndex;
                clone.ExtractionConfident = _entity.ExtractionConfident;
                clone.ErrorDescription = _entity.ErrorDescription;
                clone.Valid = _entity.Valid;
                clone.ForcedValid = _entity.ForcedValid;
                clone.ForcedValidDescription = _entity.ForcedValidDescription;
                clone.DateValue = _entity.DateValue;
                clone.DoubleValue = _entity.DoubleValue;
                clone.Verified = _entity.Verified;
                clone.Confidence = _entity.Confidence;
                clone.Tag = _entity.Tag;
                clone.StringTag = _entity.StringTag;
                clone.UseForStatistics = _entity.UseForStatistics;
                clone.SuppressTraining = _entity.SuppressTraining;
                clone.TrainingNeeded = _entity.TrainingNeeded;
                clone.ValidatedText = _entity.ValidatedText;
                clone.Preserve = _entity.Preserve;
                clone.OriginalHeight = _entity.OriginalHeight;
                clone.OriginalWidth = _entity.OriginalWidth;
                clone.OriginalTop = _entity.OriginalTop;
                clone.OriginalLeft = _entity.OriginalLeft;
                clone.OriginalPageIndex = _entity.OriginalPageIndex;
                clone.OriginalValid = _entity.OriginalValid;
                clone.OriginalVerified = _entity.OriginalVerified;
                clone.OriginalText = _entity.OriginalText;
                // A fresh list, so the clone and the original do not share one list of
                // associations.
                clone.OcrWordAssociations = _entity.OcrWordAssociations.ToList();
                // Rows are copied only when there is a table. Each row clone is given the new
                // entity through UpdateInternalReferences before it is added to the clone's rows.
                if (_entity.Table != null)
                {
                    clone.Table = _entity.Table.Clone();
                    foreach (var row in _entity.Rows)
                    {
                        var rowClone = row.Clone();
                        rowClone.UpdateInternalReferences(clone);
                        clone.Rows.Add(rowClone);
                    }
                }

                // Each alternative is cloned one by one through Select, so the clone does not hold
                // the original's alternative objects.
                clone.SetAlternatives(_entity.Alternatives.Select(a => a.Clone()));
                // The new Field gets its own scope from the constructor, so its read-only state
                // depends on the clone's owner and not on this field's.
                return new Field(clone);
            });
        }

        /// <summary>
        /// Handed to the scope as its write callback. It notifies whichever entity _entity holds at
        /// the time it runs.
        /// </summary>
        private void OnWrite()
        {
            _entity.OnChanged();
        }
    }
}
