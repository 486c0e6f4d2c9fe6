using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public abstract class FieldContainer
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "parentId")]
        public string ParentId { get; set; }

        [DataMember(Name = "fields")]
        public IList<Field> Fields { get; set; }

        [DataMember(Name = "reviewValid")]
        public bool ReviewValid { get; set; }

        [DataMember(Name = "reviewForceValid")]
        public bool ReviewForceValid { get; set; }

        [DataMember(Name = "valid")]
        public bool Valid { get; set; }

        [DataMember(Name = "verified")]
        public bool Verified { get; set; }

        [DataMember(Name = "errorMsg")]
        public string ErrorDescription { get; set; }

        [DataMember(Name = "validInActivity")]
        public bool ValidInActivity { get; set; }

        [DataMember]
        public string TypeXml { get; set; }

        [DataMember(Name = "activityVariantValidityStates")]
        public IDictionary<string, bool> ActivityVariantValidityStates { get; set; }

        [DataMember(Name = "activityVariantVerificationStates")]
        public IDictionary<string, bool> ActivityVariantVerificationStates { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldContainer"/> class
        /// from runtime source. 
        /// </summary>
        /// <param name="name">Name of container.</param>
        /// <param name="parentId">ID of parent container</param>
        /// <remarks>
        /// Should NOT be accessible to developers to create containers explicitly - it's a merely helper constructor for default values
        /// </remarks>
        private FieldContainer(string name, string parentId)
        {
            // ReviewValid defaults to true for containers built without explicit review state.
            this.Name = name;
            this.ParentId = parentId;
            // just in case
            this.ReviewValid = true;
        }

        /// <summary>
        /// Initializes a new instance of the FieldContainer class
        /// initializing runtime entity.
        /// </summary>
        /// <param name="name">The name of container.</param>
        /// <param name="parentId">Id of parent container.</param>
        /// <param name="fields">The list of fields to be saved in container.</param>
        /// <remarks>
        /// Should be accessible from BPM UI scripts.
        /// </remarks>
        protected FieldContainer(string name, string parentId, IList<Field> fields)
            : this(name, parentId)
        {
            // A null list becomes empty so lookups and updates need no null checks.
            this.Fields = fields ?? new List<Field>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldContainer"/> class.
        /// </summary>
        /// <param name="id">Id of container.</param>
        /// <param name="name">Name of container.</param>
        /// <param name="parentId">Id of parent container.</param>
        /// <param name="fields">List of fields to be saved in container.</param>
        /// <param name="isFolder">Whether container is a folder.</param>
        /// <param name="reviewValid">Whether container is valid in thin-client review activity.</param>
        /// <param name="reviewForceValid">Whether container is to be forcibly valid in thin-cliend review activity.</param>
        /// <param name="valid">Whether container is valid in current activity.</param>
        /// <param name="verified">Whether container is verified in current avtivity.</param>
        /// <param name="errorDesc">Container error description.</param>
        protected FieldContainer(string id, string name, string parentId, IFieldCollection fields, bool isFolder,
            bool reviewValid, bool reviewForceValid, bool valid, bool verified, string errorDesc, ActivityType activity = ActivityType.NoActivity,
            IDictionary<string, bool> activityVariantValidityStates = null, IDictionary<string, bool> activityVariantVerificationStates = null)
            : this(name, parentId)
        {
            this.Id = id;
            this.ReviewValid = reviewValid;
            this.ReviewForceValid = reviewForceValid;
            this.Valid = valid;
            this.Verified = verified;
            this.ErrorDescription = errorDesc;
            // A null collection leaves Fields null, and UpdateDataLayerFields then returns without
            // doing anything.
            if (fields != null)
            {
                this.SetFields(fields, isFolder, activity);
            }
            this.ActivityVariantValidityStates = activityVariantValidityStates;
            this.ActivityVariantVerificationStates = activityVariantVerificationStates;
        }

        /// <summary>
        /// Copies client-edited values back into the stored fields, matching by name first and
        /// falling back to id only when the name is empty.
        /// </summary>
        public void UpdateDataLayerFields(IFieldCollection dlFields, bool setExtractionConfident, ActivityType activity = ActivityType.NoActivity)
        {
            // With no fields from the client there is nothing to copy, so the stored collection is
            // left untouched.
            if (this.Fields == null)
            {
                return;
            }

            // Fill fields with data to update container...
            try
            {
                foreach (Field field in this.Fields)
                {
                    IField dlField = null;

                    var fieldName = field.Name;
                    var fieldId = field.Id;

                    if (!String.IsNullOrEmpty(fieldName))
                    {
                        dlField = dlFields.FirstOrDefault(f => Utils.IdEquals(f.Name, fieldName));
                    }
                    else if (!String.IsNullOrEmpty(fieldId))
                    {
                        // In fact there should not be any ID because client gets this information from container
                        dlField = Field.GetDataLayerFieldByIdOrName(dlFields, fieldId, true);
                    }

                    // An unmatched field aborts the whole update with InvalidFieldName; fields
                    // earlier in the list have already been written at that point.
                    if (dlField != null)
                    {
                        // Read-only stored fields are skipped silently rather than rejected.
                        if (!dlField.IsReadOnly)
                        {
                            // A field counts as verification-only when it takes part in
                            // verification and its mode is VerificationOnly.
                            bool inVerificationMode = dlField.UseInVerification &&
                                                      dlField.VerificationMode == FieldVerificationMode.VerificationOnly;
                            // During verification, verification-only fields are not written at
                            // all; every other writable field is.
                            if (activity == ActivityType.VerificationActivity)
                            {
                                if (!inVerificationMode)
                                {
                                    field.UpdateDataLayer(dlField, dlField.FieldType, setExtractionConfident);
                                }
                            }
                            else
                            {
                                // it is more correcf here to update verified flag after setting value
                                field.UpdateDataLayer(dlField, dlField.FieldType, setExtractionConfident);
                                // Outside verification the value is written first and the verified
                                // flag set afterwards, so the flag reflects the value just stored.
                                if (inVerificationMode)
                                {
                                    // docservices Field.Verified has been already set using value from thin client
                                    // and now we need to set verified flag for DL field according to tc settings.
                                    dlField.Verified = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The error names the field by name, else id, else the literal "<null>" so
                        // the message is never empty.
                        var ident = fieldName ?? fieldId ?? "<null>";
                        throw new DocumentServicesException(DSErrorCode.InvalidFieldName, "INVALID_FIELD_NAME", null, new object[] { ident });
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the invalid name above, is logged with message and
                // stack trace, then rethrown unchanged.
                Logger log = Logger.GetInstance();
                log.LogError("[FieldContainer.UpdateDataLayerFields] iterate fields [ERROR]: " + ex.Message);
                log.LogError("[FieldContainer.UpdateDataLayerFields] iterate fields [STACKTRACE]: " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Initilizes fields from dataLayerFields.
        /// </summary>
        /// <param name="dlFields">The list of fields from dataLayer.</param>
        internal void SetFields(IFieldCollection dlFields, bool isFolder, ActivityType activity = ActivityType.NoActivity)
        {
            // Replaces any existing list rather than merging into it.
            this.Fields = ToFields(dlFields, isFolder, activity);
        }

        public Field GetFieldById(string id)
        {
            return GetFieldByIdOrName(id);
        }

        public Field GetFieldByName(string name)
        {
            // Throws if Fields is null, which only happens when a constructor received null fields
            // from the data layer.
            return Fields.FirstOrDefault(f => Utils.IdEquals(f.Name, name));
        }

        public Field GetFieldByIdOrName(string idOrName)
        {
            // Id and name are checked against the same value, so a field whose name equals another
            // field's id can shadow it; the first match in list order wins.
            return Fields.FirstOrDefault(f => Utils.IdEquals(f.Id, idOrName) || Utils.IdEquals(f.Name, idOrName));
        }

        /// <summary>
        /// This function is neccessary to convert list of IFields to list of Fields.
        /// </summary>
        /// <param name="dlFields">IFields list.</param>
        /// <returns>Fields list.</returns>
        public static IList<Field> ToFields(IEnumerable<IField> dlFields, bool isFolder, ActivityType activity)
        {
            IList<Field> fields = new List<Field>();
            if (dlFields != null)
            {
                // In a verification activity only fields used in verification are exposed; other
                // activities get every field.
                foreach (IField dlField in dlFields.Where(dlField => activity != ActivityType.VerificationActivity || dlField.UseInVerification))
                {
                    // A null dlFields yields an empty list, never null.
                    fields.Add(new Field(dlField, isFolder, false, null));
                }
            }
            return fields;
        }
    }
}
