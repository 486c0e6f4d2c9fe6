namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents an Crm integrator
    /// </summary>
    public interface ICrmIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
