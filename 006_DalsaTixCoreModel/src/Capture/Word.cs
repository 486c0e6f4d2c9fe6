using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a word in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class Word
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class.
        /// </summary>
        public Word()
        {
            // Shares Initialize with deserialization.
            Initialize();
        }

        /// <summary>
        /// The document services word with the same values.
        /// </summary>
        public Galtarix.CEBPM.ThinClient.DocumentServices.Word ConvertToDocumentServicesWord()
        {
            return new Galtarix.CEBPM.ThinClient.DocumentServices.Word
            {
                Text = Text,
                LineIndex = LineIndex,
                RightToLeft = RightToLeft,
                Height = Height,
                Width = Width,
                Left = Left,
                Top = Top,
                IndexInTextLine = IndexInTextLine,
                PageIndex = PageIndex,
                Confidence = Confidence
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Word"/> class based on a<see cref="Word"/> instance.
        /// </summary>
        /// <param name="word">The <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.Word">capture word</see> to use.</param>
        public Word(Galtarix.CEBPM.ThinClient.DocumentServices.Word word)
        {
            // The source is validated before any of its members is read.
            ArgumentValidator.ValidateForNotNull("word", word);
            // Initialize runs first so the copied values override any defaults it sets.
            Initialize();

            // LineIndex and IndexInTextLine together place the word within its line. Both are
            // copied unchanged, as are the geometry and the page index.
            LineIndex = word.LineIndex;
            RightToLeft = word.RightToLeft;
            Text = word.Text;
            Height = word.Height;
            Width = word.Width;
            Top = word.Top;
            Left = word.Left;
            IndexInTextLine = word.IndexInTextLine;
            PageIndex = word.PageIndex;
            // Confidence is copied unchanged as a double.
            Confidence = word.Confidence;
        }

        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        [DataMember]
        public int LineIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the RightToLeft.
        /// </summary>
        [DataMember]
        public bool RightToLeft { get; set; }
        
        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the Left.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the Top.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the IndexInTextLine.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int IndexInTextLine { get; set; }

        /// <summary>
        /// Gets or sets the PageIndex.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the confidence.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double Confidence { get; set; }

        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so defaults are applied here. The
            // geometry, index, page and confidence members are optional in the payload. Because
            // Initialize sets nothing, they read as 0 when absent.
            Initialize();
        }
    }
}
