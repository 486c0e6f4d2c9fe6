namespace DalsaTix.Core.Model.Scripting
{
    /// <summary>
    /// The model's data contract namespaces, as the variable model holds them.
    /// </summary>
    public class Constants : Variables.Constants
    {
    }
}
