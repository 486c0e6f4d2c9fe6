namespace DalsaTix.Core.DynamicResources
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Linq;
    using System.Linq;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Variables;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// Contains methods to work with activity resources to allocate dynamic resources to an activity.
    /// </summary>
    public class DynamicResourceHelper
    {
        private DynamicResourceInfo dynamicResourceInfo;

        /// <summary>
        /// Adds a resource to the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource Id</param>
        /// <param name="dynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResource(ResourceIdentity resourceIdentity, string dynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            XmlElement newResourceElement;
            XmlDocument xmlDoc = new XmlDocument();
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity.Id);
            try
            {
                // An empty or null input starts a new document. Only existing XML is
                // schema-validated before the new entry is appended.
                if (!string.IsNullOrEmpty(dynamicResourceXml))
                {
                    xmlDoc = XmlHelper.GetXmlDocument(dynamicResourceXml, null);
                    newResourceElement = xmlDoc.CreateElement("resource");
                    XmlValidation xmlValidation = new XmlValidation();
                    // The schema check runs on the XML as given, before the append, so the added
                    // element itself is not validated.
                    xmlValidation.SchemaValidation(xmlDoc, "DynamicResourceSchema.xsd");
                    newResourceElement.InnerXml = "<resourceid></resourceid>";
                    newResourceElement["resourceid"].InnerText = resourceIdentity.Id;
                    // The new entry is always appended after the existing ones. Duplicate ids are
                    // not checked, so adding the same id twice gives two entries.
                    xmlDoc.DocumentElement.AppendChild(newResourceElement);
                    updatedDynamicResourceXml = xmlDoc.InnerXml;
                }
                else
                {
                    // A new document gets an XML declaration. AddResourceUsingServerId builds its
                    // new document without one.
                    XmlNode docXmlNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, null, null);
                    xmlDoc.AppendChild(docXmlNode);
                    newResourceElement = xmlDoc.CreateElement("resources");
                    newResourceElement.InnerXml = "<resource><resourceid></resourceid></resource>";
                    newResourceElement["resource"].ChildNodes[0].InnerText = resourceIdentity.Id;
                    xmlDoc.AppendChild(newResourceElement);
                    updatedDynamicResourceXml = xmlDoc.InnerXml;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Add resource into xml string
        /// </summary>
        /// <param name="resourceIdentityCollection">collection if resource identity containing resource Ids</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResources(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);
            try
            {
                // Each identity is added to the result of the previous step. An exception partway
                // through discards all the additions made so far, because nothing is returned.
                updatedDynamicResourceXml = existingDynamicResourceXml;
                foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                {
                    updatedDynamicResourceXml = this.AddResource(resourceIdentity, updatedDynamicResourceXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Add a resource into xml string
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddGenericResource(ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The identity is resolved to a stored resource id first, so a name or an unvalidated
            // id is never written into the XML.
            resourceIdentity = this.GetResourceIdFromIdentifier(resourceIdentity);
            updatedDynamicResourceXml = this.AddResource(resourceIdentity, existingDynamicResourceXml);
            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Adds resources into xml string
        /// </summary>
        /// <param name="resourceIdentityCollection">resource identity collection</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddGenericResources(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);
            try
            {
                updatedDynamicResourceXml = existingDynamicResourceXml;
                foreach (ResourceIdentity resourceIdentifier in resourceIdentityCollection)
                {
                    updatedDynamicResourceXml = this.AddGenericResource(resourceIdentifier, updatedDynamicResourceXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Adds a resource to the dynamic resource xml string.
        /// </summary>
        /// <param name="groupResourceName">resource name</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddGroupResourceUsingResourceName(ResourceIdentity groupResourceName, string existingDynamicResourceXml)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", groupResourceName);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", groupResourceName.Name);
            ResourceIdentity groupResourceNameIdentity;
            string updatedDynamicResourceXml = string.Empty;

            try
            {
                // The entry is built from the stored resource id found for the Name validated
                // above.
                groupResourceNameIdentity = new ResourceReader().GetIdFromResourceName(groupResourceName);
                updatedDynamicResourceXml = this.AddResource(groupResourceNameIdentity, existingDynamicResourceXml);
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Adds a resource to the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentityCollection">collection of resource Identity</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddGroupResourcesUsingResourceName(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = existingDynamicResourceXml;
            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);

            try
            {
                foreach (ResourceIdentity groupResourceName in resourceIdentityCollection)
                {
                    updatedDynamicResourceXml = this.AddGroupResourceUsingResourceName(groupResourceName, updatedDynamicResourceXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Adds a resource to the dynamic resource xml string.
        /// </summary>
        /// <param name="userId">user identity containing userId</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResourceUsingUserId(ResourceIdentity userId, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", userId);

            try
            {
                updatedDynamicResourceXml = this.AddResource(userId, existingDynamicResourceXml);
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Add user resources into xml string.
        /// </summary>
        /// <param name="resourceIdentityCollection">identity collection containing userId</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResourcesUsingUserId(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = existingDynamicResourceXml;
            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);

            try
            {
                foreach (ResourceIdentity userId in resourceIdentityCollection)
                {
                    updatedDynamicResourceXml = this.AddResourceUsingUserId(userId, updatedDynamicResourceXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Add a resource to xml string.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource Id</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResourceUsingServerId(ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            XmlElement newResourceElement = null;
            XmlDocument xmlDoc = new XmlDocument();
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity.Id);
            try
            {
                if (!string.IsNullOrEmpty(existingDynamicResourceXml))
                {
                    xmlDoc = XmlHelper.GetXmlDocument(existingDynamicResourceXml, null);
                    XmlValidation xmlValidation = new XmlValidation();
                    xmlValidation.SchemaValidation(xmlDoc, "DynamicResourceSchema.xsd");
                    newResourceElement = xmlDoc.CreateElement("resource");
                    newResourceElement.InnerXml = "<resourceid></resourceid><serverid></serverid>";
                    newResourceElement["resourceid"].InnerText = resourceIdentity.Id;
                    // Every entry records the id of this server, taken at the time of the call,
                    // next to the resource id.
                    newResourceElement["serverid"].InnerText = GlobalSettings.ServerId;
                    xmlDoc.DocumentElement.AppendChild(newResourceElement);
                    updatedDynamicResourceXml = xmlDoc.InnerXml;
                }
                else
                {
                    newResourceElement = xmlDoc.CreateElement("resources");
                    newResourceElement.InnerXml = "<resource><resourceid></resourceid><serverid></serverid></resource>";
                    newResourceElement["resource"]["resourceid"].InnerText = resourceIdentity.Id;
                    newResourceElement["resource"]["serverid"].InnerText = GlobalSettings.ServerId;
                    xmlDoc.AppendChild(newResourceElement);
                    updatedDynamicResourceXml = xmlDoc.InnerXml;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Add resource to xml string.
        /// </summary>
        /// <param name="resourceIdentityCollection">collection of Resource Identity containing resource Ids</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResourcesUsingServerId(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = existingDynamicResourceXml;
            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);

            try
            {
                foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                {
                    updatedDynamicResourceXml = this.AddResourceUsingServerId(resourceIdentity, updatedDynamicResourceXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Deletes the resource to the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource Id</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string Delete(ResourceIdentity resourceIdentity, string existingDynamicXml)
        {
            XmlNodeList nodelist;
            string updatedXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // Deleting from an empty list is rejected at this point rather than reported as not
            // found.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("existingDynamicXml", existingDynamicXml);
            try
            {
                XmlDocument xmlDoc = XmlHelper.GetXmlDocument(existingDynamicXml, null);
                XmlValidation xmlValidation = new XmlValidation();
                xmlValidation.SchemaValidation(xmlDoc, "DynamicResourceSchema.xsd");

                // The root must be an unqualified <resources> element. Otherwise rootNode is null
                // and the next line throws.
                XmlNode rootNode = xmlDoc.SelectSingleNode("resources");
                bool resourceFound = false;
                nodelist = rootNode.SelectNodes("resource");

                if (nodelist != null && nodelist.Count > 0)
                {
                    foreach (XmlNode resourceNode in nodelist.Cast<XmlNode>().ToList())
                    {
                        // Matching compares the inner XML of <resourceid> with the id exactly, so
                        // differences in case or whitespace count as a different resource. All
                        // matching entries are removed, not just the first one.
                        if (resourceNode.SelectSingleNode("resourceid").InnerXml == resourceIdentity.Id)
                        {
                            resourceFound = true;
                            rootNode.RemoveChild(resourceNode);
                        }
                    }
                }

                // When the last resource is removed, nothing is returned from here and the method
                // falls through to return an empty string, not a <resources/> document.
                // GetNumberOfResources then reports 0 for it.
                if (resourceFound)
                {
                    nodelist = rootNode.SelectNodes("resource");
                    if (nodelist != null && nodelist.Count > 0)
                    {
                        updatedXml = xmlDoc.InnerXml;
                        return updatedXml;
                    }
                }
                else
                {
                    // An id that is not present raises ResourceNotFound. In the batch delete
                    // methods this stops the loop, and the removals already made are not returned.
                    throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.ResourceNotFound, null);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedXml;
        }

        /// <summary>
        /// Delete the resource from the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource Id</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>
        /// updated dynamic resource xml
        /// </returns>
        public DynamicResourceInfo DeleteResource(ResourceIdentity resourceIdentity, string existingDynamicXml)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The result is also kept in a field, so concurrent calls on one instance share it.
            this.dynamicResourceInfo = new DynamicResourceInfo();

            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = this.Delete(resourceIdentity, existingDynamicXml);
                this.dynamicResourceInfo.NoOfResourcesLeft = this.GetNumberOfResources(this.dynamicResourceInfo.DynamicResourceAsXml);
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Delete the resources from the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentityCollection">identity collection containing resource</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteResources(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);
            this.dynamicResourceInfo = new DynamicResourceInfo();

            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = existingDynamicXml;
                foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                {
                    // Each delete works on the XML left by the previous one. NoOfResourcesLeft
                    // reflects only the final state.
                    this.dynamicResourceInfo = this.DeleteResource(resourceIdentity, this.dynamicResourceInfo.DynamicResourceAsXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Delete a resource from the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource id</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteGenericResource(ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();
            try
            {
                // The identity is resolved the same way as in AddGenericResource, so the id
                // written at add time is the one looked up here.
                resourceIdentity = this.GetResourceIdFromIdentifier(resourceIdentity);
                this.dynamicResourceInfo.DynamicResourceAsXml = this.Delete(resourceIdentity, existingDynamicResourceXml);
                this.dynamicResourceInfo.NoOfResourcesLeft = this.GetNumberOfResources(this.dynamicResourceInfo.DynamicResourceAsXml);
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Delete the resources from the dynamic resource xml string.
        /// </summary>
        /// <param name="resourceIdentityCollection">identity collection containing resource</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteGenericResources(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();

            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);
            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = existingDynamicResourceXml;
                foreach (ResourceIdentity resourceIdentifier in resourceIdentityCollection)
                {
                    this.dynamicResourceInfo = this.DeleteGenericResource(resourceIdentifier, this.dynamicResourceInfo.DynamicResourceAsXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Adds a resource to the dynamic resource xml string using roles.
        /// </summary>
        /// <param name="roleIdentity">Role indenitity containing role Id</param>
        /// <param name="jobIdentity">Job identity containing job Id</param>
        /// <param name="existingDynamicResourceXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public string AddResourcesUsingRoleName(RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicResourceXml)
        {
            string updatedDynamicResourceXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("roleIdentity.Name", roleIdentity.Name);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity.Id", jobIdentity.Id);

            try
            {
                JobReader jobReader = new JobReader();
                // The role name is matched against the roles of the process version that the job
                // runs.
                ProcessIdentity processIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.NormalConnection);

                ResourceReader resourceReader = new ResourceReader();
                RoleCollection roleCollection = resourceReader.GetRoleData(processIdentity);

                if (roleCollection != null)
                {
                    foreach (Role role in roleCollection)
                    {
                        // When several roles share the name, the last match wins. The caller's
                        // roleIdentity.Id is overwritten.
                        if (role.Identity.Name == roleIdentity.Name)
                        {
                            roleIdentity.Id = role.Identity.Id;
                        }
                    }
                }

                // An id already set on roleIdentity by the caller is also accepted when no role
                // matches.
                if (!string.IsNullOrEmpty(roleIdentity.Id))
                {
                    ResourceIdentity resourceIdentity = new ResourceIdentity();
                    resourceIdentity.Id = roleIdentity.Id;
                    updatedDynamicResourceXml = this.AddResource(resourceIdentity, existingDynamicResourceXml);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.RoleNotFound, null);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedDynamicResourceXml;
        }

        /// <summary>
        /// Deletes the resource from the dynamic resource xml string using resource name.
        /// </summary>
        /// <param name="resourceIdentity">resource identity containing resource Id</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteGroupResourceUsingResourceName(ResourceIdentity resourceIdentity, string existingDynamicXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();
            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = this.Delete(resourceIdentity, existingDynamicXml);
                this.dynamicResourceInfo.NoOfResourcesLeft = this.GetNumberOfResources(this.dynamicResourceInfo.DynamicResourceAsXml);
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Deletes the resources to the dynamic resource xml string using resource name.
        /// </summary>
        /// <param name="resourceIdentityCollection">identity collection containing resource names </param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteGroupResourcesUsingResourceName(ResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();

            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);
            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = existingDynamicXml;
                foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
                {
                    this.dynamicResourceInfo = this.DeleteGroupResourceUsingResourceName(resourceIdentity, this.dynamicResourceInfo.DynamicResourceAsXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Deletes the resources to the dynamic resource xml using user id
        /// </summary>
        /// <param name="userIds">identity collection containing user ids</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteResourcesUsingUserId(ResourceIdentityCollection userIds, string existingDynamicXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();
            ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", userIds);
            try
            {
                this.dynamicResourceInfo.DynamicResourceAsXml = existingDynamicXml;
                foreach (ResourceIdentity resourceIdentity in userIds)
                {
                    this.dynamicResourceInfo = this.DeleteResourceUsingUserId(resourceIdentity, this.dynamicResourceInfo.DynamicResourceAsXml);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Deletes a resource from the dynamic resource xml using user id.
        /// </summary>
        /// <param name="userId">user identity containing user ids</param>
        /// <param name="existingDynamicXml">existing dynamic resource xml</param>
        /// <returns>updated dynamic resource xml</returns>
        public DynamicResourceInfo DeleteResourceUsingUserId(ResourceIdentity userId, string existingDynamicXml)
        {
            this.dynamicResourceInfo = new DynamicResourceInfo();
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            try
            {
                resourceIdentity = userId;
                this.dynamicResourceInfo.DynamicResourceAsXml = this.Delete(resourceIdentity, existingDynamicXml);
                this.dynamicResourceInfo.NoOfResourcesLeft = this.GetNumberOfResources(this.dynamicResourceInfo.DynamicResourceAsXml);
            }
            catch (Exception)
            {
                throw;
            }

            return this.dynamicResourceInfo;
        }

        /// <summary>
        /// Retrieves the number of dynamically allocated resources.
        /// </summary>
        /// <param name="xml">dynamic resource xml</param>
        /// <returns>
        /// the number of dynamically allocated resources.
        /// </returns>
        public int GetNumberOfResources(string xml)
        {
            int noOfResources = 0;
            try
            {
                // A null or empty string counts as zero resources. This matches Delete returning
                // an empty string once the list is emptied.
                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDoc = XmlHelper.GetXmlDocument(xml, null);
                    XmlValidation xmlValidation = new XmlValidation();
                    xmlValidation.SchemaValidation(xmlDoc, "DynamicResourceSchema.xsd");
                    XmlNode rootNode = xmlDoc.SelectSingleNode("resources");
                    // Only direct <resource> children are counted. Any <excludedresource> entries
                    // are not included in the count.
                    noOfResources = rootNode.SelectNodes("resource").Count;
                    return noOfResources;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return noOfResources;
        }

        /// <summary>
        /// Extracts resources from a dynamic resources XML collection.
        /// </summary>
        /// <param name="usableResources">The useable resources.</param>
        /// <param name="excludedResources">The excluded resources.</param>
        /// <param name="dynamicResourcesOverwriteStatic">If true the static resource from the Agility Job Designer will be ignored.</param>
        /// <param name="job">The job.</param>
        /// <param name="updatedVariables">The updated variables.</param>
        /// <param name="newVariables">The new variables.</param>
        public void ExtractResourcesFromDynamicResourcesXml(ActivityResourceCollection usableResources, ActivityResourceCollection excludedResources, bool dynamicResourcesOverwriteStatic, Job job, JobVariableCollection updatedVariables, JobVariableCollection newVariables)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("resources", usableResources);
            ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);
            ArgumentValidator.ValidateForNotNull("newVariables", newVariables);

            bool anyStaticResource = true;

            for (int i = 0; i < usableResources.Count; i++)
            {
                ActivityResource originalResource = usableResources[i];

                // Only entries flagged Dynamic are rewritten. Entries added from the XML below are
                // created with Dynamic set to false, so when the loop reaches them at the end of
                // the collection it passes over them.
                if (originalResource.Dynamic)
                {
                    // Clear the resource id if the updated variable holds a different value
                    if (originalResource.DynamicResourceVariable != null && originalResource.DynamicResourceVariable.Id != null && originalResource.DynamicResourceVariable.Id.Length > 0)
                    {
                        // The updated variable is looked up by the id of the variable bound to
                        // this resource, so only a change to that one variable can clear the
                        // stored id.
                        JobVariable variable = updatedVariables.FindJobVariable(originalResource.DynamicResourceVariable.Id);

                        if (variable != null && variable.Value != null)
                        {
                            string value = (string)VariableConverter.ConvertVariableValue(variable.Value, VariableType.TypeString, job.ProcessName, variable.DisplayName, false, false, false, false, false, false, false);

                            // A different value means the id cached on the resource is stale.
                            // Clearing it makes the next block reload the value from the job's
                            // variables.
                            if (value != originalResource.Id)
                            {
                                originalResource.Id = string.Empty;
                            }
                        }
                    }

                    /* Read the resource variable for the job. First check if it has a value. If it does, this 
                     * overrides the original programmed variable on the activity. */
                    if (string.IsNullOrEmpty(originalResource.Id) || VariableConverter.GetTypeOfValue(originalResource.Id, VariableType.TypeString) != VariableType.TypeString)
                    {
                        // When the job has no variables for its owner yet, both the new and the
                        // updated variables are loaded into it as read-only. This lets the lookup
                        // below find them, and the new ones are added before the updated ones.
                        var variables = job.JobVariables.FindJobVariables(job.VariableOwnerId);
                        if (variables.Count == 0)
                        {
                            JobVariableProcessor processor = new JobVariableProcessor();
                            processor.AddVariables(job, newVariables, JobVariableChangeControl.JobVariableReadOnly, false);
                            processor.AddVariables(job, updatedVariables, JobVariableChangeControl.JobVariableReadOnly, false);
                        }

                        // This dereferences DynamicResourceVariable without the null check used
                        // above, so a dynamic resource that reaches this point needs a bound
                        // variable.
                        JobVariable jobVariable = job.JobVariables.FindJobVariable(originalResource.DynamicResourceVariable.Id, job.VariableOwnerId);
                        if (jobVariable != null)
                        {
                            originalResource.Id = (string)VariableConverter.ConvertVariableValue(jobVariable.Value, VariableType.TypeString, job.ProcessName, jobVariable.DisplayName, false, false, false, false, false, false, false);
                        }
                    }

                    // Any dynamic resource that resolves to an id marks the activity as not
                    // relying on its static resources.
                    if (!string.IsNullOrEmpty(originalResource.Id))
                    {
                        anyStaticResource = false;
                        /* Now determine whether the variable specifies dynamic users. It needs to be in
                         * XML format; first to ensure it's valid, and second to extract the users. */
                        string value = this.FormatDynResXML(originalResource.Id);

                        XmlValidation xmlValidation = new XmlValidation();
                        // A non-empty value that does not start with '<' is a plain value rather
                        // than XML, and it is rejected as an invalid dynamic resource.
                        if (!string.IsNullOrEmpty(value) && !value.StartsWith("<", StringComparison.OrdinalIgnoreCase))
                        {
                            throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidDynamicResource, null);
                        }

                        XmlData data = new XmlData(value);

                        xmlValidation.SchemaValidation(data.XmlDocument, "DynamicResourceSchema.xsd");

                        XmlNode rootNode = data.Document.SelectSingleNode("resources");

                        // Add the includedresource and from nodes into the usableResources collection
                        XmlNodeList nodelist = rootNode.SelectNodes("resource");
                        // Included resources inherit the sequential order of the entry they
                        // replace, and the order takes part in the duplicate check.
                        ActivityResourceCollection resources = RetrieveResourceFromXml(nodelist, usableResources, true, originalResource.SequentialOrder);

                        // The dynamic entry is replaced only when its XML produced at least one
                        // new resource. Otherwise it stays in the collection with the id it was
                        // resolved to.
                        if (resources != null && resources.Count > 0)
                        {
                            // Remove the existing node so there is only one to one mapping
                            usableResources.RemoveAt(i);
                            // The replacements are appended at the end rather than inserted at
                            // index i, so the order of the collection changes. They are not
                            // expanded again because they are not dynamic.
                            usableResources.AddRange(resources);

                            // Need to go back 1 as we removed 1 from the collection and so don't need to skip one in the 'for' loop
                            i--;
                        }

                        // Excluded resources come from <excludedresource> nodes. They are checked
                        // for duplicates without regard to order and are added only when the
                        // caller passed an excluded collection.
                        nodelist = rootNode.SelectNodes("excludedresource");
                        if (nodelist != null)
                        {
                            // Passing a null excludedResources here would reach
                            // FindSameResourceWithOrder on a null collection when nodes exist, so
                            // callers supply a collection whenever the XML can hold excluded
                            // entries.
                            ActivityResourceCollection resources1 = RetrieveResourceFromXml(nodelist, excludedResources, false, originalResource.SequentialOrder);

                            if (resources1 != null && resources1.Count > 0)
                            {
                                if (excludedResources != null)
                                {
                                    excludedResources.AddRange(resources1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Remove the original as it is not a valid static /dynamic resource
                        usableResources.RemoveAt(i);

                        // Need to go back 1 as we removed 1 from the collection and so don't need to skip one in the 'for' loop
                        i--;
                    }
                }
            }

            // If the without a static resource set then no resource was dynamically allocated
            if (anyStaticResource & dynamicResourcesOverwriteStatic)
            {
                throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidDynamicResource, null);
            }
        }

        /// <summary>
        /// Gets the dynamic resource id from xml string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>dynamic resource id</returns>
        public string GetDynamicResourceIdFromXml(string value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("value", value);

            XDocument xmlDoc = XmlHelper.GetXDocument(value);
            string dynamicResourceId = string.Empty;
            int countLength = 0;
            // Only the first <resources> element is read, and only its first <resource>. Further
            // entries are ignored.
            foreach (XElement resourceXML in xmlDoc.Descendants("resources"))
            {
                if (countLength == 0)
                {
                    // This throws when that <resources> element has no <resource> or <resourceid>
                    // child. An input without any <resources> element returns an empty string.
                    dynamicResourceId = resourceXML.Element("resource").Element("resourceid").Value;
                    countLength++;
                }
            }

            return dynamicResourceId;
        }

        /// <summary>
        /// Gets the resource id from the identifier.
        /// </summary>
        /// <param name="resourceIdentifier">The resource identifier.</param>
        /// <returns>Resource identity object having resource id.</returns>
        private ResourceIdentity GetResourceIdFromIdentifier(ResourceIdentity resourceIdentifier)
        {
            // Resolution order is as follows. First comes an id that is a GUID and validates. Next
            // is a lookup by name through GetResourceId, followed by GetIdFromResourceName. Last,
            // the id as given is validated directly. The first step that yields a non-empty id
            // wins.
            ResourceIdentity resourceIdentity = null;
            ResourceReader resourceReader = new ResourceReader();
            // Automatic population is switched off on the caller's own object before any reader
            // call, and the change stays on that object after this method returns.
            resourceIdentifier.AutomaticallyPopulate = false;

            // Only ids in GUID form are tried directly at this stage. A non-GUID id falls through
            // to the name lookups and then to the final validation.
            if (!string.IsNullOrEmpty(resourceIdentifier.Id) && ValidationHelper.IsGuid(resourceIdentifier.Id))
            {
                try
                {
                    if (resourceReader.ValidateResourceId(resourceIdentifier))
                    {
                        resourceIdentity = resourceIdentifier;
                    }
                }
                catch (Exception)
                {
                    // Any failure while validating a GUID id is reported as InvalidResourceId,
                    // whatever its original cause.
                    throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidResourceId, null);
                }
            }

            if (resourceIdentity == null)
            {
                if (!string.IsNullOrEmpty(resourceIdentifier.Name))
                {
                    try
                    {
                        resourceIdentity = resourceReader.GetResourceId(resourceIdentifier);
                    }
                    catch (UserException e)
                    {
                        // An InvalidResourceId from the name lookup only means there is no match,
                        // so the next lookup is tried. Every other error is propagated.
                        if (e.ErrorCode != Common.ErrorHandling.ErrorCode.InvalidResourceId)
                        {
                            throw;
                        }
                    }

                    if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        try
                        {
                            resourceIdentity = resourceReader.GetIdFromResourceName(resourceIdentifier);
                        }
                        catch (UserException e)
                        {
                            // ResourceNotFound is likewise treated as no match. Every other error
                            // is propagated.
                            if (e.ErrorCode != Common.ErrorHandling.ErrorCode.ResourceNotFound)
                            {
                                throw;
                            }
                        }
                    }
                }

                // When neither name lookup found an id, the identifier must validate as given. Any
                // failure, including an exception from the reader, becomes InvalidResourceId.
                if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    try
                    {
                        if (!resourceReader.ValidateResourceId(resourceIdentifier))
                        {
                            throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidResourceId, null);
                        }
                    }
                    catch (Exception)
                    {
                        throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidResourceId, null);
                    }

                    resourceIdentity = resourceIdentifier;
                }

                // An identifier with neither a usable id nor a name always ends here with
                // InvalidResourceId.
                if (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.InvalidResourceId, null);
                }
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Format's dynamic Resource Xml
        /// </summary>
        /// <param name="dynnamicResXML">Dynamic Resource Xml</param>
        /// <returns>Formated Xml</returns>
        private string FormatDynResXML(string dynnamicResXML)
        {
            // For example, in <resources xmlns="urn:x"><resource>, the text from "xmlns" up to the
            // first '>' is removed, which leaves <resources ><resource>. Only the first occurrence
            // is removed, and the match ignores case.
            int posXMLnsStart = dynnamicResXML.IndexOf("xmlns", StringComparison.OrdinalIgnoreCase);
            int posXMLnsEnd = 0;

            if (posXMLnsStart > -1)
            {
                posXMLnsEnd = dynnamicResXML.IndexOf('>', posXMLnsStart);
                // The '>' itself is kept, so the tag stays well formed.
                dynnamicResXML = dynnamicResXML.Remove(posXMLnsStart, posXMLnsEnd - posXMLnsStart);
            }

            return dynnamicResXML;
        }

        /// <summary>
        /// Retrieves the resource from the XML.
        /// </summary>
        /// <param name="resourceNodes">The resource nodes.</param>
        /// <param name="existingResource">The existing resource.</param>
        /// <param name="useOrder">if set to <c>true</c> [use order].</param>
        /// <param name="order">The order.</param>
        /// <returns>
        /// retrieve activity resource from given xml node values
        /// </returns>
        private ActivityResourceCollection RetrieveResourceFromXml(XmlNodeList resourceNodes, ActivityResourceCollection existingResource, bool useOrder, short order)
        {
            ActivityResourceCollection collection = new ActivityResourceCollection();
            ActivityResource resource = null;
            if (resourceNodes != null && resourceNodes.Count > 0)
            {
                foreach (XmlNode node in resourceNodes)
                {
                    // Nodes without a <resourceid> child are skipped without an error.
                    XmlNode resourceIdNode = node.SelectSingleNode("resourceid");
                    if (resourceIdNode != null)
                    {
                        resource = new ActivityResource();
                        // Surrounding whitespace in the id is trimmed, so ids that differ only by
                        // padding count as duplicates.
                        resource.Id = resourceIdNode.InnerText.Trim();
                        resource.SequentialOrder = order;
                        resource.Dynamic = false;

                        // Do not want to add a duplicate activity resource
                        if (!existingResource.FindSameResourceWithOrder(resource, useOrder) && !collection.FindSameResourceWithOrder(resource, useOrder))
                        {
                            collection.Add(resource);
                        }
                    }
                }
            }

            return collection;
        }
    }
}
