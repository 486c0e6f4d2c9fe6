/*
 * Data contract for one script that writes into a target variable, with a description and a
 * business-calendar flag. The constructor and the pre-deserialization hook both run Initialize, so
 * every member starts with a non-null default.
 */
using System;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Calculations
{
	[DataContract]
	public class CalculationScript
	{
		#region constructor
		public CalculationScript()
		{
			this.Initialize();
		}

		#endregion 
		#region properties

		[DataMember]
		public String Script
		{
			get;
			set;
		}

		[DataMember]
		public String Description
		{
			get;
			set;
		}

		[DataMember]
		public Variable TargetVariable
		{
			get;
			set;
		}

		[DataMember]
		public Boolean UseBusinessCalendar
		{
			get;
			set;
		}

		#endregion 
		#region OnDeserializing
		/// <summary>
		/// Strings start empty rather than null, and the target variable gets its own identity
		/// object, so callers can read TargetVariable.Identity without a null check.
		/// </summary>
		private void Initialize()
		{
			this.TargetVariable = new Variable();
			this.TargetVariable.Identity = new VariableIdentity();

			this.Description = String.Empty;
			this.Script = String.Empty;

			this.UseBusinessCalendar = false;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
		#endregion
	}
}
