using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a text line in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class TextLine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextLine"/> class.
        /// </summary>
        public TextLine()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLine"/> class based on a<see cref="TextLine"/> instance.
        /// </summary>
        /// <param name="textLine">The <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.TextLine">capture text line</see> to use.</param>
        public TextLine(Galtarix.CEBPM.ThinClient.DocumentServices.TextLine textLine)
        {
            // The source is validated before any of its members is read.
            ArgumentValidator.ValidateForNotNull("textLine", textLine);
            // Initialize runs before the copy so the copied values take precedence over any
            // defaults it sets.
            Initialize();

            // LineIndex, Text and the geometry are copied as they stand; no coordinates are
            // converted.
            LineIndex = textLine.LineIndex;
            Text = textLine.Text;
            Height = textLine.Height;
            Width = textLine.Width;
            Top = textLine.Top;
            Left = textLine.Left;
            StringTag = textLine.StringTag;
            PageIndex = textLine.PageIndex;
            foreach (Galtarix.CEBPM.ThinClient.DocumentServices.Word w in textLine.Words)
            {
                // Words is created lazily inside the loop, so a source line with no words leaves
                // Words null rather than an empty collection. Callers must check for null.
                if (Words == null)
                {
                    Words = new WordCollection();
                }
                // Each source word becomes a new Word, added in source order.
                var word = new Word(w);
                Words.Add(word);
            }
        }

        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        [DataMember]
        public int LineIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }
        
        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the Left.
        /// </summary>
        [DataMember]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the Top.
        /// </summary>
        [DataMember]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the StringTag.
        /// </summary>
        [DataMember]
        public string StringTag { get; set; }

        /// <summary>
        /// Gets or sets the PageIndex.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the words.
        /// </summary>
        [DataMember]
        public WordCollection Words { get; set; }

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
            // Applies defaults before members are read, because DataContractSerializer does not
            // run the constructor.
            Initialize();
        }
    }
}
