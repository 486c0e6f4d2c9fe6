
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    /// <summary>
    /// Interface for the licensing library
    /// </summary>
    public interface IGaltarixLicensing
    {
        /// <summary>
        /// This method decrements the page volume counter by the specified amount.
        /// </summary>
        /// <param name="units">The amount to decrement the counter by.  This must
        /// be a negative value.  Passing in a value of 0 will return the current
        /// volume information without changing the counter.</param>
        /// <returns>How much page volume is remaining on the current license</returns>
        /// <exception cref="StatusException">Thrown when this method goes over the 
        /// available page volume.</exception>
        AvailableVolume DecrementPageVolume(long units);

        /// <summary>
        /// Gets the available page volume.
        /// </summary>
        /// <returns></returns>
        AvailableVolume CheckAvailableVolume();
    }
}
