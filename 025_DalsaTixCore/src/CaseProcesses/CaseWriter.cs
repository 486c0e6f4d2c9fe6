/*
 * Write operations for cases: adding a case role, changing milestone dates and renaming a case
 * reference. Each method validates its arguments, opens a transaction scope with
 * TransactionScopeOption.Required so the write joins an ambient transaction or starts one, calls a
 * single repository method, and completes the scope. If the repository throws, Complete is not
 * reached and the scope is disposed uncompleted.
 */
namespace DalsaTix.Core.CaseProcesses
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Database;
    using DalsaTix.Core;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Variables;
    using System;
    using System.Transactions;

    public class CaseWriter
    {
        #region public methods

        /// <summary>
        /// All three identities must be non-null; their contents are not checked before the
        /// repository call.
        /// </summary>
        public void AddCaseRole(CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateCaseRepository().AddCaseRole(caseIdentity, roleIdentity, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Modifies the milestone date.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="milestone">The milestone.</param>
        /// <param name="milestoneVariable">The variable holding the date.</param>
        public void ModifyMilestoneUsingRef(JobIdentity jobIdentity, JobMilestone milestone, Variable milestoneVariable)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestone", milestone);
            ArgumentValidator.ValidateForNotNull("milestoneVariable", milestoneVariable);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestone", milestone.Name);
            var repository = RepositoryFactory.CreateJobRepository();
            string jobId = jobIdentity.Id;
            string milestoneName = milestone.Name;
            // The value is converted before the scope opens, using the invariant culture, so day
            // and month order does not depend on the server's culture and a value that cannot be
            // converted throws before any write.
            DateTime milestoneValue = Convert.ToDateTime(milestoneVariable.Value, System.Globalization.CultureInfo.InvariantCulture);

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Only the job id, milestone name and converted date reach the repository; the
                // other milestone fields are ignored.
                repository.ModifyMilestone(jobId, milestoneName, milestoneValue);
                scope.Complete();
            }
        }

        /// <summary>
        /// The actual date is taken from the milestone itself, and the resource id is passed along
        /// with the job id and milestone name.
        /// </summary>
        public void ModifyMilestoneActualDateUsingRef(JobIdentity jobIdentity, JobMilestone milestone, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestone", milestone);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestoneName", milestone.Name);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateJobRepository().ModifyMilestoneActualDate(jobIdentity.Id, milestone.Name, resourceIdentity.Id,
                    milestone.ActualDate);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates Case Reference
        /// </summary>
        /// <param name="caseIdentity">The case identity object</param>
        /// <param name="newCaseReference">The new Case Reference</param>
        public void UpdateCaseReference(CaseIdentity caseIdentity, string newCaseReference)
        {
            // The new reference must be non-empty; the case identity is only checked for null and
            // goes to the repository as given.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newCaseReference", newCaseReference);

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateCaseRepository().UpdateCaseReference(caseIdentity, newCaseReference);
                scope.Complete();
            }
        }

        #endregion public methods
    }
}
