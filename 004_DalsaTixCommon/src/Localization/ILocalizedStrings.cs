namespace Galtarix.TaldeRo.Interfaces.Core.Services
{
    /// <summary>
    /// Gives the user interface text of a string name, filled with the parameters given.
    /// </summary>
    public interface ILocalizedStrings
    {
        string GetString(string name);

        string GetString(string name, params object[] customParameters);
    }
}
