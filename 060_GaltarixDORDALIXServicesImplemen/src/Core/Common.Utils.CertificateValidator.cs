namespace Galtarix.Common.Utils.CertificateValidator
{
    public class CustomCertificateValidator
    {
    }
}
