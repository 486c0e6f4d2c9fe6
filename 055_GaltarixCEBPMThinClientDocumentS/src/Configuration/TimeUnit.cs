namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration {
    /// <summary>
    /// Time units expressed in milliseconds.
    /// </summary>
    internal enum TimeUnit {
        /// <summary>
        /// 3600000 = 60 × 60000 and 60000 = 60 × 1000. All values are in milliseconds.
        /// </summary>
        HOUR = 3600000,
        MINUTE = 60000,
        SECOND = 1000
    }
}
