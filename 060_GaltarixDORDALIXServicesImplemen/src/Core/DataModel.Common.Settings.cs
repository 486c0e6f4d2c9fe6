/*
 * Declares IWebRedirector, an interface with no members.
 */
namespace Galtarix.DORDALIX.DataModel.Common.Settings
{
    public interface IWebRedirector
    {
    }
}
