using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// The data fields or formal parameters of an XPDL process or package.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlVariableCollection : BaseCollection<XpdlVariable>
    {
        private readonly string categoryId;
        private readonly string serverId;

        /// <summary>
        /// Package level (server) variables are owned by serverId in the given category; process
        /// level collections pass empty strings.
        /// </summary>
        public XpdlVariableCollection(string categoryId, string serverId)
        {
            this.categoryId = categoryId;
            this.serverId = serverId;
        }

        /// <summary>
        /// Returns the variable at the position, or null past the end.
        /// </summary>
        public XpdlVariable GetVariableAt(int index)
        {
            return index >= 0 && index < this.Count ? this[index] : null;
        }

        /// <summary>
        /// Finds a variable by id, ignoring case and surrounding blanks; null when there is none.
        /// </summary>
        public XpdlVariable FindVariable(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            return this.FirstOrDefault(variable => string.Equals(variable.Variable.Identity.Id, id.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the DataField (datafield) or FormalParameter (formal) elements under xmlNode.
        /// Package level variables get the server as owner and the collection's category.
        /// Elements already read, by id, are not added again.
        /// </summary>
        public void ConvertFromXpdl(bool packageLevel, XmlNode xmlNode, XpdlVariableTagType tagType, XpdlPackageLevelElement packageLevelElement, XpdlVariableCollection formalParameters)
        {
            string path = tagType == XpdlVariableTagType.formal
                ? XpdlUtilityMethods.ConstructXPath(XpdlConstants.FormalParameters, XpdlConstants.FormalParameter)
                : XpdlUtilityMethods.ConstructXPath(XpdlConstants.DataFieldsTag, XpdlConstants.DataFieldTag);
            XmlNodeList variableNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, path, packageLevelElement);
            if (variableNodes == null)
            {
                return;
            }

            foreach (XmlNode variableNode in variableNodes)
            {
                string id = XpdlUtilityMethods.GetAttributeValue(variableNode, XpdlConstants.IdAttribute);
                if (string.IsNullOrEmpty(id) || this.FindVariable(id) != null)
                {
                    continue;
                }

                string name = XpdlUtilityMethods.GetAttributeValue(variableNode, XpdlConstants.NameAttribute);
                XpdlVariable xpdlVariable = new XpdlVariable();
                xpdlVariable.Variable.Identity = new VariableIdentity { Id = id, DisplayName = string.IsNullOrEmpty(name) ? id : name };
                if (packageLevel)
                {
                    xpdlVariable.Variable.Identity.OwnerId = this.serverId;
                    xpdlVariable.OwnerId = this.serverId;
                    xpdlVariable.Variable.Category = new Categories.CategoryIdentity { Id = this.categoryId };
                }

                XmlNode basicTypeNode = XpdlUtilityMethods.SelectNode(variableNode, XpdlUtilityMethods.ConstructXPath(XpdlConstants.DataTypeTag, XpdlConstants.BasicTypeTag), packageLevelElement);
                xpdlVariable.Variable.VariableType = ToVariableType(XpdlUtilityMethods.GetAttributeValue(basicTypeNode, XpdlConstants.TypeAttribute));

                XmlNode initialValueNode = XpdlUtilityMethods.SelectNode(variableNode, XpdlUtilityMethods.ConstructXPath(XpdlConstants.InitialValueTag), packageLevelElement);
                if (initialValueNode != null)
                {
                    xpdlVariable.Variable.Value = initialValueNode.InnerText;
                }

                string mode = XpdlUtilityMethods.GetAttributeValue(variableNode, XpdlConstants.ModeTag);
                XpdlModeType modeType;
                if (tagType == XpdlVariableTagType.formal)
                {
                    xpdlVariable.Mode = Enum.TryParse(mode, true, out modeType) ? modeType : XpdlModeType.IN;
                }

                this.Add(xpdlVariable);
            }
        }

        /// <summary>
        /// Maps an XPDL basic type to a variable type; a declared, schema or record type (no
        /// basic type) becomes a complex variable.
        /// </summary>
        private static VariableType ToVariableType(string basicType)
        {
            switch ((basicType ?? string.Empty).ToUpperInvariant())
            {
                case "STRING":
                case "PERFORMER":
                case "REFERENCE":
                    return VariableType.String;
                case "INTEGER":
                    return VariableType.Long;
                case "FLOAT":
                    return VariableType.Double;
                case "DATETIME":
                case "DATE":
                case "TIME":
                    return VariableType.Date;
                case "BOOLEAN":
                    return VariableType.Bool;
                default:
                    return VariableType.Complex;
            }
        }
    }
}
