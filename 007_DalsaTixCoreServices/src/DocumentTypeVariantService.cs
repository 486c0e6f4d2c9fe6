using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using ErrorHandling = DalsaTix.Common.ErrorHandling;
    using Exception = System.Exception;
    #region DocumentTypeVariantService Class Implementation
    /// <summary>
    /// Contains the webservice accesible methods for document type variant service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DocumentTypeVariantService : DefaultServiceBehavior, IDocumentTypeVariantService
    {
        #region Public Methods
        /// <summary>
        /// <para>
        /// Gets the document type variant for the document type id and document type variant name passed.
        /// </para>
        /// Name: GetDocTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// <para>
        /// Returns DocumentVariantInfo docVariant
        /// </para>
        /// </summary>
        /// <returns> <para>
        /// Returns the <see cref="DocumentVariantInfo"/> for the specific key.
        /// </para></returns>
        public DocumentVariantInfo GetDocTypeVariant(string sessionId, string documentTypeId,string documentVariantName)
        {
            DocumentVariantInfo docVariant = null;
            try
            {
                // This read validates only the session, with no document type permission, unlike
                // GetDocumentTypeVariant by identity.
                Users.SessionValidator.Validate(ref sessionId, false);
                docVariant = DocumentTypeVariantReader.GetDocumentTypeVariant(documentTypeId, documentVariantName);
            }
            catch (Exception ex)
            {
                // Every method turns exceptions into service faults this way, so clients receive
                // faults rather than raw exceptions.
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return docVariant;
        }

        /// <summary>
        /// <para>
        /// Saves the document type variant.
        /// </para>
        /// Name: SaveDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes DocumentTypeVariant documentTypeVariant
        /// </para>
        /// Takes DocumentVariantOptions options
        /// <para>
        /// Returns VariantIdentity documentVariantIdentity
        /// </para>
        /// </summary>
        /// <returns> <para>
        /// Returns a <see cref="VariantIdentity"/>.
        /// </para></returns>
        public VariantIdentity SaveDocumentTypeVariant(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentVariantOptions options)
        {
            VariantIdentity documentVariantIdentity = null;
            try
            {
                // The resource identity returned by session validation identifies the calling user
                // for both the checkout check and the writer.
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                ValidateIfExtractionGroupIsCheckedout(sessionId, documentTypeVariant.DocTypeIdentity, resourceIdentity);

                // options are passed through to the writer unchanged.
                documentVariantIdentity = new DocumentTypeVariantWriter().SaveDocumentTypeVariant(documentTypeVariant, resourceIdentity, options);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return documentVariantIdentity;
        }



        /// <summary>
        /// <para>
        /// Adds a document type variant.
        /// </para>
        /// Name: AddDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// Takes string description
        /// Takes DateTime? validFrom
        /// Takes VariantFieldSummaryCollection variantFields
        /// <para>
        /// Returns <see cref="VariantIdentity"/> VariantIdentity
        /// </para>
        /// </summary>
        /// <returns> <para>
        /// Returns a <see cref="VariantIdentity"/>.
        /// </para></returns>
        public VariantIdentity AddDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields)
        {

            VariantIdentity documentVariantIdentity = null;
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                // This runs before the add so that nothing is written when another user holds the
                // group.
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                // The session check and the checkout check must both pass before this line is
                // reached.
                documentVariantIdentity = new DocumentTypeVariantWriter().AddDocumentTypeVariant(documentTypeId, documentVariantName, description, validFrom, variantFields, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return documentVariantIdentity;
        }

        /// <summary>
        /// <para>
        /// Deletes a document type variant.
        /// </para>
        /// Name: DeleteDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// Takes Double version
        /// <para>
        /// Returns Nothing
        /// </para>
        /// </summary>
        public void DeleteDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, double version)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                // The checkout check must come before the delete; once the writer runs, the
                // variant is gone.
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                // version selects which version of the named variant is deleted.
                new DocumentTypeVariantWriter().DeleteDocumentTypeVariant(documentTypeId, documentVariantName, version, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Updates the document type variant.
        /// </para>
        /// Name: UpdateDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// Takes string newDocumentVariantName
        /// Takes string description
        /// Takes DateTime? validFrom
        /// Takes VariantFieldSummaryCollection variantFields
        /// <para>
        /// Returns Nothing
        /// </para>
        /// </summary>
        public void UpdateDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, string newDocumentVariantName, string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);
                // The writer is created before the checkout check but used only after it passes.
                var _documentTypeVariantWriter = new DocumentTypeVariantWriter();

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                // newDocumentVariantName lets this call rename the variant as it updates it.
                _documentTypeVariantWriter.UpdateDocumentTypeVariant(documentTypeId, documentVariantName, newDocumentVariantName, description, validFrom, variantFields, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Gets the activity variant based oon keys passed.
        /// </para>
        /// Name: GetActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// Takes string activityVariantName
        /// <para>
        /// Returns a <see cref="ActivityVariantInfo"/> actInfo
        /// </para>
        /// </summary>
        public ActivityVariantInfo GetActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName)
        {
            // The empty instance is always replaced or an exception is thrown, so callers never
            // receive it as a result.
            ActivityVariantInfo actInfo = new ActivityVariantInfo();
            try
            {
                // Only the session is validated here; no document type read permission is
                // requested.
                Users.SessionValidator.Validate(ref sessionId, false);
                actInfo = DocumentTypeVariantReader.GetActivityVariant(documentTypeId, documentVariantName, activityVariantName);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return actInfo;
        }

        /// <summary>
        /// <para>
        /// Adds a activity variant based on keys passed
        /// </para>
        /// Name: AddActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// <para>
        /// Takes string activityVariantName
        /// </para>
        /// Takes VariantFields variantFields
        /// <para>
        /// Returns <see cref="ActivityVariantIdentity"/> activityVariantIdentity
        /// </para>
        /// </summary>
        public ActivityVariantIdentity AddActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName, VariantFieldSummaryCollection variantFields)
        {
            ActivityVariantIdentity activityVariantIdentity = null;
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                // Adding an activity variant is refused when the document type's group is checked
                // out to another user.
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                activityVariantIdentity = new DocumentTypeVariantWriter().AddActivityVariant(documentTypeId, documentVariantName, activityVariantName, variantFields, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return activityVariantIdentity;
        }

        /// <summary>
        /// <para>
        /// Deletes activity variant based on keys passed.
        /// </para>
        /// Name: DeleteActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// <para>
        /// Takes string activityVariantName
        /// </para>
        /// <para>
        /// Returns Nothing
        /// </para>
        /// </summary>
        public void DeleteActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                // The checkout check runs before the writer deletes anything.
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                new DocumentTypeVariantWriter().DeleteActivityVariant(documentTypeId, documentVariantName, activityVariantName, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Updates activity variant based based on keys passed
        /// </para>
        /// Name: UpdateActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// Takes string documentVariantName
        /// <para>
        /// Takes string activityVariantName
        /// </para>
        /// Takes string newActivityVariantName
        /// Takes VariantFieldSummaryCollection variantFields
        /// <para>
        /// Returns Nothing
        /// </para>
        /// </summary>
        public void UpdateActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName, string newActivityVariantName, VariantFieldSummaryCollection variantFields)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                docTypeIdentity.Id = documentTypeId;
                // The checkout check guards the update before the writer changes the activity
                // variant.
                ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);

                // newActivityVariantName lets the same call rename the activity variant.
                new DocumentTypeVariantWriter().UpdateActivityVariant(documentTypeId, documentVariantName, activityVariantName, newActivityVariantName, variantFields, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Gets the document type variant.
        /// </para>
        /// Name: GetDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes VariantIdentity variantIdentity
        /// </para>
        /// <para>
        /// Returns <see cref="DocumentTypeVariant"/> DocumentTypeVariant
        /// </para>
        /// </summary>
        public DocumentTypeVariant GetDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            DocumentTypeVariant documentTypeVariant = null;
            try
            {
                // Unlike the name-based reads, this read also asks the session validator for
                // document type read permission.
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                documentTypeVariant = DocumentTypeVariantReader.GetDocumentTypeVariant(variantIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return documentTypeVariant;
        }

        /// <summary>
        /// <para>
        /// Gets all the document type variants for a document type.
        /// </para>
        /// Name: GetDocumentTypeVariants
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes DocumentTypeIdentity documentTypeIdentity
        /// </para>
        /// <para>
        /// Returns <see cref="VariantSummaryCollection"/> VariantCollection
        /// </para>
        /// </summary>
        public VariantSummaryCollection GetDocumentTypeVariants(string sessionId, Model.Capture.DocumentTypeIdentity documentTypeIdentity)
        {
            VariantSummaryCollection variantCollection = null;
            try
            {
                // Listing variants requires document type read permission on the session.
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                variantCollection = DocumentTypeVariantReader.GetDocTypeVariants(documentTypeIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return variantCollection;
        }

        /// <summary>
        /// <para>
        /// Copies activity variant based on keys passed
        /// </para>
        /// Name: CopyActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="Model.Capture.Variant.VariantIdentity"/> documentVariantIdentity
        /// </para>
        /// <para>
        /// Takes <see cref="ActivityVariantIdentity"/> activityVariantIdentity
        /// </para>
        /// <para>
        /// Returns <see cref="DocumentTypeActivityVariant"/> activityVariant.
        /// </para>
        /// </summary>
        public DocumentTypeActivityVariant CopyActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            DocumentTypeActivityVariant activityVariant = null;
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled)
                {
                    //Find document type that has this variant.
                    DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(documentVariantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    // Only the id is copied into a fresh identity; if the variant lookup returns
                    // null, this line throws and the call fails as a fault.
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                // The copy goes through without the caller's resource identity, unlike the other
                // writer calls in this service.
                activityVariant = new DocumentTypeVariantWriter().CopyActivityVariant(documentVariantIdentity, activityVariantIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return activityVariant;
        }

        /// <summary>
        /// <para>
        /// Adds a new activity variant to the document type variant.
        /// </para>
        /// Name: AddActivityVariantUsingActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="DocumentTypeActivityVariant"/> activityVariant
        /// </para>
        /// <para>
        /// Returns <see cref="ActivityVariantIdentity"/> actIdentity
        /// </para>
        /// </summary>
        public ActivityVariantIdentity AddActivityVariantUsingActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            ActivityVariantIdentity actIdentity = null;
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled)
                {
                    // The owning document type comes from the variant referenced by the activity
                    // variant, so activityVariant must not be null here.
                    Model.Capture.Variant.DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(activityVariant.DocumentVariantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                // The resource identity is not passed to the writer for this add.
                actIdentity = new DocumentTypeVariantWriter().AddActivityVariantUsingActivityVariant(activityVariant);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return actIdentity;
        }

        /// <summary>
        /// <para>
        /// Updates an activity variant.
        /// </para>
        /// Name: UpdateActivityVariantUsingActivityVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="DocumentTypeActivityVariant"/> activityVariant
        /// </para>
        /// </summary>
        public void UpdateActivityVariantUsingActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled)
                {
                    // The checkout check resolves the document type through the parent variant of
                    // the activity variant being updated.
                    Model.Capture.Variant.DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(activityVariant.DocumentVariantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                new DocumentTypeVariantWriter().UpdateActivityVariantUsingActivityVariant(activityVariant, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

        }

        /// <summary>
        /// <para>
        /// Deletes activity variant from a document type variant.
        /// </para>
        /// Name: DeleteActivityVariantUsingIdentity
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="Model.Capture.Variant.VariantIdentity"/> documentVariantIdentity
        /// </para><para>
        /// Takes <see cref="ActivityVariantIdentity"/> activityVariantIdentity
        /// </para>
        /// </summary>
        public void DeleteActivityVariantUsingIdentity(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled)
                {
                    //Find document type that has this variant.
                    DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(documentVariantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                new DocumentTypeVariantWriter().DeleteActivityVariantUsingIdentity(documentVariantIdentity, activityVariantIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Gets all the activity variants for a document type variant.
        /// </para>
        /// Name: GetActivityVariantSummaryCollection
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="Model.Capture.Variant.VariantIdentity"/> variantIdentity
        /// </para>
        /// <para>
        /// Returns <see cref="ActivityVariantSummaryCollection"/> actCollection
        /// </para>
        /// </summary>
        /// <returns><para>
        /// Returns <see cref="ActivityVariantSummaryCollection"/> actCollection
        /// </para></returns>
        public ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(string sessionId, VariantIdentity variantIdentity)
        {
            ActivityVariantSummaryCollection actCollection = null;
            try
            {
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                actCollection = DocumentTypeVariantReader.GetActivityVariantSummaryCollection(variantIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return actCollection;
        }

        /// <summary>
        /// <para>
        /// Deletes document type variant directly using identity passed. Use with care 
        /// </para>
        /// Name: DeleteDocumentTypeVariantUsingIdentity
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="Model.Capture.Variant.VariantIdentity"/> variantIdentity
        /// </para>
        /// </summary>
        public void DeleteDocumentTypeVariantUsingIdentity(string sessionId, VariantIdentity variantIdentity, bool isRetention = false)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled && !isRetention)
                {
                    //Find document type that has this variant.
                    DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(variantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                // The third argument is always false from this service; only isRetention varies
                // with the caller.
                new DocumentTypeVariantWriter().DeleteDocumentTypeVariantUsingIdentity(variantIdentity, resourceIdentity, false, isRetention);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Copies the document type variant.
        /// </para>
        /// Name: CopyDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="Model.Capture.Variant.VariantIdentity"/> variantIdentity
        /// </para>
        /// <para>
        /// Returns <see cref="DocumentTypeVariant"/> docTypeVariant
        /// </para>
        /// </summary>
        public DocumentTypeVariant CopyDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            DocumentTypeVariant docTypeVariant = null;

            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);
                // The writer is created before the check, but it is only used if the check passes.
                DocumentTypeVariantWriter docTypeVariantWriter = new DocumentTypeVariantWriter();

                //Check if document type is checked in for current user
                if (Model.GlobalSettings.isSourceControlEnabled)
                {
                    //Find document type that has this variant.
                    DocumentTypeVariant variant = DocumentTypeVariantReader.GetDocumentTypeVariant(variantIdentity);
                    Model.Capture.DocumentTypeIdentity docTypeIdentity = new Model.Capture.DocumentTypeIdentity();
                    docTypeIdentity.Id = variant.DocTypeIdentity.Id;
                    ValidateIfExtractionGroupIsCheckedout(sessionId, docTypeIdentity, resourceIdentity);
                }

                docTypeVariant = docTypeVariantWriter.CopyDocumentTypeVariant(variantIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return docTypeVariant;
        }

        /// <summary>
        /// <para>
        /// Gets the latest and not marked as deleted or archived variant for specified docutment type id.
        /// </para>
        /// Name: GetLatestActiveDocumentTypeVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string variantName
        /// </para>
        /// <para>
        /// Takes string documentTypeId
        /// </para>
        /// <para>
        /// Returns <see cref="DocumentTypeVariant"/> documentTypeVaraint
        /// </para>
        /// </summary>
        public DocumentTypeVariant GetLatestActiveDocumentTypeVariant(string sessionId, string variantName, string documentTypeId)
        {
            DocumentTypeVariant documentTypeVaraint = null;

            try
            {
                // AclType.All with PermissionType.None validates the session without requiring any
                // particular permission.
                SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.All, Model.Enumerations.PermissionType.None);
                documentTypeVaraint = DocumentTypeVariantReader.GetLatestActiveDocTypeVariant(variantName, documentTypeId);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return documentTypeVaraint;
        }

        /// <summary>
        /// <para>
        /// Gets the latest and not marked as deleted or archived variants for specified docutment type ids and variant names.
        /// </para>
        /// Name: GetNamedLatestActiveDocVariants
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes ICollection<string> variantNames
        /// </para>
        /// <para>
        /// Takes Model.Capture.DocumentTypeIdentityCollection DocTypeIdentities
        /// </para>
        /// <para>
        /// Returns <see cref="DocumentTypeVariantCollection"/> DocTypeVariants
        /// </para>
        /// </summary>
        public DocumentTypeVariantCollection GetNamedLatestActiveDocVariants(string sessionId, ICollection<string> variantNames, Model.Capture.DocumentTypeIdentityCollection docTypeIdentities)
        {
            DocumentTypeVariantCollection DocTypeVariants = null;

            try
            {
                // Same session-only validation as GetLatestActiveDocumentTypeVariant: no
                // permission is demanded.
                SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.All, Model.Enumerations.PermissionType.None);
                DocTypeVariants = DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(variantNames, docTypeIdentities);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return DocTypeVariants;
        }

        /// <summary>
        /// <para>
        /// Method to lock a document type variant.
        /// </para>
        /// Name: LockVariant
        /// <para>Description: Undocumented</para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="VariantIdentity"/> variantIdentity
        /// </para>
        /// </summary>
        public void LockVariant(string sessionId, VariantIdentity variantIdentity)
        {
            // This argument check sits outside the try block, so a null identity fails without
            // going through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            try
            {
                // Locking validates only the session and runs no extraction group checkout check.
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);
                new DocumentTypeVariantWriter().LockVariant(variantIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Method to unlock a document type variant.
        /// </para>
        /// Name: UnlockVariant
        /// <para>Description: Undocumented</para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="VariantIdentity"/>variantIdentity
        /// </para>
        /// <para>
        /// Takes bool force
        /// </para>
        /// </summary>
        public void UnlockVariant(string sessionId, VariantIdentity variantIdentity, bool force)
        {
            // These checks run before the try block and so are not turned into service faults by
            // the handler.
            ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
            // The variant id must be non-empty, a check LockVariant does not make.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Variant Id", variantIdentity.Id);

            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);
                // force is passed through to the writer unchanged.
                new DocumentTypeVariantWriter().UnlockVariant(variantIdentity, force, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Checks if the variant is locked by sourcecontrol
        /// </para>
        /// Name: IsVariantLocked
        /// <para>Description: Undocumented</para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes <see cref="VariantIdentity"/> variantIdentity
        /// </para>
        /// </summary>
        public Model.Resources.ResourceIdentity IsVariantLocked(string sessionId, VariantIdentity variantIdentity)
        {
            // Null identity or empty id fail here, outside the fault conversion below.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity", variantIdentity.Id);
            // This default is always overwritten by the reader result or lost when an exception is
            // thrown.
            Model.Resources.ResourceIdentity lockingUser = new Model.Resources.ResourceIdentity();

            try
            {
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                // The result is the resource reported as holding the lock, as returned by the
                // reader.
                lockingUser = DocumentTypeVariantReader.IsVariantLocked(variantIdentity);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return lockingUser;
        }

        /// <summary>
        /// <para>
        /// Gets the list of visible document type fields for a document type variant.
        /// </para>
        /// Name: GetVisibleDocumentTypeFieldsForVariant
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string docTypeId
        /// </para>
        /// <para>
        /// Takes string documentVariantName
        /// </para>
        /// <para>
        /// Takes Double variantVersion
        /// </para>
        /// <para>
        /// Returns <see cref="VariantFieldIdentityCollection"/> docTypeFieldInfoCollection
        /// </para>
        /// </summary>
        /// <returns><para>
        /// Returns <see cref="VariantFieldIdentityCollection"/> docTypeFieldInfoCollection
        /// </para></returns>
        public VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string sessionId, string docTypeId, string documentVariantName, double variantVersion)
        {
            VariantFieldIdentityCollection docTypeFieldInfoCollection = null;
            try
            {
                // Reading visible fields requires document type read permission.
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                // variantVersion selects which version of the named variant is read.
                docTypeFieldInfoCollection = DocumentTypeVariantReader.GetVisibleDocumentTypeFieldsForVariant(docTypeId, documentVariantName, variantVersion);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return docTypeFieldInfoCollection;
        }

        /// <summary>
        /// <para>
        /// Gets all the document type fields associated for a document type.
        /// </para>
        /// Name: GetDocumentTypeFields
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string docTypeId
        /// </para>
        /// <para>
        /// Returns <see cref="VariantFieldIdentityCollection"/> docTypeFieldInfoCollection
        /// </para>
        /// </summary>
        /// <returns><para>
        /// Returns <see cref="VariantFieldIdentityCollection"/> docTypeFieldInfoCollection
        /// </para></returns>
        public VariantFieldIdentityCollection GetDocumentTypeFields(string sessionId, string docTypeId)
        {
            VariantFieldIdentityCollection docTypeFieldInfoCollection = null;
            try
            {
                // Document type fields are read with document type read permission on the session.
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.DocumentType, Model.Enumerations.PermissionType.Read);
                docTypeFieldInfoCollection = DocumentTypeVariantReader.GetDocumentTypeFields(docTypeId);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return docTypeFieldInfoCollection;
        }

        /// <summary>
        /// <para>
        /// Saves the document type variant to list of Child Document types
        /// </para>
        /// Name: SaveVariantToDocumentTypes
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// Takes string sessionId
        /// <para>
        /// Takes docTypeVariant
        /// </para>
        /// <para>
        /// Takes DocumentTypeIdentityCollection childDocumentTypes
        /// </para>
        /// <para>
        /// Returns nothing.
        /// </para>
        /// </summary>
        public void SaveVariantToDocumentTypes(string sessionId, DocumentTypeVariant documentTypeVariant, Model.Capture.DocumentTypeIdentityCollection childDocumentTypes)
        {
            try
            {
                Model.Resources.ResourceIdentity resourceIdentity = Users.SessionValidator.Validate(ref sessionId, false);

                //Check if document type is checked in for current user
                ValidateIfExtractionGroupIsCheckedout(sessionId, documentTypeVariant.DocTypeIdentity, resourceIdentity);

                // The argument order here differs from the other writer calls: the resource
                // identity comes first.
                new DocumentTypeVariantWriter().SaveVariantToDocumentTypes(resourceIdentity, documentTypeVariant, childDocumentTypes);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Gets the id of document variant to DeleteDocumentTypeVariantUsingIdentity
        /// </para>
        /// Name: GetDocumentVariantToDelete
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <para>
        /// Takes string sessionId
        /// </para>
        /// <para>
        /// Takes string uniqueId
        /// </para>
        /// <para>
        /// Returns <see cref="VariantIdentity"/>
        /// </para>
        /// </summary>
        /// <returns>A VariantIdentity.</returns>
        public VariantIdentity GetDocumentVariantToDelete(string sessionId, string uniqueId)
        {
            VariantIdentity docVariantIdentity;
            try
            {
                // The session is validated before the argument, so a bad session is reported even
                // when uniqueId is empty.
                Users.SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.All, Model.Enumerations.PermissionType.None);

                // This validation is inside the try block, so an empty uniqueId reaches the client
                // as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("uniqueId", uniqueId);

                // The identity returned here is what a client would pass on to
                // DeleteDocumentTypeVariantUsingIdentity.
                docVariantIdentity = DocumentTypeVariantReader.GetDocumentVariantToDelete(uniqueId);
            }
            catch (Exception ex)
            {
                throw ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return docVariantIdentity;
        }
        #endregion

        /// <summary>
        /// <para>
        /// Checks if the extraction group that holds this document type is checked out to different resource.
        /// </para>
        /// Name: ValidateIfExtractionGroupIsCheckedout
        /// <para>
        /// Description: Undocumented
        /// </para>
        /// <param name="sessionId">Session Id of current logged in user</param>
        /// <param name="docTypeIdentity">Document type identity</param>
        /// <param name="resourceIdentity">User Resource Identity</param>
        /// </summary>
        private void ValidateIfExtractionGroupIsCheckedout(string sessionId, Model.Capture.DocumentTypeIdentity docTypeIdentity, Model.Resources.ResourceIdentity resourceIdentity)
        {
            // When source control is off this check does nothing, so every write path that calls
            // it proceeds without any checkout test.
            if (Model.GlobalSettings.isSourceControlEnabled)
            {
                DalsaTix.Core.Model.SourceControl.SourceControlItemSummary sourceControlItemSummary = new Model.SourceControl.SourceControlItemSummary();
                CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                Model.Capture.DocumentGroupIdentity docGroupIdentity = captureConfigurationService.GetDocumentGroupIdentity(sessionId, docTypeIdentity);
                // A document type that resolves to no document group is not checked at all, so the
                // write goes ahead for it.
                if (docGroupIdentity != null)
                {
                    // Only the group id is filled in on the summary; the source control lookup
                    // keys on the document group, not the document type itself.
                    sourceControlItemSummary.SourceControlItemIdentity.Id = docGroupIdentity.Id;
                    // The helper's name says it returns true both when the item is in source
                    // control and when it is checked out to a different resource, and either case
                    // blocks the write.
                    bool isCheckedOutToDifferentResource = new SourceControl.SourceControlReader().CheckIfItemInSourceControlOrCheckedOutToDifferentResource(sourceControlItemSummary, resourceIdentity);
                    if (isCheckedOutToDifferentResource)
                    {
                        // The error code tells the client the owning group is checked out to
                        // someone else; it is thrown inside each caller's try block, so it passes
                        // through ProcessExceptionAsFault like any other failure.
                        throw ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.SourceControlItemCheckedOutToOtherResource, null);
                    }
                }
            }
        }
    }
    #endregion
}
