/*
 * Three typed collections over BaseCollection, for quick apps, their identities and their
 * summaries; each adds only a parameterless constructor.
 */
namespace DalsaTix.Core.Model.QuickApps
{
    public class QuickAppCollection : BaseCollection<QuickApp>
    {
        public QuickAppCollection() { }
    }

    public class QuickAppIdentityCollection : BaseCollection<QuickAppIdentity>
    {
        public QuickAppIdentityCollection() { }
    }

    public class QuickAppSummaryCollection : BaseCollection<QuickAppSummary>
    {
        public QuickAppSummaryCollection() { }
    }
}
