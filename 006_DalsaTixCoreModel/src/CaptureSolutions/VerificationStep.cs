/*
 * Verification step of a capture solution, created disabled with an empty resource list, zero
 * expected duration and no user operation workflow, both by construction and before
 * deserialization.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
    public class VerificationStep : CaptureSolutionStep
    {
		public VerificationStep()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			Enabled = false;
			AssignedResources = new ResourceIdentityCollection();
			ExpectedDuration = new TimeSpan(0);
			UserOperationWorkflow = null;
		}

		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
    }
}
