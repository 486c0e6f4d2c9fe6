using System;

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Base class for accepting data from external
    /// systems integration such as Sharepoint or LiveLink
    /// </summary>
    public class BaseIntegrator : IIntegrator
    {
        #region Public Methods

        /// <summary>
        /// Method to be invoked to begin pushing/pulling
        /// data to or from Agility
        /// </summary>
        public void DoWork()
        {
            // DoWork is not virtual, so a derived class that declares its own DoWork only hides
            // this one. Calls made through a BaseIntegrator reference still reach this body.
            throw new NotImplementedException();
        }

        #endregion
    }
}
