using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a word in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class WordUpdate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordUpdate"/> class.
        /// </summary>
        public WordUpdate()
        {
            // Carries only the LineIndex and IndexInTextLine pair that Word also has, plus the new
            // Text; no geometry or confidence travels with it.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        [DataMember]
        public int LineIndex { get; set; }

        /// <summary>
        /// Gets or sets the index in textline.
        /// </summary>
        [DataMember]
        public int IndexInTextLine { get; set; }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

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
            // Runs before members are read. With no defaults set, absent indexes read as 0, which
            // is also the first line and the first word.
            Initialize();
        }
    }
}
