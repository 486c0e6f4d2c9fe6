/*
 * Exposes security administration as WCF service operations: ACL lookups and edits, security roles
 * and tokens, per-resource ACL listings, authentication providers, and string encryption tied to a
 * session. Nearly every public operation follows the same path: ArgumentValidator checks, then a
 * SessionValidator.Validate call that demands an ACL type and permission and returns the caller's
 * ResourceIdentity, then a freshly created SecurityReader, SecurityWriter, ResourceReader or
 * ResourceWriter that does the storage work. Any exception raised inside the try block is passed
 * to ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown to the
 * client. Lookups ask for AclType.None with Read, while role, token and provider changes ask for
 * Administration_SaveSettings with Authenticate. The class declares no fields, so calls share no
 * instance state; the only shared state touched is the tenant cache that provider changes clear in
 * multitenant deployments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Capture.Extensions;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Users;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using System.Text.RegularExpressions;

#pragma warning disable CA1709

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// This class implements the SecurityService web service
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SecurityService : DefaultServiceBehavior, ISecurityService
    {
        #region DocumentTransformConfiguration Methods

        /// <summary>
        /// Get ACL Permission Method
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="aclType">ACL Type</param>
        /// <returns>Permissionfor the Resource</returns>
        public short GetACLPermission(string sessionId, ResourceIdentity resourceIdentity, short aclType)
        {
            // Deny is never what a caller actually receives: on success the reader's value
            // replaces it, and on failure the catch throws, so the result is either the reader's
            // permission or a fault.
            short permission = (short)PermissionType.Deny;

            try
            {
                // This null check sits inside the try, so a missing resourceIdentity reaches the
                // client as a processed fault, like any other error in this method.
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // The session only needs Read access here; the ACL type being queried plays no
                // part in this check, because AclType.None is passed instead of aclType.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();

                // The short aclType is cast to AclType with no range check, so any numeric value
                // reaches the reader; the enum result is converted back to short for the service
                // contract.
                permission = (short)securityReader.GetACLPermission(resourceIdentity, (AclType)aclType);
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault returns the exception to throw rather than throwing it
                // itself; every call to it in this class passes true as the second argument.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return permission;
        }

        /// <summary>
        /// Writes a batch of ACL tokens for one ACL type. Unlike the lookups, the session check
        /// asks for Write permission on the very ACL type being written, so the right required
        /// changes with the aclType argument.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
        public void AddACLData(string sessionId, ACLSecurityTokenCollection securityTokenCollection, short aclType)
        {
            // This check runs before the try block, so a null collection is raised as it is and
            // does not pass through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("securityTokenCollection", securityTokenCollection);

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, (AclType)aclType, PermissionType.Write);
                SecurityWriter securityWriter = new SecurityWriter();

                securityWriter.AddACLData(securityTokenCollection, (AclType)aclType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds an entry for userId to the token collection. The collection is passed by ref, so
        /// whatever collection the writer leaves in that reference goes back to the caller together
        /// with the bool result.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public bool AddEntry(string sessionId, string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenCollection", securityTokenCollection);

            // A failing writer does not produce false here: the exception is turned into a thrown
            // fault, so false can only come from the writer's own return value.
            bool success = false;
            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);
                SecurityWriter securityWriter = new SecurityWriter();

                success = securityWriter.AddEntry(userId, type, ref securityTokenCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return success;
        }

        /// <summary>
        /// Same shape as AddEntry but without a result: the writer changes the entry for userId,
        /// and through the ref parameter it can hand a different collection back to the caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void ChangeEntry(string sessionId, string userId, short type, ref ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenCollection", securityTokenCollection);

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                // The session check just above uses AclType.None with Read, the same check as
                // AddEntry and DeleteEntry.
                SecurityWriter securityWriter = new SecurityWriter();

                securityWriter.ChangeEntry(userId, type, ref securityTokenCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes userId's entry through the writer and returns the writer's collection. The
        /// parameter is not ref, so a replacement collection can reach the caller only through this
        /// return value.
        /// </summary>
        public ACLSecurityTokenCollection DeleteEntry(string sessionId, string userId, ACLSecurityTokenCollection securityTokenCollection)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenCollection", securityTokenCollection);

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityWriter securityWriter = new SecurityWriter();

                return securityWriter.DeleteEntry(userId, securityTokenCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the security tokens for the session's own resource. The caller's identity comes
        /// from the session rather than from an argument, and its group memberships are read first
        /// so the token lookup receives both the resource id and those groups.
        /// </summary>
        public SolutionSecurityTokenIdentityCollection GetSecurityTokensForResource(string sessionId)
        {
            var solutionSecurityTokenIdentityCollection = new SolutionSecurityTokenIdentityCollection();

            try
            {
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                var resourceReader = new ResourceReader();
                // Groups are read before the token lookup because that lookup takes them as its
                // second argument.
                var resourceIdentityCollection = resourceReader.GetGroupsForResource(resourceIdentity);

                var securityReader = new SecurityReader();
                solutionSecurityTokenIdentityCollection = securityReader.GetSecurityTokensForResource(resourceIdentity.Id, resourceIdentityCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return solutionSecurityTokenIdentityCollection;
        }

        /// <summary>
        /// Get ACL For Resource Method
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>ACL For Resource</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        public ACLSecurityTokenCollection GetACLForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Checked before the try block, so a null identity is raised directly and is not
            // processed by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            var aclSecurityTokenCollection = new ACLSecurityTokenCollection();

            try
            {
                // The session check refers only to AclType.None and Read, not to resourceIdentity,
                // so the check itself does not depend on which resource is asked for.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                var securityReader = new SecurityReader();
                aclSecurityTokenCollection = securityReader.GetACLForResource(resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return aclSecurityTokenCollection;
        }

        /// <summary>
        /// Get ACL By Type Method
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="aclType">ACL Type</param>
        /// <returns>List of Resource Acls</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        public ACLSecurityTokenCollection GetACLByType(string sessionId, short aclType)
        {
            var aclSecurityTokenCollection = new ACLSecurityTokenCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                var securityReader = new SecurityReader();
                // A short with no matching AclType member still casts, as a bare number, and
                // reaches the reader unchanged.
                aclSecurityTokenCollection = securityReader.GetACLByType((AclType)aclType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return aclSecurityTokenCollection;
        }

        /// <summary>
        /// Get Security Role
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityRoleIdentity">Security Role Identity</param>
        /// <returns>Security Role</returns>
        public SecurityRole GetSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            // Both argument checks run before the session check, so an empty role id is rejected
            // even when the session is not valid.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);

            SecurityRole securityRole = null;

            try
            {
                //Verify their session               
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();

                ResourceReader resourceReader = new ResourceReader();

                // The loop below sets Name and ResourceType on every entry of the role's Resources
                // collection before the role is returned.
                securityRole = securityReader.GetSecurityRole(securityRoleIdentity);

                foreach (ResourceIdentity resource in securityRole.Resources)
                {
                    // Defaults used when a lookup fails: an empty name, and whatever ResourceType
                    // a newly constructed ResourceTypeSearch carries.
                    string resourceName = string.Empty;
                    ResourceTypeSearch resourceTypeFilters = new ResourceTypeSearch();
                    // The name is read before the type, so if only the type lookup throws a
                    // UserException, the name already read is kept and the type falls back to the
                    // default.
                    try
                    {
                        resourceName = resourceReader.GetResourceNameUsingId(resource.Id);
                        resourceTypeFilters = resourceReader.GetResourceType(resource);
                    }
                    catch (UserException ex)
                    {
                        // Every UserException is swallowed here; only the not-found code changes
                        // the name to Unknown, so a UserException with another code from the name
                        // lookup leaves the name empty. Exceptions of other kinds go to the outer
                        // catch and fail the whole call.
                        if (ex.ErrorCode.Equals(ErrorCode.ResourceReaderGetResourceNameUsingIdNoObjectFound))
                        {
                            resourceName = "Unknown";
                        }
                    }

                    // Both assignments are unconditional, so the values in each resource identity
                    // from the reader are replaced even when a lookup failed.
                    resource.Name = resourceName;
                    resource.ResourceType = resourceTypeFilters.ResourceType;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityRole;
        }

        /// <summary>
        /// Gets the Security Token
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityTokenIdentity">Security Token Identity</param>
        /// <returns>Security Token</returns>
        public SecurityToken GetSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            // Both the identity and its Id must be present; these checks run before the try and
            // before the session check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);

            SecurityToken securityToken = null;

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();

                // The reader's token is returned unchanged; unlike GetSecurityRole, no names are
                // looked up here.
                securityToken = securityReader.GetSecurityToken(securityTokenIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityToken;
        }

        /// <summary>
        /// Gets the Security Tokens by filter
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityTokenFilter">Security Token Filter</param>
        /// <returns>Security Tokens</returns>
        public SecurityTokenCollection GetSecurityTokens(string sessionId, SecurityTokenFilter securityTokenFilter)
        {
            // The filter must not be null, because its Category is passed to the access check
            // below.
            ArgumentValidator.ValidateForNotNull("securityTokenFilter", securityTokenFilter);

            SecurityTokenCollection securityTokenCollection = new SecurityTokenCollection();
            try
            {
                //Verify their session
                ResourceIdentity userResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                var categoryAccessor = new CategoryAccessor();
                // The category access check runs before the read and uses the identity returned by
                // the session check, so tokens are fetched only if this check returns normally.
                categoryAccessor.CheckCategoryAccess(securityTokenFilter.Category, userResource);

                SecurityReader securityReader = new SecurityReader();

                // The reader receives the caller's id along with the filter.
                securityTokenCollection = securityReader.GetSecurityTokens(userResource.Id, securityTokenFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityTokenCollection;
        }

        /// <summary>
        /// Gets list of Security Roles by filter
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="securityRoleFilter">Security Role Filter</param>
        /// <returns>Security Role Collection</returns>
        public SecurityRoleCollection GetSecurityRoles(string sessionId, SecurityRoleFilter securityRoleFilter)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleFilter", securityRoleFilter);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", securityRoleFilter.Category.Id);

            SecurityRoleCollection securityRoleCollection = new SecurityRoleCollection();

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                // The roles are read first; the loop below then fills in a display name for each
                // role's last modifying user.
                securityRoleCollection = securityReader.GetSecurityRoles(securityRoleFilter);

                ResourceReader resourceReader = new ResourceReader();
                foreach (SecurityRole role in securityRoleCollection)
                {
                    // Starts as Unknown, so any UserException, whatever its code, leaves Unknown
                    // in place; the branch below sets that same value.
                    string resourceName = "Unknown";
                    try
                    {
                        resourceName = resourceReader.GetResourceNameUsingId(role.LastModifiedUser.Id);
                    }
                    catch (UserException e)
                    {
                        if (e.ErrorCode.Equals(ErrorCode.ResourceReaderGetResourceNameUsingIdNoObjectFound))
                        {
                            resourceName = "Unknown";
                        }
                    }

                    // Written into each returned role's LastModifiedUser; an exception other than
                    // UserException ends the loop and the whole call with a fault.
                    role.LastModifiedUser.Name = resourceName;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityRoleCollection;
        }

        /// <summary>
        /// Is Security Token in use
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityTokenIdentity">Security Token Identity</param>
        /// <returns>True/False</returns>
        public bool IsSecurityTokenInUse(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);
            // The token's Category Id must also be set, so a token identity carrying only an Id is
            // rejected.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", securityTokenIdentity.Category.Id);

            bool securityTokenUsed = false;
            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                securityTokenUsed = securityReader.IsSecurityTokenInUse(securityTokenIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityTokenUsed;
        }

        /// <summary>
        /// Add Security Role
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityRole">Security Role</param>
        /// <returns>Security Role Identity</returns>
        public SecurityRoleIdentity AddSecurityRole(string sessionId, SecurityRole securityRole)
        {
            SecurityRoleIdentity securityRoleIdentity = null;
            try
            {
                // All argument checks for this operation sit inside the try, so a failure comes
                // back as a processed fault, unlike the checks placed before the try in several
                // lookups.
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
                ArgumentValidator.ValidateForNotNull("securityRole Identity", securityRole.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", securityRole.Name);
                ArgumentValidator.ValidateForNotNull("Category", securityRole.Identity.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", securityRole.Identity.Category.Id);

                ResourceIdentity user = new ResourceIdentity();
                // Adding a role needs Authenticate permission on Administration_SaveSettings, not
                // the None and Read check used by the lookups; the identity returned becomes the
                // recorded modifier.
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                // The session's identity is stored as the last modifier before the write,
                // replacing whatever the client sent in LastModifiedUser.
                securityRole.LastModifiedUser = user;
                SecurityWriter securityWriter = new SecurityWriter();
                securityRoleIdentity = securityWriter.AddSecurityRole(securityRole);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityRoleIdentity;
        }

        /// <summary>
        /// Add security token
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityToken">Security Token</param>
        /// <returns>Security Token Identity</returns>
        public SecurityTokenIdentity AddSecurityToken(string sessionId, SecurityToken securityToken)
        {
            SecurityTokenIdentity securityTokenIdentity = null;

            try
            {
                // Same checks as for roles, applied to the token object, its identity and its
                // category.
                ArgumentValidator.ValidateForNotNull("securityRole", securityToken);
                ArgumentValidator.ValidateForNotNull("securityRole Identity", securityToken.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", securityToken.Name);
                ArgumentValidator.ValidateForNotNull("Category", securityToken.Identity.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", securityToken.Identity.Category.Id);

                ResourceIdentity user = new ResourceIdentity();
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                // Name rules are checked after the session check, so a caller without a valid
                // session gets the session failure rather than a name error.
                ValidateSecurityTokenName(securityToken.Name);

                securityToken.LastModifiedUser = user;

                // The category access check uses the identity from the session check and runs only
                // after the name has passed its rules; the write happens only if this check
                // returns normally.
                var categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(securityToken.Identity.Category, user);     //to prevent modifying something

                SecurityWriter securityWriter = new SecurityWriter();
                securityTokenIdentity = securityWriter.AddSecurityToken(securityToken);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return securityTokenIdentity;
        }

        /// <summary>
        /// Delete Security Role
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityRoleIdentity">Security Role Identity</param>
        public void DeleteSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("RoleId", securityRoleIdentity.Id);

            try
            {
                // Deleting a role needs the same administrative check as adding one; no modifier
                // is recorded, since only the identity is sent.
                SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.DeleteSecurityRole(securityRoleIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete Security Token
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityTokenIdentity">Security Token Identity</param>
        public void DeleteSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TokenId", securityTokenIdentity.Id);

            try
            {
                // Same administrative check as role deletion; the argument checks above run before
                // it and outside the try.
                SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);
                
                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.DeleteSecurityToken(securityTokenIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update Security Role
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityRole">Security Role</param>
        public void UpdateSecurityRole(string sessionId, SecurityRole securityRole)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole);
                ArgumentValidator.ValidateForNotNull("securityRole Identity", securityRole.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", securityRole.Name);
                ArgumentValidator.ValidateForNotNull("Category", securityRole.Identity.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", securityRole.Identity.Category.Id);

                ResourceIdentity user = new ResourceIdentity();
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                // As in AddSecurityRole, the stored modifier comes from the session, not from the
                // object sent by the client.
                securityRole.LastModifiedUser = user;
                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.UpdateSecurityRole(securityRole);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the Security Token
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="securityToken">Security Token</param>
        public void UpdateSecurityToken(string sessionId, SecurityToken securityToken)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityRole", securityToken);
                ArgumentValidator.ValidateForNotNull("securityRole Identity", securityToken.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", securityToken.Name);
                ArgumentValidator.ValidateForNotNull("Category", securityToken.Identity.Category);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", securityToken.Identity.Category.Id);

                ResourceIdentity user = new ResourceIdentity();
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                // An updated name must meet the same rules as a new one, so renaming a token to a
                // name with spaces or punctuation fails here, before any write.
                ValidateSecurityTokenName(securityToken.Name);

                securityToken.LastModifiedUser = user;
                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.UpdateSecurityToken(securityToken);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Builds a per-resource list of permissions for a fixed set of seventeen ACL types, with
        /// one reader call per type, in the order written below. A failure on any type ends the
        /// call with a fault, so no partial list is returned.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ResourceAclCollection GetResourceACLs(string sessionId, ResourceIdentity resourceIdentity)
        {
            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                // Each entry pairs the same resourceIdentity with one ACL type and the permission
                // the reader reports for that type; adding a type to the list means adding another
                // block like this one.
                ResourceAcl acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.Designer;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                // A new ResourceAcl is created for every type, so each collection entry is a
                // separate object.
                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.Capture_LaunchPadNewBatch;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.CaptureScanOnly;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.CaptureExportOnly;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.Capture_ScanToRemoteServer;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.LaunchPad;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.RPA_LaunchPad;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.WorkView;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ProcessAdministration;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleConnectionOptions;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleDefinitionOptions;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleOptions;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.Administration_SaveSettings;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleAdministration;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleMonitoring;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.ManagementConsoleMonitoringDetail;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                resourceAclCollection.Add(acl);

                acl = new ResourceAcl();
                acl.ResourceIdentity = resourceIdentity;
                acl.AclType = AclType.Tools;
                acl.PermissionType = securityReader.GetACLPermission(resourceIdentity, acl.AclType);
                // Tools is the last of the seventeen entries; the returned collection holds
                // exactly these types, in this order.
                resourceAclCollection.Add(acl);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Capture counterpart of GetResourceACLs: instead of one reader call per type, the whole
        /// capture ACL type set from AclTypeExtensions.CaptureAclCollection is handed to the reader
        /// in a single call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ResourceAclCollection GetCaptureResourceACLs(string sessionId, ResourceIdentity resourceIdentity)
        {
            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                // SaveAclInfo uses this same CaptureAclCollection to decide which permission check
                // applies, so changing that set affects both methods.
                AclTypeCollection aclTypeCollection = AclTypeExtensions.CaptureAclCollection;
                resourceAclCollection = securityReader.GetCaptureResourceACLs(resourceIdentity, aclTypeCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Get ACL information
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="aclType">Acl Type</param>
        /// <returns>List of Resource Acls</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        public ResourceAclCollection GetACLInfo(string sessionId, short aclType)
        {
            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                // Only AclType is set on the search options; every other AclInfo member keeps its
                // default.
                AclInfo searchOptions = new AclInfo();
                searchOptions.AclType = (AclType)aclType;

                ResourceReader resourceReader = new ResourceReader();
                // This lookup goes through ResourceReader rather than SecurityReader.
                resourceAclCollection = resourceReader.GetAclInfo(searchOptions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Save the modified ResourceAcl Object
        /// </summary>
        public void SaveAclInfo(string sessionId, ResourceAclCollection resourceAclCollection)
        {
            // Nothing is checked before the try: a null collection makes Select throw
            // ArgumentNullException and an empty one makes First throw InvalidOperationException,
            // and both come back as faults.
            try
            {
                // Only the first entry's AclType decides which permission check runs; the
                // remaining entries are saved under that one check.
                ResourceAcl currentResourceAcl = resourceAclCollection.Select(acl => acl).First();

                AclTypeCollection aclTypeCollection = AclTypeExtensions.CaptureAclCollection;
                bool isCaptureAcl = false;
                // Linear search of the capture type set that stops at the first match.
                foreach (AclType aclTypeCapture in aclTypeCollection)
                {
                    if (aclTypeCapture == currentResourceAcl.AclType)
                    {
                        isCaptureAcl = true;
                        break;
                    }
                }

                ResourceIdentity user = new ResourceIdentity();

                // All capture ACL types share one gate, Write on CaptureScanOnly. Example: a first
                // entry of type CaptureExportOnly, if it is listed in CaptureAclCollection, is
                // checked as Write on CaptureScanOnly; a first entry of type Tools, if it is not
                // listed, is checked as Write on Tools.
                if (isCaptureAcl)
                {
                    user = SessionValidator.Validate(ref sessionId, false, AclType.CaptureScanOnly, PermissionType.Write);
                }
                else
                {
                    user = SessionValidator.Validate(ref sessionId, false, currentResourceAcl.AclType, PermissionType.Write);
                }

                ResourceWriter writer = new ResourceWriter();
                // The whole collection goes to the writer, together with the identity returned by
                // whichever check ran.
                writer.SaveAclInfo(resourceAclCollection, user);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get Capture ACl Info
        /// </summary>
        public ResourceAclCollection GetCaptureACLInfo(string sessionId)
        {
            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();

            try
            {
                //Verify their session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                ResourceReader resourceReader = new ResourceReader();
                // Takes no ACL type; unlike GetACLInfo, nothing from the caller except the session
                // reaches the reader.
                resourceAclCollection = resourceReader.GetCaptureAclInfo();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Adds authentication provider
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="authenticationProvider">Authentication provider</param>
        /// <returns>Identity of added authentication provider</returns>
        public AuthenticationProviderIdentity AddAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            AuthenticationProviderIdentity authenticationProviderIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
                ArgumentValidator.ValidateForNotNull("authenticationProvider Identity", authenticationProvider.Identity);
                // For providers the name is read from the Identity, not from the provider object
                // as it is for roles and tokens.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", authenticationProvider.Identity.Name);

                ResourceIdentity user = new ResourceIdentity();
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                // The modifier field here is LastModifiedResource, set from the session's identity
                // before the write.
                authenticationProvider.LastModifiedResource = user;
                SecurityWriter securityWriter = new SecurityWriter();
                authenticationProviderIdentity = securityWriter.AddAuthenticationProvider(authenticationProvider);

                // The tenant cache is cleared only after the write returns, so a failing write
                // leaves the cache untouched; single-tenant deployments skip this step.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    UpdateCachesForMultiTenantDeployment();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return authenticationProviderIdentity;
        }

        /// <summary>
        /// Updates authentication provider
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="authenticationProvider">Authentication provider</param>
        public void UpdateAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);
                ArgumentValidator.ValidateForNotNull("authenticationProvider Identity", authenticationProvider.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", authenticationProvider.Identity.Name);
                // Unlike an add, an update needs a non-empty Id as well as a name.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", authenticationProvider.Identity.Id);

                ResourceIdentity user = new ResourceIdentity();
                user = SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                authenticationProvider.LastModifiedResource = user;
                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.UpdateAuthenticationProvider(authenticationProvider);

                // Add, update and delete of providers all end with this same cache step in
                // multitenant deployments.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    UpdateCachesForMultiTenantDeployment();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the Authentication Provider
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="authenticationProviderIdentity">Authentication Provider Identity</param>
        public void DeleteAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("authenticationProviderID", authenticationProviderIdentity.Id);

            try
            {
                // Deleting a provider needs the same administrative check as adding or updating
                // one.
                SessionValidator.Validate(ref sessionId, false, AclType.Administration_SaveSettings, PermissionType.Authenticate);

                SecurityWriter securityWriter = new SecurityWriter();
                securityWriter.DeleteAuthenticationProvider(authenticationProviderIdentity);

                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    UpdateCachesForMultiTenantDeployment();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the Authentication Provider
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="authenticationProviderIdentity">Authentication Provider Identity</param>
        /// <returns>Authentication Provider</returns>
        public AuthenticationProvider GetAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AuthenticationProviderId", authenticationProviderIdentity.Id);

            AuthenticationProvider authenticationProvider = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                // Reading one provider needs only a Read session, while changing providers needs
                // the administrative check.
                authenticationProvider = securityReader.GetAuthenticationProvider(authenticationProviderIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return authenticationProvider;
        }

        /// <summary>
        /// Gets the Authentication Providers
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>Authentication Provider Collection</returns>
        public AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary(string sessionId)
        {
            AuthenticationProviderIdentityCollection authenticationProviderCollection = new AuthenticationProviderIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                // Returns identities only, as an AuthenticationProviderIdentityCollection;
                // GetAuthenticationProviders below returns the full provider objects.
                authenticationProviderCollection = securityReader.GetAuthenticationProvidersSummary();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return authenticationProviderCollection;
        }

        /// <summary>
        /// Returns the full provider objects to any session with Read access; the reader is called
        /// with null, so nothing from the caller except the session reaches it.
        /// </summary>
        public AuthenticationProviderCollection GetAuthenticationProviders(string sessionId)
        {
            AuthenticationProviderCollection authenticationProviderCollection = new AuthenticationProviderCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                authenticationProviderCollection = securityReader.GetAuthenticationProviders(null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return authenticationProviderCollection;
        }

        /// <summary>
        /// Encrypts each input string with SymmetricEncryptionHelper, passing the session id as the
        /// second argument and keeping the input order, so output item n is the encryption of input
        /// item n; an empty input gives an empty output.
        /// </summary>
        public StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData)
        {
            StringCollection encryptedData = new StringCollection();

            ArgumentValidator.ValidateForNotNull("unencryptedData", unencryptedData);

            try
            {
                // Validate runs first and takes sessionId by ref, so the value passed to Encrypt
                // is whatever sessionId holds after validation.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                foreach (string item in unencryptedData)
                {                    
                    encryptedData.Add(SymmetricEncryptionHelper.Encrypt(item, sessionId));
                }                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return encryptedData;
        }

        /// <summary>
        /// Returns straight from inside the try. The provider null check also sits inside the try
        /// and runs before the session check, so a null provider comes back as a fault whatever the
        /// session.
        /// </summary>
        public ResponseDecryption GetSamlResponseDecryptionSettings(string sessionId, AuthenticationProviderIdentity provider)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("provider", provider);
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);

                SecurityReader securityReader = new SecurityReader();
                return securityReader.GetSamlResponseDecryptionSettings(provider);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }           
            
        }


        #endregion

        /// <summary>
        /// Removes the entry keyed by the current ApplicationSettings.TenantCode from TenantsCache,
        /// so the cache no longer holds the entry it had before the provider change.
        /// </summary>
        private void UpdateCachesForMultiTenantDeployment()
        {
            TenantsCache.RemoveTenantFromCache(ApplicationSettings.TenantCode);
        }

        /// <summary>
        /// Enforces the token name rules for AddSecurityToken and UpdateSecurityToken; it throws a
        /// UserException for the first rule broken and otherwise returns without effect.
        /// </summary>
        private void ValidateSecurityTokenName(string securityTokenName)
        {
            // The pattern requires the whole string to be one or more word or whitespace
            // characters; in .NET, word characters include Unicode letters, digits and the
            // underscore.
            Regex regex = new Regex(@"^([\w\s]+)$");
            
            // Spaces are tested first, so they get their own error. Example: "Batch Scan" fails
            // here with the spaces error, "Batch-Scan" passes this test but fails the regex, and
            // "Batch_Scan2" passes both.
            if(securityTokenName.IndexOf(" ", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.SecurityServiceSecurityTokenCannotContainSpaces));
            }
            else if(!regex.IsMatch(securityTokenName))
            {
                // Reached only for names without a space character, so the whitespace part of the
                // pattern matters only for other whitespace such as tabs; an empty name would also
                // end here, since + needs at least one character, though both callers reject empty
                // names first.
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.SecurityServiceSecurityTokenMustContainAlphaNumeric));
            } 
        }
    }
}
