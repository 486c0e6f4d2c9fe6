namespace Galtarix.GenerativeAI.Completions
{
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class DtoConvert
    {
    }
}
