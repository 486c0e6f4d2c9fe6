/*
 * Extraction step of a capture solution, created disabled with an empty resource list and zero
 * expected duration; unlike the other steps, Initialize leaves UserOperationWorkflow untouched.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
    public class ExtractionStep : CaptureSolutionStep
    {
		public ExtractionStep()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			Enabled = false;
			AssignedResources = new ResourceIdentityCollection();
			ExpectedDuration = new TimeSpan(0);
		}

		/// <summary>
		/// Reapplies the constructor defaults, because deserialization creates the object without
		/// calling its constructor.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
    }
}
