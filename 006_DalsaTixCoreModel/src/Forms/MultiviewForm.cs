using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a form that can host other forms within itself.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Having upper case is more readable in this case.")]
    public class MultiviewForm : Form, IMultiviewForm
    {
        /// <summary>
        /// Initializes a new instance of the MultiviewForm class.
        /// </summary>
        public MultiviewForm()
            : base(FormType.MultiviewForm)
        {
            // Initialize is shared with OnDeserializing because the constructor is not run when a
            // DataContract payload is read; setup added there covers both paths.
            Initialize();
        }

        /// <summary>
        /// Determines whether the multiview form should be displayed using horizontal navigation.
        /// </summary>
        /// <value><B>true</B> if horizontal, otherwise <B>false</B>.</value>
        [DataMember]
        public bool IsHorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the navigation position.
        /// </summary>
        /// <value>The navigation position.</value>
        [DataMember]
        public Int16 NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the navigation menu text.
        /// </summary>
        /// <value>The navigation menu text.</value>
        [DataMember]
        public String NavigationMenuText { get; set; }

        /// <summary>
        /// Intentionally empty so far; it is the single place for setup that both construction and
        /// deserialization must perform.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called before member values are read, in place of the skipped constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
