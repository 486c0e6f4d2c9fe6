/*
 * Typed collection of DotNetActivity items built on BaseCollection.
 */
namespace DalsaTix.Core.Model.Activities
{
    public class DotNetActivityCollection : BaseCollection<DotNetActivity>
    {
    }
}
