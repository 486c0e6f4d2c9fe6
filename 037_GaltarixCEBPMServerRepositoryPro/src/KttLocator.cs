/*
 * Wraps one "locator" XML element. The constructor checks the element name, then Init reads the
 * name, the derived flag and the extraction name. These values are read once, so later changes to
 * the element are not reflected in the properties. A wrong element name throws ArgumentException,
 * and a missing name throws a user exception.
 */
namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;
    using System.Diagnostics;

    using DalsaTix.Common.ErrorHandling;

    using Diagnostics;

    using global::System.Linq;
    using global::System.Xml.Linq;

    [DebuggerDisplay("{Name}, Derived = {Derived}, ExtractionName = {ExtractionName}")]
    internal class KttLocator
    {
        private static readonly TraceSource TraceSource = Logger.GetTransConfLogger().Source;

        // The following member variables are populated by parameter values (See ctor summary).
        private readonly XElement _locatorElement;

        public KttLocator(XElement locatorElement)
        {
            if (locatorElement.Name != "locator")
            {
                var error =
                    $"The KttLocator expects a <{"locator"}> element in the constructor, not a <{locatorElement.Name}> element.";
                // The error is traced before the throw, so it is logged even if the caller catches
                // the exception.
                TraceSource.TraceEvent(TraceEventType.Error, 1, error);
                throw new ArgumentException(error, nameof(locatorElement));
            }

            this._locatorElement = locatorElement;

            this.Init();
        }

        public string Name { get; private set; }

        public bool Derived { get; private set; }

        public string ExtractionName { get; private set; }

        private void Init()
        {
            // Read in name.
            var nameAttribute = this._locatorElement.Attribute("name");
            if (nameAttribute == null)
            {
                // Name is the only required value; derived and the extraction name fall back to
                // false and null.
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.TransactionConfigurationSnapshotNotCreated,
                    new InvalidProjectXmlException("Every locator must have a name"));
            }

            this.Name = nameAttribute.Value;

            // Get derived indicator.
            var derivedAttribute = this._locatorElement.Attribute("derived");
            // Only the exact text "1" sets the flag, so a missing attribute, "0" or "true" all
            // give false.
            this.Derived = derivedAttribute != null && derivedAttribute.Value == "1";

            // Get extraction name.
            var extractionNameElement = this._locatorElement.Element("extrname");
            // This reads the text of the first direct extrname child element, not an attribute,
            // and gives null when there is no such child.
            this.ExtractionName = extractionNameElement?.Value;
        }
    }
}
