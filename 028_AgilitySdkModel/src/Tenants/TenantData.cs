using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Tenant Data Class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantData")]
    public class TenantData : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantData>
    {
        /// <summary>
        /// The Company Name associated with the Tenant 
        /// </summary>
        [DataMember(Name = "CompanyName", Order = 1, IsRequired = false)]
        public string CompanyName
        {
            // This shares Order 1 with CompanyAddress. Ties are broken alphabetically, so
            // CompanyAddress is written first. Changing either Order value changes the element
            // sequence on the wire.
            get;
            set;
        }

        /// <summary>
        /// The company’s address
        /// </summary>
        [DataMember(Name = "CompanyAddress", Order = 1, IsRequired = false)]
        public string CompanyAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The email address is intended to be used to reach user Administrator. It might be used for notification when a tenant environment is ready or a tenant upgrade has completed
        /// </summary>
        [DataMember(Name = "EmailAddress",Order=2,IsRequired=false)]
        public string EmailAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The list phone number is intended to be used to reach user Administrator
        /// </summary>
        [DataMember(Name = "PhoneNumber", Order = 3, IsRequired = false)]
        public string PhoneNumber
        {
            get;
            set;
        }

        /// <summary>
        /// The country associated with the Tenant
        /// </summary>
        [DataMember(Name = "Country", Order = 4, IsRequired = false)]
        public string Country
        {
            get;
            set;
        }

        /// <summary>
        /// The subscription amount, will typically be updated by the auto-renewal billing cycle. It can also be updated manually by a user with the management privileges
        /// </summary>
        [DataMember(Name = "SubscriptionAmount", Order = 5, IsRequired = false)]
        public double SubscriptionAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Used to store notes which can be viewed within Agility Setup
        /// </summary>
        [DataMember(Name = "AdditionalNotes", Order = 5, IsRequired = false)]
        public string AdditionalNotes
        {
            // This shares Order 5 with SubscriptionAmount. Alphabetical tie-breaking writes
            // AdditionalNotes first.
            get;
            set;
        }

        /// <summary>
        /// This flag will attempt to disallow access to the Designer. If a linked environment is also using this database the designer will still be accessible
        /// </summary>
        [DataMember(Name = "DisallowDesignerAccess", Order = 6, IsRequired = false)]
        public bool DisallowDesignerAccess
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the Tenants' Development Environments
        /// </summary>
        [DataMember(Name = "DevEnvironments", Order = 7, IsRequired = false)]
        public TenantDevEnvironmentCollection DevEnvironments {
            get;
            set;
        }

        /// <summary>
        /// This flag will attempt to disallow access to the Designer for Dev Environments
        /// </summary>
        [DataMember(Name = "DisallowDevDesignerAccess", Order = 8, IsRequired = false)]
        public bool DisallowDevDesignerAccess
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the Tenants' Additional Environments
        /// </summary>
        [DataMember(Name = "AdditionalEnvironments", Order = 9, IsRequired = false)]
        public TenantEnvironmentCollection AdditionalEnvironments
        {
            get;
            set;
        }

        /// <summary>
        /// In TaldeRo the names of TenantSpecific database user is created as AGILITY_"TenantID" instead of "Database Name"
        /// </summary>

        [DataMember(Name = "DBCreator", Order = 10, IsRequired = false)]
        public string DBCreator
        {
            get;
            set;
        }
        /// <summary>
        /// The password used to connect to the database.
        /// </summary>
        [DataMember(Name = "DBCreatorPassword", Order = 11, IsRequired = false)]
        public string DBCreatorPassword
        {
            get;
            set;
        }
        /// <summary>
        /// A database login
        /// </summary>
        [DataMember(Name = "LoginCreator", Order = 12, IsRequired = false)]
        public string LoginCreator
        {
            get;
            set;
        }
        /// <summary>
        /// Login password to the database
        /// </summary>
        [DataMember(Name = "LoginCreatorPassword", Order = 13, IsRequired = false)]
        public string LoginCreatorPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Concurrent System Task Processing Enabled
        /// </summary>
        [DataMember(Name = "EnableConcurrentSystemTasks", Order = 13, IsRequired = false)]
        public bool EnableConcurrentSystemTasks
        {
            // This shares Order 13 with LoginCreatorPassword. Alphabetical tie-breaking writes
            // EnableConcurrentSystemTasks before it.
            get;
            set;
        }

        /// <summary>
        /// Maximum number of Ingestion Threads. Zero uses the value in the license. A non zero will override the value in the license provided it's higher than that in the license.
        ///  Concurrent System Task Processing Flag must also be turned on
        /// </summary>
        [DataMember(Name = "MaximumDirectIngestThreads", Order = 14, IsRequired = false)]
        public short MaximumDirectIngestThreads
        {
            // Conversion copies this value unchanged in both directions. Neither the
            // zero-means-license rule nor the comparison with the license is enforced in this
            // type.
            get;
            set;
        }


        /// <summary>
        /// Number of employees null = zero employees
        /// </summary>
        [DataMember(Name = "NumberOfEmployees", Order = 15, IsRequired = false)]
        public string NumberOfEmployees
        {
            // Kept as text and never parsed here, so null stays null through conversion.
            get;
            set;
        }

        /// <summary>
        /// Flag to indicate if the Tenant is originally created from Setup Self Service Portal
        /// User and Subscriptions Database are not generated in the Onebox version
        /// </summary>
        [DataMember(Name = "IsFromSelfServicePortal", Order = 16, IsRequired = false)]
        public bool IsFromSelfServicePortal
        {
            get;
            set;
        }

        /// <summary>
        /// Carries unknown members from newer contract versions so that they survive a round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {get; set;}


        /// <summary>
        /// Converts the object to Core Model data
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantData ConvertToCoreModel()
        {
            // Builds a new core object on each call. Nested environments are converted into fresh
            // core collections rather than shared with this object.
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantData();

            coreModelObject.CompanyName = this.CompanyName;
            coreModelObject.CompanyAddress = this.CompanyAddress;
            coreModelObject.EmailAddress = this.EmailAddress;
            coreModelObject.PhoneNumber = this.PhoneNumber;
            coreModelObject.Country = this.Country;
            coreModelObject.SubscriptionAmount = this.SubscriptionAmount;
            coreModelObject.AdditionalNotes = this.AdditionalNotes;
            coreModelObject.DisallowDesignerAccess = this.DisallowDesignerAccess;
            coreModelObject.DisallowDevDesignerAccess = this.DisallowDevDesignerAccess;

            // DevEnvironments is always created, so the core object gets an empty collection
            // rather than null when this side has none.
            coreModelObject.DevEnvironments = new DalsaTix.Core.Model.Tenants.TenantDevEnvironmentCollection();
            if (this.DevEnvironments != null)
            {
                foreach (var devEnvironment in this.DevEnvironments.ConvertToCoreModel())
                {
                    coreModelObject.DevEnvironments.Add(devEnvironment);
                }
            }
         
            // AdditionalEnvironments stays null on the core object when this side is null, unlike
            // DevEnvironments. Readers of the core model must handle both null and empty.
            if (this.AdditionalEnvironments != null)
            {
                coreModelObject.AdditionalEnvironments = new DalsaTix.Core.Model.Tenants.TenantEnvironmentCollection();
                foreach (var envItem in this.AdditionalEnvironments.ConvertToCoreModel())
                {
                    coreModelObject.AdditionalEnvironments.Add(envItem);
                }
            }
            // Database credentials are copied as plain strings, so the core object holds the same
            // passwords.
            coreModelObject.DBCreator = this.DBCreator;
            coreModelObject.DBCreatorPassword = this.DBCreatorPassword;
            coreModelObject.LoginCreator = this.LoginCreator;
            coreModelObject.LoginCreatorPassword = this.LoginCreatorPassword;
            coreModelObject.EnableConcurrentSystemTasks = this.EnableConcurrentSystemTasks;
            coreModelObject.MaximumDirectIngestThreads = this.MaximumDirectIngestThreads;
            coreModelObject.NumberOfEmployees = this.NumberOfEmployees;
            coreModelObject.IsFromSelfServicePortal = this.IsFromSelfServicePortal;
               

            return coreModelObject;
        }

        /// <summary>
        /// Sets the object based on Core Model data
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantData coreModelObject)
        {
            // Checked before any property is assigned, so nothing is changed until the source has
            // been validated.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
         

            this.CompanyName = coreModelObject.CompanyName;
            this.CompanyAddress = coreModelObject.CompanyAddress;
            this.EmailAddress = coreModelObject.EmailAddress;
            this.PhoneNumber = coreModelObject.PhoneNumber;
            this.Country = coreModelObject.Country;
            this.SubscriptionAmount = coreModelObject.SubscriptionAmount;
            this.AdditionalNotes = coreModelObject.AdditionalNotes;

            this.DisallowDesignerAccess = coreModelObject.DisallowDesignerAccess;
            this.DisallowDevDesignerAccess = coreModelObject.DisallowDevDesignerAccess;

            // Replaced with a fresh collection on every call. Entries from an earlier conversion
            // are discarded even when the source has no dev environments.
            this.DevEnvironments = new TenantDevEnvironmentCollection();
            if (coreModelObject.DevEnvironments != null)
            {
                this.DevEnvironments.ConvertFromCoreModel(coreModelObject.DevEnvironments);
            }

            // This is assigned only when the source has a collection. With a null source, whatever
            // this property already held is kept.
            if (coreModelObject.AdditionalEnvironments != null)
            {
                this.AdditionalEnvironments = new TenantEnvironmentCollection();
                this.AdditionalEnvironments.ConvertFromCoreModel(coreModelObject.AdditionalEnvironments);
            }
            this.DBCreator = coreModelObject.DBCreator;
            this.DBCreatorPassword = coreModelObject.DBCreatorPassword;
            this.LoginCreator = coreModelObject.LoginCreator;
            this.LoginCreatorPassword = coreModelObject.LoginCreatorPassword;
            this.EnableConcurrentSystemTasks = coreModelObject.EnableConcurrentSystemTasks;
            this.MaximumDirectIngestThreads = coreModelObject.MaximumDirectIngestThreads;
            this.NumberOfEmployees = coreModelObject.NumberOfEmployees;
            this.IsFromSelfServicePortal = coreModelObject.IsFromSelfServicePortal;


        }




    }


}
