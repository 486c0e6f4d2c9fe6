#region Using Directives


#endregion

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Class that can keep dirty flag
    /// </summary>
    class ChangeTracker : IChangeTracker
    {
        /// <summary>
        /// Gets if the state of status is dirty.
        /// </summary>
        /// <value>
        /// <c>true</c> if dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Sets the state of the status to dirty.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        public void SetDirty(bool flag = true)
        {
            // The call sets the flag directly, so SetDirty(false) clears it too.
            IsDirty = flag;
        }

        /// <summary>
        /// Resets the dirty state.
        /// </summary>
        public void ResetDirty()
        {
            SetDirty(false);
        }
    }
}
