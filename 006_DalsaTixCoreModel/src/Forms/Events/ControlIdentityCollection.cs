/*
 * A collection type of ControlIdentity items with only a parameterless constructor.
 */
namespace DalsaTix.Core.Model.Forms.Events
{
    public class ControlIdentityCollection : BaseCollection<ControlIdentity>
    {
        public ControlIdentityCollection()
        {
        }
    }
}
