/*
 * Offers WriteToTrace, which validates the trace file name and the trace statement through
 * ArgumentValidator before returning.
 */
using System;
using Agility.Common.Validation;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// The class keeps no state, so any instance serves every caller.
    /// </summary>
    public class SimulationHelper
    {
        #region Public Methods🏁

        /// <summary>
        /// Writes the trace.
        /// </summary>
        /// <param name="traceFileToUse">The trace file to use.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="traceStmt">The trace STMT.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Stmt", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "traceStmt", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "traceFileToUse", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "currentTime", Justification = "Predefined Names or values")]
        public void WriteToTrace(string traceFileToUse, DateTime currentTime, string traceStmt)
        {
            // traceFileToUse is validated before traceStmt, and currentTime has no check at all,
            // so any DateTime value is accepted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("traceFileToUse", traceFileToUse);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("traceStmt", traceStmt);
        }
        #endregion
    }
}
