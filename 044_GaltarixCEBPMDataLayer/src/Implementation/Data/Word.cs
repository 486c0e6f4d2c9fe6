namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
	using System;

    using Api;

    using Caching;

    using Collection;

    using Domain;

    using Properties;

    /// <summary>
    /// Rectangle around of a word in a field from the OCR result.
    /// Key=LineIndex + WordIndex. WordIndex starts with 0.
    /// </summary>
    public class Word : CellBaseData, IWord
    {
        /// <summary>
        /// The synchronization scope.
        /// </summary>
        private SynchronizationScope _sync;

        /// <summary>
        /// The line index.
        /// </summary>
        private int _lineIndex;

        /// <summary>
        /// The word number on the page.
        /// </summary>
        private int _id;

        /// <summary>
        /// The RightToLeft field.
        /// </summary>
        private bool _rightToLeft;

        /// <summary>
        /// The confidence field.
        /// </summary>
        private double _confidence;

        /// <summary>
        /// The word text.
        /// </summary>
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="Word" /> class.
        /// </summary>
        public Word()
        {
            CreateSynchronizationScope();
        }

        /// <summary>
        /// Gets or sets the number of the word on its page.
        /// </summary>
        public int Id
        {
            get { return Sync.Read(() => _id); }
            set { Sync.Write(() => _id = value); }
        }

        /// <summary>
        /// Gets or sets the line index on the page.
        /// </summary>
        public int LineIndex
        {
            get { return Sync.Read(() => _lineIndex); }

            set
            {
                Sync.Write(() =>
                {
                    if (_lineIndex != value)
                    {
                        OnChanging();
                        _lineIndex = value;
                        OnChanged();
                    }
                });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the reading takes is Right To Left.
        /// </summary>
        public bool RightToLeft
        {
            get { return Sync.Read(() => _rightToLeft); }

            set
            {
                Sync.Write(() =>
                {
                    if (_rightToLeft != value)
                    {
                        OnChanging();
                        _rightToLeft = value;
                        OnChanged();
                    }
                });
            }
        }

        /// <summary>
        /// Gets or sets level of confidence. Percentage value.
        /// </summary>
        public double Confidence
        {
            get
            {
                return Sync.Read(() => _confidence);
            }
            
            set
            {
                Sync.Write(() =>
                    {
                        if (_confidence != value)
                        {
                            OnChanging();
                            _confidence = value;
                            OnChanged();
                        }
                    });
            }
        }

        /// <summary>
        /// Gets or sets text of the word.
        /// </summary>
        public override string Text 
        {
            get { return Sync.Read(() => _text); }

            set
            {
                Sync.Write(() =>
                {
                    // Unlike the other setters, text writes skip the change check and OnChanging,
                    // so a word attached to a page can still have its text replaced.
                    _text = value;
                    OnChanged();
                });
            }
        }

        /// <summary>
        /// Gets or sets the associated page.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal PageEntity Page
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the associated TextLine.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal TextLine TextLine
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a <see cref="SynchronizationScope"/> instance.
        /// </summary>
        internal override SynchronizationScope Sync
        {
            get { return _sync; }
        }

        /// <summary>
        /// Creates a deep clone of a Word object.
        /// </summary>
        /// <returns>A deep clone of the Word object.</returns>
        internal Word Clone()
        {
            // MemberwiseClone is shallow: the copy shares Page and TextLine references and, until
            // replaced below, the original's synchronization scope.
            var clonedWordData = MemberwiseClone() as Word;
            // The copy needs its own scope so that its read-only checks use its own Page and
            // TextLine, not those of the original word.
            clonedWordData.CreateSynchronizationScope();
            return clonedWordData;
        }

        /// <summary>
        /// Called before changes applied to the object.
        /// </summary>
        protected override void OnChanging()
        {
            if (Page != null)
            {
                // object is read only
                throw new NotSupportedException(Resources.IWordIsImmutable);
            }
        }
        
        /// <summary>
        /// Creates the synchronization scope.
        /// </summary>
        private void CreateSynchronizationScope()
        {
            // A word's own page takes precedence; without one, the word is read-only only through
            // a line that is on a read-only page, and a word on no line is writable.
            Func<bool> isReadOnlyFunc = () => Page == null ?
                TextLine != null ?
                TextLine.Page == null ? TextLine.Page != null :
                TextLine.Page.Parent != null && TextLine.Page.Parent.IsReadOnly :
                false :
                Page.Parent != null && Page.Parent.IsReadOnly;

            Action executeWhenNotReadOnlyAction = () =>
                {
                    // Either the word's own page or its line's page lacking connected collections
                    // makes the write fail.
                    if ((Page != null && Page.Parent != null && !Page.Parent.HasConnectedCollections) ||
                    (TextLine != null && TextLine.Page != null && TextLine.Page.Parent != null && !TextLine.Page.Parent.HasConnectedCollections))
                    {
                        throw new Exceptions.RepositoryException(Resources.PartialDocumentIsReadOnly);
                    }
                };

            _sync = SynchronizationScope.Create(isReadOnlyFunc, executeWhenNotReadOnlyAction);
        }
    }
}
