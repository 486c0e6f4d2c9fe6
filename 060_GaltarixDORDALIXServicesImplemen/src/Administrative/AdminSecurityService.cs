/*
 * Manages security administration: which users and groups belong to client permission roles, and
 * which destinations and shortcuts are tied to groups. Users and groups are read from the identity
 * store that SecurityFactory returns. Roles, destinations and shortcuts come from DAOs obtained
 * through DAOClassFactory, and helper singletons convert between stored objects and the Admin*
 * transfer types. Read methods split every stored item into an associated list and an available
 * list. Update methods compare stored associations with the IDs a request lists and write and
 * audit only the items that change. Role creation and role update run inside a transaction
 * context, while the other writes go straight through the DAOs; the class keeps no fields.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using Galtarix.Common.Security;
   using Galtarix.DORDALIX.DataManager;
   using Galtarix.DORDALIX.DataManager.Coordinator;
   using Galtarix.DORDALIX.DataManager.Interfaces;
   using Galtarix.DORDALIX.DataModel.Common.Setup;
   using Galtarix.DORDALIX.DataModel.WCF.Administrative;
   using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
   using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Request;
   using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Response;
   using Galtarix.DORDALIX.DataModel.Common.Security;
   using Galtarix.DORDALIX.DataModel.Helpers;
   using Galtarix.DORDALIX.DataModel.Helpers.Converters;
   using Galtarix.DORDALIX.Reporting;
   using Galtarix.DORDALIX.Services.Contracts.Administrative;
   using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
   using Galtarix.DORDALIX.Services.Implementation.Resources;
   using Galtarix.DORDALIX.Security;
   using Galtarix.DORDALIX.Utils.Error;
   using Galtarix.Common.Logging;
   using Galtarix.DORDALIX.Utils;
   using Galtarix.Common.Utils.Xml;
   using System.ServiceModel.Activation;

   /// <summary>
   /// In WCF, Allowed lets this service run whether or not ASP.NET compatibility mode is switched
   /// on for the host.
   /// </summary>
   [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
   public class AdminSecurityService : IAdminSecurityService
   {
      #region Users
      /// <summary>
      /// This method gets all users.
      /// </summary>
      /// <param name="request">An AdminObjectListRequest.  Specifying DisplayAll = true will return all users, regardless of MaxObjectCount.</param>
      /// <returns></returns>
      public AdminObjectListResponse<AdminUser> GetUsers(AdminObjectListRequest<AdminUser> request)
      {
        IIdentityStore identityStore = SecurityFactory.GetIdentityStore();
        // Every user in the identity store is returned, sorted by Name through
        // AdminConsoleService.SortInCulture before it is converted to AdminUser objects.
        var ret = new AdminObjectListResponse<AdminUser>()
        {
          AdminObjects = AdminUserHelper.Instance.Convert(AdminConsoleService.SortInCulture(identityStore.AllUsers, p => p.Name))
        };
        return ret;
      }

      public AdminSearchUserResponse SearchUser(AdminSearchUserRequest request)
      {
        IIdentityStore identityStore = SecurityFactory.GetIdentityStore();
        string userID = request.PartialUserID;
        // Matching uses UserID rather than Name, and upper-cases both sides, so "ab" finds "xABy".
        // An empty PartialUserID matches every user. The search covers AggregateUsers, not
        // AllUsers, and the hits are then sorted by Name.
        List<IAuthenticationToken> matchUsers = identityStore.AggregateUsers.FindAll(x=>x.UserID.ToUpper().Contains(userID.ToUpper()));
        var ret = new AdminSearchUserResponse()
        {
          SearchUserResults = AdminUserHelper.Instance.Convert(AdminConsoleService.SortInCulture(matchUsers, p => p.Name))
        };
        return ret;
      }

      /// <summary>
      /// This method gets the details of a user.
      /// </summary>
      /// <param name="request"></param>
      /// <returns></returns>
      public AdminUserResponse GetUser(AdminUserRequest request)
      {
         IIdentityStore identityStore = SecurityFactory.GetIdentityStore();

         AdminUserResponse response = new AdminUserResponse();
         // The user is echoed back from the request unchanged; only the group list and the role
         // lists are computed here.
         response.User = request.User;

         // Find groups since we already get the IGroupToken.
         response.MemberOfGroups = new AdminObjectListResponse<DataModel.WCF.Administrative.Security.AdminGroup>();
        // Groups are looked up by the user's UserID, while the role lookup below uses the user's
        // Identity.
        response.MemberOfGroups.AdminObjects = AdminGroupHelper.Instance.Convert(identityStore.GroupsWithUser(request.User.UserID));

         // Find client permissions.
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();
         // The assigned roles come back keyed by GlobalID, which the loop below uses as a
         // membership test against the full role list.
         Dictionary<Guid, Role> globalIds = roleDAO.GetRolesAssignedToUser(request.User.Identity);
         response.AssociatedThinClientPermissions = new List<AdminRole>();
         response.AvailableThinClientPermissions = new List<AdminRole>();

         IList<Role> roles = roleDAO.GetAll();
         // Each role lands in exactly one of the two lists. With roles A, B and C and the user
         // assigned to B, Associated holds [B] and Available holds [A, C].
         foreach (Role role in roles)
         {
           AdminRole convertedRole = AdminRoleHelper.Instance.Convert(role);

            if (globalIds.ContainsKey(role.GlobalID))
            {
               response.AssociatedThinClientPermissions.Add(convertedRole);
            }
            else
            {
               response.AvailableThinClientPermissions.Add(convertedRole);
            }
         }

         return response;
      }

      /// <summary>
      /// This method updates user settings.
      /// </summary>
      /// <param name="request">An AdminUserUpdateRequest.</param>
      /// <returns></returns>
      public AdminObjectUpdateResponse<AdminUser> UpdateUser(AdminUserUpdateRequest request)
      {
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

         // These are the IDs of the roles the user should end up in. Any role not listed loses the
         // user, so an empty AssociatedPermissions list removes the user from every role.
         var associatedIds = request.AssociatedPermissions.Select(x => x.ID).ToList();

         var audit = RPReporting.Reporting.CreateAdminAudit();

         // Go through roles and make sure our user is in the appropriate ones
         IList<Role> roles = roleDAO.GetAll();

         // The stored memberships are brought into line with the request. If the user is in roles
         // A and B and the request lists B and C, A loses the user, C gains the user and B is left
         // alone, so there are two Update calls and two audit entries.
         foreach (Role role in roles)
         {
            if (associatedIds.Contains(role.GlobalID))
            {
               if (!role.AssociatedUsers.Contains(request.AdminObject.Identity))
               {
                  role.AssociatedUsers.Add(request.AdminObject.Identity);
                  audit.ClientPermissionsAddUser(role, request.AdminObject.Name);
                  // The role is written and audited only when its membership actually changed, so
                  // unchanged roles cause no write at all.
                  roleDAO.Update(role);
               }
            }
            else
            {
               if (role.AssociatedUsers.Contains(request.AdminObject.Identity))
               {
                  role.AssociatedUsers.Remove(request.AdminObject.Identity);
                  audit.ClientPermissionsRemoveUser(role, request.AdminObject.Name);
                  roleDAO.Update(role);
               }
            }
         }

         return new AdminObjectUpdateResponse<AdminUser>();
      }
      #endregion Users

      #region Groups
      /// <summary>
      /// This method gets all groups.
      /// </summary>
      /// <param name="request">An AdminObjectListRequest.  Specifying DisplayAll = true will return all groups, regardless of MaxObjectCount.</param>
      /// <returns></returns>
      public AdminObjectListResponse<AdminGroup> GetGroups(AdminObjectListRequest<AdminGroup> request)
      {
         IIdentityStore identityStore = SecurityFactory.GetIdentityStore();

         // Groups are handled like users in GetUsers: every group is sorted by Name through
         // SortInCulture and then converted.
         AdminObjectListResponse<AdminGroup> response = new AdminObjectListResponse<AdminGroup>()
         {
           AdminObjects = AdminGroupHelper.Instance.Convert(AdminConsoleService.SortInCulture(identityStore.AllGroups, p => p.Name))
         };

         return response;
      }

      /// <summary>
      /// This method returns the details about a given group.
      /// </summary>
      /// <param name="request"></param>
      /// <returns></returns>
      public AdminGroupResponse GetGroup(AdminGroupRequest request)
      {
         IIdentityStore identityStore = SecurityFactory.GetIdentityStore();

         AdminGroupResponse response = new AdminGroupResponse();
         // The group is echoed back from the request; the member, destination, shortcut and role
         // lists are computed below.
         response.Group = request.Group;

         // Find users
         response.UsersInGroup = new AdminObjectListResponse<AdminUser>();
        // Members are looked up by the group's Identity.
        response.UsersInGroup.AdminObjects = AdminUserHelper.Instance.Convert(identityStore.UsersInGroup(request.Group.Identity));

         // The DAO lookups take a list of group identities. This list holds only this group's
         // Identity and is reused for the destination, shortcut and role queries.
         List<string> groups = new List<string>()
                                  {
                                      request.Group.Identity
                                  };

         // Find destinations
         IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
         Dictionary<Guid, Destination> destinations = destinationDAO.GetDestinationsAssignedToGroups( groups );

         response.AssociatedDestinations = new List<AdminDestination>();
         response.AvailableDestinations = new List<AdminDestination>();

         IEnumerable<Destination> allDestinations = destinationDAO.GetAll();
         foreach (Destination d in allDestinations)
         {
           AdminDestination convertedDestination = AdminDestinationHelper.Instance.Convert(d);

            // The destination split works like the role split in GetUser: a destination whose
            // GlobalID is among those assigned to the group is associated, and every other
            // destination is available.
            if (destinations.ContainsKey(d.GlobalID))
            {
               response.AssociatedDestinations.Add(convertedDestination);
            }
            else
            {
               response.AvailableDestinations.Add(convertedDestination);
            }
         }

         // Find shortcuts
         IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
         Dictionary<Guid, Shortcut> shortcuts = shortcutDAO.GetShortcutsAssignedToGroups( groups );

         response.AssociatedShortcuts = new List<AdminShortcut>();
         response.AvailableShortcuts = new List<AdminShortcut>();

         // Both shortcut lists keep the order that GetAllServerShortcutsOrderByName returns.
         IEnumerable<Shortcut> allShortcuts = shortcutDAO.GetAllServerShortcutsOrderByName();
         foreach (Shortcut s in allShortcuts)
         {
           AdminShortcut convertedShortcut = AdminShortcutHelper.Instance.Convert(s);

            if (shortcuts.ContainsKey(s.GlobalID))
            {
               response.AssociatedShortcuts.Add(convertedShortcut);
            }
            else
            {
               response.AvailableShortcuts.Add(convertedShortcut);
            }
         }

         // Find client permissions.
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();
         // Roles assigned to this group decide the split below; roles reached only through
         // individual users play no part in it.
         Dictionary<Guid, Role> globalIds = roleDAO.GetRolesAssignedToGroups(groups);
         response.AssociatedThinClientPermissions = new List<AdminRole>();
         response.AvailableThinClientPermissions = new List<AdminRole>();

         IList<Role> roles = roleDAO.GetAll();
         foreach (Role role in roles)
         {
           AdminRole convertedRole = AdminRoleHelper.Instance.Convert(role);

            if (globalIds.ContainsKey(role.GlobalID))
            {
               response.AssociatedThinClientPermissions.Add(convertedRole);
            }
            else
            {
               response.AvailableThinClientPermissions.Add(convertedRole);
            }
         }

         return response;
      }

      /// <summary>
      /// This method updates the settings for a given group.
      /// </summary>
      /// <param name="request">An AdminGroupUpdateRequest whose AdminObject.Groups should contain the associated Group IDs.</param>
      /// <returns></returns>
      public AdminObjectUpdateResponse<AdminGroup> UpdateGroup(AdminGroupUpdateRequest request)
      {
         #region Client Permissions
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

         // Any role whose GlobalID is missing from this list has the group taken out of its
         // AssociatedGroups.
         var associatedIds = request.AssociatedPermissions.Select(x => x.ID).ToList();

         // A single audit instance records the changes from all three passes: roles, destinations
         // and shortcuts.
         IAdminAudit audit = RPReporting.Reporting.CreateAdminAudit();

         // Go through all role, associate them and remove/add associations here.
         IList<Role> roles = roleDAO.GetAll();
         // This pass follows the same rules as UpdateUser, but works on AssociatedGroups. Each
         // item is updated and audited only when the group is added to it or removed from it.
         foreach (Role role in roles)
         {
            if (associatedIds.Contains(role.GlobalID))
            {
               if (!role.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  role.AssociatedGroups.Add(request.AdminObject.Identity);
                  audit.ClientPermissionsAddGroup(role, request.AdminObject.Name);
                  roleDAO.Update(role);
               }
            }
            else
            {
               if (role.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  role.AssociatedGroups.Remove(request.AdminObject.Identity);
                  audit.ClientPermissionsRemoveGroup(role, request.AdminObject.Name);
                  roleDAO.Update(role);
               }
            }
         }
         #endregion

         #region Destinations
         IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

         // The list is rebuilt for destinations. An empty AssociatedDestinations list detaches the
         // group from every destination.
         associatedIds = request.AssociatedDestinations.Select(x => x.ID).ToList();

         // Go through all destinations, associate them and remove/add associations here.
         IList<Destination> destinations = destinationDAO.GetAll();
         foreach (Destination destination in destinations)
         {
            if (associatedIds.Contains(destination.GlobalID))
            {
               if (!destination.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  destination.AssociatedGroups.Add(request.AdminObject.Identity);
                  audit.DestinationAddGroup(destination, request.AdminObject.Name);
                  destinationDAO.Update(destination);
               }
            }
            else
            {
               if (destination.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  destination.AssociatedGroups.Remove(request.AdminObject.Identity);
                  audit.DestinationRemoveGroup(destination, request.AdminObject.Name);
                  destinationDAO.Update(destination);
               }
            }
         }
         #endregion

         #region Shortcuts
         IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();

         // The shortcut pass runs over shortcutDAO.GetAll, not the server-shortcut query used in
         // GetGroup, so every stored shortcut is matched against the request.
         associatedIds = request.AssociatedShortcuts.Select(x => x.ID).ToList();

         // Go through all shortcuts, associate them and remove/add associations here.
         IList<Shortcut> shortcuts = shortcutDAO.GetAll();
         foreach (Shortcut shortcut in shortcuts)
         {
            if (associatedIds.Contains(shortcut.GlobalID))
            {
               if (!shortcut.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  shortcut.AssociatedGroups.Add(request.AdminObject.Identity);
                  audit.ShortcutAddGroup(shortcut, request.AdminObject.Name);
                  shortcutDAO.Update(shortcut);
               }
            }
            else
            {
               if (shortcut.AssociatedGroups.Contains(request.AdminObject.Identity))
               {
                  shortcut.AssociatedGroups.Remove(request.AdminObject.Identity);
                  audit.ShortcutRemoveGroup(shortcut, request.AdminObject.Name);
                  shortcutDAO.Update(shortcut);
               }
            }
         }
         #endregion

         return new AdminObjectUpdateResponse<AdminGroup>();
      }

   #endregion Groups

   #region Roles
      /// <summary>
      /// This method returns all Roles in the system.
      /// </summary>
      /// <returns></returns>
      public AdminObjectListResponse<AdminRole> GetRoles()
      {
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

         // The roles come back in the order GetAll returns them; unlike users and groups, they are
         // not sorted by name here.
         IList<Role> Roles = roleDAO.GetAll();
         AdminObjectListResponse<AdminRole> response = new AdminObjectListResponse<AdminRole>()
         {
           AdminObjects = AdminRoleHelper.Instance.Convert(Roles)
         };

         return response;
      }

      /// <summary>
      /// This method creates a new client permission role.
      /// </summary>
      /// <param name="request"></param>
      /// <returns></returns>
      public AdminObjectCreateResponse<AdminRole> CreateRole(AdminRoleUpdateRequest request)
      {
         // The insert, the flush and the audit entry share this transaction context, so they are
         // committed or rolled back together.
         using (ITransactionContext trans = TransactionContextFactory.CreateTransactionContext())
         {
            IRoleDAO RoleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

            Role role = AdminRoleHelper.Instance.Convert(request.AdminObject);
            // Leading and trailing whitespace is removed before storage, so "  Ops " is stored as
            // "Ops".
            role.Name = role.Name.Trim();

            RoleOptions options = new RoleOptions();
            role.RoleOptionsXml = XmlSerializerUtil.ToXmlDataContract(options);

            // Associate the client permission with Groups, Users, and Activities.
            role.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups);
            role.AssociatedUsers = AdminUserHelper.Instance.ConvertString(request.AssociatedUsers);
            // Permissions are stored by name inside the serialized RoleOptions XML rather than as
            // separate associations. The XML is therefore rebuilt after the list is filled.
            options.Permissions = request.AssociatedPermissions.Select(a => a.Name).ToList();
            role.RoleOptionsXml = XmlSerializerUtil.ToXmlDataContract(options);

            // The role returned by Insert replaces the local object, so the response is built from
            // what the DAO handed back.
            role = RoleDAO.Insert(role);

            var createResponse = new AdminObjectCreateResponse<AdminRole> { AdminObject = AdminRoleHelper.Instance.Convert(role) };

            try
            {
               // Flush comes before the audit call and Commit comes after it. An exception from
               // the flush, the audit or the commit rolls the transaction back and is rethrown to
               // the caller.
               trans.Flush();

               RPReporting.Reporting.CreateAdminAudit().ClientPermissionsAdd(role);

               trans.Commit();

               return createResponse;
            }
            catch (Exception)
            {
               trans.Rollback();
               throw;
            }
         }
      }
      
      public AdminObjectUpdateResponse<AdminRole> UpdateRole(AdminRoleUpdateRequest request)
      {
         using (ITransactionContext trans = TransactionContextFactory.CreateTransactionContext())
         {
            try
            {
               IRoleDAO RoleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

               // The role is built only from the request. Its groups, users and permissions become
               // exactly what the request lists.
               Role role = AdminRoleHelper.Instance.Convert(request.AdminObject);
               role.Name = role.Name.Trim();

               // Set associated groups, users
               role.AssociatedGroups = AdminGroupHelper.Instance.ConvertString(request.AssociatedGroups);
               role.AssociatedUsers = AdminUserHelper.Instance.ConvertString(request.AssociatedUsers);

               // Set activities in role options
               RoleOptions options = new RoleOptions();
               options.Permissions = request.AssociatedPermissions.Select(a => a.Name).ToList();
               role.RoleOptionsXml = XmlSerializerUtil.ToXmlDataContract(options);

               // Audit permissions change and update
               RPReporting.Reporting.CreateAdminAudit().ClientPermissionsUpdate( RoleDAO.Get(role.GlobalID), role );
               role = RoleDAO.UpdateWithMerge(role);

               // Every step from the DAO lookup to Commit is inside the try block, so any
               // exception rolls the transaction back and is rethrown.
               trans.Flush();

               trans.Commit();

               AdminObjectUpdateResponse<AdminRole> updateResponse = new AdminObjectUpdateResponse<AdminRole>()
              {
                AdminObject = AdminRoleHelper.Instance.Convert(role)
              };

               return updateResponse;
            }
            catch (Exception)
            {
               trans.Rollback();
               throw;
            }
         }
      }
      /// <summary>
      /// This method gets details about a particular Role.
      /// </summary>
      /// <param name="roleid"></param>
      /// <returns></returns>
      public AdminRoleInfoResponse GetRole(string roleid)
      {
         
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();
         // The role is looked up by its string ID; the null check below handles an ID that matches
         // nothing.
         Role role = roleDAO.Get(roleid);

         // An unknown role ID raises a DORDALIXException carrying the "permission not found" resource
         // text, rather than returning an empty response.
         if (role == null)
         {
            throw new DORDALIXException(AdminConsoleResources.ExceptionThinClientPermissionNotFound);
         }

         Galtarix.Common.Security.IIdentityStore identityStore = Galtarix.DORDALIX.Security.SecurityFactory.GetIdentityStore();

         List<Galtarix.Common.Security.IAuthenticationToken> allUsers = identityStore.AllUsers;
         List<Galtarix.Common.Security.IAuthenticationToken> unassociatedUsers = new List<IAuthenticationToken>();
         List<Galtarix.Common.Security.IAuthenticationToken> associatedUsers = new List<IAuthenticationToken>();
         // Every user in the store goes to exactly one list. If the role lists users u1 and u3 and
         // the store holds u1, u2 and u3, Associated is [u1, u3] and Available is [u2].
         IList<string> associatedUserIds = role.AssociatedUsers;
         foreach (Galtarix.Common.Security.IAuthenticationToken u in allUsers)
         {
            if (associatedUserIds.Contains(u.Identity))
            {
               associatedUsers.Add(u);
            }
            else
            {
               unassociatedUsers.Add(u);
            }
         }
         
         List<Galtarix.Common.Security.IGroupToken> allGroups = identityStore.AllGroups;
         List<Galtarix.Common.Security.IGroupToken> unassociatedGroups = new List<IGroupToken>();
         List<Galtarix.Common.Security.IGroupToken> associatedGroups = new List<IGroupToken>();
         // Groups are split the same way, by comparing each group's Identity with the role's
         // AssociatedGroups.
         IList<string> associatedGroupIds = role.AssociatedGroups;
         foreach (Galtarix.Common.Security.IGroupToken g in allGroups)
         {
            if (associatedGroupIds.Contains(g.Identity))
            {
               associatedGroups.Add(g);
            }
            else
            {
               unassociatedGroups.Add(g);
            }
         }
         
         IEnumerable<ThinClientPermission> unassociatedPermissions = null;

         // The role's permission names are kept in RoleOptionsXml, so they are deserialized here
         // before they can be compared.
         RoleOptions roleop = XmlSerializerUtil.FromXmlDataContract<RoleOptions>(role.RoleOptionsXml);

         //Find permission that associated with this role
         IEnumerable<ThinClientPermission> allPermissions = PermissionConverter.Instance.Values;
         // Each stored permission name is mapped back to its ThinClientPermission value. The
         // Select runs lazily, when FilterAssociations enumerates it.
         IEnumerable<ThinClientPermission> associatedPermissions = roleop.Permissions.Select<string, Galtarix.DORDALIX.Security.ThinClientPermission>((a) => PermissionConverter.Instance.GetEnum(a) );
         // FilterAssociations receives every known permission together with the role's own, and
         // its result fills the available activities.
         unassociatedPermissions = allPermissions.FilterAssociations(associatedPermissions);
       
         AdminRoleInfoResponse response = new AdminRoleInfoResponse()
         {
           AdminObject = AdminRoleHelper.Instance.Convert(role),
           AssociatedUsers = AdminUserHelper.Instance.Convert(associatedUsers),
           AvailableUsers = AdminUserHelper.Instance.Convert(unassociatedUsers),
           AssociatedGroups = AdminGroupHelper.Instance.Convert(associatedGroups),
           AvailableGroups = AdminGroupHelper.Instance.Convert(unassociatedGroups),
            AssociatedActivities = roleop.Permissions.Select(a => new AdminPermission
            {
               DisplayName = PermissionConverter.Instance.GetDisplayName(PermissionConverter.Instance.GetEnum( a )),
               Name = a
            }).ToList(),
            AvailableActivities = unassociatedPermissions.Select(a => new AdminPermission
            {
               DisplayName = PermissionConverter.Instance.GetDisplayName(a),
               Name = a.ToString()
            }).ToList()
         };
         return response;
      }

      /// <summary>
      /// This method deletes a client permission Role.
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      public AdminObjectDeleteResponse<AdminRole> DeleteRole(string id)
      {
         IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

         // The role is fetched and audited before DeleteByPrimaryKey runs, so the audit entry
         // describes the role as it was before it was removed.
         RPReporting.Reporting.CreateAdminAudit().ClientPermissionsRemove( roleDAO.Get( id ) );

         roleDAO.DeleteByPrimaryKey(id);

         return new AdminObjectDeleteResponse<AdminRole>();
      }

      public AdminObjectDeleteResponse<AdminRole> DeleteRoles(List<string> ids)
      {
        // Each ID gets its own DAO, audit entry and delete, and no transaction spans the loop. An
        // exception stops the remaining IDs, but earlier deletions stay in place. An empty list
        // deletes nothing.
        foreach (string id in ids)
        {
          IRoleDAO roleDAO = DAOClassFactory.DefaultClassFactory.GetRoleDAO();

          RPReporting.Reporting.CreateAdminAudit().ClientPermissionsRemove(roleDAO.Get(id));

          roleDAO.DeleteByPrimaryKey(id);
        }

        return new AdminObjectDeleteResponse<AdminRole>();
      }

      public AdminRoleInfoResponse ConfigureRole()
      {
          Galtarix.Common.Security.IIdentityStore identityStore = Galtarix.DORDALIX.Security.SecurityFactory.GetIdentityStore();

          List<Galtarix.Common.Security.IAuthenticationToken> allUsers = identityStore.AllUsers;
          List<Galtarix.Common.Security.IGroupToken> allGroups = identityStore.AllGroups;
          IEnumerable<ThinClientPermission> allPermissions = PermissionConverter.Instance.Values;

          // Every user, group and permission is returned as available. The associated lists and
          // AdminObject keep their default values, because no role is involved.
          AdminRoleInfoResponse response = new AdminRoleInfoResponse()
          {
              AvailableUsers = AdminUserHelper.Instance.Convert(allUsers),
              AvailableGroups = AdminGroupHelper.Instance.Convert( allGroups ),
              AvailableActivities = allPermissions.Select(a => new AdminPermission
              {
                  DisplayName = PermissionConverter.Instance.GetDisplayName(a),
                  Name = a.ToString()
              }).ToList()
          };
          return response;
      }

      #endregion
   }
}
