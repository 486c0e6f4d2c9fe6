#region directives




using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;


using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;

using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;

using Newtonsoft.Json;

using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using StringTuple = System.Tuple<string, string>;

#endregion directives

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Performs the Runtime capture functionality
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        /// <summary>
        /// Default folder type that is empty and contains no fields.
        /// </summary>
        public new static FolderType DefaultFolderType
        {
            // A new FolderType is built on each access, so callers can change the returned object
            // without affecting later reads; LastModifiedDate therefore differs between calls.
            get
            {
                // Must match the TA DS side to ensure consistent processing.
                return new FolderType
                {
                    // The default folder type. This must match what TA DS is using as a default AND the TaskConstants.DefaultCaptureFolderType based on version and Guid
                    // Otherwise when merging TA and CaptureFlow (or when retrieving missing or bad folder type) the code will fail.
                    Identity = new FolderTypeIdentity
                    {
                        Id = DefaultFolderTypeId,                                       // Hard coded in capture dll to be the Default ALWAYS
                        Name = Strings.GetString (StringName.DefaultFolderTypeName),    // Could be localized
                        Version = 1.0,                                                  // Always version 1
                    },
                    Name = Strings.GetString (StringName.DefaultFolderTypeName),
                    Description = Strings.GetString (StringName.DefaultFolderTypeName),
                    Category = new DalsaTix.Core.Model.Categories.CategoryIdentity
                    {
                        Id = null,
                        AutomaticallyPopulate = true,
                        Name = null,
                    },
                    Status = Core.Model.Enumerations.CaptureItemStatus.Draft,
                    LastModifiedDate = DateTime.Now,
                    LockedByModule = Core.Model.Enumerations.TransConfModule.Undefined,
                    FieldGroups = new FieldGroupCollection (),
                    FieldValidators = new Core.Model.Capture.Validation.FieldValidatorCollection (),

                    //IMPORTANT: In .Net the null value is SMALLER than an empty collection.
                    // So while an empty collection is not nullish, it will still look changed to TA DS when compared.
                    ChildFolderTypes = null,       // (this is null , because merging code will fail) And if we have added folder types and this null then they will be erased,
                                                   // but as default is empty that should not happen.
                };
            }
        }

        /// <summary>
        /// Xml of the default folder type that is empty and contains no fields.
        /// </summary>
        public new static string DefaultFolderTypeXml
        {
            // Serializes a freshly built default folder type, so two reads can differ in
            // LastModifiedDate.
            get
            {
                // ChildFolderTypes is null in the source object, so the XML carries no child
                // folder type collection rather than an empty one.
                return XmlConverter.ConvertToXml (DefaultFolderType);
            }
        }

        #region Public methods

        /// <summary>
        /// An API to call TA's populateDocumentTypeVariantMap (see LegacyFormsActivitySetup.cs)
        /// This converts the provided list of "doc variants" (DocVariants) to the corresponding document type variants (as encoded in the DS API),
        /// adds them to a mapping list (documentTypeVariantMap)
        /// </summary>
        /// <param name="documentVariants">List of doc variants (strings)</param>
        /// <param name="documentTypeCollection">All the doc types from the DB. This method finds the variants from these using the above names</param>
        /// <param name="documentTypeVariantMap">Target IDictionary to receive the found mapping between the doctype variant and the above "DocVariants" </param>
        [SuppressMessage ("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This specific type is required.")]
        public static void PopulateDocumentTypeVariantMap ( IList<string> documentVariants, DocumentTypeIdentityCollection documentTypeCollection,
            IDictionary<StringTuple, VariantInfo> documentTypeVariantMap )
        {
            // Getting the variant from the activity.
            if ( documentVariants != null && documentTypeCollection != null && documentVariants.Any () && documentTypeCollection.Any () && documentTypeVariantMap != null )
            {
                // This outputs all the doc types for the list of document type names "documentVariants" 
                var activityVariants = DocumentTypeVariantReader.GetNamedLatestActiveDocVariants ( documentVariants, documentTypeCollection );
                // Add throws when two variants share the same variant name and document type name
                // pair, or when the pair is already in the map passed in; the map is only appended
                // to, never cleared.
                foreach ( var variant in activityVariants )
                {
                    // Add id for each variant to the dictionary.
                    documentTypeVariantMap.Add ( new StringTuple ( variant.VariantIdentity.Name, variant.DocTypeIdentity.Name ),
                        new VariantInfo
                        {
                            Id = variant.VariantIdentity.Id,
                            Name = variant.VariantIdentity.Name,
                            Version = variant.VariantIdentity.Version
                        } );
                }
            }
        }

        /// <summary>
        /// Create the binding for web service calls.
        /// </summary>
        /// <param name="url">The URL for the binding.</param>
        /// <param name="isStreamed">Whether to set streaming.</param>
        /// <param name="isWindowsAuthentication">Whether to set Windows Authentication.</param>
        /// <param name="isCertificate">Is Certificate.</param>
        [SuppressMessage ("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "this is ok")]
        public static BasicHttpBinding CreateBinding ( string url, bool isStreamed = false, bool isWindowsAuthentication = false, bool isCertificate = false )
        {
            // All size limits use int.MaxValue, so a message or reader quota never rejects a large
            // document payload; the long casts keep the 64-bit properties at the same 2147483647
            // ceiling as the int ones.
            const int KitchenSinkSize = int.MaxValue;
            // Each timeout is 10 hours 10 minutes (TimeSpan(10, 10, 0) is hours, minutes,
            // seconds), long enough for slow transfers of large image content to finish.
            var binding = new BasicHttpBinding
            {
                ReceiveTimeout = new TimeSpan ( 10, 10, 0 ),
                SendTimeout = new TimeSpan ( 10, 10, 0 ),
                OpenTimeout = new TimeSpan ( 10, 10, 0 ),
                CloseTimeout = new TimeSpan ( 10, 10, 0 ),
                MaxBufferPoolSize = ( long ) int.MaxValue,
                MaxBufferSize = KitchenSinkSize,
                MaxReceivedMessageSize = ( long ) int.MaxValue,

                ReaderQuotas =
                    {
                        MaxArrayLength = KitchenSinkSize,
                        MaxBytesPerRead = KitchenSinkSize,
                        MaxDepth = KitchenSinkSize,
                        MaxNameTableCharCount = KitchenSinkSize,
                        MaxStringContentLength = KitchenSinkSize,
                    },
            };

            // Streaming and MTOM are set only on request; otherwise the binding keeps buffered
            // transfer and text encoding, and MaxBufferSize stays relevant.
            if ( isStreamed )
            {
                // In streamed mode MaxBufferSize applies only to message headers, so the
                // int.MaxValue limit above then bounds headers, not the body.
                binding.TransferMode = TransferMode.Streamed;
                binding.MessageEncoding = WSMessageEncoding.Mtom;
            }

            // Set up security
            binding.Security = new BasicHttpSecurity ();
            // The starting mode sends credentials over plain HTTP without transport encryption; it
            // stays in force only when the URL is not https and no certificate is requested.
            binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;

            if ( !string.IsNullOrEmpty ( url ) && url.StartsWith ( "https://", StringComparison.OrdinalIgnoreCase ) )
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            // The certificate branch runs after the https check and overrides its result, so a
            // certificate binding always uses TransportWithMessageCredential whatever the URL
            // scheme.
            if ( isCertificate )
            {
                // The certificate travels in the message security header here, so the transport
                // client credential type is left at its default in this branch.
                binding.Security.Mode = BasicHttpSecurityMode.TransportWithMessageCredential;
                binding.Security.Message = new BasicHttpMessageSecurity ();
                binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.Certificate;
            }
            else
            {
                // Transport security is replaced with a fresh object only when no certificate is
                // used; the client credential type is then either Windows or None.
                binding.Security.Transport = new HttpTransportSecurity ();
                if ( isWindowsAuthentication )
                {
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                }
                else
                {
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                }
            }

            // The returned binding is new on every call, so callers may adjust it without
            // affecting other bindings.
            return binding;
        }

        /// <summary>
        /// Create the binding for web service calls with a certificate.
        /// </summary>
        /// <param name="url">The URL for the binding.</param>
        public static WSHttpBinding CreateWSCertificateBinding ( string url )
        {
            // This binding mirrors CreateBinding's limits and timeouts, but WSHttpBinding has no
            // MaxBufferSize, so only the pool and received-message limits are set; 2147483647
            // equals int.MaxValue.
            const int KitchenSinkSize = int.MaxValue;
            var binding = new WSHttpBinding
            {
                ReceiveTimeout = new TimeSpan ( 10, 10, 0 ),
                SendTimeout = new TimeSpan ( 10, 10, 0 ),
                OpenTimeout = new TimeSpan ( 10, 10, 0 ),
                CloseTimeout = new TimeSpan ( 10, 10, 0 ),
                MaxBufferPoolSize = 2147483647,
                MaxReceivedMessageSize = 2147483647,

                ReaderQuotas =
                    {
                        MaxArrayLength = KitchenSinkSize,
                        MaxBytesPerRead = KitchenSinkSize,
                        MaxDepth = KitchenSinkSize,
                        MaxNameTableCharCount = KitchenSinkSize,
                        MaxStringContentLength = KitchenSinkSize,
                    },
            };

            // Set up security
            binding.Security = new WSHttpSecurity ();
            // For non-https URLs the certificate is carried with message credentials; for https
            // URLs the mode below switches to pure transport security.
            binding.Security.Mode = SecurityMode.TransportWithMessageCredential;

            // A null or empty URL keeps TransportWithMessageCredential, and the scheme test is
            // case-insensitive.
            if ( !string.IsNullOrEmpty ( url ) && url.StartsWith ( "https://", StringComparison.OrdinalIgnoreCase ) )
            {
                binding.Security.Mode = SecurityMode.Transport;
            }

            // The transport client credential type is set to Certificate in both modes, so the
            // client certificate is configured at the transport level even when message
            // credentials are used.
            binding.Security.Transport = new HttpTransportSecurity ();
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;

            return binding;
        }

        /// <summary>
        /// Confirms a field, without updating it.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field to confirm.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        /// <returns>Validation results for the updated field.</returns>
        public FieldValidationResult ConfirmField ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                                    object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // fieldIdentity, baseField and changes must be non-null because each is turned into
            // JSON text with ToString before deserializing; sessionId and id are not checked here.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, null, true );

            // The deserialized field, base field and changes are used inside the scoped API, which
            // is disposed before the result reaches the caller.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.ConfirmField" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "ConfirmField" ) )
                {
                    // Deserialize the object field identity request into FieldIdentity object.
                    FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> ( fieldIdentity.ToString () );

                    // Deserialize the object baseField request into BaseField object.
                    BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> ( baseField.ToString () );

                    // Deserialize the changes object request into ChangeContainer object.
                    ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> ( changes.ToString () );

                    // Confirm specific field

                    return ConfirmFieldInternal ( sessionId, scopedApi.ThinClientApi, id, isFolder, field, baseFieldObj,
                                                  changesContainer );
                }
            }
        }

        /// <summary>
        /// Confirms a field, without updating it.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field to confirm.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        /// <returns>Validation results for the updated field.</returns>
        public ValidationDataContainer ConfirmField2 ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                                       object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // Same argument rules as ConfirmField: the three payload objects must be non-null so
            // their ToString output can be deserialized.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Stays null only if the scope exits before the updates are fetched; otherwise it
            // holds the post-validation updates for the same change set.
            ValidationDataContainer valDataContainer = null;

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, null, true );

            // The confirm must run before GetPostValidationUpdates so that the updates reflect the
            // confirmed field state.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.ConfirmField2" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "ConfirmField2" ) )
                {
                    // Deserialize the object field identity request into FieldIdentity object.
                    FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> ( fieldIdentity.ToString () );

                    // Deserialize the object baseField request into BaseField object.
                    BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> ( baseField.ToString () );

                    // Deserialize the changes object request into ChangeContainer object.
                    ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> ( changes.ToString () );

                    // Confirm specific field
                    ConfirmFieldInternal ( sessionId, scopedApi.ThinClientApi, id, isFolder, field, baseFieldObj,
                                           changesContainer );

                    //Get validation data updates
                    valDataContainer = scopedApi.ThinClientApi.GetPostValidationUpdates ( false, null, changesContainer );
                }
            }

            // Returned after both using blocks have disposed the API scope.
            return valDataContainer;
        }

        /// <summary>
        /// Forces valid field.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field being forced.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        [SuppressMessage ("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "vc", Justification = "its ok!")]
        public void ForceValidField ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                      object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // The three payload objects must be non-null because each is converted to JSON text
            // with ToString before deserializing.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo (sessionId, coreCommonInfo, null, true);

            // Unlike ForceValidField2, this returns nothing, so the caller must request validation
            // updates separately.
            using (LogTool.Scope ("CaptureRuntimeProcessor.ForceValidField"))
            {
                // Create API and populate the new "out of band" value list supplier
                using (ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService (processCommonInfo, "ForceValidField"))
                {
                    // Deserialize the object field identity request into FieldIdentity object.
                    FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> (fieldIdentity.ToString ());

                    // Deserialize the object baseField request into BaseField object.
                    BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> (baseField.ToString ());

                    // Deserialize the changes object request into ChangeContainer object.
                    ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> (changes.ToString ());

                    // Force confirm specific field
                    ForceValidFieldInternal (sessionId, scopedApi.ThinClientApi, id, 
                        isFolder, field, baseFieldObj, changesContainer);
                }
            }
        }

        /// <summary>
        /// Forces valid field. Added method to return ValidationDataContainer
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field being forced.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        [SuppressMessage ("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "vc", Justification = "its ok!")]
        public object ForceValidField2 ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                      object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // Same argument rules as ForceValidField.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo (sessionId, coreCommonInfo, null, true);

            // The updates are read inside the scope, after the forced validation, so they reflect
            // the forced field.
            using (LogTool.Scope ("CaptureRuntimeProcessor.ForceValidField2"))
            {
                // Create API and populate the new "out of band" value list supplier
                using (ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService (processCommonInfo, "ForceValidField2"))
                {
                    // Deserialize the object field identity request into FieldIdentity object.
                    FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> (fieldIdentity.ToString ());

                    // Deserialize the object baseField request into BaseField object.
                    BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> (baseField.ToString ());

                    // Deserialize the changes object request into ChangeContainer object.
                    ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> (changes.ToString ());

                    // Force confirm specific field
                    ForceValidFieldInternal (sessionId, scopedApi.ThinClientApi, id, 
                        isFolder, field, baseFieldObj, changesContainer);

                    //Get validation data updates
                    return scopedApi.ThinClientApi.GetPostValidationUpdates (false, null, changesContainer);
                }
            }
        }

        /// <summary>
        /// Sets the field as (un)verified.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="isVerified">Whether the field should be considered verified (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field being verified.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        public void VerifyField ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                  bool isVerified, object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // The three payload objects must be non-null; they are deserialized before the API
            // scope is opened, so malformed JSON fails before any session work starts.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Deserialize baseField data that is passed as a json serialized string
            FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> ( fieldIdentity.ToString () );
            // The base field is passed unchanged to the verify or unverify call as the stored
            // state of the field.
            BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> ( baseField.ToString () );
            // The same change set is saved first and also supplies the DocumentId for the variant
            // state computation.
            ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> ( changes.ToString () );

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, null, true );

            // Order matters inside this scope: save the changes, compute variant states, then set
            // the verification flag.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.VerifyField" ) )
            {
                // The save happens before verification so the verification state is computed and
                // applied against the user's latest changes.
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "VerifyField" ) )
                {
                    // Get thin client API from scoped api.
                    IThinClientService thinClientService = scopedApi.ThinClientApi;

                    // Save changes prior to verifying field
                    thinClientService.SaveChanges ( changesContainer );
                    // Stays null for folder fields; only document fields get variant verification
                    // states.
                    IDictionary<string, bool> docVariantState = null;

                    // Compute the document's variant verification state
                    if ( !isFolder )  // Documents  need these states for their action sets
                    {
                        // The states are computed as if the field already had the requested
                        // isVerified value, so they match the state after the call below.
                        docVariantState = ComputeActivityVariantVerificationStatesWithChangingField ( DocumentServicesFactory.GetSdkDocumentService ( thinClientService ),
                                                                                                   changesContainer.DocumentId, field, isVerified );
                    }

                    // Verify field.
                    if ( isVerified )
                    {
                        // id identifies the document or folder holding the field; for documents
                        // the computed variant states are passed with it.
                        thinClientService.SetFieldAsVerified ( id, isFolder, field, baseFieldObj, docVariantState );
                    }
                    else
                    {
                        // The unverify call receives the same precomputed variant states as the
                        // verify call.
                        thinClientService.SetFieldAsUnverified ( id, isFolder, field, baseFieldObj, docVariantState );
                    }
                }
            }
        }

        /// <summary>
        /// Sets the field as (un)verified.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="id">The ID of the document or folder containing the field.</param>
        /// <param name="isFolder">Indicates whether the target field is on a folder (TRUE) or not (FALSE).</param>
        /// <param name="isVerified">Whether the field should be considered verified (TRUE) or not (FALSE).</param>
        /// <param name="fieldIdentity">The identity of the field being verified.</param>
        /// <param name="baseField">The field as it exists currently in storage.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        public object VerifyField2 ( string sessionId, CommonInfo coreCommonInfo, string id, bool isFolder,
                                  bool isVerified, object fieldIdentity, object baseField, object changes )
        {
            #region ValidateArguments

            // Same argument rules as VerifyField.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( fieldIdentity ), fieldIdentity );
            ArgumentValidator.ValidateForNotNull ( nameof ( baseField ), baseField );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Stays null only if the scope exits before the updates are fetched.
            ValidationDataContainer valDataContainer = null;

            // Deserialize baseField data that is passed as a json serialized string
            FieldIdentity field = JsonConvert.DeserializeObject<FieldIdentity> (fieldIdentity.ToString ());
            // Deserialized before the API scope opens, so bad JSON fails before any session work
            // starts.
            BaseField baseFieldObj = JsonConvert.DeserializeObject<BaseField> (baseField.ToString ());
            // The change set is saved, supplies the DocumentId for variant states, and is passed
            // again to fetch the updates.
            ChangeContainer changesContainer = JsonConvert.DeserializeObject<ChangeContainer> (changes.ToString ());

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo (sessionId, coreCommonInfo, null, true);

            // Same order as VerifyField: save, compute variant states, set the flag, then fetch
            // the validation updates.
            using (LogTool.Scope ("CaptureRuntimeProcessor.VerifyField2"))
            {
                // The updates must be fetched inside this scope, after the verification call, so
                // they include the new verification state.
                using (ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService (processCommonInfo, "VerifyField2"))
                {
                    // Get thin client API from scoped api.
                    IThinClientService thinClientService = scopedApi.ThinClientApi;

                    // Save changes prior to verifying field
                    thinClientService.SaveChanges (changesContainer);
                    // Stays null for folder fields.
                    IDictionary<string, bool> docVariantState = null;

                    // Compute the document's variant verification state
                    if ( !isFolder )  // Documents  need these states for their action sets
                    {
                        // Computed for the requested isVerified value before it is applied.
                        docVariantState = ComputeActivityVariantVerificationStatesWithChangingField ( DocumentServicesFactory.GetSdkDocumentService ( thinClientService ),
                                                                                                     changesContainer.DocumentId, field, isVerified );
                    }

                    // Verify field.
                    if ( isVerified )
                    {
                        // Same call as in VerifyField.
                        thinClientService.SetFieldAsVerified ( id, isFolder, field, baseFieldObj, docVariantState );
                    }
                    else
                    {
                        // Same call as in VerifyField.
                        thinClientService.SetFieldAsUnverified ( id, isFolder, field, baseFieldObj, docVariantState );
                    }

                    //Get validation data updates
                    valDataContainer = thinClientService.GetPostValidationUpdates ( false, null, changesContainer );
                }
            }
            // Returned after the API scope has been disposed.
            return valDataContainer;
        }

        /// <summary>
        /// Saves changes.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end - as a serialized object</param>
        /// <returns>Results of saving the changes.</returns>
        public FieldValidationResultCollection SaveChanges ( string sessionId, CommonInfo coreCommonInfo, object changes )
        {
            #region ValidateArguments

            // changes is not null-checked here; it is passed as-is to the inner SaveChanges
            // overload.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );

            #endregion ValidateArguments

            // Replaced by the inner overload's result; the empty collection is returned only if
            // that assignment does not happen.
            FieldValidationResultCollection valResultCollection = new FieldValidationResultCollection ();

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, null, true );

            // The save runs inside one API scope so it uses a single thin client session.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.SaveChanges" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "SaveChanges" ) )
                {
                    // Save changes.
                    valResultCollection = SaveChanges ( sessionId, coreCommonInfo, changes, scopedApi.ThinClientApi );
                }
            }

            // Returned after the API scope has been disposed.
            return valResultCollection;
        }

        /// <summary>
        /// Saves changes. Added method to return ValidationDataContainer
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="coreCommonInfo">contains several parameters required to create a session.</param>
        /// <param name="changes">The changes made to the field (or fields) by the front-end.</param>
        /// <returns>Results of saving the changes.</returns>
        public object SaveChanges2 ( string sessionId, CommonInfo coreCommonInfo, object changes )
        {
            #region ValidateArguments

            // changes must be non-null because GetType and ToString are called on it.
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( changes ), changes );

            #endregion ValidateArguments

            // Stays null only if the scope exits before the updates are fetched.
            ValidationDataContainer valDataContainer = null;
            // The new container is always replaced below, either by deserialization or by the
            // cast.
            ChangeContainer changesObj = new ChangeContainer();

            //Since the load document method already deserializes the changes into ChangeContainer before passing here can afford to skip this step
            if ( changes.GetType() != typeof(ChangeContainer) ) {
                // Anything other than an actual ChangeContainer, including a subclass, is treated
                // as JSON text.
                changesObj = JsonConvert.DeserializeObject<ChangeContainer> ( changes.ToString () );
            } else {
                // An already-typed container is used directly, so the caller's object is the one
                // passed to the save.
                changesObj = (ChangeContainer) changes;
            }
            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, null, true );

            // The save with validation must finish before GetPostValidationUpdates so the updates
            // reflect it.
            using (LogTool.Scope ("CaptureRuntimeProcessor.SaveChanges2"))
            {
                // Create API and populate the new "out of band" value list supplier
                using (ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService (processCommonInfo, "SaveChanges2"))
                {
                    // Save changes and start validation process
                    SaveChanges (sessionId, coreCommonInfo, changesObj, true, scopedApi.ThinClientApi);

                    //Get validation data updates
                    valDataContainer = scopedApi.ThinClientApi.GetPostValidationUpdates (false, null, changesObj);
                }
            }

            // Returned after the API scope has been disposed.
            return valDataContainer;
        }

        /// <summary>
        /// Splits a document into two.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="reportingData">contains several reporting parameters required to create a session.</param>
        /// <param name="coreCommonInfo">The CommonInfo object.</param>
        /// <param name="documentId">The Id of the document to split.</param>
        /// <param name="pageIndex">The index of the page at which the document will be split.</param>
        /// <param name="changeContainer">The changes made to the field (or fields) by the user.</param>
        /// <returns>Results of the batch edit operation.</returns>
        public BatchEditResults SplitDocument ( string sessionId, ReportingData reportingData,
                                                CommonInfo coreCommonInfo, string documentId, int pageIndex, object changeContainer )
        {
            #region ValidateArguments

            // Here sessionId and documentId are required, unlike the field methods; pageIndex is
            // not range-checked in this method.
            ArgumentValidator.ValidateForNotNull ( nameof ( sessionId ), sessionId );
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( documentId ), documentId );
            ArgumentValidator.ValidateForNotNull ( nameof ( changeContainer ), changeContainer );

            #endregion ValidateArguments

            // Passed into the inner split and replaced by its return value.
            BatchEditResults results = new BatchEditResults ();

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, reportingData, true );

            // reportingData is included in the common info only for the split operations.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.SplitDocument" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "SplitDocument" ) )
                {
                    // Split a document into two.
                    results = SplitDocument ( sessionId, reportingData, coreCommonInfo, documentId, pageIndex, changeContainer, results, scopedApi.ThinClientApi, false );
                }
            }

            // Returned after the API scope has been disposed.
            return results;
        }

        /// <summary>
        /// Splits a document into two.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="reportingData">contains several reporting parameters required to create a session.</param>
        /// <param name="coreCommonInfo">The CommonInfo object.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The id of the folder containing the source document.</param>
        /// <param name="destinationDocId">The id of the document being extracted.</param>
        /// <param name="destinationFolderId">The id of the folder containing the destination document.</param>
        /// <param name="parentFolderId">The parent folder id</param>
        /// <param name="pageIndex">The index of the page at which the document will be split.</param>
        /// <param name="changeContainer">The changes made to the field (or fields) by the user.</param>
        /// <returns>Results of the batch edit operation.</returns>
        public BatchEditResults SplitDocument2 ( string sessionId, ReportingData reportingData, CommonInfo coreCommonInfo,
                                                 string sourceDocumentId, string sourceFolderId, string destinationDocId,
                                                 string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer )
        {
            #region ValidateArguments

            // destinationDocId, the folder ids and pageIndex are not checked here;
            // destinationDocId may be null if the split result supplies the id.
            ArgumentValidator.ValidateForNotNull ( nameof ( sessionId ), sessionId );
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( sourceDocumentId ), sourceDocumentId );
            ArgumentValidator.ValidateForNotNull ( nameof ( changeContainer ), changeContainer );

            #endregion ValidateArguments

            // Passed into the inner split and replaced by its return value.
            BatchEditResults results = new BatchEditResults ();

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, reportingData, true );

            // The split must complete before the post-batch-edit updates are requested, so the
            // updates see both resulting documents.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.SplitDocument2" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "SplitDocument2" ) )
                {
                    // Split a document into two.
                    results = SplitDocument ( sessionId, reportingData, coreCommonInfo, sourceDocumentId, pageIndex, 
                        changeContainer, results, scopedApi.ThinClientApi, false );

                    // Encapsulate further API calls to post-batch edit code, pulling the document id off BatchEditResults
                    if ( results.DestinationResult != null && results.DestinationResult.Document != null )
                    {
                        // The id created by the split takes precedence over the destinationDocId
                        // argument; the argument is used only when the result has no destination
                        // document.
                        destinationDocId = results.DestinationResult.Document.Id;
                    }

                    // Updates are fetched in the same API scope as the split.
                    results.Updates = GetPostBatchEditUpdates ( sourceDocumentId, sourceFolderId, destinationDocId, 
                        destinationFolderId, parentFolderId, scopedApi.ThinClientApi );
                }
            }

            // Returned after the API scope has been disposed.
            return results;
        }

        /// <summary>
        /// Splits a document into two.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <param name="reportingData">contains several reporting parameters required to create a session.</param>
        /// <param name="coreCommonInfo">The CommonInfo object.</param>
        /// <param name="sourceDocumentId">The source document id.</param>
        /// <param name="sourceFolderId">The id of the folder containing the source document.</param>
        /// <param name="destinationDocId">The id of the document being extracted.</param>
        /// <param name="destinationFolderId">The id of the folder containing the destination document.</param>
        /// <param name="parentFolderId">The parent folder id</param>
        /// <param name="pageIndex">The index of the page at which the document will be split.</param>
        /// <param name="changeContainer">The changes made to the field (or fields) by the user.</param>
        /// <param name="preserveDocumentType">Boolean value of whether to preserve document type or not</param>
        /// <returns>Results of the batch edit operation.</returns>
        public object SplitDocument3 ( string sessionId, ReportingData reportingData, CommonInfo coreCommonInfo,
                                                 string sourceDocumentId, string sourceFolderId, string destinationDocId,
                                                 string destinationFolderId, string parentFolderId, int pageIndex, object changeContainer,
                                                 bool preserveDocumentType )
        {
            #region ValidateArguments

            // Same argument rules as SplitDocument2.
            ArgumentValidator.ValidateForNotNull ( nameof ( sessionId ), sessionId );
            ArgumentValidator.ValidateForNotNull ( nameof ( coreCommonInfo ), coreCommonInfo );
            ArgumentValidator.ValidateForNotNull ( nameof ( sourceDocumentId ), sourceDocumentId );
            ArgumentValidator.ValidateForNotNull ( nameof ( changeContainer ), changeContainer );

            #endregion ValidateArguments

            // Passed into the inner split and replaced by its return value.
            BatchEditResults results = new BatchEditResults ();

            // Populate the common information for the API's.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo processCommonInfo = PopulateCommonInfo ( sessionId, coreCommonInfo, reportingData, true );

            // Same as SplitDocument2, except preserveDocumentType is passed to the split instead
            // of false.
            using ( LogTool.Scope ( "CaptureRuntimeProcessor.SplitDocument3" ) )
            {
                // Create API and populate the new "out of band" value list supplier
                using ( ScopedCaptureApi scopedApi = ScopedCaptureApi.CreateOrAttachThinClientService ( processCommonInfo, "SplitDocument3" ) )
                {
                    // Split a document into two.
                    results = SplitDocument ( sessionId, reportingData, coreCommonInfo, sourceDocumentId, pageIndex, 
                        changeContainer, results, scopedApi.ThinClientApi, preserveDocumentType );

                    // Encapsulate further API calls to post-batch edit code, pulling the document id off BatchEditResults
                    if ( results.DestinationResult != null && results.DestinationResult.Document != null )
                    {
                        // The id created by the split overrides the argument when present.
                        destinationDocId = results.DestinationResult.Document.Id;
                    }

                    // Updates are fetched in the same API scope as the split.
                    results.Updates = GetPostBatchEditUpdates ( sourceDocumentId, sourceFolderId, destinationDocId, 
                        destinationFolderId, parentFolderId, scopedApi.ThinClientApi );
                }
            }

            // The return type is object, but the value is always the BatchEditResults built above.
            return results;
        }

        #endregion Public methods
    }
}
