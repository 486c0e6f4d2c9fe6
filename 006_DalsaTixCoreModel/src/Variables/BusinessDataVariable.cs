/*
 * Holds one serializable business data variable and compares it with another version of the same
 * variable. CompareWith builds a ChildArtefactCompareResult. When there is a counterpart, it marks
 * Changed or Same using AreBusinessDataVariablesEqual. When there is none, it marks Added or
 * Removed from the version order and the side this instance sits on. Each side of the result holds
 * a copy from CreateBusinessDataInstance, whose Value, like the values checked for equality, comes
 * from GetBusinessDataVariableValue. Identity is created in the constructor and again before
 * deserialization, so it starts non-null.
 */
namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Compare;
	using DalsaTix.Core.Model.Enumerations;

	#endregion Using Directives

	[DataContract]
	public class BusinessDataVariable
	{
		#region Constructors

		public BusinessDataVariable()
		{
			this.Initialize();
		}

		#endregion Constructors

		#region Properties

		[DataMember]
		public VariableIdentity Identity { get; set; }

		[DataMember]
		public BusinessDataType VariableType { get; set; }

		[DataMember]
		public Object Value { get; set; }

		[DataMember]
		public Int16 DecimalPrecision { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public bool IsDateExpression { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// With no counterpart, the status follows the version order and the side. With
		/// populateLeftsideValue true, version 3 against 2 gives Added and 2 against 3 gives
		/// Removed; with it false, both results flip. Equal versions fall to the else branch, so
		/// they give Removed on the left side and Added on the right.
		/// </summary>
		public ChildArtefactCompareResult CompareWith(BusinessDataVariable businessDataVariableToBeCompared, double version, double versionToCompareWith, Boolean populateLeftsideValue)
		{
			ChildArtefactCompareResult childArtefactCompareResult = new ChildArtefactCompareResult();

			if (businessDataVariableToBeCompared != null)
			{
				if (!AreBusinessDataVariablesEqual(businessDataVariableToBeCompared))
				{
					childArtefactCompareResult.Status = ArtefactCompareResultStatus.Changed;
				}
				else
				{
					childArtefactCompareResult.Status = ArtefactCompareResultStatus.Same;
				}

				// PropertyName is read from Identity.Id on both branches, so Identity must not
				// have been set to null.
				childArtefactCompareResult.PropertyName = this.Identity.Id;
				childArtefactCompareResult.LeftsideValue = this.CreateBusinessDataInstance();
				childArtefactCompareResult.RightsideValue = businessDataVariableToBeCompared.CreateBusinessDataInstance();
			}
			else
			{
				if (populateLeftsideValue)
				{
					if (version > versionToCompareWith)
					{
						childArtefactCompareResult.Status = ArtefactCompareResultStatus.Added;
					}
					else
					{
						childArtefactCompareResult.Status = ArtefactCompareResultStatus.Removed;
					}
				}
				else
				{
					if (version > versionToCompareWith)
					{
						childArtefactCompareResult.Status = ArtefactCompareResultStatus.Removed;
					}
					else
					{
						childArtefactCompareResult.Status = ArtefactCompareResultStatus.Added;
					}
				}

				childArtefactCompareResult.PropertyName = this.Identity.Id;

				// Only the side chosen by populateLeftsideValue gets this variable's copy; the
				// other side stays null.
				if (populateLeftsideValue)
				{
					childArtefactCompareResult.LeftsideValue = this.CreateBusinessDataInstance();
					childArtefactCompareResult.RightsideValue = null;
				}
				else
				{
					childArtefactCompareResult.LeftsideValue = null;
					childArtefactCompareResult.RightsideValue = this.CreateBusinessDataInstance();
				}
			}

			return childArtefactCompareResult;
		}

		/// <summary>
		/// Checks display name, date-expression flag, decimal precision, description and converted
		/// value in that order, and stops at the first difference. Identity.Id and Identity.Name
		/// are not among the checks.
		/// </summary>
		private bool AreBusinessDataVariablesEqual(BusinessDataVariable businessDataVariableTobeComparedWith)
		{
			ArgumentValidator.ValidateForNotNull("businessDataVariableTobeComparedWith", businessDataVariableTobeComparedWith);

			var result = true;

			if (this.Identity.DisplayName != businessDataVariableTobeComparedWith.Identity.DisplayName)
			{
				result = false;
			}
			else if (this.IsDateExpression != businessDataVariableTobeComparedWith.IsDateExpression)
			{
				result = false;
			}
			else if (this.DecimalPrecision != businessDataVariableTobeComparedWith.DecimalPrecision)
			{
				result = false;
			}
			else if ((string.IsNullOrEmpty(this.Description) ? null : this.Description) != (string.IsNullOrEmpty(businessDataVariableTobeComparedWith?.Description) ? null : businessDataVariableTobeComparedWith?.Description))
			{
				// Null and empty descriptions are both turned into null before the check, so ""
				// and null count as the same description.
				result = false;
			}
			else if (!Object.Equals(this.GetBusinessDataVariableValue(), businessDataVariableTobeComparedWith.GetBusinessDataVariableValue()))
			{
				// Both values pass through the same conversion before Object.Equals, so they are
				// compared as converted, not as stored.
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Builds the copy placed in compare results. The copy gets its own VariableIdentity, so
		/// editing the copy's identity does not touch this variable's identity.
		/// </summary>
		private BusinessDataVariable CreateBusinessDataInstance()
		{
			var businessDataVariable = new BusinessDataVariable();
			businessDataVariable.Identity = new VariableIdentity { Id = this.Identity.Id, Version = this.Identity.Version, OwnerId = this.Identity.OwnerId, DisplayName = this.Identity.DisplayName };
			// Compare output shows the display name in Name; the variable's own identity keeps its Name.
			businessDataVariable.Identity.Name = this.Identity.DisplayName;
			businessDataVariable.VariableType = this.VariableType;
			businessDataVariable.Description = this.Description;
			businessDataVariable.DecimalPrecision = this.DecimalPrecision;
			businessDataVariable.IsDateExpression = this.IsDateExpression;
			businessDataVariable.Value = this.GetBusinessDataVariableValue();

			return businessDataVariable;
		}

		/// <summary>
		/// Date expressions are returned as stored. Other values are converted, with
		/// BusinessDataType cast to VariableType by its underlying number.
		/// </summary>
		internal Object GetBusinessDataVariableValue()
		{
			if (!this.IsDateExpression)
			{
				return VariableConverter.ConvertVariableValue(this.Value, (Enumerations.VariableType)this.VariableType);
			}
			else
			{
				return this.Value;
			}
		}

		private void Initialize()
		{
			this.Identity = new VariableIdentity();
		}

		/// <summary>
		/// DataContract deserialization does not run the constructor, so this recreates Identity
		/// before the stored members are read.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
