namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// In RecognizingInfo the yearly check reader volume is long.MaxValue when unlimited and 0 in
    /// evaluation mode. Both Initialize overloads reset or overwrite one process-wide state.
    /// </summary>
    public interface IRecognizingInfo
    {
        /// <summary>
        /// Retrieve the serial number.
        /// </summary>
        /// <returns>Serial number.</returns>
        string GetSerialNumber();

        /// <summary>
        /// Retrieves the product code.
        /// </summary>
        /// <returns>Product code.</returns>
        string GetProductCode();

        /// <summary>
        /// Retrieves the machine ID.
        /// </summary>
        /// <returns></returns>
        string GetMachineId();

        /// <summary>
        /// Get the key layout version of the activation code.
        /// </summary>
        /// <returns></returns>
        string GetActivationCodeVersion();

        /// <summary>
        /// Get the yearly volume for the a2ia check. This value is MaxInt32
        /// when there is no limitation on volume,
        /// otherwise this value will be the number of accepted per year.
        /// </summary>
        /// <returns></returns>
        long GetYearlyA2iACheckReaderVolume();

        /// <summary>
        /// Check if FineReader allowed in License.
        /// </summary>
        /// <returns>True if FineReader is allowed to run.</returns>
        bool IsFineReaderLicensed();

        /// <summary>
        /// Check if the current process is started from Project Builder.
        /// </summary>
        /// <returns>True if process is started by Project Builder.</returns>
        bool IsInDesignMode();

        /// <summary>
        /// Initialize recognizing info singleton from provider.
        /// </summary>
        /// <param name="provider"></param>
        void Initialize(ILicenseProvider provider);

        /// <summary>
        /// Initialize recognizing info singleton from json string.
        /// </summary>
        /// <param name="json"></param>
        void Initialize(string json);

        /// <summary>
        /// Retrieve property values in Json string.
        /// </summary>
        /// <returns></returns>
        string ToJson();
    }
}
