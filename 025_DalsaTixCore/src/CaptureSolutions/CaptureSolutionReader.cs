#region Namespaces

using System;

using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;

using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;


#endregion

namespace DalsaTix.Core.CaptureSolutions
{

	/// <summary>
	/// The CaptureSolution reader component.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
	public class CaptureSolutionReader
	{
		/// <summary>
		/// Gets CaptureSolutions
		/// </summary>
		/// <param name="captureSolutionFilter">The CaptureSolution filter.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <returns>CaptureSolutionSummaryCollection</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
		public CaptureSolutionSummaryCollection GetCaptureSolutions(CaptureSolutionFilter captureSolutionFilter, ResourceIdentity resourceIdentity)
		{
			CaptureSolutionSummaryCollection captureSolutions = null;

			// The suppressed scope keeps this read outside any caller's transaction; Complete is
			// still called so the scope ends normally.
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				captureSolutions = RepositoryFactory.CreateCaptureSolutionRepository().GetCaptureSolutions(captureSolutionFilter, resourceIdentity);
				scope.Complete();
			}

			return captureSolutions;
		}

		/// <summary>
		/// Gets the CaptureSolution associated image for a given process identity.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>AssetIdentity</returns>
		public AssetIdentity GetCaptureSolutionImage(ProcessIdentity processIdentity)
		{
			AssetIdentity assetIdentity = null;

			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				assetIdentity = RepositoryFactory.CreateCaptureSolutionRepository().GetCaptureSolutionImage(processIdentity);
				scope.Complete();
			}

			return assetIdentity;
		}

		/// <summary>
		/// Gets the CaptureSolution summary of the specified identity.
		/// </summary>
		/// <param name="captureSolutionIdentity">The CaptureSolution identity.</param>
		/// <returns>CaptureSolutionSummary</returns>
		public CaptureSolutionSummary GetCaptureSolutionSummary(CaptureSolutionIdentity captureSolutionIdentity)
		{
			CaptureSolutionSummary captureSolution = null;

			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				captureSolution = RepositoryFactory.CreateCaptureSolutionRepository().GetCaptureSolutionSummary(captureSolutionIdentity);
				scope.Complete();
			}

			return captureSolution;
		}

		/// <summary>
		/// Gets the CaptureSolution of the specified identity.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="identity">The CaptureSolution identity.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="isExport">Indicates whether CS export is requested.</param>
		/// <returns>
		/// The Capture Solution.
		/// </returns>	
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
		public CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity, ResourceIdentity resourceIdentity, bool isExport)
		{
			CaptureSolution captureSolution = null;

			// Like every read in this class the work runs with the ambient transaction suppressed,
			// so the repository calls and the two service calls do not enlist in, or wait on, any
			// transaction the caller holds.
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				captureSolution = RepositoryFactory.CreateCaptureSolutionRepository().GetCaptureSolution(identity, resourceIdentity);

				// The repository result is dereferenced with no null check, so a solution it
				// cannot find surfaces here as a NullReferenceException. An empty or null server
				// id skips the lookup and leaves the e-mail import settings exactly as stored.
				if (!string.IsNullOrEmpty(captureSolution.EmailImportSettings.OAuthServerIdentity.Id))
				{
					try
					{
						using(var oauthServices = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
						{
							Model.OAuthServer.OAuthServer oAuthServer = oauthServices.CreateChannel().GetOAuthServer(sessionId, captureSolution.EmailImportSettings.OAuthServerIdentity, false);
							captureSolution.EmailImportSettings.OAuthServer = oAuthServer;
							// The identity is replaced with the one the sign-in service returns
							// rather than kept as stored, so later saves carry the service's
							// current form of it.
							captureSolution.EmailImportSettings.OAuthServerIdentity = oAuthServer.Identity;
							// Connected means the server's access token info reports it enabled,
							// not merely that the server record was found.
							captureSolution.EmailImportSettings.IsOAuthServerConnected = oAuthServer.AccessTokenInfo.IsServerEnabled;
						}
					}
					catch (System.Exception)
					{
						captureSolution.EmailImportSettings.IsOAuthServerConnected = false;
					}
				}

				// Associated items are gathered only for export; a plain load leaves
				// AssociatedItems as the repository filled it.
				if (isExport)
				{
					using (var processServiceFactroy = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
					{
						IProcessService processServices = processServiceFactroy.CreateChannel();
						try
						{
							Process process = processServices.GetProcess(sessionId, captureSolution.ProcessIdentity, false);
							ImportExportHelper exportHelper = new ImportExportHelper();
							captureSolution.AssociatedItems = exportHelper.GetAssociatedItemsUsedInProcess(process);
						}
						catch (System.Exception ex)
						{
							// The fault is recognised only by comparing its message text with the
							// localized error string, so any change to that string's wording or to
							// how the process service reports it stops this translation and the
							// raw error is rethrown instead.
							if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.ProcessVersionNotAvailableOnThisMachine))
							{
								// An inactive process version is reported to the user as an export
								// error for the capture solution rather than as a process lookup
								// fault.
								throw ExceptionHandler.CreateUserException(ErrorCode.ExportCaptureSolutionInactiveProcess, null);
							}

							// A bare throw keeps the original stack trace for every other failure.
							throw;
						}
					}
				}

				// Completion is reached only when nothing above has thrown, so the export lookup's
				// exceptions leave the scope uncompleted.
				scope.Complete();
			}

			return captureSolution;
		}

		/// <summary>
		/// Gets the associated artefacts of the specified identity.
		/// </summary>
		/// <param name="identity">The srvice identity.</param>
		/// <param name="allVersions">Indicates whether to get artefacts for all versions or latest ones only
		/// </param>
		/// <returns>
		/// The associated artefacts.
		/// </returns>	
		public CaptureSolutionArtefacts GetAssociatedArtefacts(CaptureSolutionIdentity identity, bool allVersions)
		{
			CaptureSolutionArtefacts artefacts = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				artefacts = RepositoryFactory.CreateCaptureSolutionRepository().GetAssociatedArtefacts(identity, allVersions);
				scope.Complete();
			}

			return artefacts;
		}

		/// <summary>
		/// Checks is the name is in use for another CaptureSolution.
		/// </summary>
		/// <param name="captureSolution">The CaptureSolution.</param>
		public void CheckIsNameInUseForAnotherCaptureSolution(CaptureSolution captureSolution)
		{
			// A null solution is rejected before any scope is opened; the repository check itself
			// decides what happens when the name is taken, and this method returns nothing.
			ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateCaptureSolutionRepository().CheckIsNameInUseForAnotherCaptureSolution(captureSolution.Id, captureSolution.Name);
				scope.Complete();
			}
		}

		/// <summary>
		/// Gets the maximum version of a CaptureSolution.
		/// </summary>
		/// <param name="captureSolutionId">The CaptureSolution identity.</param>
		/// <param name="nextMajorVersion">if set to <c>true</c> [next major version].</param>
		/// <returns>The max CaptureSolution version.</returns>
		public double GetCaptureSolutionMaxVersion(string captureSolutionId, bool nextMajorVersion)
		{
			// The zero start value is only returned if the repository call is not reached, since
			// any exception leaves the method before return.
			double version = 0;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				version = RepositoryFactory.CreateCaptureSolutionRepository().GetCaptureSolutionMaxVersion(captureSolutionId, nextMajorVersion);
				scope.Complete();
			}

			return version;
		}

		/// <summary>
		/// Determines whether [is document group Id locked] [the specified document group Id].
		/// </summary>
		/// <param name="documentGroupIdentity">The document group Id.</param>
		/// <returns>
		/// 	The resource identity returned for the lock of the specified document group.
		/// </returns>
		public ResourceIdentity IsDocumentGroupLocked(DocumentGroupIdentity documentGroupIdentity)
		{
			// Both the identity and its Id must be present; an empty Id is rejected here rather
			// than passed to the repository.
			ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentGroupIdentity", documentGroupIdentity.Id);
			// This placeholder is always overwritten by the repository result, so what the caller
			// receives for an unlocked group is whatever the repository returns, which may be
			// null.
			ResourceIdentity resourceIdentity = new ResourceIdentity();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				resourceIdentity = RepositoryFactory.CreateCaptureSolutionRepository().IsDocumentGroupLocked(documentGroupIdentity);
				scope.Complete();
			}

			return resourceIdentity;
		}

		/// <summary>
		/// Determines whether [is classification group Id locked] [the specified classification group Id].
		/// </summary>
		/// <param name="classificationGroupIdentity">The classification group Id.</param>
		/// <returns>
		/// 	The resource identity returned for the lock of the specified classification group.
		/// </returns>
		public ResourceIdentity IsClassificationGroupLocked(ClassificationGroupIdentity classificationGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity", classificationGroupIdentity.Id);
			// As for document groups, the new instance is only a placeholder and is replaced by
			// the repository's answer.
			ResourceIdentity resourceIdentity = new ResourceIdentity();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				resourceIdentity = RepositoryFactory.CreateCaptureSolutionRepository().IsClassificationGroupLocked(classificationGroupIdentity);
				scope.Complete();
			}

			return resourceIdentity;
		}

		/// <summary>
		/// Determines whether Service is locked.
		/// </summary>
		/// <param name="captureSolutionIdentity">
		/// CaptureSolution Service identity.
		/// </param>
		/// <returns>The resource identity returned for the lock of the CaptureSolution.</returns>
		public ResourceIdentity IsCaptureSolutionLocked(CaptureSolutionIdentity captureSolutionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity", captureSolutionIdentity.Id);
			// The placeholder is replaced by the repository's answer, so the return value may be
			// null when there is no lock.
			ResourceIdentity resourceIdentity = new ResourceIdentity();

			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				resourceIdentity = RepositoryFactory.CreateCaptureSolutionRepository().IsCaptureSolutionLocked(captureSolutionIdentity);
				scope.Complete();
			}

			return resourceIdentity;
		}

		/// <summary>
		/// Determines whether a process artefact is in the CaptureSolution(s).
		/// </summary>
		/// <param name="artefactType">Type of the artefact.</param>
		/// <param name="artefactId">The artefact id.</param>
		/// <returns>The identities of the CaptureSolutions that contain the artefact.
		/// </returns>
		public CaptureSolutionIdentityCollection IsArtefactInCaptureSolution(CaptureSolutionArtefactType artefactType, string artefactId)
		{
			// Only null is rejected for the artefact id; an empty id still reaches the repository.
			ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
			CaptureSolutionIdentityCollection result = null;

			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				result = RepositoryFactory.CreateCaptureSolutionRepository().IsArtefactInCaptureSolution(artefactType, artefactId);
				scope.Complete();
			}

			return result;
		}

		/// <summary>
		/// Returns all the current training document folder ids in the system
		/// </summary>
		/// <returns>A string collection with all the training folder document ids in the system</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "a property is not appropriate")]
		public System.Collections.Specialized.StringCollection GetAllTrainingDocumentsFolderIds()
		{
			// Left unassigned on purpose; the compiler requires the repository call to succeed
			// before the value can be returned.
			System.Collections.Specialized.StringCollection trainingDocumentFolderIds;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				trainingDocumentFolderIds = RepositoryFactory.CreateCaptureSolutionRepository().GetAllTrainingDocumentsFolderIds();

				scope.Complete();
			}

			return trainingDocumentFolderIds;
		}

		/// <summary>
		/// Gets the number of quick capture solutions present in the system.
		/// </summary>
		/// <returns>
		/// The number of quick capture solutions present in the system.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "a property is not appropriate")]
		public int GetNumberOfQuickCaptureSolutions()
		{
			int numberOfQuickCaptureSolutions;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				numberOfQuickCaptureSolutions = RepositoryFactory.CreateCaptureSolutionRepository().GetNumberOfQuickCaptureSolutions();

				scope.Complete();
			}

			return numberOfQuickCaptureSolutions;
		}

		/// <summary>
		/// Reports whether the repository holds a saved record for this identity; the identity is
		/// passed on without any argument check.
		/// </summary>
		public bool HasCaptureSolutionBeenSaved(CaptureSolutionIdentity identity)
		{
			bool result = false;

			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				result = RepositoryFactory.CreateCaptureSolutionRepository().HasCaptureSolutionBeenSaved(identity);
				scope.Complete();
			}

			return result;
		}

		/// <summary>
		/// Return the number of Capture Solutions that have Gen AI classification enabled
		/// </summary>
		/// <returns></returns>
		public int GetNumberOfCaptureSolutionsEnabledForGenAIClassification()
		{
			int numberOfGenAiCaptureSolutions;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// The count comes from the repository method spelled
				// GetNumberOfCaptureSolutionsEnabledForGenAiClassification, which differs in case
				// from this method's name.
				numberOfGenAiCaptureSolutions = RepositoryFactory.CreateCaptureSolutionRepository().GetNumberOfCaptureSolutionsEnabledForGenAiClassification();

				scope.Complete();
			}

			return numberOfGenAiCaptureSolutions;
		}

	}
}
