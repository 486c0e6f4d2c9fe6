/*
 * Exposes data model operations by forwarding each call to a core data model service over a
 * channel and translating the models in both directions. Every method follows the same path. It
 * validates its arguments, then creates a channel factory from CoreServicesCommunicator inside a
 * using block and opens a channel. It converts SDK arguments with ConvertToCoreModel, calls the
 * matching core operation, and fills a newly created SDK result through ConvertFromCoreModel.
 * Nothing is shared between calls: each call builds and disposes its own factory, and any
 * exception is rethrown as the exception returned by ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Core.Model;
using AutoMapper;
using DalsaTix.Integration.Common.Utilities;
using NameValuePairCollection = Agility.Sdk.Model.NameValuePairCollection;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Each public method implements one IDataModelService operation using the same validate,
	/// convert, call and convert-back wrapper, so a new operation should keep that order.
	/// </summary>
	public class DataModelService : DefaultSdkServiceBehavior, IDataModelService
	{
		/// <summary>
		/// The sample JSON is not validated here and is passed to the core call unchanged, so any
		/// checks on empty or malformed JSON happen in the core service; the result starts as an
		/// empty DataModel and is populated from the core result.
		/// </summary>
		public DataModel CreateDataModelFromJSON(string sessionId, string sampleJSON)
		{
			var sdkResult = new DataModel();

			try
			{
				// The using block disposes the factory when the core call returns and also when it
				// throws, before the catch clause runs.
				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

					var coreResult = channel.CreateDataModelFromJSON(sessionId, sampleJSON);

                    sdkResult.ConvertFromCoreModel(coreResult);
				}

				// Returning inside the try is equivalent to the other methods returning after it,
				// because the catch clause always throws and never falls through.
				return sdkResult;
			}
			catch (Exception ex)
			{
				// ProcessExceptionAsFault builds the exception that is thrown, so callers see that
				// processed exception rather than the original; every method in this class passes
				// true as the second argument.
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
        }

		/// <summary>
		/// Saves the given model in the core service with the release flag passed through
		/// unchanged, and returns the identity the core reports for the saved model.
		/// </summary>
		public DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release)
		{
			var sdkResult = new DataModelIdentity();

			try
			{
				// Validation runs inside the try, so a null model is also routed through
				// ProcessExceptionAsFault instead of escaping as a raw argument exception.
				ArgumentValidator.ValidateForNotNull("dataModel", dataModel);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

                    // The core call receives the object returned by ConvertToCoreModel on the next
                    // line.
                    var dataModelToEdit = new DalsaTix.Core.Model.Server.DataModel(); //cast the Sdk model to a Core model
                    dataModelToEdit = dataModel.ConvertToCoreModel();

                    var coreResult = channel.SaveDataModel(sessionId, dataModelToEdit, release);

                    sdkResult.ConvertFromCoreModel(coreResult);
				}

			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return sdkResult;
		}

        /// <summary>
        /// Loads one model by its identity; the identity must be non-null, but its Id is not
        /// checked here, unlike the lock and unlock operations.
        /// </summary>
        public DataModel GetDataModel(string sessionId, DataModelIdentity dataModelIdentity)
        {
			var sdkResult = new DataModel();

            try
			{
                ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

                    var dataModelIdentityToCall = new DalsaTix.Core.Model.Server.DataModelIdentity();
                    dataModelIdentityToCall = dataModelIdentity.ConvertToCoreModel();

					var coreResult = channel.GetDataModel(sessionId, dataModelIdentityToCall);

                    sdkResult.ConvertFromCoreModel(coreResult);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

            return sdkResult;
        }

		/// <summary>
		/// The filter is optional in this method. A null filter is sent to the core as null rather
		/// than being rejected, and is converted only when present.
		/// </summary>
		public DataModelSummaryCollection GetDataModels(string sessionId, DataModelFilter dataModelFilter)
		{
			var sdkResult = new DataModelSummaryCollection();

			try
			{
				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Server.DataModelFilter dataModelFilterToCall = null;
                    if (dataModelFilter != null)
                    {
                        dataModelFilterToCall = dataModelFilter.ConvertToCoreModel();
                    }

					var coreResult = channel.GetDataModels(sessionId, dataModelFilterToCall);

					sdkResult.ConvertFromCoreModel(coreResult);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return sdkResult;
		}

		/// <summary>
		/// Both the identity and its Id must be present. The null check comes first, so the Id is
		/// never read from a null identity; an empty Id string is rejected the same way as a null
		/// one.
		/// </summary>
		public void LockDataModel(string sessionId, DataModelIdentity dataModelIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();
                    
                    var coreDataModelIdentity = dataModelIdentity.ConvertToCoreModel();
                    channel.LockDataModel(sessionId, coreDataModelIdentity);
                }
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Applies the same identity and Id checks as LockDataModel, and passes the force flag to
		/// the core unlock call without interpreting it.
		/// </summary>
		public void UnlockDataModel(string sessionId, DataModelIdentity dataModelIdentity, bool force)
		{
			try
			{
                ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

					var coreDataModelIdentity = dataModelIdentity.ConvertToCoreModel();
                    channel.UnlockDataModel(sessionId, coreDataModelIdentity, force);

				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        /// <summary>
        /// Returns the version list the core service reports for the given model identity,
        /// converted into an SDK collection.
        /// </summary>
        public DataModelVersionCollection GetDataModelVersions(string sessionId, DataModelIdentity dataModelIdentity)
        {
			var sdkResult = new DataModelVersionCollection();

            try
			{
                ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

                    var dataModelIdentityToCall = dataModelIdentity.ConvertToCoreModel();
					var coreResult = channel.GetDataModelVersions(sessionId, dataModelIdentityToCall);

                    sdkResult.ConvertFromCoreModel(coreResult);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

            return sdkResult;
        }

		/// <summary>
		/// Deletes the model identified by the argument; the identity must be non-null and nothing
		/// is returned on success.
		/// </summary>
		public void DeleteDataModel(string sessionId, DataModelIdentity dataModelIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

                DalsaTix.Core.Model.Server.DataModelIdentity dataModelIdentityToCall = null;

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                {
					var channel = channelFactory.CreateChannel();

                    if (dataModelIdentity != null)
                    {
                        dataModelIdentityToCall = dataModelIdentity.ConvertToCoreModel();
                    }

                    channel.DeleteDataModel(sessionId, dataModelIdentityToCall);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The association filter arrives as a short and is cast to the core
        /// DataModelAssociationsFilter enum without a range check, so any short value, for example
        /// 7, is passed on as-is.
        /// </summary>
        public DataModelAssociationCollection GetDataModelAssociations(string sessionId, DataModelIdentity dataModelIdentity, short dataModelAssociationsFilter)
        {
            var sdkResult = new DataModelAssociationCollection();

            try
			{
                ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

				using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
				{
					var channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Server.DataModelIdentity dataModelIdentityToCall = null;
                    if (dataModelIdentity != null)
                    {
                        dataModelIdentityToCall = dataModelIdentity.ConvertToCoreModel();
                    }
					// C# allows casting an integer to an enum even when no named member has that
					// value, so unknown values reach the core service rather than failing here.
					var coreResult = channel.GetDataModelAssociations(sessionId, dataModelIdentityToCall, (DalsaTix.Core.Model.Enumerations.DataModelAssociationsFilter)dataModelAssociationsFilter);

                    sdkResult.ConvertFromCoreModel(coreResult);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

            return sdkResult;
        }

        /// <summary>
        /// Updates form variables for a data object within a session and returns the resulting
        /// name-value pairs; the target device type is read from the current web request through
        /// WebRequestHelper.
        /// </summary>
        public NameValuePairCollection UpdateDataObjectFormVariables(string sessionId, DataObjectFormVarsUpdate dataObjectFormVarsUpdate)
        {
            var sdkResult = new NameValuePairCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("dataObjectFormVarsUpdate", dataObjectFormVarsUpdate);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();

                    var dataObjectFormVarsUpdateToCall = new DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate();
                    dataObjectFormVarsUpdateToCall = dataObjectFormVarsUpdate.ConvertToCoreModel();

                    var targetDeviceType = WebRequestHelper.GetTargetDeviceType();
                    // This overload passes false as the final argument, while
                    // UpdateDataObjectFormVariables2 passes true for the same parameter.
                    var coreResult = channel.UpdateDataObjectFormVariables(sessionId, dataObjectFormVarsUpdateToCall, targetDeviceType, false);
                    
                    sdkResult.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkResult;
        }

        /// <summary>
        /// Same flow as UpdateDataObjectFormVariables, but it takes no session id from the caller.
        /// </summary>
        public NameValuePairCollection UpdateDataObjectFormVariables2(DataObjectFormVarsUpdate dataObjectFormVarsUpdate)
        {
            var sdkResult = new NameValuePairCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("dataObjectFormVarsUpdate", dataObjectFormVarsUpdate);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();

                    var dataObjectFormVarsUpdateToCall = new DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate();
                    dataObjectFormVarsUpdateToCall = dataObjectFormVarsUpdate.ConvertToCoreModel();

                    var targetDeviceType = WebRequestHelper.GetTargetDeviceType();
                    // string.Empty is sent as the session id and true as the final argument; how
                    // the core handles that combination is decided inside the core service.
                    var coreResult = channel.UpdateDataObjectFormVariables(string.Empty, dataObjectFormVarsUpdateToCall, targetDeviceType, true);
                    
                    sdkResult.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkResult;
        }
    }
}
