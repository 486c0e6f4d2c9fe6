/*
 * Static read-only entry points for document type variants, activity variants, their summaries,
 * field lists and variant searches. Every method opens a TransactionScope created with
 * TransactionScopeOption.Suppress, which in System.Transactions runs the enclosed work outside any
 * ambient transaction the caller holds. Most methods then validate their arguments, create a fresh
 * variant repository from RepositoryFactory, make one repository call, call Complete and return
 * the result unchanged. A few methods combine lookups: the two info builders resolve the latest
 * variant identity, load the full variant and the document type, and merge ignored fields through
 * DocumentTypeVariantHelper, while two others fill in a zero document type version from the
 * capture configuration cache first. No state is kept between calls.
 */
using System;
using System.Resources;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Common.ErrorHandling;
using System.Collections.Generic;
using DalsaTix.Core.Capture;



namespace DalsaTix.Core.DocumentTypeVariants
{
	/// <summary>
	/// provides helper methods to read DocumentTypevariant objects
	/// </summary>
	public static class DocumentTypeVariantReader
	{
		#region Public methods
		/// <summary>
		/// Loads one full document type variant by its identity; a null identity is rejected before
		/// any scope is opened, and a missing variant is returned as whatever the repository gives
		/// back.
		/// </summary>
		public static DocumentTypeVariant GetDocumentTypeVariant(VariantIdentity variantIdentity)
		{
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
			DocumentTypeVariant documentTypeVariant = null;

			// Complete is reached only if the repository read returns normally; if it throws, the
			// scope is disposed without it and the exception reaches the caller.
			using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentTypeVariant = RepositoryFactory.CreateDocumentTypeVariantRepository().GetDocumentTypeVariant(variantIdentity);
				tx.Complete();
			}

			return documentTypeVariant;
		}
		/// <summary>
		/// Returns the specified variants document type variant
		/// </summary>
		/// <param name="variantName">The variants name</param>
		/// <param name="documentTypeId">The variants document type id</param>
		/// <returns>The document type variant</returns>
		public static DocumentTypeVariant GetLatestActiveDocTypeVariant(string variantName, string documentTypeId)
		{
			// Neither argument is validated here, so null or empty names and ids go straight to
			// the repository.
			DocumentTypeVariant documentVariant = null;
			using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentVariant = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestActiveDocumentTypeVariant(variantName, documentTypeId);
				tx.Complete();

			}

			return documentVariant;
		}
		/// <summary>
		/// Gets the latest activity variants for the specified variant
		/// </summary>
		/// <param name="variantIdentity">The variant identity</param>
		/// <returns>The activity variants</returns>
		public static DocumentTypeActivityVariantCollection GetLatestDocumentTypeActivityVariants(VariantIdentity variantIdentity)
		{
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            // The empty collection is replaced by the repository result inside the scope, so the
            // caller gets whatever the repository returns, including null if it returns null.
            DocumentTypeActivityVariantCollection docActVariants = new DocumentTypeActivityVariantCollection(); 
			using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				docActVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestDocumentTypeActivityVariants(variantIdentity);
				tx.Complete();
			}

            return docActVariants;
		}

        /// <summary>
        /// Collects the latest active variants matching the given names across several document
        /// types into one collection; only docTypeIdentities is validated, and variantNames is
        /// passed through untouched.
        /// </summary>
        public static DocumentTypeVariantCollection GetNamedLatestActiveDocVariants(ICollection<string> variantNames, DocumentTypeIdentityCollection docTypeIdentities)
        {
            ArgumentValidator.ValidateForNotNull("docTypeIdentities", docTypeIdentities);
            // Starts empty, so an empty docTypeIdentities yields an empty collection rather than
            // null.
            DocumentTypeVariantCollection namedLatestActiveDocVariants = new DocumentTypeVariantCollection();            
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One repository instance is reused for every document type in the loop instead of
                // being created per call.
                IDocumentTypeVariantRepository docTypeVariantRepository = RepositoryFactory.CreateDocumentTypeVariantRepository();
                foreach (DocumentTypeIdentity item in docTypeIdentities)
                {
                    // A version of 0 is taken as not yet known and is replaced with the version of
                    // the document type found in the capture configuration cache before the query
                    // runs.
                    if (item.Version == 0)
                    {
                        CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                        // The resolved version is written back into the caller's
                        // DocumentTypeIdentity, so the passed-in collection is changed; a second
                        // call with the same objects skips the cache lookup because the version is
                        // no longer 0.
                        item.Version = captureConfigurationReader.GetDocumentTypeFromCache(item, true).Identity.Version;                           
                    }

                    DocumentTypeVariantCollection docTypeVariantCollection = docTypeVariantRepository.GetNamedLatestActiveDocVariants(variantNames, item);
                    // Results are appended in the order of docTypeIdentities, and no duplicates
                    // are removed when two document types or entries yield the same variant.
                    namedLatestActiveDocVariants.AddRange(docTypeVariantCollection);
                }
                                                
                tx.Complete();
            }

            return namedLatestActiveDocVariants;            
        }

        /// <summary>
        /// Thin pass-through for the latest active variant and the variants above it for one
        /// document type; documentTypeId is not validated here.
        /// </summary>
        public static DocumentTypeVariantCollection GetLatestActiveAndAboveDocTypeVariants(string documentTypeId)
        {
            DocumentTypeVariantCollection docVariants = null;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                docVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestActiveAndAboveDocumentTypeVariants(documentTypeId);
                tx.Complete();
            }

            return docVariants;
        }

        /// <summary>
        /// Retrieves the latest version of all variants for the given document type
        /// </summary>
        /// <param name="documentTypeId">Identifier of the document type</param>
        /// <returns>Latest variants for the document type</returns>
        public static DocumentTypeVariantCollection GetLatestDocumentTypeVariants(string documentTypeId)
        {
            // The initial empty collection is overwritten by the repository result, so an empty
            // result depends on what the repository returns.
            DocumentTypeVariantCollection docVariants = new DocumentTypeVariantCollection();
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                docVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestDocumentTypeVariants(documentTypeId);
                tx.Complete();
            }

            return docVariants;
        }

		/// <summary>
		/// Retrieves the Latest version of Variant Identity
		/// </summary>
		/// <param name="documentVariantName">Variant name</param>
		/// <param name="documentTypeId">Document Type Id</param>
		/// <returns>Variant Identity</returns>
		public static VariantIdentity GetLatestDocumentTypeVariantIdentity(string documentVariantName, string documentTypeId)
		{
			// Both strings must be non-null and non-empty before the repository is asked for the
			// latest identity.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
			
			VariantIdentity VarIdentity = null;
			using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Passes 0 as the third argument, the same value the info builders below use for
				// the same lookup.
				VarIdentity = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId, 0);
				tx.Complete();
			}
			
			return VarIdentity;
		}

        /// <summary>
        /// Returns the latest variant summaries for a document type
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity</param>
        public static VariantSummaryCollection GetDocTypeVariants(DocumentTypeIdentity documentTypeIdentity)
        {
            // Returns the latest variant summaries for a document type; a version of 0 is filled
            // in from the capture configuration cache first, exactly as in
            // GetNamedLatestActiveDocVariants.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            VariantSummaryCollection documentTypeVariants = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                if (documentTypeIdentity.Version == 0)
                {
                    CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                    // The cached version is written into the caller's identity object, so it
                    // carries the resolved version after the call returns.
                    documentTypeIdentity.Version = captureConfigurationReader.GetDocumentTypeFromCache(documentTypeIdentity, true).Identity.Version;
                }

                documentTypeVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetLatestDocumentTypeVariantSummaries(documentTypeIdentity);
                tx.Complete();
            }
            return documentTypeVariants;
        }

		/// <summary>
		/// Finds the document variants. passes the provided filter to RepositoryFactory.CreateDocumentTypeVariantRepository().SearchDocumentVariants() 
		/// </summary>
		/// <returns>The SearchArtifactsResult of variant objects</returns>
		/// <param name="documentGroupFilter">The document group filter.</param>
		public static SearchArtifactsResultCollection SearchDocumentVariants(DocumentGroupFilter documentGroupFilter)
        {
            // The filter itself must be non-null; its contents are not checked here and are
            // interpreted entirely by the repository search.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);           
            SearchArtifactsResultCollection searchResults = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                searchResults = RepositoryFactory.CreateDocumentTypeVariantRepository().SearchDocumentVariants(documentGroupFilter);
                tx.Complete();
            }
            return searchResults;
        }


        /// <summary>
        /// Same shape as SearchDocumentVariants but runs the repository's document type search with
        /// the same filter type.
        /// </summary>
        public static SearchArtifactsResultCollection SearchDocumentTypes(DocumentGroupFilter documentGroupFilter)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            SearchArtifactsResultCollection searchResults = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                searchResults = RepositoryFactory.CreateDocumentTypeVariantRepository().SearchDocumentTypes(documentGroupFilter);
                tx.Complete();
            }
            return searchResults;
        }
        
        /// <summary>
        /// Same shape again, running the repository's activity variant search with the given
        /// filter.
        /// </summary>
        public static SearchArtifactsResultCollection SearchActivityVariants(DocumentGroupFilter documentGroupFilter)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);
            SearchArtifactsResultCollection searchResults = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                searchResults = RepositoryFactory.CreateDocumentTypeVariantRepository().SearchActivityVariants(documentGroupFilter);
                tx.Complete();
            }
            return searchResults;
        }

        /// <summary>
        /// Returns the document type variants for document types
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity</param>
        public static VariantSummaryCollection GetAllDocumentTypeVariantSummariesForVersion(DocumentTypeIdentity documentTypeIdentity)
        {
            // Unlike GetDocTypeVariants, this does not resolve a zero version, so the identity's
            // version is sent to the repository exactly as given.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            VariantSummaryCollection documentTypeVariants = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                documentTypeVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetAllDocumentTypeVariantSummariesForVersion(documentTypeIdentity);
                tx.Complete();
            }
            
            return documentTypeVariants;
        }

        /// <summary>
        /// Returns the activity variants for a document variant
        /// </summary>
        /// <param name="variantIdentity">The document Variant identity</param>
        public static ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(VariantIdentity variantIdentity)
        {
            // Returns the activity variant summaries under one document variant; only a non-null
            // identity is required.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);            
            ActivityVariantSummaryCollection activityVariants = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetActivityVariantSummaryCollection(variantIdentity);
                tx.Complete();
            }

            return activityVariants;
        }

		/// <summary>
		/// Finds the maximum version of a document variant for a specified document type
		/// </summary>
		/// <param name="identity">Document variant identity</param>
		/// <returns>Document variant version</returns>
		public static double GetMaximumVariantVersion(VariantIdentity identity)
		{
			// Both the identity and its Id must be present; the returned version stays 0 only if
			// the repository itself returns 0.
			ArgumentValidator.ValidateForNotNull("variantIdentity", identity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity", identity.Id);
			double version = 0;

			using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				version = RepositoryFactory.CreateDocumentTypeVariantRepository().GetMaximumVariantVersion(identity);
				tx.Complete();
			}
			return version;
		}

        /// <summary>
        /// Returns the identity of the resource locking the variant
        /// </summary>
        /// <param name="variantIdentity">The document variant identity</param>
        public static ResourceIdentity IsVariantLocked(VariantIdentity variantIdentity)
        {
            // Despite the name this returns the locking resource's identity rather than a flag;
            // what an unlocked variant yields is decided by the repository.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity", variantIdentity.Id);
            ResourceIdentity lockingResource = new ResourceIdentity();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                lockingResource = RepositoryFactory.CreateDocumentTypeVariantRepository().IsVariantLocked(variantIdentity);
                tx.Complete();
            }
            return lockingResource;
        }

        /// <summary>
        /// Get Variant header details only
        /// </summary>
        /// <param name="documentTypeId">document type Id</param>
        /// <param name="documentVariantName">document VAriant name</param>
        /// <returns>DocumentVariantInfo object</returns>
        public static DocumentVariantInfo GetDocumentTypeVariant(string documentTypeId, string documentVariantName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
            
            DocumentVariantInfo variant = null;            
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDocumentTypeVariantRepository docTypeVariantRepository = RepositoryFactory.CreateDocumentTypeVariantRepository();
                // The lookup and the following full load share one repository instance so both
                // reads run inside the same suppressed scope.
                VariantIdentity varIdentity = docTypeVariantRepository.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId, 0);

                if (varIdentity != null)
                {
                    // The full variant is loaded only to read its header values and its
                    // IgnoredFields list.
                    DocumentTypeVariant docVariant = docTypeVariantRepository.GetDocumentTypeVariant(varIdentity);

                    DalsaTix.Core.Model.Interfaces.Repository.ITransConfigRepository repository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateCaptureConfigurationRepository();

                    // The document type is requested by Id alone; the identity's other properties
                    // keep their defaults, so which version is returned is left to the capture
                    // configuration repository.
                    DocumentType dt = repository.GetDocumentType(
                             new DalsaTix.Core.Model.Capture.DocumentTypeIdentity() { Id = documentTypeId });

                    if (dt != null)
                    {
                        VariantFieldSummaryCollection ignoredFields = new VariantFieldSummaryCollection();

                        // The variant's ignored field list is combined with the document type's
                        // fields by the helper, and the result replaces the empty collection
                        // created just above.
                        ignoredFields = DocumentTypeVariantHelper.GetVariantFieldsWithIgnoredStatusSet(docVariant.IgnoredFields, dt);                                          
                        
                        variant = new DocumentVariantInfo();
                        // Only name, description, valid-from, lock holder and ignored fields are
                        // copied; activity variants and other variant data are not carried into
                        // the info object.
                        variant.Name = docVariant.VariantIdentity.Name;                        
                        variant.Description = docVariant.Description;
                        variant.ValidFrom = docVariant.ValidFrom;
						variant.LockedBy = docVariant.LockedBy;
                        variant.IgnoredFields = ignoredFields;
                    }
                }
                else
                {
                    // Thrown inside the scope, so Complete is skipped and the scope is disposed as
                    // the exception propagates.
                    throw ExceptionHandler.CreateUserException(ErrorCode.NotFoundException, null);
                }

                tx.Complete();
            }

            return variant;
        }     

        /// <summary>
        /// Retrieves the document variant and document type details for a given activity variant
        /// </summary>
        /// <param name="documentTypeId">Id of the document type</param>
        /// <param name="documentVariantName">document Variant Name</param>
        /// <param name="activityVariantName">Activity Variant Name</param>
        /// <returns>ActivityVariantInfo object</returns>
        public static ActivityVariantInfo GetActivityVariant(string documentTypeId, string documentVariantName, string activityVariantName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeId", documentTypeId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("activityVariantName", activityVariantName);
                        
            ActivityVariantInfo variant = null;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IDocumentTypeVariantRepository docTypeVariantRepository = RepositoryFactory.CreateDocumentTypeVariantRepository();
                VariantIdentity varIdentity = docTypeVariantRepository.GetLatestDocumentTypeVariantIdentity(documentVariantName, documentTypeId, 0);

                if (varIdentity != null)
                {                    
                    DocumentTypeVariant docVariant = docTypeVariantRepository.GetDocumentTypeVariant(varIdentity);
                    DocumentTypeActivityVariant docActVariant = null;

                    // Scans every activity variant without stopping, so when several share the
                    // name the last one in the collection wins; the comparison is an exact,
                    // case-sensitive string match.
                    foreach (DocumentTypeActivityVariant actVariants in docVariant.ActivityVariants)
                    {
                        if (activityVariantName == actVariants.ActivityVariantIdentity.Name)
                        {
                            docActVariant = actVariants;
                        }
                    }

                    if (docActVariant != null)
                    {
                        DalsaTix.Core.Model.Interfaces.Repository.ITransConfigRepository repository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateCaptureConfigurationRepository();

                        DocumentType dt = repository.GetDocumentType(
                                 new DalsaTix.Core.Model.Capture.DocumentTypeIdentity() { Id = documentTypeId });

                        if (dt != null)
                        {
                            VariantFieldSummaryCollection ignoredFields = new VariantFieldSummaryCollection();

                            // Ignored fields come from the activity variant, not the document
                            // variant, and are merged against the document type by the same helper
                            // used in GetDocumentTypeVariant.
                            ignoredFields = DocumentTypeVariantHelper.GetVariantFieldsWithIgnoredStatusSet(docActVariant.IgnoredFields, dt);                                                

                            variant = new ActivityVariantInfo();
                            // Only the two variant names and the merged ignored fields are filled
                            // in on the result.
                            variant.DocumentVariantName = docVariant.VariantIdentity.Name;
                            variant.ActivityVariantName = docActVariant.ActivityVariantIdentity.Name;
                            variant.IgnoredFields = ignoredFields;
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NotFoundActivityVariantField, null);
                    }
                }

                tx.Complete();
            }
                // Reached with null when no document variant identity was found, since that case
                // throws nothing.
                return variant;
        }
        

        /// <summary>
        /// Returns the visible fields for a document type's variant
        /// Populates the VariantFieldIdentityCollection with fields that are not bit flagged with the invisible flags in the variant
        /// </summary>
		/// <param name="docTypeId">The document type identifier</param>
		/// <param name="documentVariantName">The document variant name</param>
		/// <param name="variantVersion">The document variant version</param>
		/// <returns>The visible fields for a documenttype variant</returns>
		public static VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string docTypeId, string documentVariantName, double variantVersion)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("docTypeId", docTypeId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariantName", documentVariantName);

			VariantFieldIdentityCollection fields = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                fields = RepositoryFactory.CreateDocumentTypeVariantRepository().GetVisibleDocumentTypeFieldsForVariant(docTypeId, documentVariantName, variantVersion);
                tx.Complete();
            }

            return fields;
        }

        /// <summary>
        /// Returns all the fields for a document type
        /// </summary>
        /// <param name="docTypeId">The document type identifier</param>        
        /// <returns>All the fields for a document type</returns>
        public static VariantFieldIdentityCollection GetDocumentTypeFields(string docTypeId)
        {
            // Lists every field name of a document type without touching any variant; the result
            // is null when the document type is not found and empty when it has no fields.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("docTypeId", docTypeId);            

            VariantFieldIdentityCollection fields = null;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Uses the capture configuration repository directly, and the document type is
                // requested by Id alone as in the info builders.
                DalsaTix.Core.Model.Interfaces.Repository.ITransConfigRepository repository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateCaptureConfigurationRepository();

                DocumentType dt = repository.GetDocumentType(
                         new DalsaTix.Core.Model.Capture.DocumentTypeIdentity() { Id = docTypeId });

                if (dt != null)
                {                    
                    fields = new VariantFieldIdentityCollection();
                                       
                    //Get all document level fields, group-level fields, table fields and table field columns                    
                    foreach (FieldGroup fldGrp in dt.FieldGroups)
                    {
                        foreach (CaptureField fld in fldGrp.Fields)
                        {
                            // Each field in each group is added by its bare name, in group order
                            // and then field order, so names repeated across groups appear more
                            // than once.
                            fields.Add(new VariantFieldIdentity() { Name = fld.Name });

                            //if table field, go to columns
                            if(fld.FieldType == DalsaTix.Core.Model.Enumerations.CaptureFieldType.Table)
                            {
                                foreach(CaptureField col in ((TableField)fld).FieldColumns)
                                {
                                    // Column entries are qualified with the table name; a table
                                    // field Items with columns Qty and Price adds Items, then
                                    // Items.Qty and Items.Price.
                                    fields.Add(new VariantFieldIdentity() { Name = fld.Name + "." + col.Name });
                                }
                            }
                        }
                    }
                }
                // Complete runs whether or not the document type was found, since a missing type
                // just leaves the result null.
                tx.Complete();
            }

            return fields;
        }

        /// <summary>
        /// Gets the identity of document variant versions that are old and should be deleted based on a count to retain from the most recent versioned
        /// </summary>
        /// <param name="numberToRetain">The number of most recent versioned variants to retain in their respectives lineages</param>
        /// <returns>The variant identities of the document variants to be deleted</returns>
        public static VariantIdentityCollection GetDocumentVariantsToDelete(short numberToRetain)
        {
            // numberToRetain is passed through unchecked, so zero or negative values are
            // interpreted by the repository; the retention count applies per variant lineage as
            // described above.
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                var iden = RepositoryFactory.CreateDocumentTypeVariantRepository().GetDocumentVariantsToDelete(numberToRetain);
                tx.Complete();
                // Returning inside the using block is fine because the result is already taken;
                // Dispose then runs as the method exits.
                return iden;
            }
        }

        /// <summary>
        /// Looks up a single variant to delete by its unique id; the id is not validated here, and
        /// a null or empty value goes straight to the repository.
        /// </summary>
        public static VariantIdentity GetDocumentVariantToDelete(string uniqueId)
        {
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository result is returned as is, so a missing match yields whatever that
                // call returns.
                VariantIdentity variantIden = RepositoryFactory.CreateDocumentTypeVariantRepository().GetDocumentVariantToDelete(uniqueId);
                tx.Complete();
                return variantIden;
            }
        }
        #endregion
    }
}
