namespace DalsaTix.Core.Model.Document
{
    using System.Xml;
    using System.Xml.Linq;
    using Agility.Common.Validation;

    /// <summary>
    /// X entities.
    /// </summary>
    public class XEntity : XText
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XEntity"/> class.
        /// </summary>
        /// <param name="value">Entity name.</param>
        public XEntity(string value)
            : base(value)
        {
        }

        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Writes the current node to the specified <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to which to write this node.</param>
        public override void WriteTo(XmlWriter writer)
        {
            // The writer must not be null because the node writes itself as an entity reference,
            // not as escaped text.
            ArgumentValidator.ValidateForNotNull("writer", writer);
            // The value is emitted as a reference of the form &name; so it must be an entity name
            // the reading document can resolve, not literal text.
            writer.WriteEntityRef(this.Value);
        }

        #endregion Instance Methods
    }
}
