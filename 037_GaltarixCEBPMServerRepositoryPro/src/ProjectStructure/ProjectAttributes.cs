/*
 * Gives typed access to attributes on the project root element: description, project guid, a
 * checksum refresh and removal of the valinst attribute. The constructor makes sure desc and guid
 * exist, adding empty ones if needed. It keeps references to those XAttribute objects, so later
 * reads and writes go straight to them instead of looking the attributes up again.
 */
using System;
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    internal class ProjectAttributes
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        private const Int32 FirstLetterInitialization = 0x265E; //9822
        private readonly XElement _projectElement;
        private readonly XAttribute _projectDescriptionAttribute;
        private readonly XAttribute _projectGuidAttribute;

        public ProjectAttributes(XElement projectElement)
        {
            if (projectElement == null || projectElement.Name != "project")
            {
                Log.LogWarning("ProjectAttributes: The <project> node must exist in a valid KTT project xml.");
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            _projectElement = projectElement;

            // Any failure while reading or adding the attributes is wrapped as a project load user
            // error carrying the original exception.
            try
            {
                _projectDescriptionAttribute = _projectElement.Attribute("desc");
                if (_projectDescriptionAttribute == null)
                {
                    _projectElement.SetAttributeValue("desc", string.Empty);
                    _projectDescriptionAttribute = _projectElement.Attribute("desc");
                }

                _projectGuidAttribute = _projectElement.Attribute("guid");
                if (_projectGuidAttribute == null)
                {
                    _projectElement.SetAttributeValue("guid", string.Empty);
                    _projectGuidAttribute = _projectElement.Attribute("guid");
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.KTM_ProjectLoadError, ex);
            }
        }

        /// <summary>
        /// Gets the description of the project.
        /// </summary>
        public string Description
        {
            get { return _projectDescriptionAttribute.Value; }
            // Writes through the cached attribute object; the change reaches the document only
            // while that attribute is still attached to the project element.
            set { _projectDescriptionAttribute.SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the project guid.
        /// </summary>
        public string ProjectGuid
        {
            get { return _projectGuidAttribute.Value; }
            set { _projectGuidAttribute.SetValue(value); }
        }

        public void UpdateProjectHashValue()
        {
            // The hash is seeded with the fixed initialization constant and computed over what
            // ProjectCheckSum builds from the whole project element. The result is written into
            // the existing checksm attribute.
            var p = new Hash(FirstLetterInitialization);
            var hashVal = p.GenerateHash(ProjectCheckSum.BuildFor(_projectElement));
            _projectElement.Attribute("checksm").SetValue(hashVal);
            //  Value  -1  causes external java project manager ("Galtarix Transformation Designer")
            //  to generate "prjchecksm" generated somehow ?!
            _projectElement.SetAttributeValue("prjchecksum", -1);
        }

        public void RemoveValidationInstances()
        {
            var valInstAttribute = _projectElement.Attribute("valinst");
            // A project without a valinst attribute is not an error; the method simply returns
            // without changes.
            if (valInstAttribute == null)
                return;

            valInstAttribute.Remove();
        }
    }
}
