namespace Galtarix.ApAgility.Kta
{
    /// <summary>
    /// This class contains the category and ids of the server variables that AP Agility reads.
    /// IMPORTANT NOTE: Please, be aware that names are case sensitive!
    /// </summary>
    public static class KtaVariables
    {
        /// <summary>
        /// Category of the notification link variables ("AP Agility")
        /// </summary>
        public const string EmailNotificationUrl = KtaObjectNames.ApCategoryId;

        /// <summary>
        /// Server variable holding the root URL of the links sent in notification mails
        /// </summary>
        public const string EmailNotificationUrlHostName = "EMAILNOTIFICATIONURLHOSTNAME";
    }
}
