namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents a Exchange integrator
    /// </summary>
    public interface IExchangeIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
