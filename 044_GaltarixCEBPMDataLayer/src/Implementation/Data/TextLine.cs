namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
	using System;
	using System.Linq;

    using Api;

    using Caching;

    using Collection;

    using Domain;

    using Exceptions;

	using Properties;

	/// <summary>
    /// Textline of <see cref="Page"/>.
    /// Key=REIndex. REIndex starts with 0.
	/// </summary>
    public class TextLine : CellBaseData, ITextLine
    {
        /// <summary>
        /// Synchronization scope.
        /// </summary>
        private readonly SynchronizationScope _sync;

        /// <summary>
        /// List of words.
        /// </summary>
        private System.Collections.ObjectModel.Collection<Word> _wordsList = new System.Collections.ObjectModel.Collection<Word>();

        /// <summary>
        /// Read only collection of words.
        /// </summary>
        private Lazy<ReadOnlyCollection<IWord>> _words;

        /// <summary>
        /// Property PageEntity.
        /// </summary>
        private PageEntity _page;

        /// <summary>
        /// The StringTag property.
        /// </summary>
        private string _stringTag;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TextLine"/> class.
        /// </summary>
        public TextLine()
        {
            // Word wrapper is built on first access; SetWords replaces it so a stale wrapper never
            // outlives its list.
            _words = new Lazy<ReadOnlyCollection<IWord>>(LoadWords);

            // A line is read-only only while its page belongs to a read-only parent; a detached
            // line can always be written.
            Func<bool> isReadOnlyFun = () => _page != null && _page.Parent != null && _page.Parent.IsReadOnly;

            Action executeWhenNotReadOnlyAction = () =>
                {
                    // Writing to a page whose parent has no connected collections fails with a
                    // repository exception instead of the immutability error.
                    if (_page != null && _page.Parent != null && !_page.Parent.HasConnectedCollections)
                    {
                        throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
                    }
                };

            _sync = SynchronizationScope.Create(isReadOnlyFun, executeWhenNotReadOnlyAction);
        }

        /// <summary>
        /// Gets the collection of the Word objects.
        /// </summary>
        /// <value>The Words collection.</value>
        public IReadOnlyCollection<IWord> Words
        {
            get
            {
                return _words.Value;
            }
        }

        /// <summary>
        /// Gets the List of words.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Word> WordsList
        {
            get { return _wordsList; }
        }

        /// <summary>
        /// Gets or sets additional string tag associated with the line.
        /// </summary>
        public string StringTag
        {
            get { return Sync.Read(() => _stringTag); }

            set
            {
                Sync.Write(() =>
                    {
                        if (_stringTag != value)
                        {
                            OnChanging();
                            _stringTag = value;
                            OnChanged();
                        }
                    });
            }
        }

        /// <summary>
        /// Gets text from the text line.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        string ITextLine.Text
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// Gets text from the text line.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        string ICellBaseData.Text
        {
            get
            {
                return Text;
            }

            set
            {
                // A line's text is always derived from its words, so setting it through the
                // interface always throws.
                throw new InvalidOperationException(Resources.TextLineTextCouldntBeSet);
            }
        }

        /// <summary>
        /// Gets text from the text line.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public new string Text
        {
            get
            {
                // Words are joined with single spaces; no words gives an empty string, e.g.
                // "Total" and "12.50" give "Total 12.50".
                return !WordsList.Any() ? string.Empty : WordsList.Select(w => w.Text).Aggregate((w1, w2) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", w1, w2));
            }
        }

        /// <summary>
        /// Gets or sets the associated page.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal PageEntity Page
        {
            get
            {
                return _page;
            }

            set
            {
                // Setting a page makes the line and all its current words immutable, since their
                // OnChanging checks throw once Page is set.
                _page = value;
                
                // Change Page of words too.
                foreach (var w in WordsList)
                {
                    w.Page = value;
                }
            }
        }
        
        /// <summary>
        /// Gets a <see cref="SynchronizationScope"/> instance.
        /// </summary>
        internal override SynchronizationScope Sync
        {
            get { return _sync; }
        }

        /// <summary>
        /// Sets the words array.
        /// </summary>
        /// <param name="words">A collection of words.</param>
        public void SetWords(System.Collections.Generic.IEnumerable<IWord> words)
        {
            if (words == null)
            {
                throw new ArgumentNullException("words");
            }

            Sync.Write(() =>
            {
                OnChanging();
                // Every word must be a concrete Word; Cast throws on any other IWord
                // implementation.
                _wordsList = new System.Collections.ObjectModel.Collection<Word>(words.Cast<Word>().ToList());
                
                // add links to this TextLine to the _words.
                foreach (var word in _wordsList)
                {
                    word.TextLine = this;
                }

                _words = new Lazy<ReadOnlyCollection<IWord>>(LoadWords);
                OnChanged();
            });
        }

        /// <summary>
        /// Deep clone the TextLine object.
        /// </summary>
        /// <returns>A cloned TextLine object.</returns>
        internal TextLine Clone()
        {
            // Fields are copied before Page is set, because once the page is assigned the clone
            // rejects further changes.
            var cloned = new TextLine { Height = Height, Left = Left, Top = Top, Width = Width, StringTag = StringTag };
            cloned.SetWords(Words.Cast<Word>().Select(w => w.Clone()));
            // The page goes on last: SetWords would throw after it, and assigning it also stamps
            // the page on every cloned word.
            cloned.Page = Page;      // Word clone cannot be attached to the page because it is read-only.
            return cloned;
        }

        /// <summary>
        /// Called before changes applied to the object.
        /// </summary>
        protected override void OnChanging()
        {
            // Attachment to a page is the sole immutability rule here, independent of the scope's
            // read-only check.
            if (Page != null)
            {
                // object is read only
                throw new NotSupportedException(Resources.ITextLineIsImmutable);
            }
        }

        /// <summary>
        /// Loads the words from the WordsList to the ReadOnlyCollection.
        /// </summary>
        /// <returns>The read only collection instance.</returns>
        private ReadOnlyCollection<IWord> LoadWords()
        {
            return new ReadOnlyCollection<IWord>(WordsList);
        }
    }
}
