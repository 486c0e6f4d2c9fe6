using System;

namespace DalsaTix.Core.Model.Capture.Import
{
    /// <summary>
    /// The values of ImportConnectionSettings.ConnectionMode (a short): Storage connections are
    /// polled with ReceiveMessage (the message connector daemon mode), Direct connections import
    /// through the direct mode configuration, and Passive connections are fed by the passive
    /// inputs processor.
    /// </summary>
    public static class ConnectionMode
    {
        public const Int16 Storage = 0;

        public const Int16 Direct = 1;

        public const Int16 Passive = 2;

        /// <summary>
        /// The message connector daemon mode, the one that polls with ReceiveMessage: Storage.
        /// </summary>
        public const Int16 Daemon = Storage;
    }
}
