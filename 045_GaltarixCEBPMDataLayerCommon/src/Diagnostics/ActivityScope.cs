using System;
using System.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Common.Diagnostics
{
    /// <summary>
    /// The scope of one logged activity: it gives the current thread a new activity ID, traces the
    /// start and, on dispose, the stop of the activity and restores the previous activity ID.
    /// </summary>
    public sealed class ActivityScope : IDisposable
    {
        /// <summary>A scope that traces nothing, for switches that do not log activities.</summary>
        public static readonly ActivityScope NullScope = new ActivityScope();

        private readonly TraceSource _source;
        private readonly string _activityName;
        private readonly Guid _previousActivityId;
        private bool _disposed;

        private ActivityScope()
        {
            _disposed = true;
        }

        /// <summary>Starts the activity <paramref name="activityName"/> on <paramref name="source"/>.</summary>
        public ActivityScope(TraceSource source, string activityName)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            _source = source;
            _activityName = activityName;
            _previousActivityId = Trace.CorrelationManager.ActivityId;

            Guid activityId = Guid.NewGuid();
            if (source.Switch.ShouldTrace(TraceEventType.Transfer))
                source.TraceTransfer(0, activityName, activityId);

            Trace.CorrelationManager.ActivityId = activityId;
            source.TraceEvent(TraceEventType.Start, 0, activityName);
        }

        /// <summary>Traces the end of the activity and restores the previous activity ID.</summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            _source.TraceEvent(TraceEventType.Stop, 0, _activityName);
            if (_source.Switch.ShouldTrace(TraceEventType.Transfer))
                _source.TraceTransfer(0, _activityName, _previousActivityId);

            Trace.CorrelationManager.ActivityId = _previousActivityId;
        }
    }
}
