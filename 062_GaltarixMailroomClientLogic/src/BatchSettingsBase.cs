/*
 * Holds batch-closing, batch-opening and polling switches, plus a polling interval, as plain
 * settable properties for derived settings classes.
 */
namespace Galtarix.Mailroom.ClientLogic
{
    public abstract class BatchSettingsBase
    {
        public bool ConfirmBatchClosing { get; set; }

        public bool OpenNextBatchAutomatically { get; set; }

        public bool AutomaticallyCloseBatch { get; set; }

        public bool PollToOpenBatch { get; set; }

        public int PollIntervall { get; set; }
    }
}
