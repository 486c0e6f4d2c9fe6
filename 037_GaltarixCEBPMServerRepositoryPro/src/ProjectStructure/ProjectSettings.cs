/*
 * Wraps the settings element of a project XML document and offers flag checks, default auto-update
 * time spans and class id bookkeeping. The constructor requires the project root and its settings
 * child; a missing settings element raises a project load user error. Most members read or write
 * attributes on settings. MaximumClassId falls back to scanning all classes, and the generative AI
 * classification type is read from clssettings on the project element.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    internal class ProjectSettings
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        private readonly XElement _projectElement;
        private readonly XElement _settingsElement;


        public ProjectSettings(XElement projectElement)
        {
            if (projectElement == null || projectElement.Name != "project")
            {
                Log.LogWarning("ProjectSettings: The <project> node must exist in a valid KTT project xml.");
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            _projectElement = projectElement;

            _settingsElement = projectElement.Element("settings");
            if (_settingsElement == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.KTM_ProjectLoadError,
                    new InvalidProjectXmlException("The project must have a settings node"));
            }
        }



        public bool IsDocumentSeparationEnabled() 
        {
            if (_settingsElement == null)
                return false;

            // A flag counts as enabled only when the attribute is exactly "1"; a missing attribute
            // or any other value means disabled.
            XAttribute attribute = _settingsElement.Attribute("ActDS");
            return attribute != null && attribute.Value == "1";
        }

        public bool IsFolderingEnabled()
        {
            if (_settingsElement == null)
                return false;

            XAttribute attribute = _settingsElement.Attribute("FldEnbl");
            return attribute != null && attribute.Value == "1";
        }


        public void AddAutomaticUpdateTimespanForDatabases()
        {
            // An existing value is left untouched, so repeated calls add the 600 default only once
            // and never overwrite a configured span.
            var autoUpdateAttribute = _settingsElement.Attribute("DbAutoUpdateTimeSpan");
            if (autoUpdateAttribute == null)
                _settingsElement.SetAttributeValue("DbAutoUpdateTimeSpan", 600); //600 is TD default
        }

        public void AddAutomaticUpdateTimeSpanForDictionaries()
        {
            var autoUpdateAttribute = _settingsElement.Attribute("DictAutoUpdateTimeSpan");
            if (autoUpdateAttribute == null)
                _settingsElement.SetAttributeValue("DictAutoUpdateTimeSpan", 600); //600 is TD default
        }

        /// <summary>
        /// The highest class id handed out so far. It is kept on the settings element; a project
        /// that has not stored it yet starts from the highest id of its classes.
        /// </summary>
        public int MaximumClassId
        {
            get
            {
                var attribute = _settingsElement.Attribute("MaxClsId");
                if (attribute != null)
                    return int.Parse(attribute.Value, CultureInfo.InvariantCulture);

                // With no stored value, the highest id attribute over all nested classes is used.
                // Classes lacking an id count as 0, and a project with no classes gives 0. For
                // example, classes with ids 3, 7 and no id yield 7. A stored value is parsed with
                // the invariant culture.
                return _projectElement.Descendants("class").Select(c => (int?)c.Attribute("id") ?? 0).DefaultIfEmpty(0).Max();
            }
            set { _settingsElement.SetAttributeValue("MaxClsId", value); }
        }

        public GenerativeAIClassificationType GetGenerativeAIClassificationTypeSettings()
        {
            var classificationSettings = _projectElement.Element("clssettings");
            var gClsTpAttribute = classificationSettings?.Attribute("GClsTp");

            // A missing clssettings element, a missing attribute, a non-numeric value, or a number
            // that is not defined in the enum all fall back to Disabled.
            if (int.TryParse(gClsTpAttribute?.Value, out int gClsTp) && Enum.IsDefined(typeof(GenerativeAIClassificationType), gClsTp))
            {
                return (GenerativeAIClassificationType)gClsTp;
            }

            return GenerativeAIClassificationType.Disabled;
        }
    }
}
