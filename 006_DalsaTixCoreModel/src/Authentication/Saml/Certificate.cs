/*
 * Holds one X509Certificate2 loaded either from raw bytes or from a string. Each load call
 * replaces any earlier certificate with a new object and imports the data into it; the string
 * overload first maps each char to one byte.
 */
using System.Security.Cryptography.X509Certificates;

namespace DalsaTix.Core.Model.Authentication.Saml
{
    public class Certificate
    {
        private X509Certificate2 certification;

        public X509Certificate2 Certification
        {
            get { return certification; }
            set { certification = value; }
        }

        public void LoadCertificate(string certificate)
        {
            Certification = new X509Certificate2();
            Certification.Import(StringToByteArray(certificate));
        }

        public void LoadCertificate(byte[] certificate)
        {
            Certification = new X509Certificate2();
            Certification.Import(certificate);
        }

        private byte[] StringToByteArray(string st)
        {
            byte[] bytes = new byte[st.Length];
            for (int i = 0; i < st.Length; i++)
            {
                bytes[i] = (byte)st[i];
            }

            return bytes;
        }
    }
}
