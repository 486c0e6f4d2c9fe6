namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Represents a Email integrator
    /// </summary>
    public interface IEmailIntegrator : IIntegrator
    {
        /// <summary>
        /// Resets and stops the polling timer and starts a new polling thread
        /// </summary>
        void DoMoreWork();
    }
}
