namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class UnloadBatchResult
    {
        /// <summary>
        /// Volume left available after the batch is unloaded; null when the caller did not fill it
        /// in.
        /// </summary>
        public Licensing.AvailableVolume AvailableVolume;

        /// <summary>
        /// Session, licence category and volume used by the unloaded batch, for the licence usage audit.
        /// </summary>
        public string SessionId;

        public string CategoryId;

        public int? UsedVolume;
    }
}
