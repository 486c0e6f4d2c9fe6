using System;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// Marks any constructor or method as excluded from NCover coverage reporting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, Inherited = true, AllowMultiple = true)]
    public sealed class NCoverExcludeAttribute : Attribute
    {
        #region Public Constructors

        /// <summary>
        /// Explicitly excludes code from NCover coverage.
        /// </summary>
        public NCoverExcludeAttribute()
        {
        }

        #endregion Public Constructors
    }
}
