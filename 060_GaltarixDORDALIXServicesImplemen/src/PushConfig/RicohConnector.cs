/*
 * Builds a client install package from the latest client folder and installs it on a multifunction
 * device through its /dsdk servlets. PushClient first posts to GetInfoServlet and stops if any
 * listed bundle carries the GaltarixPid pdid. Otherwise it builds a zip in a fresh temp folder,
 * uploads it as multipart form data to InstallServlet, and then deletes that folder.
 * CreateInstallZipFile gives each .dalp file an extra "-s" argument that points at the configured
 * proxy server; when that server uses https, it swaps keystore.jar for a copy holding the server's
 * PEM certificate and any external certificates. CreateInstallZipWithGuide wraps the same zip
 * together with a PDF guide and the Android zips for download.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using Galtarix.DORDALIX.Utils.Error;
using System.Xml.Linq;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using System.IO.Compression;
using Galtarix.Common.Utils.CertificateValidator;
using Galtarix.Common.Logging;

namespace Galtarix.DORDALIX.Services.Implementation.PushConfig
{
    /// <summary>
    /// Stateless static helper; every member shares only the logger and the constants below, and
    /// reads server settings from SettingsManager.Instance each time it needs them.
    /// </summary>
    public class RicohConnector
    {
        #region Members
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(RicohConnector));
        public const string RicohClientDirectory = "Ricoh";
        /// <summary>
        /// Name of the install zip built in the temp folder, and also the file name sent in the
        /// upload's multipart header, whatever the path on disk is.
        /// </summary>
        public const string RicohClientZipFileName = "GaltarixRicohClient.zip";
        /// <summary>
        /// Name of the outer download bundle created beside the install zip by
        /// CreateInstallZipWithGuide.
        /// </summary>
        public const string RicohZip = "ricoh.zip";
        public const string RicohAndroidRegistrationZipFileName = "RegisterAndroidRicohClient.zip";
        /// <summary>
        /// Sibling folder of the latest client folder that GetAndroidRegistrationZipFile searches
        /// for a zip.
        /// </summary>
        private const string RicohAndroidRegistrationFolder = "RicohAndroidRegistration";
        public const string RicohAndroidClientZipFileName = "ricoh_smart_operation_panel.zip";
        private const string RicohAndroidFolder = "android";
        /// <summary>
        /// Compared against each bundle's pdid attribute in the device status XML to detect an
        /// existing installation.
        /// </summary>
        private const string GaltarixPid = "34080768";
        /// <summary>
        /// Format of the text placed in the new dalp argument element, e.g. a result X from AddUrl
        /// becomes "-s X".
        /// </summary>
        private const string ArgumentFormat = "-s {0}";
        /// <summary>
        /// Path handed to PushConfigUtil.AddUrl together with the proxy server URL when building
        /// the dalp argument.
        /// </summary>
        private const string LegacyPath = "/Galtarix/DORDALIX/Legacy/Java/";
        #endregion

        #region Methods
        /// <summary>
        /// physically move and register DORDALIX on MFP
        /// </summary>
        /// <param name="deviceIP"></param>
        /// <param name="device"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="deviceProtocol"></param>
        /// <param name="devicePort"></param>
        /// <returns></returns>
        public static string PushClient(string deviceIP, Galtarix.DORDALIX.DataModel.Common.Setup.Device device, string username, string password, 
            string deviceProtocol, string devicePort)
        {
            // The outer catch only logs; every exception, including the DORDALIXException raised
            // for bad credentials, still reaches the caller.
            try
            {
                string deviceStatus;

                try
                {
                    // The status call runs before any zip is built, so an unreachable device or
                    // bad login fails fast without touching the file system.
                    deviceStatus = RequestStatusFromDevice(deviceIP, username, password, deviceProtocol, devicePort);
                    if (CheckIfGaltarixInstalled(deviceStatus))
                    {
                        // Returns a message instead of throwing, so an already installed device is
                        // reported to the caller as a normal result.
                        return AdminConsoleResources.ExceptionDeploymentAlreadyDeployed;
                    }
                }
                catch (WebException webException)
                {
                    // A ProtocolError status means the server sent a response, so casting Response
                    // to HttpWebResponse is valid here; only a 401 is mapped to the friendly bad
                    // user/password message, and all other web errors are rethrown unchanged.
                    if (webException.Status == WebExceptionStatus.ProtocolError && HttpStatusCode.Unauthorized == ((HttpWebResponse)webException.Response).StatusCode)
                    {
                        throw new DORDALIXException(string.Format(AdminConsoleResources.RegisteredFailed, device.DeviceName,AdminConsoleResources.ExceptionDeploymentBadUserPassword));
                    }
                    throw;
                }

                // The returned path sits in a folder of its own named Ricoh_<guid> under the temp
                // path, so deleting that folder below removes only this push's files.
                string pathOfZip = CreateInstallZipFile();
                try
                {
                    CallInstallServlet(deviceIP, username, password, deviceProtocol, devicePort, pathOfZip);
                }
                finally
                {
                    // Runs whether the upload succeeds or throws, so the temporary zip folder is
                    // removed on every path after it was created.
                    Directory.Delete(Path.GetDirectoryName(pathOfZip), true);
                }

                return string.Format(AdminConsoleResources.RegisteredSuccessed,device.DeviceName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the PDF user guide saved in server.
        /// </summary>
        /// <returns></returns>
        internal static FileInfo GetGuideFile()
        {
            // Starts empty so that Any and FirstOrDefault below work, and null is returned when
            // the folder does not exist.
            var fileInfos = new FileInfo[] { };
            
            string pathOfRicohClientFolder = ClientsDownloadManager.GetLatestClientPath("ricoh");
            
            // check if Ricoh client folder for zip creation exists
            if (Directory.Exists(pathOfRicohClientFolder))
            {
                var ricohFolder = new DirectoryInfo(pathOfRicohClientFolder);
                if (ricohFolder.Parent != null)
                {
                    // The guide is looked for first in the parent of the latest client folder. The
                    // pattern "*pdf" has no dot, so it matches any name ending in pdf.
                    fileInfos = ricohFolder.Parent.GetFiles("*pdf");
                }

                // if pdf does not exist on parent, search inside the Ricoh client folder.
                if (!fileInfos.Any())
                {
                    fileInfos = ricohFolder.GetFiles("*pdf");
                }
            }
            // Returns the first match or null; with several PDFs, which one is first depends on
            // the order the file system lists them.
            return fileInfos.FirstOrDefault();
        }


        /// <summary>
        /// Gets the zip file of ricoh_smart_operation_panel.zip saved in server.
        /// </summary>
        /// <returns></returns>
        internal static FileInfo GetAndroidZipFile()
        {
            // Remains null when the android folder is missing or holds no zip; AddToZip then skips
            // it.
            var fileInfo = default(FileInfo);
            string pathOfRicohClientFolder = ClientsDownloadManager.GetLatestClientPath("ricoh");

            // get Ricoh's android client for zip creation
            pathOfRicohClientFolder = Path.Combine(pathOfRicohClientFolder, RicohAndroidFolder);
            if (Directory.Exists(pathOfRicohClientFolder))
            {
                // Only the first zip listed is used, so the folder is expected to hold a single
                // client zip.
                var fileList = Directory.GetFiles(pathOfRicohClientFolder, "*.zip");
                if (fileList.Length > 0)
                {
                    fileInfo = new FileInfo(fileList[0]);
                }
            }
            return fileInfo;
        }

        /// <summary>
        /// Gets the Client Zipped File name path with PDF attached
        /// </summary>
        /// <returns></returns>
        internal static string CreateInstallZipWithGuide()
        {
            // The inner install zip stays on disk in its own temp folder; this method returns the
            // bundle path and does not delete that folder.
            string path = CreateInstallZipFile();

            // The bundle is written into the same unique temp folder as the install zip, e.g.
            // <temp>\Ricoh_<guid>\ricoh.zip.
            var newPath = Path.Combine(Path.GetDirectoryName(path), RicohZip);

            if (File.Exists(newPath))
            {
                // Clearing an earlier bundle makes the first AddToZip open the archive in Create
                // mode instead of appending to old contents.
                File.Delete(newPath);
            }

            // Each AddToZip call reopens the archive, adding one entry. A null FileInfo is
            // skipped, so a missing guide or Android zip is left out of the bundle and no error is
            // raised.
            AddToZip(newPath, new FileInfo(path)); // zip file
            AddToZip(newPath, GetGuideFile()); // pdf file
            AddToZip(newPath, GetAndroidZipFile()); // android zip file
            AddToZip(newPath, GetAndroidRegistrationZipFile()); // registration zip file
            return newPath;
        }

        /// <summary>
        /// Finds the registration zip in RicohAndroidRegistration, a sibling of the latest client
        /// folder; returns null when that folder or a zip in it is missing.
        /// </summary>
        internal static FileInfo GetAndroidRegistrationZipFile()
        {
            FileInfo fileInfo = null;
            string pathOfRicohClientFolder = ClientsDownloadManager.GetLatestClientPath("ricoh");

            // check if Ricoh client folder for zip creation exists
            if (Directory.Exists(pathOfRicohClientFolder))
            {
                // Directory.GetParent moves up one level from the latest client folder; the
                // registration folder is looked up at that level.
                var weClientFolder = Directory.GetParent(pathOfRicohClientFolder).FullName;
                pathOfRicohClientFolder = Path.Combine(weClientFolder, RicohAndroidRegistrationFolder);
                if (Directory.Exists(pathOfRicohClientFolder))
                {
                    var fileList = Directory.GetFiles(pathOfRicohClientFolder, "*.zip");
                    if (fileList.Length>0)
                    {
                        fileInfo = new FileInfo(fileList[0]);
                    }
                }
            }

            return fileInfo;
        }

        /// <summary>
        /// Copies every non-PDF file of the latest client folder into a new zip. .dalp files are
        /// rewritten on the way, and over https keystore.jar is replaced by one holding the server
        /// certificates.
        /// </summary>
        internal static string CreateInstallZipFile()
        {


            // A new Guid per call keeps concurrent pushes from sharing or deleting each other's
            // zip.
            string zipFilePath = Path.Combine(Path.GetTempPath(), "Ricoh_" + Guid.NewGuid().ToString(), RicohClientZipFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(zipFilePath));

            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }
            string clientPath = ClientsDownloadManager.GetLatestClientPath("ricoh");
            var di = new DirectoryInfo(clientPath);
            foreach (FileInfo file in di.GetFiles())
            {
                if (file.Name.EndsWith(".dalp"))
                {
                    // XmlResolver is set to null so loading the dalp does not resolve external
                    // entities or DTDs.
                    using (var xmlReader = new XmlTextReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read)) { XmlResolver = null })
                    {
                        var xmlDoc = new XmlDocument();
                        xmlDoc.Load(xmlReader);
                        // The dalp must have an application-desc element under a dalp root; any
                        // other layout stops packaging with an exception.
                        var appElement = xmlDoc.SelectSingleNode("/dalp/application-desc");
                        if (appElement == null)
                        {
                            throw new Exception("Dalp Template File is incorrect!");
                        }
                        XmlElement argumentElement = xmlDoc.CreateElement("argument");
                        // The new argument goes in front of the first existing argument element.
                        // If none exists, the list indexer yields null and InsertBefore then
                        // appends it at the end of application-desc.
                        appElement.InsertBefore(argumentElement, xmlDoc.GetElementsByTagName("argument")[0]);
                        var settingsManager = DataStorage.Settings.SettingsManager.Instance;
                        // Rebuilds the proxy server URL from settings; the port comes from
                        // ProxyServerPort for the configured protocol, so both scheme and port
                        // follow that protocol.
                        var uriBuilder = new UriBuilder
                        {
                            Host = settingsManager.DordalixSystem.ProxyServer,
                            Path = settingsManager.DordalixSystem.ProxyServerPath,
                            Port = settingsManager.ProxyServerPort(
                                 settingsManager.DordalixSystem.ProxyServerProtocol),
                            Scheme = settingsManager.DordalixSystem.ProxyServerProtocol
                        };
                        var dordalixResult = PushConfigUtil.AddUrl(uriBuilder.ToString(), LegacyPath);
                        XmlText xmlText = xmlDoc.CreateTextNode(string.Format(ArgumentFormat, dordalixResult));
                        argumentElement.AppendChild(xmlText);

                        // The edited dalp is saved under its original name in the zip's temp
                        // folder, added to the zip, and deleted, so the source client folder is
                        // never modified.
                        string tempFileName = Path.Combine(Path.GetDirectoryName(zipFilePath), file.Name);
                        xmlDoc.Save(tempFileName);
                        AddToZip(zipFilePath, new FileInfo(tempFileName));
                        File.Delete(tempFileName);
                    }
                }
                else if (file.Extension.ToLower().IndexOf("pdf", StringComparison.Ordinal) < 0)
                {
                    var settingsManager = DataStorage.Settings.SettingsManager.Instance;
                    // keystore.jar is rebuilt only when the proxy protocol is exactly "https";
                    // over other protocols it is copied into the zip as it is.
                    if (file.Name.Equals("keystore.jar") && settingsManager.DordalixSystem.ProxyServerProtocol.Equals("https"))
                    {
                        string tempStorageLocation = Path.GetTempPath();
                        // The keystore work uses a second unique folder, separate from the zip
                        // folder, so it can be deleted as soon as the jar is in the zip.
                        string serverCertificateFullPath = Path.Combine(tempStorageLocation, "Ricoh_" + Guid.NewGuid().ToString());
                        // get keystore with serverside certificate included and add it to ricoh zip
                        var keystore = getNewKeyStoreWithServerCert(file, serverCertificateFullPath);

                        // Must run before the folder delete below, because the rebuilt jar lives
                        // inside that folder.
                        AddToZip(zipFilePath, keystore);

                        if (Directory.Exists(serverCertificateFullPath))
                        {
                            Directory.Delete(serverCertificateFullPath, true);
                        }
                    }
                    else
                    {
                        AddToZip(zipFilePath, file);
                    }
                }
            }

            return zipFilePath;
        }

        /// <summary>
        /// Create keystore with known ssl certificates. returns keystore file info
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="serverCertificateFullPath"></param>
        /// <returns></returns>
        private static FileInfo getNewKeyStoreWithServerCert(FileInfo fileInfo, string serverCertificateFullPath)
        {
            try
            {
                // Only a file named keystore.jar is processed. For any other input nothing is
                // created, but the same jar path inside serverCertificateFullPath is still
                // returned.
                if (fileInfo != null && fileInfo.Name.Equals("keystore.jar"))
                {
                    // The original jar is opened only for reading; the new jar is built from an
                    // extracted copy, so the client folder's keystore is left unchanged.
                    using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(fileInfo.FullName))
                    {
                        // create path if directory does not exists.
                        if (!Directory.Exists(serverCertificateFullPath))
                        {
                            Directory.CreateDirectory(serverCertificateFullPath);
                        }

                        // set new path for keystore extraction
                        string extractPath = Path.Combine(serverCertificateFullPath, fileInfo.Name.Replace(".jar", ""));
                        if (Directory.Exists(extractPath))
                        {
                            // Clears leftovers from an earlier extraction, since
                            // ExtractToDirectory fails on files that already exist.
                            Directory.Delete(extractPath, true);
                        }

                        // extract keystore.jar
                        archive.ExtractToDirectory(extractPath);

                        // if the folder  is missing from keystore package create it
                        if (!Directory.Exists(extractPath + "\\externalcerts"))
                        {
                            // All certificates added below go into externalcerts inside the
                            // extracted jar, so the folder must exist before any write or copy.
                            Directory.CreateDirectory(extractPath + "\\externalcerts");
                        }

                        // get server cert
                        string pemServerString = getPemServerCertificate(false);
                        string server_FileFullName = DateTime.Now.ToString("yyMMdd_hhmmss") + ".cer"; // add date and time to the cert file so we don't have to care about rewriting
                        // write server cert file (none when it could not be fetched)
                        if (!string.IsNullOrEmpty(pemServerString) && !File.Exists(extractPath + "\\externalcerts\\" + server_FileFullName))
                        {
                            // The PEM text is ASCII only, so ASCII bytes reproduce it exactly.
                            File.WriteAllBytes(extractPath + "\\externalcerts\\" + server_FileFullName,
                                      System.Text.Encoding.ASCII.GetBytes(pemServerString));
                        }

                        // add additional certificates from MFPClients
                        string mfpClientCertificatesPath = ClientsDownloadManager.GetMFPClientsPath();
                        // The external certificate folder is found by replacing "MFPClients" with
                        // "externalcerts" in the MFP clients path, e.g. ...\MFPClients becomes
                        // ...\externalcerts.
                        mfpClientCertificatesPath = mfpClientCertificatesPath.Replace("MFPClients", "externalcerts");
                        if (Directory.Exists(mfpClientCertificatesPath))
                        {
                            var mfpExternalCertificateFolder = new DirectoryInfo(mfpClientCertificatesPath);
                            foreach (FileInfo file in mfpExternalCertificateFolder.GetFiles())
                            {
                                string filename = file.Name;
                                int count = 0;
                                // Name clashes get a counter prefix: if a.cer exists it is copied
                                // as 1_a.cer, and if that exists too, as 2_a.cer, so no
                                // certificate overwrites another.
                                while (File.Exists(extractPath + "\\externalcerts\\" + filename))
                                {
                                    count++;
                                    filename = count.ToString() + "_" + file.Name;
                                }
                                file.CopyTo(extractPath + "\\externalcerts\\" + filename);
                            }
                        }

                        // delete existing package 
                        if (File.Exists(serverCertificateFullPath + "\\keystore.jar"))
                        {
                            File.Delete(serverCertificateFullPath + "\\keystore.jar");
                        }
                        // create new keystore jarfile
                        System.IO.Compression.ZipFile.CreateFromDirectory(extractPath, serverCertificateFullPath + "\\keystore.jar");
                        using (ZipArchive zipArchive = System.IO.Compression.ZipFile.Open(serverCertificateFullPath + "\\keystore.jar", ZipArchiveMode.Update))
                        {
                            // create directory entries for new keystore
                            for (int i = 0; i < zipArchive.Entries.Count; i++)
                            {
                                ZipArchiveEntry b = zipArchive.Entries[i];

                                string fullName = b.FullName;
                                // For an entry named like externalcerts\x.cer, the part before the
                                // first backslash (externalcerts) is used as a directory name, and
                                // an entry "externalcerts/" is added when GetEntry finds no entry
                                // with that plain name.
                                int index = fullName.IndexOf("\\");
                                if (index > 0)
                                {
                                    string dir = fullName.Substring(0, index);
                                    if (zipArchive.GetEntry(dir) == null)
                                    {
                                        zipArchive.CreateEntry(dir + "/");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so CreateInstallZipFile stops and no partial
                // keystore is packaged.
                Logger.Error(ex);
                throw;
            }
            return new FileInfo(serverCertificateFullPath + "\\keystore.jar");
        }

        /// <summary>
        /// Gets the Servers pem certificate
        /// </summary>
        /// <param name="requestbyIP">bool value if certificate should be requested only by IP or request could be done by servername also</param>
        /// <returns></returns>
        private static string getPemServerCertificate(bool requestbyIP)
        {
            string pemservercert = string.Empty;
            try
            {
                var settingsManager = DataStorage.Settings.SettingsManager.Instance;
                if (!settingsManager.DordalixSystem.ProxyServerProtocol.Equals("https"))
                {
                    return null;
                }

                HttpWebRequest request = null;
                if (requestbyIP)
                {
                    var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

                    // Takes the first local address, but moves to the second when the first
                    // contains a colon (an IPv6 address) and a second exists.
                    var ip = host.AddressList[0];
                    if (ip.ToString().Contains(":") && host.AddressList.Length > 1)
                        ip = host.AddressList[1];
                    //Request by ip not url (hostname), no need to reqest SubjectAlternativeName list
                    request = (HttpWebRequest)WebRequest.Create("https://" + ip.ToString());
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create("https://" + settingsManager.DordalixSystem.ProxyServer);
                }

                // only a certificate that validates is taken; a request by ip can't match the host name, so only that check is left out there
                request.ServerCertificateValidationCallback += ((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None
                    || (requestbyIP && sslPolicyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch));

                // The response is needed only to complete the TLS handshake; after closing it, the
                // peer certificate stays available on the request's ServicePoint.
                var response = (HttpWebResponse)request.GetResponse();
                response.Close();

                var certificat = request.ServicePoint.Certificate;

                var cert = new StringBuilder();

                cert.AppendLine("-----BEGIN CERTIFICATE-----");
                // InsertLineBreaks splits the base64 DER bytes into 76-character lines, matching
                // PEM layout between the BEGIN and END lines.
                cert.AppendLine(Convert.ToBase64String(certificat.Export(X509ContentType.Cert), Base64FormattingOptions.InsertLineBreaks));
                cert.AppendLine("-----END CERTIFICATE-----");

                pemservercert = cert.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return pemservercert;
        }


        /// <summary>
        /// Add file to zip
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <param name="fileInfo"></param>
        private static void AddToZip(string zipFilePath, FileInfo fileInfo)
        {
            // A null FileInfo is ignored, which lets callers pass optional files straight from the
            // Get...File methods.
            if (fileInfo != null)
            {
                // Update mode appends to an existing archive, and Create mode starts a new one, so
                // repeated calls build up one zip entry by entry.
                ZipArchiveMode flag = File.Exists(zipFilePath) ? ZipArchiveMode.Update : ZipArchiveMode.Create;

                using (ZipArchive archive = ZipFile.Open(zipFilePath, flag))
                {
                    // The entry gets only the file name, so every entry sits at the root of the
                    // archive whatever folder it came from.
                    archive.CreateEntryFromFile(fileInfo.FullName, fileInfo.Name);
                }
            }

        }

        private static void CallInstallServlet(string deviceIP, string username, string password, 
            string deviceProtocol, string devicePort, string zipFilePath)
        {
            var uri = new UriBuilder(
                 deviceProtocol, deviceIP, int.Parse(devicePort),
                "/dsdk/InstallServlet");

            var nvc = new NameValueCollection { { "Type", "xlet"} };
            // The Type=xlet field is added inside HttpUploadFile, and the zip is sent as the form
            // field "File" with type application/zip.
            HttpUploadFile(uri.Uri, zipFilePath, "File", "application/zip", username, password);
        }

        /// <summary>
        /// Requests statuslist from device
        /// </summary>
        /// <param name="deviceIP">ip address of ricoh</param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="deviceProtocol"></param>
        /// <param name="devicePort"></param>
        /// <returns>Response from device in xml format</returns>
        private static string RequestStatusFromDevice(string deviceIP, string username, string password,
            string deviceProtocol, string devicePort)
        {
            // Builds a POST with Basic authentication to /dsdk/GetInfoServlet; the body below is
            // the form-encoded Type=xlet.
            HttpWebRequest request = InitWebRequest(deviceIP, username, password, deviceProtocol, devicePort, "GetInfoServlet");
            request.ContentType = "application/x-www-form-urlencoded";
            var sb = string.Empty;

            using (new CustomCertificateValidator(request, (sender, certificate, chain, sslPolicyErrors) => true))
            using (Stream s = request.GetRequestStream())
            {
                const string postData = @"Type=xlet";
                s.Write(Encoding.UTF8.GetBytes(postData), 0, Encoding.UTF8.GetByteCount(postData));
                s.Close();

                using (var webresponse = request.GetResponse())
                using (var stream = webresponse.GetResponseStream())
                using (var read_stream = new StreamReader(stream, Encoding.UTF8))
                {
                    // Reads the whole response in 256-character chunks and concatenates them into
                    // one string.
                    var charBuffer = new Char[256];
                    var count = read_stream.Read(charBuffer, 0, 256);
                    while (count > 0)
                    {
                        sb = sb + new string(charBuffer, 0, count);
                        count = read_stream.Read(charBuffer, 0, 256);
                    }
                    webresponse.Close();
                }
            }

            // Only the information element is kept, from its opening tag to its closing tag, so
            // any text around it cannot break XML parsing later.
            var startpos = sb.IndexOf("<information", StringComparison.CurrentCulture);
            var endpos = sb.IndexOf("</information>", StringComparison.CurrentCulture);
            if (startpos < 0 || endpos < 0)
            {
                throw new DORDALIXException("Device response does not contain status information.");
            }
            // Adds 14, the length of "</information>", so the closing tag is included; e.g.
            // startpos 10 and endpos 50 give a 54-character substring.
            return sb.Substring(startpos, endpos - startpos + 14);
        }

        private static HttpWebRequest InitWebRequest(string deviceIP, string username, string password,
            string deviceProtocol, string devicePort, string servletName)
        {
            //Encode user name and password as Base64
            var authInfo = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + @":" + password));
            var uri = new UriBuilder(
                 deviceProtocol, deviceIP, int.Parse(devicePort),
                "/dsdk/" + servletName);
            var request = (HttpWebRequest)WebRequest.Create(uri.Uri);

            request.Method = "POST";
            // The Accept header lists XML and HTML types, ahead of text and images.
            request.Accept = "text/xml,application/xml,application/xhtml+xml,text/html;q=0.9,text/plain;q=0.8,image/png,*/*;q=0.5";
            request.Headers["Authorization"] = "Basic " + authInfo;
            return request;
        }

        private static bool CheckIfGaltarixInstalled(string xmlContent)
        {
            // Throws if the extracted status text is not well-formed XML; that error reaches
            // PushClient and is logged there.
            var xDoc = XDocument.Parse(xmlContent);
            var bundleElement = xDoc.Descendants("bundle");
            foreach (var b in bundleElement)
            {
                // Each bundle element is expected to have a pdid attribute; if one lacks it,
                // Attribute returns null and reading Value throws.
                if (b.Attribute("pdid").Value.Equals(GaltarixPid))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the entire zip into memory and posts it as multipart form data, with Type=xlet as
        /// a plain field and the file under paramName.
        /// </summary>
        private static void HttpUploadFile(Uri uri, string filePath, string paramName,
            string contentType, string username, string password)
        {
            byte[] zipFile;
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                zipFile = new byte[fs.Length];
                // A single Read call is used, and its return value is not checked.
                fs.Read(zipFile, 0, zipFile.Length);
            }

            var data = new Dictionary<string, object>();
            data.Add("Type", "xlet");
            data.Add(paramName, new FileParameter(zipFile, RicohClientZipFileName, contentType));
            MultipartFormDataPost(uri.AbsoluteUri, data, username, password);
        }

        private static void MultipartFormDataPost(string url, Dictionary<string, object> parameters, string username, string password)
        {
            // The boundary is ten dashes plus the Guid in N format (32 hex digits), so it is
            // unlikely to appear inside the zip bytes.
            string formDataBoundary = String.Format("----------{0:N}", Guid.NewGuid());
            string contentType = "multipart/form-data; boundary=" + formDataBoundary;

            byte[] formData = GetMultipartFormData(parameters, formDataBoundary);

            var request = WebRequest.Create(url) as HttpWebRequest;

            request.Method = "POST";
            request.ContentType = contentType;
            // ContentLength is set from the full body buffer before the request stream is opened.
            request.ContentLength = formData.Length;
            // This header encodes the credentials with Encoding.Default, while the status request
            // uses UTF-8; the two match only for characters encoded the same way in both.
            request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(username + ":" + password)));
            using (new CustomCertificateValidator(request, (sender, certificate, chain, sslPolicyErrors) => true))
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(formData, 0, formData.Length);
                    requestStream.Close();
                }
                // The response is opened only to complete the call. HttpWebRequest throws a
                // WebException for error status codes, so a failed install reaches PushClient as
                // an exception.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                }
            }
        }

        /// <summary>
        /// Builds the whole multipart body in memory. Each part starts with "--boundary", and a
        /// CRLF is written between parts. The body ends with "\r\n--boundary--\r\n".
        /// </summary>
        private static byte[] GetMultipartFormData(Dictionary<string, object> parameters, string boundary)
        {
            using (var formDataStream = new MemoryStream())
            {
                bool needsClrf = false;
                foreach (var param in parameters)
                {
                    // Add a CRLF to allow multiple parameters to be added.
                    // Skip it on the first parameter, add it to subsequent parameters.
                    if (needsClrf)
                        formDataStream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, Encoding.UTF8.GetByteCount("\r\n"));
                    needsClrf = true;
                    // Values of type FileParameter become file parts with filename and
                    // Content-Type headers; any other value is written as text through
                    // String.Format.
                    var file = param.Value as FileParameter;
                    if (file != null)
                    {
                        // Add just the first part of this param, since we will write the file data directly to the Stream
                        var header = String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\";\r\nContent-Type: {3}\r\n\r\n",
                            boundary,
                            param.Key,
                            file.FileName ?? param.Key,
                            file.ContentType ?? "application/octet-stream");
                        formDataStream.Write(Encoding.UTF8.GetBytes(header), 0, Encoding.UTF8.GetByteCount(header));
                        // Write the file data directly to the Stream, rather than serializing it to a string.
                        formDataStream.Write(file.File, 0, file.File.Length);
                    }
                    else
                    {
                        // A plain field is the boundary line, a Content-Disposition header, a
                        // blank line and the value, e.g. name="Type" followed by xlet.
                        var postData = String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                            boundary,
                            param.Key,
                            param.Value);
                        formDataStream.Write(Encoding.UTF8.GetBytes(postData), 0, Encoding.UTF8.GetByteCount(postData));
                    }
                }

                // Add the end of the request.  Start with a newline
                string footer = "\r\n--" + boundary + "--\r\n";
                formDataStream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));

                // Dump the Stream into a byte[]
                formDataStream.Position = 0;
                // The stream is rewound and copied out in full; a MemoryStream fills the buffer in
                // one Read.
                var formData = new byte[formDataStream.Length];
                formDataStream.Read(formData, 0, formData.Length);

                return formData;
            }
        }
        /// <summary>
        /// Holds the file bytes, file name and content type for one multipart file part.
        /// </summary>
        private class FileParameter
        {
            public byte[] File { get; private set; }
            public string FileName { get; private set; }
            public string ContentType { get; private set; }
            public FileParameter(byte[] file, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                ContentType = contenttype;
            }
        }


        #endregion
    }
}
