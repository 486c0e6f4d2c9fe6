/*
 * Answers the converter's callbacks for one project and tenant fixed at construction. Type and
 * group questions first go to the project service manager, which maps identities. The
 * configuration service then returns the group or the type XML, and lookup defaults come from the
 * server service. PayLicense passes page licence use on to volume licensing when it is set. The
 * remaining callbacks only write verbose log entries.
 */
using System;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Lookups;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// What the converter asks while it loads a document the transformation engine wrote: the
    /// document types and groups of the project from the workflow server, lookup defaults, and the
    /// page licences the engine used, which are registered with the activity's volume licensing.
    /// </summary>
    public class ConverterCallback : IConverterCallback
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ConverterCallback>();

        private readonly ICaptureProjectServiceManager _projectManager;
        private readonly ICaptureConfigurationServiceForTenant _configurationService;
        private readonly IServerServiceForTenant _serverService;
        /// <summary>
        /// The id and this version are used as a classification group identity when
        /// GetDocumentTypeXml resolves a type name.
        /// </summary>
        private readonly string _projectId;
        private readonly double _projectVersion;
        private readonly IVolumeLicensingSupport _volumeLicensing;
        private readonly TenantInformation _tenant;

        public ConverterCallback(CPUServerOptions options, ICaptureProjectServiceManager projectManager,
            ICaptureConfigurationServiceForTenant configurationService, IServerServiceForTenant serverService,
            string projectId, double projectVersion, IVolumeLicensingSupport volumeLicensing, TenantInformation tenant,
            IRepository repository)
        {
            _projectManager = projectManager;
            _configurationService = configurationService;
            _serverService = serverService;
            _projectId = projectId;
            _projectVersion = projectVersion;
            _volumeLicensing = volumeLicensing;
            _tenant = tenant;
        }

        /// <summary>
        /// Maps the type to its group, then fetches the group only for its category. The name comes
        /// from the group identity, not from the fetched group.
        /// </summary>
        public DocumentGroupInfo GetDocumentGroupInfo(string documentTypeId, double documentTypeVersion)
        {
            DocumentGroupIdentity groupIdentity = _projectManager.GetDocumentGroupIdentity(
                new DocumentTypeIdentity { Id = documentTypeId, Version = documentTypeVersion }, _tenant);
            DocumentGroup group = _configurationService.GetDocumentGroup(_tenant, groupIdentity);
            // Both category fields are null when the group has no category.
            return new DocumentGroupInfo
            {
                Id = groupIdentity.Id,
                Version = groupIdentity.Version,
                Name = groupIdentity.Name,
                CategoryId = group.Category == null ? null : group.Category.Id,
                CategoryName = group.Category == null ? null : group.Category.Name
            };
        }

        /// <summary>
        /// The document type of that class name in the project's classification group.
        /// </summary>
        public string GetDocumentTypeXml(string documentTypeName)
        {
            // The class name is turned into a type identity before the type's XML is requested.
            DocumentTypeIdentity typeIdentity = _projectManager.GetDocumentTypeIdentity(
                new ClassificationGroupIdentity { Id = _projectId, Version = _projectVersion }, documentTypeName, _tenant);
            return _configurationService.GetDocumentTypeAsXml(_tenant, typeIdentity);
        }

        public string GetLookupDefaultValue(string lookupId)
        {
            Lookup lookup = _serverService.GetLookup(_tenant, new LookupIdentity { Id = lookupId });
            // A lookup that is not found gives null instead of an exception.
            return lookup == null ? null : lookup.DefaultValue;
        }

        public void PayLicense(Guid pageGuid, int licenseId, int volumeCount)
        {
            // Without volume licensing nothing is registered and the call returns.
            if (_volumeLicensing != null)
            {
                // licenseId is cast directly to LicenseCode, so the engine's number is taken as
                // that enum's value.
                _volumeLicensing.RegisterPageLicenseUsage(pageGuid, (LicenseCode)licenseId);
            }
        }

        public void UsedFeature(Guid documentGuid, int featureId, string featureName)
        {
            // Logged only; no licence or state is changed.
            Logger.LogVerbose("Document {0} used feature {1} ({2})", documentGuid, featureId, featureName);
        }

        public void PredefinedDocumentTypeExtracted(Guid documentGuid, string documentTypeName)
        {
            Logger.LogVerbose("Document {0} was extracted with the predefined document type {1}", documentGuid, documentTypeName);
        }

        public void RotationChanged(IExtendedData page, RotationType rotation)
        {
            // The page itself is not changed here; only the new rotation is logged.
            Logger.LogVerbose("The engine rotated a page to {0}", rotation);
        }
    }
}
