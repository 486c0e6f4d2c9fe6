/*
 * Pairs an organization id with its active flag, in the shape GetOrganizationIdForIpaClient
 * returns.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class OrgIdWithStatus
    {
        public int OrganizationId { get; set; }

        public bool IsActive { get; set; }
    }
}
