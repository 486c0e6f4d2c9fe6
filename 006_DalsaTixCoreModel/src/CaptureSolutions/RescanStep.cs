/*
 * Rescan step of a capture solution with five serialized flags, one for each earlier stage it can
 * follow. Initialize clears every flag and applies the shared step defaults. It runs both at
 * construction and before deserialization.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
    public class RescanStep : CaptureSolutionStep
    {
		public RescanStep()
		{
			this.Initialize();
		}

		/// <summary>
		/// Each flag is an independent bool, so any combination can be set, including none.
		/// </summary>
		[DataMember]
		public bool RescanAfterClassification
		{ get; set; }

		[DataMember]
		public bool RescanAfterReview
		{ get; set; }

		[DataMember]
		public bool RescanAfterExtraction
		{ get; set; }

		[DataMember]
		public bool RescanAfterValidation
		{ get; set; } 

		[DataMember]
		public bool RescanAfterVerification
		{ get; set; }

		private void Initialize()
		{
			RescanAfterClassification = false;
			RescanAfterReview = false;
			RescanAfterExtraction = false;
			RescanAfterValidation = false;
			RescanAfterVerification = false;

			Enabled = false;
			AssignedResources = new ResourceIdentityCollection();
			ExpectedDuration = new TimeSpan(0);
			UserOperationWorkflow = null;
		}

		/// <summary>
		/// Initialize runs here because the serializer skips constructors; a payload without a flag
		/// therefore leaves it false.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
    }
}
