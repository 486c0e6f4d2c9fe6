namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents a web service integrator
    /// </summary>
    public interface IWebServiceIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
