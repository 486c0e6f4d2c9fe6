/*
 * Plain data holder pairing a business unit id with its organization id and the active flags of
 * both.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class BusinessUnitIdWithStatus
    {
        public int BusinessUnitId { get; set; }
        public int OrganizationId { get; set; }
        public bool BusinessUnitIsActive { get; set; }
        public bool OrganizationIsActive { get; set; }
    }
}
