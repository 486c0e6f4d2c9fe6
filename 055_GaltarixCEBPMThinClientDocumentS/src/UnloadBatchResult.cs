namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class UnloadBatchResult
    {
        /// <summary>
        /// Volume left available after the batch is unloaded; null when the caller did not fill it
        /// in.
        /// </summary>
        public Licensing.AvailableVolume AvailableVolume;
    }
}
