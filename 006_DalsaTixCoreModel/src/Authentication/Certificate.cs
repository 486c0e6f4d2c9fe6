using System;
using System.Security.Cryptography.X509Certificates;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Class used in certificate related operations
    /// </summary>
    public class Certificate
    {
        private X509Certificate2 certification;
        ///<summary>
        /// Gets or sets the mtom certificate in X509 format.
        /// </summary>
        public X509Certificate2 Certification
        {
            get { return certification; }
            set { certification = value; }
        }

        /// <summary>
        /// Loads the Certificate.
        /// </summary>
        /// <param name="certificate"> Certificate to load.</param>
        public void LoadCertificate(string certificate)
        {
            // Rejects a null or empty string before any conversion or import happens.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("certificate", certificate);
            // A fresh instance is created before importing, so a failed import still leaves
            // Certification replaced by an empty certificate.
            this.Certification = new X509Certificate2();
            this.Certification.Import(StringToByteArray(certificate));
        }
        /// <summary>
        /// Loads the Certificate.
        /// </summary>
        /// <param name="certificate"> Certificate to load.</param>
        public void LoadCertificate(byte[] certificate)
        {
            // No argument check here; the null or empty byte handling is left to Import.
            this.Certification = new X509Certificate2();
            this.Certification.Import(certificate);
        }

        /// <summary>
        /// Converts the string to byte array.
        /// </summary>
        /// <param name="st"> String to be converted.</param>
        /// <returns> String as a byte array.</returns>
        private byte[] StringToByteArray(string st)
        {
            byte[] bytes = new byte[st.Length];
            for (int i = 0; i < st.Length; i++)
            {
                // Each char is truncated to its low byte, so this only round-trips strings whose
                // characters are all below 256; for example, "AB" becomes bytes 65, 66.
                bytes[i] = (byte)st[i];
            }
            return bytes;
        }
    }
}
