/*
 * Gives write access to the two training set path attributes of a project's DocSets element. The
 * constructor finds or adds that element, so both setters always have an element to write to.
 */
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    /// <summary>
    /// The training set locations of a project: attributes of its DocSets element, which is
    /// created when the project has none.
    /// </summary>
    public class TrainingSetPaths
    {
        private readonly XElement _docSetsElement;

        public TrainingSetPaths(XElement projectElement)
        {
            // A null element or one with another name is rejected before any lookup, so the paths
            // are never bound to a node that is not a project.
            if (projectElement == null || projectElement.Name != XmlNames.ProjectElement)
            {
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            _docSetsElement = projectElement.Element(XmlNames.DocSetsElement);
            if (_docSetsElement == null)
            {
                // The new element is attached to the project element itself, so paths set later
                // end up in the project XML the caller holds.
                _docSetsElement = new XElement(XmlNames.DocSetsElement);
                projectElement.Add(_docSetsElement);
            }
        }

        public void SetCfiDocSet(string path)
        {
            // XElement.SetAttributeValue removes the attribute when path is null rather than
            // writing an empty one; the same holds for the extraction path below.
            _docSetsElement.SetAttributeValue(XmlNames.ClassifyTrainingSetPathAttribute, path);
        }

        public void SetExtDocSet(string path)
        {
            _docSetsElement.SetAttributeValue(XmlNames.ExtractTrainingSetPathAttribute, path);
        }
    }
}
