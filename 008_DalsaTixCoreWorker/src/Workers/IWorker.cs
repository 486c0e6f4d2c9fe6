/*
 * Defines a one-method worker contract taking a wait interval, an optional current time and an
 * optional timeout in seconds.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using System;
    using System.Diagnostics.CodeAnalysis;


    public interface IWorker
    {
        /// <summary>
        /// Silences the code-analysis warning raised by the defaulted timeout parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        void DoWork(TimeSpan waitTime, DateTime? currentTime, int? takenTimeoutPeriodInSeconds = null);
    }
}
