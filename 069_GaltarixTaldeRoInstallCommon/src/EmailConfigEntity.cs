namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// The e-mail settings of an install; ConfigurationEntity keeps one in its EmailConfig.
    /// </summary>
    public class EmailConfigEntity
    {
    }
}
