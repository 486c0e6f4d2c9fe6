/*
 * Writes capture document type variants and their activity variants by wrapping document type
 * variant repository calls in transaction scopes, and reads current state through
 * DocumentTypeVariantReader and CaptureConfigurationReader. Most edits follow one lock protocol on
 * the document variant. It asks who holds the lock, takes the lock when it is free or held by
 * another resource, and leaves it alone when the caller already holds it. It then releases the
 * lock after the change or on failure, but only when this call took it. A lock conflict from
 * LockVariant becomes a user error meaning the variant was deleted or updated, depending on the
 * operation. Saving into child document types skips children that already have a latest variant of
 * the same name and reports them together in one APPLICATION_DOCUMENT_VARIANT_ALREADY_EXISTS
 * error, raised after the scope has been marked complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.DocumentTypeVariants
{
	/// <summary>
	/// List Capture Document Type Variants & Activity Variants interfaces (DAO pattern)
	/// </summary>
	public class DocumentTypeVariantWriter
	{
		/// <summary>
		/// Add document type variant & actiivty variants
		/// </summary>
		/// <param name="documentTypeVariants">Document Type Variants Collection to add. Should not be null.</param>
		/// <param name="lastModifiedResource"></param>
		/// <returns>Validation Response Data</returns>
		public ProcessImportItemValidationData AddDocumentTypeVariants(DocumentTypeVariantCollection documentTypeVariants, ResourceIdentity lastModifiedResource)
		{
			ArgumentValidator.ValidateForNotNull("documentTypeVariants", documentTypeVariants);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

			// This placeholder is replaced by whatever the repository returns, and that result is
			// handed back only after the scope has been completed and disposed.
			ProcessImportItemValidationData impItemDetails = new ProcessImportItemValidationData();
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				// The whole collection goes to the repository in a single call, so every variant
				// in it is written under the one scope opened here.
				impItemDetails = RepositoryFactory.CreateDocumentTypeVariantRepository().AddDocumentTypeVariants(documentTypeVariants, lastModifiedResource);
				transaction.Complete();
			}
			return impItemDetails;
		}

		/// <summary>
		/// Save Capture Document Type Variant
		/// </summary>
		/// <param name="documentTypeVariant">Document Type Variant</param>
		/// <param name="resource"></param>
		/// <param name="options"></param>
		/// <param name="isImport"></param>
		/// <returns>VariantIdentity</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
		public VariantIdentity SaveDocumentTypeVariant(DocumentTypeVariant documentTypeVariant, ResourceIdentity resource, DocumentVariantOptions options, bool isImport = false)
		{
			ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("options", options);

			// Stays null until the first save inside the scope, and that first save alone decides
			// the returned value.
			VariantIdentity variantIdentity = null;
			// Collects child document types that already carry a latest variant of the same name,
			// so they can be reported together once the scope is finished.
			DocumentTypeCollection childDocumentTypesWithVariant = new DocumentTypeCollection();
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
                // The caller's Id, Name and Version are copied before the first save so each child
                // save below can start again from these values, whatever the earlier saves leave
                // on the shared object.
                VariantIdentity originalDocVariantIdentity = new VariantIdentity {Id = documentTypeVariant.VariantIdentity.Id, Name = documentTypeVariant.VariantIdentity.Name, Version = documentTypeVariant.VariantIdentity.Version};
                // Audit fields and the lock owner are stamped on the caller's object, and these
                // same stamps are carried into every child save because the object is reused.
                documentTypeVariant.LastModifiedByUser = resource.Id;
				documentTypeVariant.LastModifiedDateTime = DateTime.Now;
				documentTypeVariant.LockedBy = resource;
				// This save is for the caller's own document type, and its identity is the one
				// returned even when child saves follow.
				variantIdentity = repository.SaveDocumentTypeVariant(documentTypeVariant, isImport);
				// IncludeInChildren extends the save to every descendant document type in the same
				// document group, as found by GetChildDocumentTypes.
				if (options.IncludeInChildren)
				{
					List<DocumentType> childDocTypes = GetChildDocumentTypes(documentTypeVariant.DocTypeIdentity);
					foreach (DocumentType myDocType in childDocTypes)
					{
						ArgumentValidator.ValidateForNotNull("myDocType", myDocType);
						// Only the child's latest summaries are checked, and names are compared
						// with ==, which is ordinal and case-sensitive; e.g. an existing "Invoice
						// A" blocks saving "Invoice A" but not "invoice a".
						VariantSummary variantSummary = repository.GetLatestDocumentTypeVariantSummaries(myDocType.Identity).FirstOrDefault(summary => summary.VariantIdentity.Name == documentTypeVariant.VariantIdentity.Name);
						// DocTypeIdentity is moved to the child before the existence check, so
						// after the loop the caller's object points at the last child visited,
						// whether or not it was saved.
						documentTypeVariant.DocTypeIdentity = myDocType.Identity;
						if (variantSummary != null)
						{
							// A child that already has the name is not saved; it is collected and
							// reported after the transaction.
							childDocumentTypesWithVariant.Add(myDocType);
						}
						else if (variantSummary == null)
						{
                            // Before each child save, a fresh copy of the original identity is
                            // assigned, so the child's save sees the caller's Id, Name and Version
                            // again.
                            documentTypeVariant.VariantIdentity = new VariantIdentity { Id = originalDocVariantIdentity.Id, Name = originalDocVariantIdentity.Name, Version = originalDocVariantIdentity.Version };
                            repository.SaveDocumentTypeVariant(documentTypeVariant, isImport);
						}
					}
				}
				// Complete runs before the duplicate check, so the parent save and the saves for
				// children that lacked the name are kept even when the error below is thrown.
				transaction.Complete();
			}

			if(childDocumentTypesWithVariant != null && childDocumentTypesWithVariant.Count > 0)
			{
				// The child names are joined with ", " into the error text; e.g. children named B
				// and C give "B, C".
				string[] childDocuments = childDocumentTypesWithVariant
					.Select(doc => doc.Identity.Name).ToArray();

				throw ExceptionHandler.CreateUserException(
					ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_EXISTS, null, string.Join(", ", childDocuments));
			}

			return variantIdentity;
		}

		/// <summary>
		/// Creates a new variant on a document type from plain values, computing its ignored fields
		/// from the requested field summaries; by default the variant is left with LockedBy set to
		/// the caller.
		/// </summary>
		public VariantIdentity AddDocumentTypeVariant(string documentTypeId, string documentVariantName, string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields, ResourceIdentity resource, bool unlockAfterSave = false)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
			ArgumentValidator.ValidateForNotNull("variantFields", variantFields);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			VariantIdentity variantIdentity = null;
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
				CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

				// Only the Id is filled in. The full document type comes from the configuration
				// cache, and its Identity, not this partial one, is what the variant stores.
				DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
				DocumentType docType = captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true);

				DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();
				docTypeVariant.VariantIdentity.Name = documentVariantName;
				// A new variant starts at version 0.0 with a newly generated GUID as its Id.
				docTypeVariant.VariantIdentity.Version = 0.0d;
				docTypeVariant.VariantIdentity.Id = BinaryConverter.GenerateGuid();
				docTypeVariant.Description = description;
				docTypeVariant.ValidFrom = validFrom;
				// Ignored fields are derived from the new variant's initial IgnoredFields, the
				// requested field summaries and the cached document type definition.
				docTypeVariant.IgnoredFields = DocumentTypeVariantHelper.UpdateIgnoredFields(docTypeVariant.IgnoredFields, variantFields, docType);
				docTypeVariant.DocTypeIdentity = docType.Identity;
				docTypeVariant.LastModifiedByUser = resource.Id;
				docTypeVariant.LastModifiedDateTime = DateTime.Now;
				docTypeVariant.LockedBy = resource;

				// isImport is passed as false on this path.
				variantIdentity = repository.SaveDocumentTypeVariant(docTypeVariant, false);
				// Without unlockAfterSave no unlock is issued, and the variant keeps LockedBy set
				// to the caller as stamped above.
				if (unlockAfterSave)
				{
					// Unlocks through the identity returned by the save. The unlock runs its own
					// scope inside this one, before Complete, so it belongs to the same unit of
					// work.
					UnlockVariant(variantIdentity, false, resource);
				}
				transaction.Complete();
			}

			return variantIdentity;
		}

		/// <summary>
		/// Deletes the latest variant with the given name on the document type. The caller's
		/// version is combined with the latest Id and the name to address what is deleted.
		/// </summary>
		public void DeleteDocumentTypeVariant(string documentTypeId, string documentVariantName, double version, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			VariantIdentity variantIdentity = null;
			// Records whether this call took the lock; the catch block releases the lock only when
			// this is true.
			bool unlock = false;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
					// The Id is taken from the latest variant of that name; the version argument
					// has no effect on which Id is used.
					variantIdentity = DocumentTypeVariantReader.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId);
					if (variantIdentity != null)
					{
                        ResourceIdentity resourceVariantLock = DocumentTypeVariantReader.IsVariantLocked(variantIdentity);
						// If no one holds the lock, the caller takes it. If another resource holds
						// it, the next branch tries to take it anyway. If the caller already holds
						// it, neither branch runs and unlock stays false.
						if (resourceVariantLock == null || resourceVariantLock.Id == null)
						{
							LockVariant(variantIdentity, resource);
							unlock = true;
						}
						else if (!StringHelper.CompareStrings(resourceVariantLock.Id, resource.Id))
						{
							try
							{
								LockVariant(variantIdentity, resource); // re-locked in the same transaction
								unlock = true;
							}
							catch (UserException userExc)
							{
								// A conflict reported as
								// APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED is turned into
								// APPLICATION_DOCUMENT_VARIANT_DELETED for the user; any other
								// UserException is rethrown unchanged.
								if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DELETED);
								}
								throw;
							}
						}

						//In case when resource already have a lock for Document Variant we will reuse lock within transaction.
						VariantIdentity docVariantIdentity = new VariantIdentity
						{
							Name = documentVariantName,
							Id = variantIdentity.Id,
							Version = version
						};

						// deleteSpecificVersion is false here. On success no unlock follows,
						// because the variant is being removed.
						repository.DeleteDocumentTypeVariant(docVariantIdentity, false);
					}
					else
					{
						// A name with no latest variant fails before any lock is taken, so
						// variantIdentity is still null and the catch block has nothing to
						// release.
						throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DOESNT_EXIST);
					}

					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (variantIdentity != null && unlock)
				{
					// This unlocks only when this call took the lock. A lock the user already
					// held before this call is kept.
					UnlockVariant(variantIdentity, false, resource);
				}
				// The original exception is rethrown after the conditional unlock.
				throw;
			}
		}

		/// <summary>
		/// Updates one named variant, or every latest variant of the document type when
		/// documentVariantName is null. The same description, validity date and ignored fields are
		/// applied to each variant.
		/// </summary>
		public void UpdateDocumentTypeVariant(string documentTypeId, string documentVariantName, string newDocumentVariantName, string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			VariantIdentity variantIdentity = null;
			// Starts as true, but the loop resets it for each variant before locking. An exception
			// before the loop leaves variantIdentity null, so the catch block unlocks nothing.
			bool unlock = true;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();

					DocumentTypeVariantCollection docTypeVariants = new DocumentTypeVariantCollection();
					// Only null selects all variants. An empty string takes the single-variant
					// path and is looked up as a name.
					if (documentVariantName == null)
					{
						docTypeVariants = DocumentTypeVariantReader.GetLatestDocumentTypeVariants(documentTypeId);
					}
					else
					{
						VariantIdentity docTypeVariantID = DocumentTypeVariantReader.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId);
						if (docTypeVariantID != null)
						{
							docTypeVariants.Add(DocumentTypeVariantReader.GetDocumentTypeVariant(docTypeVariantID));
						}
						else
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DOESNT_EXIST);
						}
					}

					CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
					DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
					// The document type is read once and shared by every variant processed in the
					// loop.
					DocumentType docType = captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true);

					foreach (DocumentTypeVariant docTypeVariant in docTypeVariants)
					{
						// Reset for each variant so the catch block can unlock only the current
						// variant, and only when this call locked it; earlier variants were
						// already unlocked at the end of their own iteration.
						unlock = false;
						variantIdentity = docTypeVariant.VariantIdentity;
						ResourceIdentity resourceVariantLock = DocumentTypeVariantReader.IsVariantLocked(variantIdentity);
						if (resourceVariantLock == null || resourceVariantLock.Id == null)
						{
							LockVariant(variantIdentity, resource);
							unlock = true;
						}
						else if (!StringHelper.CompareStrings(resourceVariantLock.Id, resource.Id))
						{
							try
							{
								LockVariant(variantIdentity, resource); // re-locked in the same transaction
								unlock = true;
							}
							catch (UserException userExc)
							{
								// On update, a lock conflict is reported as
								// APPLICATION_DOCUMENT_VARIANT_UPDATED rather than DELETED.
								if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_UPDATED);
								}
								throw;
							}
						}

						docTypeVariant.Description = description;
						docTypeVariant.ValidFrom = validFrom;
						docTypeVariant.LockedBy = resource;
						// Rebuilds the variant's ignored fields and then recomputes each of its
						// activity variants from the new list.
						UpdateVariantIgnoredFields(docTypeVariant, variantFields, docType);
						// Renaming needs both a specific variant name and a non-empty new name, so
						// the all-variants path never renames anything.
						if (!string.IsNullOrEmpty(documentVariantName) && !string.IsNullOrEmpty(newDocumentVariantName))
						{
							docTypeVariant.VariantIdentity.Name = newDocumentVariantName;
						}
						repository.SaveDocumentTypeVariant(docTypeVariant, false);

						// The lock is released right after each save, still inside the scope, so
						// the next iteration starts without holding the previous variant's lock.
						if (unlock)
						{
							UnlockVariant(variantIdentity, false, resource);
						}
					}
					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (variantIdentity != null && unlock)
				{
					UnlockVariant(variantIdentity, false, resource);
				}
				throw;
			}
		}

		/// <summary>
		/// Adds an activity variant under the latest document variant with the given name. Its
		/// ignored fields start from that document variant's ignored fields combined with
		/// variantFields.
		/// </summary>
		public ActivityVariantIdentity AddActivityVariant(string documentTypeId, string documentVariantName, string activityVariantName, VariantFieldSummaryCollection variantFields, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("activityVariantName", activityVariantName);
			ArgumentValidator.ValidateForNotNull("variantFields", variantFields);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			ActivityVariantIdentity activityVariantIdentity = null;

			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
				DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
				DocumentType docType = captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true);

				// The lookup by name happens inside the scope, so a missing variant throws before
				// anything is written and the scope is never completed.
				VariantIdentity docVariantIdentity = DocumentTypeVariantReader.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId);
				if (docVariantIdentity != null)
				{
					DocumentTypeVariant docMatchedVariant = DocumentTypeVariantReader.GetDocumentTypeVariant(docVariantIdentity);

					DocumentTypeActivityVariant activityVariant = new DocumentTypeActivityVariant();
					// The new activity variant is tied to the latest document variant identity
					// found above.
					activityVariant.DocumentVariantIdentity = docVariantIdentity;
					activityVariant.ActivityVariantIdentity.Name = activityVariantName;
					activityVariant.IgnoredFields = DocumentTypeVariantHelper.UpdateIgnoredFields(docMatchedVariant.IgnoredFields, variantFields, docType);
					// Written through AddActivityVariantUsingActivityVariant, which opens its own
					// scope inside this one; no lock on the document variant is checked or taken
					// on this path.
					activityVariantIdentity = AddActivityVariantUsingActivityVariant(activityVariant);
				}
				else
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DOESNT_EXIST);
				}
				transaction.Complete();
			}

			return activityVariantIdentity;
		}

		/// <summary>
		/// Removes one activity variant, matched by exact name, from the latest document variant of
		/// that name. Locking is handled by DeleteActivityVariantUsingIdentity.
		/// </summary>
		public void DeleteActivityVariant(string documentTypeId, string documentVariantName, string activityVariantName, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("activityVariantName", activityVariantName);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			VariantIdentity variantIdentity = null;
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				variantIdentity = DocumentTypeVariantReader.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId);
				// When no document variant of that name exists, the scope completes without
				// deleting anything and without raising an error.
				if (variantIdentity != null)
				{
					DocumentTypeVariant docTypeVariant = DocumentTypeVariantReader.GetDocumentTypeVariant(variantIdentity);
					bool activityVariantDeleted = false;
					// The break stops at the first name match, so any later activity variant with
					// the same name is left in place.
					foreach (DocumentTypeActivityVariant activityVariant in docTypeVariant.ActivityVariants)
					{
						if (activityVariant.ActivityVariantIdentity.Name == activityVariantName)
						{
							// The identities passed on come from the stored activity variant, not
							// from the caller's strings.
							DeleteActivityVariantUsingIdentity(activityVariant.DocumentVariantIdentity, activityVariant.ActivityVariantIdentity, resource);
							activityVariantDeleted = true;
							break;
						}
					}
					if (!activityVariantDeleted)
					{
						// Raised only when the document variant exists but none of its activity
						// variants has the name.
						throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_ACTIVITY_VARIANT_DOESNT_EXIST);
					}
				}
				transaction.Complete();
			}
		}

		/// <summary>
		/// Updates activity variants for one named document variant, or for every latest variant
		/// when documentVariantName is null. A null or empty activityVariantName selects every
		/// activity variant of each document variant.
		/// </summary>
		public void UpdateActivityVariant(string documentTypeId, string documentVariantName, string activityVariantName, string newActivityVariantName, VariantFieldSummaryCollection variantFields, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			VariantIdentity variantIdentity = null;
			// Same reset rule as in UpdateDocumentTypeVariant: it is cleared per variant in the
			// loop, and variantIdentity stays null until then.
			bool unlock = true;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
					DocumentTypeVariantCollection docTypeVariants = new DocumentTypeVariantCollection();
					// Only null selects all document variants; an empty string is looked up as a
					// name and fails with DOESNT_EXIST when no such variant exists.
					if (documentVariantName == null)
					{
						docTypeVariants = DocumentTypeVariantReader.GetLatestDocumentTypeVariants(documentTypeId);
					}
					else
					{
						VariantIdentity docTypeVariantID = DocumentTypeVariantReader.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId);
						if (docTypeVariantID != null)
						{
							docTypeVariants.Add(DocumentTypeVariantReader.GetDocumentTypeVariant(docTypeVariantID));
						}
						else
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DOESNT_EXIST);
						}
					}

					CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
					DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId };
					DocumentType docType = captureReader.GetDocumentTypeFromCache(documentTypeIdentity, true);

					foreach (DocumentTypeVariant docTypeVariant in docTypeVariants)
					{
						// Reset before locking each document variant so the catch block only
						// releases a lock this call took on the current one.
						unlock = false;
						variantIdentity = docTypeVariant.VariantIdentity;
						ResourceIdentity resourceVariantLock = DocumentTypeVariantReader.IsVariantLocked(variantIdentity);
						if (resourceVariantLock == null || resourceVariantLock.Id == null)
						{
							LockVariant(variantIdentity, resource);
							unlock = true;
						}
						else if (!StringHelper.CompareStrings(resourceVariantLock.Id, resource.Id))
						{
							try
							{
								LockVariant(variantIdentity, resource); // re-locked in the same transaction
								unlock = true;
							}
							catch (UserException userExc)
							{
								if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_UPDATED);
								}
								throw;
							}
						}

						// Records whether this document variant had at least one selected activity
						// variant.
						bool achivityVariantFound = false;
						foreach (DocumentTypeActivityVariant activityVariant in docTypeVariant.ActivityVariants)
						{
							// With activityVariantName null and three activity variants, all three
							// are updated; with a name, only the exact matches are.
							if (String.IsNullOrEmpty(activityVariantName) || activityVariant.ActivityVariantIdentity.Name == activityVariantName)
							{
								// Renaming needs the document, activity and new names all
								// non-empty, so bulk updates never rename.
								if (!string.IsNullOrEmpty(documentVariantName) && !string.IsNullOrEmpty(activityVariantName) && !string.IsNullOrEmpty(newActivityVariantName))
								{
									activityVariant.ActivityVariantIdentity.Name = newActivityVariantName;
								}
								// Each selected activity variant gets ignored fields derived from
								// its document variant's current ignored fields plus
								// variantFields.
								activityVariant.IgnoredFields = DocumentTypeVariantHelper.UpdateIgnoredFields(docTypeVariant.IgnoredFields, variantFields, docType);
								repository.UpdateActivityVariant(activityVariant);
								achivityVariantFound = true;
							}
						}
						// Checked per document variant. In the all-variants path, one variant with
						// no matching activity variant, including one with none at all, aborts the
						// whole update before Complete.
						if (!achivityVariantFound)
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_ACTIVITY_VARIANT_NOT_FOUND);
						}

						// Released inside the loop once this document variant's activity variants
						// have all been updated.
						if (unlock)
						{
							UnlockVariant(variantIdentity, false, resource);
						}
					}
					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (variantIdentity != null && unlock)
				{
					UnlockVariant(variantIdentity, false, resource);
				}
				throw;
			}
		}

		/// <summary>
		/// Delete Document Type Variant
		/// </summary>
		public void DeleteDocumentTypeVariantUsingIdentity(VariantIdentity variantIdentity, ResourceIdentity resource, bool deleteSpecificVersion, bool forceDelete)
		{
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			// The lock holder is read before the scope opens, so this read is not part of the
			// transaction below.
			ResourceIdentity deleteResourceId = DocumentTypeVariantReader.IsVariantLocked(variantIdentity);
			bool unlock = false;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					// The lock protocol is skipped entirely for a forced delete.
					if (!forceDelete)
					{
						if (deleteResourceId == null || deleteResourceId.Id == null)
						{
							LockVariant(variantIdentity, resource);
							unlock = true;
						}
						else if (!StringHelper.CompareStrings(deleteResourceId.Id, resource.Id))
						{
							try
							{
								LockVariant(variantIdentity, resource); // re-locked in the same transaction
								unlock = true;
							}
							catch (UserException userExc)
							{
								// A conflict on delete becomes
								// APPLICATION_DOCUMENT_VARIANT_DELETED; other UserException codes
								// are rethrown unchanged.
								if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DELETED);
								}
								throw;
							}
						}
					}
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
					// No unlock follows on success, because the variant is being removed.
					repository.DeleteDocumentTypeVariant(variantIdentity, deleteSpecificVersion);

					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (!forceDelete && unlock)
				{
					// A forced delete never takes the lock, so this path never unlocks for it.
					UnlockVariant(variantIdentity, false, resource);
				}
				throw;
			}
		}

		/// <summary>
		/// Copy document type variant using identity
		/// </summary>
		/// <param name="variantIdentity">VariantIdentity</param>
		/// <param name="resource"></param>
		public DocumentTypeVariant CopyDocumentTypeVariant(VariantIdentity variantIdentity, ResourceIdentity resource)
		{
			// Only the identity is checked; resource is passed to the repository as given.
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

			DocumentTypeVariant myDocTypeVariant = null;
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				// The repository produces the copy; this method only wraps that call in its own
				// scope and returns the result.
				myDocTypeVariant = RepositoryFactory.CreateDocumentTypeVariantRepository().CopyDocumentTypeVariant(variantIdentity, resource);
				transaction.Complete();
			}

			return myDocTypeVariant;
		}

		/// <summary>
		/// Copy Activity Variant using identity
		/// </summary>
		/// <param name="documentVariantIdentity">DocumentTypeVariant's VariantIdentity </param>
		/// <param name="activityVariantIdentity">Activity ActivityVariantIdentity</param>
		/// <returns>Activity Variants collection</returns>
		public DocumentTypeActivityVariant CopyActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
		{
			ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);
			ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);

			DocumentTypeActivityVariant myActivityVariant = null;
			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				// The copy comes from the repository using both identities, inside a scope opened
				// just for this call.
				myActivityVariant = RepositoryFactory.CreateDocumentTypeVariantRepository().CopyActivityVariant(documentVariantIdentity, activityVariantIdentity);
				transaction.Complete();
			}

			return myActivityVariant;
		}

		/// <summary>
		/// Add activity variant
		/// </summary>
		/// <param name="activityVariant">document activity variant object</param>
		/// <returns>activity variant identity</returns>
		public ActivityVariantIdentity AddActivityVariantUsingActivityVariant(DocumentTypeActivityVariant activityVariant)
		{
			// There is no argument check here; callers such as AddActivityVariant pass an object
			// they have already built.
			ActivityVariantIdentity myActivityVariantIdentity = null;

			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				// The repository returns the identity of the added activity variant, and that
				// identity is returned once the scope completes.
				myActivityVariantIdentity = RepositoryFactory.CreateDocumentTypeVariantRepository().AddActivityVariant(activityVariant);
				transaction.Complete();
			}

			return myActivityVariantIdentity;
		}

		/// <summary>
		/// Update activity variant
		/// </summary>
		/// <param name="activityVariant">activity variant</param>
		/// <param name="resource"></param>
		public void UpdateActivityVariantUsingActivityVariant(DocumentTypeActivityVariant activityVariant, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			bool unlock = false;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();

					// The lock belongs to the parent document variant, not to the activity variant
					// itself.
					ResourceIdentity updateResource = DocumentTypeVariantReader.IsVariantLocked(activityVariant.DocumentVariantIdentity);
					if (updateResource == null || updateResource.Id == null)
					{
						LockVariant(activityVariant.DocumentVariantIdentity, resource);
						unlock = true;
					}
					else if (!StringHelper.CompareStrings(updateResource.Id, resource.Id))
					{
						try
						{
							LockVariant(activityVariant.DocumentVariantIdentity, resource); // re-locked in the same transaction
							unlock = true;
						}
						catch (UserException userExc)
						{
							if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
							{
								// A conflict on update becomes
								// APPLICATION_DOCUMENT_VARIANT_UPDATED; other UserException codes
								// are rethrown unchanged.
								throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_UPDATED);
							}
							throw;
						}
					}
					repository.UpdateActivityVariant(activityVariant);
					// Released inside the scope once the update has succeeded, and only when this
					// call took the lock.
					if (unlock)
					{
						UnlockVariant(activityVariant.DocumentVariantIdentity, false, resource);
					}
					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (activityVariant.DocumentVariantIdentity != null && unlock)
				{
					// The original exception is rethrown after the conditional unlock.
					UnlockVariant(activityVariant.DocumentVariantIdentity, false, resource);
				}
				throw;
			}
		}

		/// <summary>
		/// Delete activity variant
		/// </summary>
		/// <param name="documentVariantIdentity">document variant identity</param>
		/// <param name="activityVariantIdentity">activity variant identity</param>
		/// <param name="resource"></param>
		public void DeleteActivityVariantUsingIdentity(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);
			ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);
			ArgumentValidator.ValidateForNotNull("resource", resource);

			bool unlock = false;
			try
			{
				using (TransactionScope transaction = TransactionFactory.CreateTransaction())
				{
					IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();

					// As with updates, the lock that guards the delete is the parent document
					// variant's lock.
					ResourceIdentity deleteResource = DocumentTypeVariantReader.IsVariantLocked(documentVariantIdentity);
					if (deleteResource == null || deleteResource.Id == null)
					{
						LockVariant(documentVariantIdentity, resource);
						unlock = true;
					}
					else if (!StringHelper.CompareStrings(deleteResource.Id, resource.Id))
					{
						try
						{
							LockVariant(documentVariantIdentity, resource); // re-locked in the same transaction
							unlock = true;
						}
						catch (UserException userExc)
						{
							if (userExc.ErrorCode.Equals(ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED))
							{
								// A conflict on delete becomes
								// APPLICATION_DOCUMENT_VARIANT_DELETED; other UserException codes
								// are rethrown unchanged.
								throw ExceptionHandler.CreateUserException(ErrorCode.APPLICATION_DOCUMENT_VARIANT_DELETED);
							}
							throw;
						}
					}

					// The parent document variant survives this delete, so its lock is released
					// afterwards instead of being left in place.
					repository.DeleteActivityVariant(documentVariantIdentity, activityVariantIdentity);
					if (unlock)
					{
						UnlockVariant(documentVariantIdentity, false, resource);
					}

					transaction.Complete();
				}
			}
			catch (System.Exception)
			{
				//If something wrong happened during process, we have to unlock DocVariant, so user can operate with this doc variant
				if (documentVariantIdentity != null && unlock)
				{
					UnlockVariant(documentVariantIdentity, false, resource);
				}
				throw;
			}
		}

		/// <summary>
		/// Takes the lock in its own scope. The callers above catch UserException from this call
		/// and look for APPLICATION_DOCUMENT_VARIANT_ALREADY_LOCKED.
		/// </summary>
		public void LockVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateDocumentTypeVariantRepository().LockVariant(variantIdentity, resourceIdentity);
				transaction.Complete();
			}
		}

		/// <summary>
		/// Unlike LockVariant, this also requires both Ids to be non-empty strings. force is passed
		/// straight to the repository, and every call in this class passes false.
		/// </summary>
		public void UnlockVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("VariantIdentity Id", variantIdentity.Id);
			ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);

			using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateDocumentTypeVariantRepository().UnlockVariant(variantIdentity, force, resourceIdentity);
				transaction.Complete();
			}
		}

        /// <summary>
        /// Saves the given variant into each listed child document type that lacks a latest variant
        /// of the same name, and reports the skipped children together at the end.
        /// </summary>
        public void SaveVariantToDocumentTypes(ResourceIdentity resource, DocumentTypeVariant documentTypeVariant, DocumentTypeIdentityCollection childDocumentTypes)
        {
            ArgumentValidator.ValidateForNotNull("selectedVariant", documentTypeVariant);
            ArgumentValidator.ValidateForNotNull("selectedChildTypes", childDocumentTypes);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // Collects both children that already have the name and children whose document type
            // no longer exists, for the single error below.
            DocumentTypeIdentityCollection childDocumentTypesWithVariant = new DocumentTypeIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IDocumentTypeVariantRepository repository = RepositoryFactory.CreateDocumentTypeVariantRepository();
                foreach (DocumentTypeIdentity documentType in childDocumentTypes)
                {
                    ArgumentValidator.ValidateForNotNull("documentType", documentType);
                    // Names are compared with ==, which is ordinal and case-sensitive, against the
                    // child's latest summaries only.
                    VariantSummary variantSummary = repository.GetLatestDocumentTypeVariantSummaries(documentType).FirstOrDefault(summary => summary.VariantIdentity.Name == documentTypeVariant.VariantIdentity.Name);
                    if (variantSummary != null)
                    {
                        childDocumentTypesWithVariant.Add(documentType);
                    }
                    else if (variantSummary == null)
                    {
                        // Activity variant Ids are cleared so no identifiers from the source
                        // activity variants go into the child's save.
                        if (documentTypeVariant.ActivityVariants != null && documentTypeVariant.ActivityVariants.Count > 0)
                        {
                            for (int i = 0; i < documentTypeVariant.ActivityVariants.Count; i++)
                            {
                                documentTypeVariant.ActivityVariants[i].ActivityVariantIdentity.Id = null;
                            }
                        }
                        // The variant Id is cleared and the version reset to 0.0, the same
                        // starting version that AddDocumentTypeVariant gives a new variant.
                        documentTypeVariant.VariantIdentity.Id = null;
                        documentTypeVariant.VariantIdentity.Version = 0.0d;
                        documentTypeVariant.LastModifiedByUser = resource.Id;
                        documentTypeVariant.LastModifiedDateTime = DateTime.Now;
                        documentTypeVariant.LockedBy = resource;
                        // The same object is reused for every child, so these fields are set again
                        // in each iteration before its save.
                        documentTypeVariant.DocTypeIdentity = documentType;
                        try
                        {
                            // isImport is false for these saves.
                            repository.SaveDocumentTypeVariant(documentTypeVariant, false);
                        }
                        catch (UserException userExc)
                        {
                            // A child whose document type no longer exists is reported in the same
                            // list as children that already have the variant. Other UserException
                            // codes from the save are rethrown.
                            if ((int)userExc.ErrorCode == (int)ErrorCode.APPLICATION_DOCUMENT_TYPE_DOESNT_EXIST)
                            {
                                childDocumentTypesWithVariant.Add(documentType);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
                // Complete comes before the throw, so saves already made for other children are
                // kept when the scope is disposed.
                transaction.Complete();

                if (childDocumentTypesWithVariant != null && childDocumentTypesWithVariant.Count > 0)
                {
                    // The error lists the DocumentTypeIdentity names; e.g. children X and Y give
                    // "X, Y".
                    string[] childDocuments = childDocumentTypesWithVariant
                        .Select(doc => doc.Name).ToArray();

                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.APPLICATION_DOCUMENT_VARIANT_ALREADY_EXISTS, null, string.Join(", ", childDocuments));
                }
            }
        }

		#region Private Methods
		/// <summary>
		/// Rebuilds the variant's ignored fields from an empty collection rather than from its
		/// current IgnoredFields. The result is then the input used for every activity variant's
		/// recomputation.
		/// </summary>
		private void UpdateVariantIgnoredFields(DocumentTypeVariant variant, VariantFieldSummaryCollection variantFields, DocumentType documentType)
		{
			variant.IgnoredFields = DocumentTypeVariantHelper.UpdateIgnoredFields(new VariantFieldCollection(), variantFields, documentType);
			foreach (DocumentTypeActivityVariant activity in variant.ActivityVariants)
			{
				activity.IgnoredFields = DocumentTypeVariantHelper.UpdateIgnoredFields(activity.IgnoredFields, variant.IgnoredFields, documentType);
			}
		}

		/// <summary>
		/// Returns every document type in the same document group whose parent chain reaches the
		/// given type, keeping the first one seen for each name.
		/// </summary>
		private DocumentTypeCollection GetChildDocumentTypes(DocumentTypeIdentity documentTypeIdentity)
		{
			CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

			Dictionary<string, DocumentType> dicChildDocumentTypes = new Dictionary<string, DocumentType>();

			//get all the document types for the current document type's document group
			DocumentGroupIdentity docGroupIdentity = captureReader.GetDocumentGroupIdentity(documentTypeIdentity);
			// Only the given type's own document group is searched, so descendants are looked for
			// in that group alone.
			DocumentGroup docGroup = captureReader.GetDocumentGroup(docGroupIdentity);

			//Get all child document types for given document type
			foreach (DocumentType docType in docGroup.DocumentTypes)
			{
				// IsChildDocument walks the whole parent chain, so grandchildren and deeper
				// descendants are included, not only direct children.
				if (IsChildDocument(docGroup, documentTypeIdentity, docType))
				{
					// Object does not exist in the dictionary. Add it!
					DocumentType found;
					// Duplicates are removed by Name, not Id; e.g. two descendants both named
					// Letter give one entry, the first in group order.
					if (!dicChildDocumentTypes.TryGetValue(docType.Name, out found))
					{
						dicChildDocumentTypes.Add(docType.Name, docType);
					}
				}
			}

			// The kept types are copied out of the dictionary into the collection type that
			// callers expect.
			DocumentTypeCollection resultCollection = new DocumentTypeCollection();
			foreach (string key in dicChildDocumentTypes.Keys)
			{
				resultCollection.Add(dicChildDocumentTypes[key]);
			}

			return resultCollection;
		}

		/// <summary>
		/// Function to find the Child document types for the given doc type
		/// </summary>
		/// <returns></returns>
		private bool IsChildDocument(DocumentGroup documentGroup, DocumentTypeIdentity parentDocTypeIdentiity, DocumentType childDocumentType)
		{
			if (childDocumentType.ParentDocumentType != null)
			{
				if (childDocumentType.ParentDocumentType.Id == parentDocTypeIdentiity.Id)
				{
					return true;
				}
				else
				{
					//Search parents through all document types recursively
					foreach (DocumentType docType in documentGroup.DocumentTypes)
					{
						// Ids are strings compared with ==, so the match is ordinal and
						// case-sensitive.
						if (docType.Identity.Id == childDocumentType.ParentDocumentType.Id)
						{
							return IsChildDocument(documentGroup, parentDocTypeIdentiity, docType);
						}
					}
				}
			}

			// Returns false when the type has no parent, or when the parent's Id matches no
			// document type in the group.
			return false;
		}
		#endregion
	}
}
