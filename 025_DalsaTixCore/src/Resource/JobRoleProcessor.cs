/*
 * Reads the floating roles of a parent process and adds each one to a job evaluation outcome as a
 * sub-job role that carries the job's variable owner id, creating the outcome's sub-job role
 * collection if it has none.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;


namespace DalsaTix.Core.Resource
{
    public class JobRoleProcessor
    {
        public void AddAllSubJobFloatingRoles(Job job, ProcessIdentity processIdentity, JobEvaluationOutcome jobEvaluationOutcome)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobEvaluationOutcome", jobEvaluationOutcome);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ResourceReader resourceReader = new ResourceReader();

            //Get all floating roles on the Parent process.
            RoleCollection parentFloatingRoles = resourceReader.GetRoleData(processIdentity);

            //Add each floating role on the Parent as a SubJobRole.
            if (jobEvaluationOutcome.SubJobRoles == null)
            {
                // The collection is created only when missing, so any roles already in the outcome
                // are kept and the new ones are added alongside them.
                jobEvaluationOutcome.SubJobRoles = new JobRoleCollection();
            }

            foreach (Role parentFloatingRole in parentFloatingRoles)
            {
                // Each role is paired with the job's VariableOwnerId rather than anything from the
                // process identity, so every role added in this call carries the same owner id.
                jobEvaluationOutcome.SubJobRoles.Add(new JobRole(job.VariableOwnerId, parentFloatingRole));
            }
        }
    }
}
