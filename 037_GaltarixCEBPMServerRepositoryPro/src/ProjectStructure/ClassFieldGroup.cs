/*
 * Wraps an fgroup element for a class. One constructor builds a new detached element from a
 * FieldGroup, and the other adopts an existing element, rejecting any name other than fgroup. The
 * wrapped element is handed out as is for insertion. ToFieldGroup copies its name, its guid as
 * formatted by GuidFormatter, and its derived flag onto a given FieldGroup or a newly created one.
 */
using System.Xml.Linq;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    /// <summary>
    /// A field group of a <see cref="ClassNode"/>.
    /// </summary>
    internal class ClassFieldGroup
    {
        private readonly XElement _fieldElement;

        public ClassFieldGroup(FieldGroup fieldGroup)
        {
            _fieldElement = new XElement("fgroup");
            _fieldElement.SetAttributeValue("name", fieldGroup.Name);
            _fieldElement.SetAttributeValue("guid", fieldGroup.Identity.Id);
            // A null value leaves out the derived attribute, so only inherited groups carry
            // derived set to 1.
            _fieldElement.SetAttributeValue("derived", fieldGroup.IsInherited ? "1" : null);
        }

        public ClassFieldGroup(XElement xElement)
        {
            if (xElement.Name != "fgroup")
            {
                throw new InvalidProjectXmlException("A FieldGroup instance can only be created from a XElement of type field group.");
            }
            _fieldElement = xElement;
        }

        public XElement GetElementPreparedForInsertionIntoTheProject()
        {
            return _fieldElement;
        }

        public FieldGroup ToFieldGroup()
        {
            return ToFieldGroup(null);
        }

        /// <summary>
        /// Passing an existing group overwrites its name, id and inherited flag in place and
        /// returns that same object.
        /// </summary>
        public FieldGroup ToFieldGroup(FieldGroup existingFieldGroup)
        {
            FieldGroup fieldGroup;
            if (existingFieldGroup != null)
            {
                fieldGroup = existingFieldGroup;
            }
            else
            {
                fieldGroup = TaldeRoFieldGroup.CreateNewFieldGroup();
            }

            fieldGroup.Name = _fieldElement.Attribute("name").Value;
            fieldGroup.Identity.Id = GuidFormatter.FormatGuidToKTA(_fieldElement.Attribute("guid").Value);

            // Only the exact value 1 counts as derived; a missing attribute or any other value
            // gives false.
            fieldGroup.IsInherited = (_fieldElement.Attribute("derived") != null && "1".Equals(_fieldElement.Attribute("derived").Value));
            return fieldGroup;
        }
    }
}
