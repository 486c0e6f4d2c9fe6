using System;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.Licensing
{
    /// <summary>
    /// Performs volume licensing functions.
    /// </summary>
    public interface IVolumeLicensingSupport
    {
        /// <summary>
        /// Counts and registers page license usage for given tenant.
        /// </summary>
        /// <param name="pageGuid">Page for which license usage assessed.</param>
        /// <param name="code">License code.</param>
        void RegisterPageLicenseUsage(Guid pageGuid, LicenseCode code);

        /// <summary>
        /// Checks license availability for current operation.
        /// </summary>
        /// <param name="code">License code.</param>
        /// <param name="tenantInfo">License item.</param>
        void CheckForLicenseAvailability(LicenseCode code, TenantInformation tenantInfo);

        /// <summary>
        /// Counts and updates page licensing for given tenant.
        /// </summary>
        /// <param name="page">Page on which licensing is based.</param>
        void CountAndUpdatePageLicensing(IPage page);

        /// <summary>
        /// Charge already counted licenses.
        /// </summary>
        /// <param name="tenant">The tenant to charge for.</param>
        void Charge(TenantInformation tenant);
    }

    /// <summary>
    /// License codes.
    /// </summary>
    public enum LicenseCode
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        None = 0,

        /// <summary>
        /// KTA Imaging (Bottomline License)
        /// </summary>
        KtaImaging = 106,

        /// <summary>
        /// KTA Transformation (Bottomline License)
        /// </summary>
        KtaTransformation = 108,

        /// <summary>
        /// KTM Page Volume (Bottomline License)
        /// </summary>
        KtmPageVolume = 208,

        /// <summary>
        /// Recognized symbol volume
        /// </summary>
        BarcodeVolume = 10001,

        /// <summary>
        /// Cursive field volume
        /// </summary>
        CursiveFieldVolume = 197,

        /// <summary>
        /// Cursive page volume
        /// </summary>
        CursivePageVolume = 200,

        /// <summary>
        /// Check field volume
        /// </summary>
        CheckRecognitionVolume = 199,

        /// <summary>
        /// Arabic text field volume
        /// </summary>
        ArabicRecognitionVolume = 201,
    }

    /// <summary>
    /// Licensing Volume types.
    /// </summary>
    public enum LicensingVolumeType
    {
        /// <summary>
        /// Primary volume.
        /// </summary>
        Primary = 0,

        /// <summary>
        /// Rollover volume.
        /// </summary>
        Rollover = 1,

        /// <summary>
        /// Evaluation volume.
        /// </summary>
        Evaluation = 2,
    }
}
