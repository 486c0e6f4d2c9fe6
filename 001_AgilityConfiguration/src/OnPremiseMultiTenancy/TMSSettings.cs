/*
 * Holds tenant management settings: the master tenant database and the outgoing mail server,
 * credentials, SSL flag, sender and Bcc list. KeyNames lists seven keys in the same order as the
 * seven properties.
 */
using Agility.Configuration.DataModel;

namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class TMSSettings
    {
        private string[] keyNames = new string[] { Constants.MasterTenantDBConnectionString,
                                                Constants.SendMailServer,
                                                Constants.SendMailUserName,
                                                Constants.SendMailPassword,
                                                Constants.SendMailEnableSSL,
                                                Constants.SendMailFromAddress,
                                                Constants.SendMailBccList };

        public TMSSettings()
        {
        }

        /// <summary>
        /// A DatabaseEntity rather than a string, and it stays null until set because the
        /// constructor assigns nothing.
        /// </summary>
        public DatabaseEntity MasterTenantDBConnectionString { get; set; }
        public string SendMailServer { get; set; }
        public string SendMailUserName { get; set; }
        public string SendMailPassword { get; set; }
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool SendMailEnableSSL { get; set; }
        public string SendMailFromAddress { get; set; }
        /// <summary>
        /// A single string, and nothing in this class splits or checks it.
        /// </summary>
        public string SendMailBccList { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
