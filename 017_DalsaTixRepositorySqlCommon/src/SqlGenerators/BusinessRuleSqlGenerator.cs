#region using

using System;
using System.Linq;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Database;
using System.Data;
using DalsaTix.Core.Model.Enumerations;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;

#endregion

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Builds the quoted value lists that go inside SQL IN clauses for rule logging lookups.
    /// </summary>
    public class BusinessRuleSqlGenerator
    {
        /// <summary>
        /// Gets the rule ids from the logging collection as a comma separated list of formatted GUIDs. If there are none,
        /// a quoted blank is returned as a placeholder.
        /// </summary>
        /// <param name="loggingCollection">The logging collection.</param>
        /// <returns></returns>
        public string GetRuleIdsFromLoggingCollection(RuleLoggingConfigCollection  loggingCollection)
        {
            string ruleIds = string.Empty;
            if (loggingCollection != null && loggingCollection.Count > 0)
            {
                ruleIds = string.Join(",",loggingCollection.Select(x => StringHelper.FormatGuid(x.Id)));
            }

            if (string.IsNullOrEmpty(ruleIds))
            {
                // A quoted blank keeps "IN (...)" syntactically valid when there are no ids, and
                // it matches no GUID.
                ruleIds = "' '";
            }

            return ruleIds;
        }

        /// <summary>
        /// Lists only the entries whose Id is null or empty, so rules are matched by name when they
        /// have no id.
        /// </summary>
        public string GetRuleNamesFromLoggingCollection(RuleLoggingConfigCollection loggingCollection)
        {
            string ruleNames = string.Empty;
            if (loggingCollection != null && loggingCollection.Count > 0)
            {
                // Doubling single quotes keeps a name such as O'Neil inside its literal:
                // 'O''Neil'.
                ruleNames = string.Join(",", loggingCollection.Where(l => string.IsNullOrEmpty(l.Id)).Select(x => "'" + (x.Name ?? string.Empty).Replace("'", "''") + "'"));
            }

            if (string.IsNullOrEmpty(ruleNames))
            {
                // Same placeholder as for ids, so an empty or missing collection still yields a
                // valid IN list.
                ruleNames = "' '";
            }

            return ruleNames;
        }
    }
}
