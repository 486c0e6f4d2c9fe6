/*
 * Document review step in a capture solution: Initialize gives it the defaults disabled, an empty
 * resource list, zero expected duration and no user operation workflow.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	public class DocumentReviewStep : CaptureSolutionStep
	{
		public DocumentReviewStep()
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

		/// <summary>
		/// The serializer does not run the constructor, so this hook applies the same defaults
		/// before stored members overwrite them.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
