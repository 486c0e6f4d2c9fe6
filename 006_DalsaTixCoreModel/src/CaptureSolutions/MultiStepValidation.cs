/*
 * Validation step of a capture solution with one extra serialized flag. Initialize sets every
 * default: the flag true, the step disabled, no assigned resources, zero duration and no workflow.
 * The constructor and the OnDeserializing hook both call it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ok")]
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
	public class MultiStepValidation : CaptureSolutionStep
	{
		public MultiStepValidation()
		{
			this.Initialize();
		}

		/// <summary>
		/// Defaults to true, so when a serialized payload omits this member, completion with
		/// invalid fields stays allowed.
		/// </summary>
		[DataMember]
		public bool AllowActivityCompletionWithInvalidFields
		{ get; set; }

		private void Initialize()
		{
			AllowActivityCompletionWithInvalidFields = true;
			Enabled = false;
			AssignedResources = new ResourceIdentityCollection();
			ExpectedDuration = new TimeSpan(0);
			UserOperationWorkflow = null;
		}

		/// <summary>
		/// Runs before members are read, so values present in the payload replace these defaults.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
