/*
 * Holds a serializable description of one extra deployment: its identity, host name, product
 * version, environment identities, license settings and two service profile ids. The default
 * constructor supplies an empty identity and an empty environment collection. The copy constructor
 * builds new identity and environment identity objects from the source's values and copies the
 * strings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class AdditionalDeployment
    {
        #region Constructor
        /// <summary>
        /// Starts with a blank identity and an empty environment collection, so callers can fill
        /// them without null checks. HostName, ProductVersion, ProductLicenseSettings and both
        /// profile ids stay null.
        /// </summary>
        public AdditionalDeployment()
        {
            Initialize();
        }

        public AdditionalDeployment(AdditionalDeployment additionalDeployment)
        {
            // Throws through the validator if the source is null. The source's Identity and
            // EnvironmentIdentityCollection must also be non-null, or the reads below throw a
            // NullReferenceException.
            ArgumentValidator.ValidateForNotNull("additionalDeployment", additionalDeployment);

            // A new identity is built from Id and Name, so changing the copy's identity does not
            // touch the source's.
            this.Identity = new AdditionalDeploymentIdentity
            {
                Id = additionalDeployment.Identity.Id,
                Name = additionalDeployment.Identity.Name,
            };

            this.HostName = additionalDeployment.HostName;
            this.ProductVersion = additionalDeployment.ProductVersion;

            // Each source environment identity is rebuilt field by field into a fresh collection
            // in the same order. For example, two source entries give two new, separate entries.
            this.EnvironmentIdentityCollection = new EnvironmentIdentityCollection();

            foreach (var environmentIdentity in additionalDeployment.EnvironmentIdentityCollection)
            {
                var environmentIdentityCopy = new EnvironmentIdentity
                {
                    Name = environmentIdentity.Name,
                    Id = environmentIdentity.Id
                };
                this.EnvironmentIdentityCollection.Add(environmentIdentityCopy);
            }
            this.CoreWorkerServiceProfileId = additionalDeployment.CoreWorkerServiceProfileId;
            this.TransServerServiceProfileId = additionalDeployment.TransServerServiceProfileId;
        }

        /// <summary>
        /// Called only by the default constructor. The copy constructor sets these two properties
        /// itself.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new AdditionalDeploymentIdentity();
            this.EnvironmentIdentityCollection = new EnvironmentIdentityCollection();
        }
        #endregion

        #region Properties
        [DataMember]
        public AdditionalDeploymentIdentity Identity { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        [DataMember]
        public EnvironmentIdentityCollection EnvironmentIdentityCollection { get; set; }

        [DataMember]
        public ProductLicenseSettings ProductLicenseSettings { get; set; }

        [DataMember]
        public string CoreWorkerServiceProfileId { get; set; }

        [DataMember]
        public string TransServerServiceProfileId { get; set; }

        #endregion
    }
}
