using System;
using System.IO;
using System.Net;
using System.Text;

namespace Galtarix.DORDALIX.HpClientRegister
{
    /// <summary>
    /// Registers the DORDALIX client on an HP device: posts the base URL of the client to the
    /// device's registration page, signed in as the device administrator.
    /// </summary>
    public static class HpRegister
    {
        public static void Register(string deviceAddress, bool isSsl, string devicePassword, string hpBaseUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(string.Format("{0}://{1}/hp/device/sdc?RegisterClient", isSsl ? "https" : "http", deviceAddress));
            request.Method = "POST";
            request.ContentType = "text/plain";
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:" + devicePassword));
            var body = Encoding.UTF8.GetBytes(hpBaseUrl ?? string.Empty);
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                reader.ReadToEnd();
            }
        }
    }
}
