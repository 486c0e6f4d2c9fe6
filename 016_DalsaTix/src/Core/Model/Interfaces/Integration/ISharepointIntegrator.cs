namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents an sharepoint integrator
    /// </summary>
    public interface ISharepointIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
