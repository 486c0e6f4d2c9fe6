using System.Transactions;

using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Resource
{
    public partial class ResourceReader
    {
        /// <summary>
        /// Fills the GIT settings (user, email address, token) of the repository site, read through the repository.
        /// </summary>
        public void GetGitSettings(GITSettings gitSettings)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                RepositoryFactory.CreateResourceRepository().GetGitSettings(gitSettings);
                transaction.Complete();
            }
        }
    }
}
