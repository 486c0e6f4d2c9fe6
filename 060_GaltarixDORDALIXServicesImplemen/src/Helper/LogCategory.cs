/*
 * Three categories for tagging log messages: information, error or warning.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public enum LogCategory
    {
        Information,
        Error,
        Warning                       
    }
}
