namespace DalsaTix.Core.Model.JobEvaluation
{
    using System;
    using Agility.Common.Validation;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.ProcessAssembly;
    using DalsaTix.Core.Variables;
    
    /// <summary>
    /// Class used to score a job.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class JobScoreEvaluator
    {
        /// <summary>
        /// Processes only the available next timer nodes for evaluating the job score.
        /// </summary>
        /// <param name="nextNodes">Specifies the list of next node of the <paramref name="job"/>.</param> 
        /// <param name="job">Specifies the Job for which processing need to be done.</param>
        public void ProcessAvailableNodesForScoreEvaluation(NodeCollection nextNodes, Job job)
        {
            ArgumentValidator.ValidateForNotNull("nextNodes", nextNodes);
            ArgumentValidator.ValidateForNotNull("job", job);

            // Its bits are replaced with next available node's process identity
            ProcessIdentity processIdentity = new ProcessIdentity();
            // Defaults to the job's own process, which is used when no node sets a score.
            processIdentity = job.ProcessIdentity;
            // Contains the job score of current job
            int jobScore = 0;
            VariableCollection processVariables = new VariableCollection();
            bool scoreAssigned = false;
            Variable jobScoreVariable = null;

            // Evaluate the score for the first available node
            if (nextNodes.Count > 0)
            {
                foreach (Node nextNode in nextNodes)
                {
                    // Only nodes flagged for scoring on availability are considered; when none are
                    // flagged, no score is stored.
                    if (!nextNode.ShouldEvaluateScoreWhenAvailable)
                    {
                        continue;
                    }
                    // Evaluate job score
                    if (!scoreAssigned)
                    {
                        // The process identity is taken from the first qualifying node only; later
                        // nodes reuse it and the variables it loaded.
                        processIdentity = nextNode.Process.Identity;
                    }

                    // GetScore fills processVariables only while the collection is empty, so later
                    // iterations score against the first node's variables.
                    jobScore = this.GetScore(job, processIdentity, processVariables);
                    // When no variables could be loaded, the loop stops before marking the score
                    // assigned, so nothing is written.
                    if ((processVariables == null) || processVariables.Count.Equals(0))
                    {
                        break;
                    }

                    if (!scoreAssigned)
                    {
                        jobScoreVariable = processVariables.FindVariable("JOB_SCORE");
                    }

                    if (jobScoreVariable != null)
                    {
                        // The score variable is updated in memory before it is persisted by
                        // UpdateScore.
                        jobScoreVariable.Value = jobScore;
                    }

                    scoreAssigned = true;
                }

                // Update the score into case
                if (scoreAssigned)
                {
                    // A single write stores the score of the last qualifying node that was
                    // evaluated.
                    this.UpdateScore(job, processIdentity, jobScoreVariable, jobScore);
                }
            }
        }

        /// <summary>
        /// Evaluate the score for a job
        /// </summary>
        /// <param name="job">Specifies the Job to whic the process variables are associated to.
        /// Required by specialze variable which do data retrival from table.</param>
        /// <param name="processIdentity">Specifies the process for which the score to be evaluated.</param>
        /// <param name="processVariables">Specifies the process variables to be used to calculate the score.</param>
        /// <returns>Returns the score to be assigned for the bpm process</returns>
        public int EvaluateScore(Job job, ProcessIdentity processIdentity,
                                 // ReSharper disable once SuggestBaseTypeForParameter
                                 VariableCollection processVariables)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // A null processVariables is replaced by an empty collection, which GetScore fills.
            if (processVariables == null)
            {
                processVariables = new VariableCollection();
            }

            int evaluatedScore = this.GetScore(job, processIdentity, processVariables);

            // Update the score into case
            Variable jobScoreVariable = null;
            if (processVariables != null)
            {
                jobScoreVariable = processVariables.FindVariable("JOB_SCORE");
            }

            this.UpdateScore(job, processIdentity, jobScoreVariable, evaluatedScore);

            return evaluatedScore;
        }

        /// <summary>
        /// Update the score into job
        /// </summary>
        /// <param name="job">Specifies the compiled case.</param>
        /// <param name="processIdentity">Specifies the Process idenity to be updated.</param>
        /// <param name="jobScoreVariable">Job Score Variable to be updated.</param>
        /// <param name="score">Score to be updated</param>
        private void UpdateScore(Job job, ProcessIdentity processIdentity, Variable jobScoreVariable, int score)
        {
            JobWriter jobWriter = new JobWriter();
            VariableFilter filter = new VariableFilter();
            // The filter targets the job score stored against this server, job and case.
            filter.ServerId = DalsaTix.Core.Model.GlobalSettings.ServerId;
            filter.AssociatedCase = job.AssociatedCaseJob;
            filter.JobIdentity = job.JobIdentity;
            filter.VariableIdentity = new VariableIdentity();
            filter.VariableIdentity.Id = job.JobIdentity.Id;
            // Version 0 together with the job's id identifies the score record.
            filter.VariableIdentity.Version = 0;

            // A job without a case falls back to using its own id as the case id.
            if ((filter.AssociatedCase == null) || string.IsNullOrEmpty(filter.AssociatedCase.CaseId))
            {
                filter.AssociatedCase = new Model.CaseProcesses.CaseIdentity();
                filter.AssociatedCase.CaseId = job.Id;
            }

            filter.ProcessIdentity = processIdentity;
            jobWriter.UpdateJobScore(filter, jobScoreVariable, score);
        }

        /// <summary>
        /// Evaluates the score for a job
        /// </summary>
        /// <param name="job">Specifies the Job to whic the process variables are associated to.
        /// Required by specialze variable which do data retrival from table.</param>
        /// <param name="processIdentity">Specifies the process for which the score to be evaluated.</param>
        /// <param name="variables">Specifies the process variables to be used.</param>
        /// <returns>Returns the score of the bpm process.</returns>
        private int GetScore(Job job, ProcessIdentity processIdentity,
                             VariableCollection variables)
        {
            // Get the variables on which the score to be calulcated, only if there are no variables
            if (variables.Count == 0)
            {
                VariableWriter writer = new VariableWriter();
                // Loads the score variables into the caller's collection only when it is empty, so
                // supplied variables are kept as they are.
                writer.GetJobScoreVariables(job, processIdentity, variables);
            }

            // Evaluate the score
            ProcessAssemblyExecutor assemblyExecutor = new ProcessAssemblyExecutor();
            // The score is computed with the same processIdentity that was used to load the
            // variables.
            return assemblyExecutor.EvaluateScore(variables, processIdentity);
        }
    }
}
