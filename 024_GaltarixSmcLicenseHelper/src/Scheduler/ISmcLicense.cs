namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// Starts and stops the licence background processing of a scheduler (SMC) host.
    /// </summary>
    public interface ISmcLicense
    {
        void LicenseBackgroundProcessingStart();

        void LicenseBackgroundProcessingStop();
    }
}
