/*
 * Wraps one "class" XML element: the constructor checks the element name, then Init reads the
 * required name and guid attributes into properties. GetLocators wraps the element's direct
 * "locator" children as KttLocator objects. A wrong element name throws ArgumentException, and a
 * missing name or guid throws a user exception built around InvalidProjectXmlException.
 */
namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Xml.Linq;

    using DalsaTix.Common.ErrorHandling;

    using Diagnostics;

    [DebuggerDisplay("{Name}, Guid = {Guid}")]
    internal class KttClass
    {
        private static readonly TraceSource TraceSource = Logger.GetTransConfLogger().Source;

        // The following member variables are populated by parameter values (See ctor summary).
        private readonly XElement _classElement;

        public KttClass(XElement classElement)
        {
            if (classElement.Name != "class")
            {
                var error =
                    $"The KttClass expects a <{"class"}> element in the constructor, not a <{classElement.Name}> element.";
                // The error is written to the trace source before the throw, so it is recorded
                // even if a caller catches the exception.
                TraceSource.TraceEvent(TraceEventType.Error, 1, error);
                throw new ArgumentException(error, nameof(classElement));
            }

            _classElement = classElement;

            // Init must run after _classElement is assigned, because it reads from it; if Init
            // throws, no instance is produced.
            this.Init();
        }

        public string Name { get; private set; }

        public string Guid { get; private set; }

        /// <summary>
        /// Only direct children are read, and each call builds fresh wrappers, so the result
        /// follows the current XML; a locator without a name makes this call throw.
        /// </summary>
        public Collection<KttLocator> GetLocators()
        {
            var locatorElements = this._classElement.Elements("locator");

            var locators = new Collection<KttLocator>();

            foreach (var locatorElement in locatorElements)
            {
                locators.Add(new KttLocator(locatorElement));
            }

            return locators;
        }

        private void Init()
        {
            // Read in name.
            var nameAttribute = this._classElement.Attribute("name");
            if (nameAttribute == null)
            {
                // Constructing InvalidProjectXmlException also logs the message, so the error is
                // logged even before it is wrapped.
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.TransactionConfigurationSnapshotNotCreated,
                    new InvalidProjectXmlException("Every class must have a name"));
            }

            this.Name = nameAttribute.Value;

            // Read in guid.
            var guidAttribute = this._classElement.Attribute("guid");
            if (guidAttribute == null)
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.TransactionConfigurationSnapshotNotCreated,
                    new InvalidProjectXmlException("Every class must have a guid"));
            }

            // The raw attribute text is kept as is, not parsed or normalised, so an empty or
            // malformed guid passes here.
            this.Guid = guidAttribute.Value;
        }
    }
}
