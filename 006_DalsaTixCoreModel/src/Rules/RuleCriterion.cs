/*
 * Holds one rule criterion as five settable strings: start and end parenthesis, operand, operator
 * and logical operator; it has no logic.
 */
namespace DalsaTix.Core.Model.Rules
{
#region Using Directives

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

#endregion

	public class RuleCriterion
	{
		public RuleCriterion() { }

		public string StartParenthesis { get; set; }

		public string EndParenthesis { get; set; }

		public string Operand { get; set; }

		public string Operator { get; set; }

		public string LogicalOperator { get; set; }
	}
}
