namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents a .Net Integrator
    /// </summary>
    public interface IDotNetIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
