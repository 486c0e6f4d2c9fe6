using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.CaptureDesign;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using Agility.Sdk.Model.Server;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// This service provides the endpoints used by the capture design 
    /// internal web services.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureDesignService : DefaultSdkServiceBehavior, ICaptureDesignService
    {
        /// <summary>
        /// Gets the names of the basic document groups from the database.
        /// </summary>
        /// <returns>A list of the basic document group names from the database.</returns>
        /// <param name="sessionId">The session identifier.</param>
        /// <exception cref="ServerException">Error reading the basic document group names from the database.</exception>
        public StringCollection GetBasicDocumentGroupNames(string sessionId)
        {
            // Every Core error, including argument errors, is rethrown as a fault by
            // ExceptionHandler, so callers receive faults rather than raw exceptions.
            try
            {
                // A new channel factory is built and disposed on each call; no channel is shared
                // between requests.
                using (var captureDesignService = CoreServicesCommunicator.CreateCoreCaptureDesignServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDesignService captureDesignServiceChannel = captureDesignService.CreateChannel();

                    DalsaTix.Core.Model.StringCollection basicDocumentGroupNamesFromCore = captureDesignServiceChannel.GetBasicDocumentGroupNames(sessionId);
                    Agility.Sdk.Model.Server.StringCollection basicDocumentGroupNamesToReturn = new Agility.Sdk.Model.Server.StringCollection();
                    // A null result from the Core service becomes an empty collection, so callers
                    // never receive null from this method.
                    if (basicDocumentGroupNamesFromCore != null)
                    {
                        // Names are copied from the Core collection type into the SDK collection
                        // type, which is what the SDK contract returns.
                        basicDocumentGroupNamesToReturn.AddRange(basicDocumentGroupNamesFromCore);
                    }
                    return basicDocumentGroupNamesToReturn;

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
		/// <summary>
		/// Get a basic document group and lock it.
		/// </summary>
		/// <param name="sessionId">The ID that represents the current session to the Server.</param>
		/// <returns>The basic document group specified by the unique name specified or null.</returns>
		/// <param name="name">The name of the basic document group to get.</param>
		/// <exception cref="ArgumentNullException">
		/// One of the following occurred:
		/// <ul><li>name is a null reference (Nothing in Visual Basic) or an empty string.</li>
		/// <li>sessionId is a null reference (Nothing in Visual Basic) or an empty string.</li></ul></exception>
		/// <exception cref="ObjectConcurrencyException">
		/// The basic document group is being edited by another user.  Try again later.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		/// The name was not found and identity was not null.
		/// </exception>
		/// <exception cref="ObjectConcurrencyException">Basic document group is being edited by another user.</exception>
		/// <remarks>
		/// <p>This method returns the full basic document group.  The user requesting the basic document group can
		/// then directly edit the object and use the SaveBasicDocumentGroup method to save it to the server.
		/// If the name and identity are both null, it returns a new object with a unique Id set and empty
		/// name and description properties.</p>
		/// </remarks>
		public BasicDocumentGroup GetBasicDocumentGroupForEditing(string sessionId, string name)
        {
            try
            {
                // Only the name is checked here; sessionId is passed to the Core service without a
                // local check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

                using (var captureDesignService = CoreServicesCommunicator.CreateCoreCaptureDesignServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDesignService captureDesignServiceChannel = captureDesignService.CreateChannel();

                    DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup basicDocumentGroupFromCore = captureDesignServiceChannel.GetBasicDocumentGroupForEditing(sessionId, name);
                    BasicDocumentGroup basicDocumentGroupToReturn = null;
                    // A null from the Core service is returned as null instead of an empty group,
                    // so callers must check the result.
                    if (basicDocumentGroupFromCore!=null)
                    {
                        basicDocumentGroupToReturn = new BasicDocumentGroup();
                        // The SDK object is filled from the Core model after it is constructed
                        // instead of wrapping the Core object.
                        basicDocumentGroupToReturn.ConvertFromCoreModel(basicDocumentGroupFromCore);
                    }
                    return basicDocumentGroupToReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

		/// <summary>
		/// Cancel the editing of a basic document group.
		/// </summary>
		/// <param name="sessionId">The ID that represents the current session to the Server.</param>
		/// <param name="basicDocumentGroup">The basic document group to stop editing.</param>
		/// <exception cref="ArgumentNullException">One of the following occurred:
		/// <ul><li>basicDocumentGroup is a null reference (Nothing in Visual Basic).</li>
		/// <li>basicDocumentGroup.Id is a null reference (Nothing in Visual Basic) or an empty string.</li>
		/// <li>sessionId is a null reference (Nothing in Visual Basic) or an empty string.</li></ul>
		/// </exception>
		/// <exception cref="ObjectConcurrencyException">The basic document group is being edited by another user.  
		/// You can choose to save it with a different name.</exception>
		/// <exception cref="ObjectNotFoundException">The basic document group was not found.</exception>
		/// <exception cref="ObjectConcurrencyException">Basic document group is being edited by another user.</exception>
		/// <remarks>
		/// This method should be called whenever an operation to edit a basic document group is aborted to
		/// release the lock on the object.
		/// </remarks>
		public void CancelEditing(string sessionId, BasicDocumentGroup basicDocumentGroup)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("basicDocumentGroup", basicDocumentGroup);
				// An empty Id is rejected as well as null, because the group identity is what the
				// Core service works from.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("basicDocumentGroup.Id", basicDocumentGroup.Id);

				using (var captureDesignService = CoreServicesCommunicator.CreateCoreCaptureDesignServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.ICaptureDesignService captureDesignServiceChannel = captureDesignService.CreateChannel();
					// The SDK group is converted to the Core model and handed to
					// CancelEditing on the Core channel.
					DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup basicDocumentGroupToCreate = basicDocumentGroup.ConvertToCoreModel();
                    captureDesignServiceChannel.CancelEditing(sessionId, basicDocumentGroupToCreate);
                }
			}
			catch (Exception e)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(e);
			}
		}
		/// <summary>
		/// Save a basic document group (new or old).
		/// </summary>
		/// <param name="sessionId">The ID that represents the current session to the Server.</param>
		/// <param name="basicDocumentGroup">The basic document group to save.</param>
		/// <exception cref="ObjectNotFoundException">The basic document group was not found in the database.</exception>
		/// <exception cref="DalsaTix.Common.ValidateConstraintException">
		/// The basic document group has an invalid state, or is assigned an invalid name.
		/// </exception>
		/// <exception cref="ObjectConcurrencyException">
		/// Optimistic Concurrency Exception: Trying to insert a duplicate base document group.
		/// Try again by editing the existing basic document group with the same name.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// One of the following conditions occurred:
		/// <ul><li>basicDocumentGroup is a null reference (Nothing in Visual Basic).</li>
		/// <li>sessionId is a null reference (Nothing in Visual Basic) or an empty string.</li></ul></exception>
		public void SaveBasicDocumentGroup(string sessionId, BasicDocumentGroup basicDocumentGroup)
		{
            try
            {
                // Only null is rejected; the Id is not checked, so new groups without an Id reach
                // the Core service, which handles validation.
                ArgumentValidator.ValidateForNotNull("basicDocumentGroup", basicDocumentGroup);

                using (var captureDesignService = CoreServicesCommunicator.CreateCoreCaptureDesignServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDesignService captureDesignServiceChannel = captureDesignService.CreateChannel();
                    // Conversion happens inside the try block, so a failed conversion is also
                    // reported as a fault.
                    DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup basicDocumentGroupToCreate = basicDocumentGroup.ConvertToCoreModel();
                    captureDesignServiceChannel.SaveBasicDocumentGroup(sessionId, basicDocumentGroupToCreate);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }
    }
}
