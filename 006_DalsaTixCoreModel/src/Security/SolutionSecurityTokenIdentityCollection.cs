/*
 * Collection of solution security token identities on the base collection, with no data contract
 * attribute of its own.
 */
namespace DalsaTix.Core.Model.Security
{
    using Enumerations;

    public class SolutionSecurityTokenIdentityCollection : BaseCollection<SolutionSecurityTokenIdentity>
    {
    }
}
