/*
 * Keeps a list of rule inputs in step with variables, matching entries by Id after trimming
 * whitespace. The two ConvertFromVariables overloads add an input for each variable whose Id is
 * not yet present, ConvertToVariables builds a fresh variable collection from the inputs, and
 * UpdateFromVariables copies values onto inputs that already match. None of these methods remove
 * inputs, and the convert methods leave existing inputs unchanged.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;

#endregion

namespace DalsaTix.Core.Model.Rules
{
	[CollectionDataContract, Serializable]
	public class RuleInputCollection : BaseCollection<RuleInput>
	{
		#region Public Methods

		public void ConvertFromVariables(VariableCollection existingVariables)
		{
			if (existingVariables != null)
			{
				foreach (var var in existingVariables)
				{
					// Ids are compared after trimming, so an existing input " rate" matches a
					// variable "rate" and no duplicate is added.
					RuleInput ruleInput = this.Find(delegate(RuleInput x) { return x.Id.Trim() == var.Identity.Id.Trim(); });
					if (ruleInput == null)
					{
						// Adding new one

						ruleInput = new RuleInput();
						ruleInput.Id = var.Identity.Id;
						ruleInput.Scope = SourceControlType.None;
						ruleInput.BaseVariableType = var.BaseVariableType;
						this.Add(ruleInput);
					}
				}
			}
		}

		/// <summary>
		/// Identity-only overload: it has no base type to copy, so new inputs keep their default
		/// BaseVariableType.
		/// </summary>
		public void ConvertFromVariables(VariableIdentityCollection existingVariables)
		{
			if (existingVariables != null)
			{
				foreach (var var in existingVariables)
				{
					RuleInput ruleInput = this.Find(
						delegate(RuleInput x) { return x.Id.Trim() == var.Id.Trim(); });
					if (ruleInput == null)
					{
						// Adding new one

						ruleInput = new RuleInput();
						ruleInput.Id = var.Id;
						ruleInput.Scope = SourceControlType.None;
						this.Add(ruleInput);
					}
				}
			}
		}

		public VariableCollection ConvertToVariables()
		{
			VariableCollection existingVariables = new VariableCollection();

			foreach (RuleInput ruleInput in this)
			{
				// If two inputs share an Id after trimming, only the first produces a variable.
				Variable variable = existingVariables.Find(
					delegate(Variable x) { return x.Identity.Id.Trim() == ruleInput.Id.Trim(); });
				if (variable == null)
				{
					// Adding new one

					variable = new Variable();
					// Id, DisplayName and Name all take the input Id, since an input carries no
					// separate names.
					variable.Identity = new VariableIdentity()
					{
						Id = ruleInput.Id,
						DisplayName = ruleInput.Id,
						Name = ruleInput.Id
					};
					variable.VariableType = ruleInput.VariableType;
					variable.BaseVariableType = ruleInput.BaseVariableType;
					existingVariables.Add(variable);
				}
			}

			return existingVariables;
		}

		/// <summary>
		/// Only values are copied; inputs with no matching variable keep their previous Value.
		/// </summary>
		public void UpdateFromVariables(VariableCollection existingVariables)
		{
			if (existingVariables != null)
			{
				foreach (var input in this)
				{
					Variable variable = existingVariables.Find(
						delegate(Variable x) { return x.Identity.Id.Trim() == input.Id.Trim(); });
					if (variable != null)
					{
						input.Value = variable.Value;
					}
				}
			}
		}

		public void AddUnique(RuleInput ruleInput)
		{
			if (ruleInput != null)
			{
				// This match is exact with no trimming, so "a " and "a" are both kept.
				if(this.Find(x=>x.Id == ruleInput.Id) == null)
					this.Add(ruleInput);
			}
		}

		#endregion
	}
}
