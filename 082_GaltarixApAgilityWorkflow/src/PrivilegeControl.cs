/*
 * Defines the privilege and role name strings and answers two questions for a business unit. The
 * first is whether the current KTA resource holds a privilege, decided by membership in any group
 * granted that privilege for the unit. The second is which workers belong to the group that stands
 * for a role in the unit. The invoice, business unit and group member readers are created on first
 * use from the service context, or supplied earlier through the setters.
 */
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.ApAgility.Workflow
{
    /// <summary>
    /// These names are passed as the privilege argument of CheckCurrentUserHasPrivilege and through
    /// it to the business unit group lookup.
    /// </summary>
    public static class PrivilegeNames
    {
        public static string ApproveInvoices = "approve_invoice";
        public static string CodeInvoices = "code_invoice";
        public static string ProcessExceptions = "process_exception";
        public static string EscalateInvoices = "escalate_invoice";
        public static string IncreaseInvoicePriority = "increase_priority";
        public static string ReassignInvoices = "reassign_invoice";
        public static string ReassignAllInvoices = "reassign_all_invoices";
    }

    public class PrivilegeControl
    {
        private readonly ServiceContext serviceContext;
        private InvoiceDbAccessor invoiceDbAccessor;
        private BusinessUnitDbAccessor businessUnitDbAccessor;
        private GroupMemberReader groupMemberReader;

        public PrivilegeControl(ServiceContext context)
        {
            serviceContext = context;
        }

        /// <summary>
        /// An invoice without a business unit throws a plain Exception here rather than an
        /// AnalyticsException.
        /// </summary>
        public virtual IEnumerable<Worker> SelectWorkersWithRoleForInvoice(int invoiceId, string role)
        {
            IEnumerable<Worker> result = null;
            var businessUnitId = CreateInvoiceReader().GetBusinessUnitId(invoiceId);
            if (businessUnitId.HasValue)
            {
                result = SelectWorkersWithRole(businessUnitId.Value, role);
            }
            else
            {
                throw new Exception("The business unit is not selected for invoice");
            }
            return result;
        }

        /// <summary>
        /// A role with no ID for the unit gives an empty list, not null; otherwise the role ID is
        /// used as a single group ID whose members are returned.
        /// </summary>
        public virtual IEnumerable<Worker> SelectWorkersWithRole(int unitId, string role)
        {
            string roleId = GetRoleId(unitId, role);
            if (roleId == null)
            {
                return new List<Worker>();
            }
            return GetWorkersWithRoles(new string[] { roleId });
        }

        /// <summary>
        /// True as soon as the resource is in one granted group: with groups A and B, B is checked
        /// only if A fails. No granted groups gives false.
        /// </summary>
        public virtual bool CheckCurrentUserHasPrivilege(int unitId, string privilege)
        {
            IEnumerable<string> groups = GetGroupsWithPrivilege(unitId, privilege);
            string resourceId = serviceContext.CurrentResourceId;
            return groups.Any(r => serviceContext.KtaContext.IsResourceInGroup(resourceId, r));
        }

        /// <summary>
        /// These setters replace the lazily created readers; a reader already cached is
        /// overwritten.
        /// </summary>
        public void SetInvoiceDbAccessor(InvoiceDbAccessor accessor)
        {
            this.invoiceDbAccessor = accessor;
        }

        public void SetBusinessUnitDbAccessor(BusinessUnitDbAccessor accessor)
        {
            this.businessUnitDbAccessor = accessor;
        }

        public void SetGroupMemberReader(GroupMemberReader reader)
        {
            this.groupMemberReader = reader;
        }

        private IEnumerable<string> GetGroupsWithPrivilege(int unitId, string privilege)
        {
            return CreateBusinessUnitReader().GetGroupsWithPrivilege(unitId, privilege);
        }

        private string GetRoleId(int unitId, string role)
        {
            return CreateBusinessUnitReader().GetRoleId(unitId, role);
        }

        private IEnumerable<Worker> GetWorkersWithRoles(IEnumerable<string> roles)
        {
            return CreateGroupMemberReader().GetMembersOfMultipleGroups(roles);
        }

        /// <summary>
        /// Each Create method returns the cached reader, building it on the first call only.
        /// </summary>
        private InvoiceDbAccessor CreateInvoiceReader()
        {
            return invoiceDbAccessor ?? (invoiceDbAccessor
                = new InvoiceDbAccessor(serviceContext.ApaConnectionProvider));
        }

        private BusinessUnitDbAccessor CreateBusinessUnitReader()
        {
            return businessUnitDbAccessor ?? (businessUnitDbAccessor
                = new BusinessUnitDbAccessor(serviceContext.ApaConnectionProvider));
        }

        private GroupMemberReader CreateGroupMemberReader()
        {
            return groupMemberReader ?? (groupMemberReader
                = new GroupMemberReader(serviceContext.KtaContext));
        }
    }

    /// <summary>
    /// Declared const, so these values are compiled into the code that uses them.
    /// </summary>
    public class RoleNames
    {
        public const string ApManagers = "ap_manager";
        public const string ApProcessors = "ap_processor";
        public const string Approvers = "approver";
        public const string Coders = "coder";
        public const string ExceptionProcessors = "exception_processor";
        public const string AllApUseres = "all_ap_users";
    }
}
