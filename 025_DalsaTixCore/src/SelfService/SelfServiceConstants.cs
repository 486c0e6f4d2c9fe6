/*
 * Holds the HTML fragments, labels and texts that SelfServiceUtility joins into the notification
 * email sent to sales when a tenant registers through self service. They also supply that email's
 * subject suffix and the prefix of the message logged when sending fails.
 */
namespace DalsaTix.Core.SelfService
{
    /// <summary>
    /// This class contains constants required for self service mode.
    /// </summary>
    public static class SelfServiceConstants
    {

        public static readonly string DearTeamText = "<p>Dear Team,</p>";
        public static readonly string NewTenantRegisteredText = "<p>We have a new tenant registered in our system.</p>";
        /// <summary>
        /// Opens a paragraph and ends in a line break, so the labelled fields that follow sit
        /// inside it.
        /// </summary>
        public static readonly string DetailsText = "<p>Below are the details:<br>";
        /// <summary>
        /// Each label is followed by the encoded value and BreakTag.
        /// </summary>
        public static readonly string UserNameText = "User name: ";
        public static readonly string WorkEmailText = "Work email address: ";
        public static readonly string CompanyNameText = "Company name: ";
        public static readonly string CountryText = "Country: ";
        public static readonly string NumberOfEmployeesText = "Number of employees: ";
        public static readonly string BreakTag = "<br>";
        public static readonly string PragraphEndTag = "</p>";
        public static readonly string RegardsText = "<p>Regards,<br>";
        public static readonly string TungstenTaldeRoText = "Example Vendor TaldeRo</p>";
        /// <summary>
        /// Appended after the tenant code and a space to form the email subject.
        /// </summary>
        public static readonly string RegisteredFromText = "registered from self service portal";
        /// <summary>
        /// Prefixed to the exception message, which is logged at Information level instead of being
        /// thrown.
        /// </summary>
        public static readonly string ErrorWhileSendingEmailText = "Error while sending email to sales: ";
    }
}
