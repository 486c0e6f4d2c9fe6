namespace DalsaTix.Core.Services
{
    using System;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.DynamicResources;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Users;

    /// <summary>
    /// Dynamic resource service class
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DynamicResourceService : DefaultServiceBehavior, IDynamicResourceService
    {
        /// <summary>
        /// Adds the generic resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        /// <returns>
        /// The merged generic resource XML.
        /// </returns>
        public string AddGenericResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            var generatedXml = string.Empty;
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);
                var helper = new DynamicResourceHelper();
                generatedXml = helper.AddGenericResource(resourceIdentity, existingDynamicResourceXml);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return generatedXml;
        }

        /// <summary>
        /// Deletes the generic resource.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        /// <returns>
        /// Updated DynamicResource object
        /// </returns>
        public DynamicResourceInfo DeleteGenericResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                var helper = new DynamicResourceHelper();
                var result = helper.DeleteGenericResource(resourceIdentity, existingDynamicResourceXml);

                return result;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the Resources.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        /// <param name="existingDynamicXml">The existing dynamic XML.</param>
        /// <returns>
        /// Updated DynamicResource object
        /// </returns>
        public DynamicResourceInfo DeleteResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentityCollection);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                var helper = new DynamicResourceHelper();
                var result = helper.DeleteGenericResources(resourceIdentityCollection, existingDynamicXml);
                return result;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Adds the resources.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        /// <param name="existingDynamicResourceXml">The existing dynamic resource XML.</param>
        /// <returns>The updated dynamic resource XML.</returns>
        public string AddResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                var helper = new DynamicResourceHelper();
                var generateDynamicResourceXml = helper.AddGenericResources(resourceIdentityCollection, existingDynamicResourceXml);
                return generateDynamicResourceXml;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the number of resources in the XML.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="dynamicXml">The dynamic XML.</param>
        /// <returns>
        /// Number of resources
        /// </returns>
        public int GetNumberOfResources(string sessionId, string dynamicXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dynamicXml", dynamicXml);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                var helper = new DynamicResourceHelper();

                var rowCount = helper.GetNumberOfResources(dynamicXml);

                return rowCount;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Adds the resources using role name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="existingDynamicXml">The existing dynamic XML.</param>
        /// <returns>Updated DynamicXml.</returns>
        public string AddResourcesUsingJobRole(string sessionId, RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicXml)
        {
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                var helper = new DynamicResourceHelper();
                var dynamicXml = helper.AddResourcesUsingRoleName(roleIdentity, jobIdentity, existingDynamicXml);
                return dynamicXml;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
