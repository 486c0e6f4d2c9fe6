/*
 * Carries the criteria for querying forms: category, text, status, resource, form types, language,
 * and flags for security, localized titles, images and maintenance access. Construction and
 * deserialization both start from the same defaults, so members left out of a payload fall back to
 * them.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormFilter
    {
        public FormFilter()
        {
            Initialize();
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public FormStatus Status { get; set; }

        [DataMember]
        public bool UseStatus { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public FormTypeIdentity FormType { get; set; }

        [DataMember]
        public FormTypeIdentityCollection FormTypes { get; set; }

        [DataMember]
        public bool UseFormType { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public bool ApplyRuntimeSecurity { get; set; }

        [DataMember(IsRequired = false)]
        public bool GetLocalizedFormTitles { get; set; }

        [DataMember]
        public bool ReturnFormImage { get; set; }

        [DataMember]
        public bool ReturnFormImageAssetIdentity { get; set; }


        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// Sets Released status, empty search text and an empty category, while FormType,
        /// FormTypes, ResourceIdentity and Language stay null and every boolean flag starts false.
        /// </summary>
        private void Initialize()
        {
            CategoryIdentity = new CategoryIdentity();
            SearchText = String.Empty;
            Status = FormStatus.Released;
            GetLocalizedFormTitles = false;
            IgnoreMaintenanceAccess = false;
        }

        /// <summary>
        /// Runs before members are read because DataContractSerializer bypasses the constructor;
        /// without it, members absent from the payload would keep type defaults instead of the
        /// values from Initialize.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
