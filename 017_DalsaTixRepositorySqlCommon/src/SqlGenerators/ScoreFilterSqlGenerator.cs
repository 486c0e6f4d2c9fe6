/*
 * Builds the score part of a job query's WHERE clause from a ScoreFilter whose conditions are all
 * joined by one AND or OR operator. Each condition compares JOB.SCORE or FINISHED_JOB.SCORE with
 * its value through an SQL comparison operator, and the whole group sits in one pair of
 * parentheses. The ref flag skipAndStatement is shared with the caller and tells whether a
 * condition already precedes this group.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    #region


    using System;
    using System.Globalization;
    using System.Text;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Common.Validation;
    using System.Diagnostics.CodeAnalysis;


    #endregion

    public class ScoreFilterSqlGenerator
    {
        /// <summary>
        ///  Generates a where clause for activity score filter
        /// </summary>
        /// <param name="useScoreFilter"></param>
        /// <param name="scoreFilter"></param>
        /// <param name="useLiveDB"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "ok")]
        public string GenerateWhereClauseForScoreFilter(bool useScoreFilter, ScoreFilter scoreFilter, bool useLiveDB,
            ref bool skipAndStatement)
        {
            ArgumentValidator.ValidateForNotNull("scoreFilter", scoreFilter);
            StringBuilder strScoreFilter = new StringBuilder();
            string strTableJob = string.Empty;
            // useLiveDB picks the live JOB table or the FINISHED_JOB table, and the caller's FROM
            // clause must name that table.
            if (useLiveDB)
            {
                strTableJob = " JOB.SCORE ";
            }
            else
            {
                strTableJob = " FINISHED_JOB.SCORE ";
            }

            string scoreFilterIndicator = string.Empty;
            string strConjAND = string.Empty;
            bool firstIteration = true;

            // If the filter is off or has no conditions the result is empty and skipAndStatement
            // keeps its value.
            if (useScoreFilter && scoreFilter.Filter.Count > 0)
            {
                scoreFilterIndicator = this.GetLogicalOperator(scoreFilter.ScoreOperator);

                foreach (ScoreFilterInfo scoreFilterInfo in scoreFilter.Filter)
                {
                    if (firstIteration)
                    {
                        // When the caller says nothing precedes, the group opens with only "(" and
                        // the flag is cleared, so the caller's next clause knows it needs an AND.
                        if (skipAndStatement)
                        {
                            strConjAND = " (";
                            skipAndStatement = false;
                        }
                        else
                        {
                            strConjAND = " AND (";
                        }

                        firstIteration = false;
                    }
                    else
                    {
                        strConjAND = scoreFilterIndicator;
                    }

                    // The value is formatted as text with the invariant culture and inserted as
                    // is. For conditions > 10 and < 50 joined by Or, with skipAndStatement false,
                    // the text reads roughly AND ( JOB.SCORE > 10 OR JOB.SCORE < 50 ).
                    strScoreFilter.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2} {3} ", strConjAND,
                        strTableJob, this.GetOperatorType(scoreFilterInfo.Operator), scoreFilterInfo.Value);
                }

                strScoreFilter.Append(")");
            }

            return strScoreFilter.ToString();
        }

        /// <summary>
        /// Gets the operator type.
        /// </summary>
        /// <param name="operatorType">Type of the operator.</param>
        /// <returns></returns>
        private string GetOperatorType(OperatorType operatorType)
        {
            string strOperator = string.Empty;

            // Any operator without its own case becomes "=".
            switch (operatorType)
            {
                case OperatorType.GreaterThan:
                    strOperator = ">";
                    break;
                case OperatorType.GreaterThanEqualTo:
                    strOperator = ">=";
                    break;
                case OperatorType.IN:
                    strOperator = "IN";
                    break;
                case OperatorType.LessThan:
                    strOperator = "<";
                    break;
                case OperatorType.LessThanEqualTo:
                    strOperator = "<=";
                    break;
                case OperatorType.NotEqualTo:
                    strOperator = "<>";
                    break;
                default:
                    strOperator = "=";
                    break;
            }

            return strOperator;
        }

        /// <summary>
        /// Gets the logical operator.
        /// </summary>
        /// <param name="logicalOperatorType">Type of the logical operator.</param>
        /// <returns></returns>
        private string GetLogicalOperator(LogicalOperatorType logicalOperatorType)
        {
            string strLogicaOperator = string.Empty;

            // Maps And and Or to the SQL keywords that join the second and later conditions.
            switch (logicalOperatorType)
            {
                case LogicalOperatorType.And:
                    strLogicaOperator = "AND";
                    break;
                case LogicalOperatorType.Or:
                    strLogicaOperator = "OR";
                    break;
            }

            return strLogicaOperator;
        }
    }
}
