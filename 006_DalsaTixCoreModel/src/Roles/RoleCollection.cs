/*
 * Collection of Role objects that can be filled from XML and written back to it. ConvertFromXml
 * reads each "role" child element into a new Role and appends it. The two writers wrap each role's
 * own XML in a "roleslist" element and store that text back into the XmlData they were given.
 * FindRoleUsingName gives a case-insensitive lookup by name.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Resources;
using System.Globalization;

namespace DalsaTix.Core.Model.Roles
{
    [Serializable]
    [System.Runtime.Serialization.CollectionDataContract]
    public class RoleCollection : BaseCollection<Role>, IXmlConvertible
    {

        #region IXmlConvertible Members

        /// <summary>
        /// Appends to the existing contents rather than clearing them and always returns null, so
        /// callers read the result from this collection.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            XPathNodeIterator roleList = xmlData.XmlNode.Select("role");

            while (roleList.MoveNext())
            {
                Role role = new Role();

                XPathNavigator roleNameNode = roleList.Current.SelectSingleNode("rolename");
                role.Identity.Name = roleNameNode.Value;

                XPathNavigator roleIdNode = roleList.Current.SelectSingleNode("roleid");
                role.Identity.Id = roleIdNode.Value;

                XPathNavigator supervisorIdNode = roleList.Current.SelectSingleNode("supervisorid");
                // A supervisor is created only for non-empty text, so an empty element leaves
                // Supervisor as the new Role has it.
                if (!string.IsNullOrEmpty(supervisorIdNode.Value))
                {
                    role.Supervisor = new ResourceIdentity();
                    role.Supervisor.Id = supervisorIdNode.Value;
                }

                XPathNavigator emailIdNode = roleList.Current.SelectSingleNode("emailid");
                role.EmailAddress = emailIdNode.Value;

                XPathNavigator skillLevelMinNode = roleList.Current.SelectSingleNode("skilllevelmin");
                // ValueAsInt throws on empty or non-numeric text, and Convert.ToInt16 throws
                // OverflowException outside -32768 to 32767, for example for 40000. This holds for
                // the skill and security levels alike.
                role.MinSkillLevel = Convert.ToInt16(skillLevelMinNode.ValueAsInt, CultureInfo.InvariantCulture);

                XPathNavigator skillLevelMaxNode = roleList.Current.SelectSingleNode("skilllevelmax");
                role.MaxSkillLevel = Convert.ToInt16(skillLevelMaxNode.ValueAsInt, CultureInfo.InvariantCulture);

                XPathNavigator securityLevelNode = roleList.Current.SelectSingleNode("secuiritylevel");
                role.SecurityLevel = Convert.ToInt16(securityLevelNode.ValueAsInt, CultureInfo.InvariantCulture);

                XPathNavigator roleTypeNode = roleList.Current.SelectSingleNode("roletype");
                // The integer is cast straight to RoleType, so an undefined number passes through
                // unchecked.
                role.RoleType = (Enumerations.RoleType)roleTypeNode.ValueAsInt;

                XPathNavigator assocaitedResourseCollectionNode = roleList.Current.SelectSingleNode("roleresourceids");
                // Value is the concatenated text of all descendants, so an element holding only
                // empty resourceid children counts as empty and AssociatedResources is left
                // untouched.
                if (!string.IsNullOrEmpty(assocaitedResourseCollectionNode.Value))
                {
                    role.AssociatedResources = new ResourceIdentityCollection();

                    XPathNodeIterator resourceIdList = assocaitedResourseCollectionNode.Select("resourceid");
                    while (resourceIdList.MoveNext())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = resourceIdList.Current.Value;
                        role.AssociatedResources.Add(resourceIdentity);
                    }
                }
                Add(role);
            }

            return null;
        }

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);
            System.Xml.XmlElement roleCollectionNode = existingXmlData.Document.CreateElement("roleslist");

            foreach (Role member in this)
            {
                // Each += reparses the whole inner XML, so every role's output must be a
                // well-formed fragment, and the cost grows with the number of roles.
                roleCollectionNode.InnerXml += member.ConvertToXml(existingXmlData, options).Xml;
            }

            // The caller's XmlData is overwritten and returned; an empty collection yields just an
            // empty roleslist element.
            existingXmlData.Xml = roleCollectionNode.OuterXml;
            return existingXmlData;
        }

        public XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);            
            System.Xml.XmlElement roleCollectionNode = existingXmlData.Document.CreateElement("roleslist");

            foreach (Role member in this)
            {
                // Builds the list the same way as ConvertToXml, but from each role's basic form
                // and with no options argument.
                roleCollectionNode.InnerXml += member.ConvertToBasicXml(existingXmlData).Xml;
            }

            existingXmlData.Xml = roleCollectionNode.OuterXml;
            return existingXmlData;
        }

        #endregion

        public Role FindRoleUsingName(string roleName)
        {
            foreach (Role role in this)
            {
                // Only the stored name is trimmed, not roleName, so " Admin " matches "admin" but
                // not " admin". The first match wins, and null means none.
                if (string.Compare(role.Identity.Name.Trim(), roleName, StringComparison.OrdinalIgnoreCase) == 0)
                    return role;
            }

            return null;
        }

    }
}
