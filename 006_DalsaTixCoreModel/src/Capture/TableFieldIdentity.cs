using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents the identifiers of a Capture table field.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class TableFieldIdentity 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableFieldIdentity"/> class.
        /// </summary>
        public TableFieldIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a string of the properties of the object.
        /// </summary>
        /// <returns>A string of the properties of the object.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the output the same on every server locale. For Id "7" and
            // Name "Amount" this gives "Id:7, Name:Amount"; a null member prints as empty.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
         
        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
            // Empty strings rather than null, applied also during deserialization, so an identity
            // missing Id or Name still formats with empty text.
            Id = string.Empty;
            Name = string.Empty;
        }
        
        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
