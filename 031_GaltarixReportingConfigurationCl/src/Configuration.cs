/*
 * Manages client reporting configurations. Each configuration is a folder holding an XML file with
 * a version and a web service URL, and a central ConfigInfo.xml under the common application data
 * folder maps configuration IDs to those files. Command-line switches are checked by
 * ValidateArguments, IsDelete and IsSilent before the Arguments constructor picks one action:
 * import from an INI file and save, open a folder through Create, delete an entry, or load a
 * registered ID. Load and Delete look up the ConfigInfo.xml entry, where the "Common" ID is stored
 * without an attribute. Save rewrites both files and grants read access to everyone. The static
 * log writer lives only for one ValidateArguments call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace Galtarix.Reporting.Configuration.Client
{
    /// <summary>
    /// An instance holds one configuration: its ID (uppercased by the setter), the folder holding
    /// its XML file, and the web service URL read from or written to that file.
    /// </summary>
    public class Configuration
    {
        #region Constants

        /// <summary>
        /// Appended by plain string concatenation to the common application data folder, which is
        /// why it starts with a backslash; all ConfigInfo.xml lookups use the folder it forms.
        /// </summary>
        private const string DEFAULT_PATH = @"\Galtarix\Reporting\Client\Configuration";

        /// <summary>
        /// Compared case-insensitively; its ConfigInfo.xml entry carries no ID attribute, unlike
        /// every other ID.
        /// </summary>
        private const string DEFAULT_ID = "Common";

        /// <summary>
        /// Per-configuration file, always placed directly inside the configuration's own folder.
        /// </summary>
        private const string CONFIGURATION_XML = "Reporting.Client.Configuration.xml";

        /// <summary>
        /// Registry file kept only in the default location, with one ConfigurationPath element per
        /// registered configuration.
        /// </summary>
        private const string CONFIGINFO_XML = "ConfigInfo.xml";

        /// <summary>
        /// Written as the Version attribute by Save and compared against by Create after the dots
        /// are removed, so a file with a higher number is rejected.
        /// </summary>
        private const string XML_VERSION = "1.0.0.0";
        #endregion

        #region Arguments

        private const string LOCATION_ARG = "LOCATION";

        private const string ID_ARG = "ID";

        private const string INI_ARG = "INI";

        /// <summary>
        /// Read only as a key of the INI file's Settings section; as a command-line switch it falls
        /// to the default case of ValidateArguments and is rejected.
        /// </summary>
        private const string INI_WSA_URL = "WSAURL";

        private const string DELETE_ARG = "DELETE";

        private const string LOG_ARG = "LOG";

        private const string SILENT_ARG = "SILENT";

        #endregion

        #region "Variables"

        /// <summary>
        /// Reassigned on every call to DefaultLocation or ExistDefaultLocation, so it always
        /// reflects the most recent computation.
        /// </summary>
        private static string _defaultLocation = "";

        /// <summary>
        /// Opened by ValidateArguments when INI comes with a LOG path, written to by INI
        /// validation, then closed and reset to null before ValidateArguments returns.
        /// </summary>
        static TextWriter txtLog = null;

        private string _configurationID = "";

        private string _configurationPath = "";

        private string _WSAUrl = "";
        #endregion



        /// <summary>
        /// Uses the Common ID and the default folder; Create throws IOException if that folder does
        /// not exist yet, and nothing is registered in ConfigInfo.xml.
        /// </summary>
        public Configuration()
        {
            string CommonAppDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            _configurationID = Configuration.DEFAULT_ID.ToUpper();

            _configurationPath = CommonAppDataPath + Configuration.DEFAULT_PATH;

            Create(_configurationPath, _configurationID);
        }

        /// <summary>
        /// Create assigns the path and ID and reads the URL from an existing file, but does not
        /// register the configuration; call Save for that.
        /// </summary>
        public Configuration(string LocationPath, string ID)
        {
            Create(LocationPath, ID);
        }

        /// <summary>
        /// Chooses a single action from the switches present, in order of the else-if chain: INI
        /// wins over everything, then LOCATION with ID, then ID with DELETE, then LOCATION alone,
        /// then ID alone. A switch with an empty value makes its branch do nothing, which leaves
        /// the fields at their defaults.
        /// </summary>
        internal Configuration(Arguments arguments)
        {
            


            // With no switches, the registered Common configuration is used if one exists,
            // otherwise the default folder itself.
            if (arguments.Count == 0)
            {
                ConfigurationID = DEFAULT_ID;
                
                // Sets _configurationPath through the setter so the fallback Create call below has
                // a path to use.
                ConfigurationPath = Configuration.DefaultLocation();

                Configuration config=null;

                
                        // Load throws when ConfigInfo.xml or its Common entry is missing; the
                        // exception is swallowed so config stays null and the fallback applies.
                        try
                        {
                            config = Configuration.Load(DEFAULT_ID);
                        }
                        catch
                        {
                        }

                        // Create still throws IOException here if the default folder has not been
                        // created.
                        if (config == null)
                        {
                            Create(_configurationPath, _configurationID);
                        }
                        else
                        {
                            // Reuses the folder registered for Common, re-reading its WSAUrl from
                            // the file there.
                            Create(config._configurationPath, _configurationID);

                        }
              

            }

            else
            {
                // INI import is the only constructor branch that calls Save, so it is the only one
                // that registers a configuration in ConfigInfo.xml.
                if (arguments[INI_ARG] != null)
                {
                    // FileInfo resolves a relative INI path against the current directory before
                    // it is handed to the parser.
                    FileInfo fi = new FileInfo(arguments[INI_ARG]);
                    IniParser parser = new IniParser(fi.FullName);

                    // Each key that is missing from the Settings section leaves its field at the
                    // empty default; Save then throws IOException when LOCATION was missing,
                    // because Directory.Exists("") is false.
                    if (parser.GetSetting("Settings", LOCATION_ARG) != null)
                        _configurationPath= parser.GetSetting("Settings", LOCATION_ARG).Trim();

                    if (parser.GetSetting("Settings", ID_ARG) != null)
                        _configurationID = parser.GetSetting("Settings", ID_ARG).Trim().ToUpper();

                    if (parser.GetSetting("Settings", INI_WSA_URL) != null)
                        _WSAUrl = parser.GetSetting("Settings", INI_WSA_URL).Trim();

                    // Writes the ConfigInfo.xml entry and the configuration XML, and grants read
                    // access on both.
                    this.Save();

                }

                else if (arguments[LOCATION_ARG] != null && arguments[ID_ARG] != null)
                {
                    // Create throws IOException if the given folder does not exist.
                    if (arguments[LOCATION_ARG] != "" && arguments[ID_ARG] != "")
                    {
                        ConfigurationID = arguments[ID_ARG];
                        ConfigurationPath = arguments[LOCATION_ARG];

                        Create(_configurationPath, _configurationID);
                        
                    }
                }
                else if (arguments[ID_ARG] != null && arguments[DELETE_ARG] != null)
                {
                    if (arguments[ID_ARG] != "" && arguments[DELETE_ARG] != "")
                    {
                        // Delete throws IOException when ConfigInfo.xml or the entry for this ID
                        // is missing, so the message box below is skipped.
                        Configuration.Delete(arguments[ID_ARG]);
                        // The confirmation is suppressed only when SILENT holds exactly the
                        // lowercase string "true".
                        if (arguments[SILENT_ARG] != "true")
                        MessageBox.Show(string.Format(ClientResources.ConfigurationDeleted, arguments[ID_ARG]), ClientResources.AppCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                else if (arguments[LOCATION_ARG] != null)
                {
                    // A folder given without an ID is opened under the Common ID.
                    if (arguments[LOCATION_ARG] != "")
                    {
                        ConfigurationID = DEFAULT_ID;
                        ConfigurationPath = arguments[LOCATION_ARG];

                        Create(_configurationPath, _configurationID);
                        
                    }
                }
                else if (arguments[ID_ARG] != null)
                {
                    if (arguments[ID_ARG] != "")
                    {
                        ConfigurationID = arguments[ID_ARG];
                        // Load throws IOException for an unregistered ID; otherwise the loaded
                        // instance already read the folder's WSAUrl, and its values are copied
                        // here.
                        Configuration config = Configuration.Load(_configurationID);
                        ConfigurationID = config.ConfigurationID;
                        ConfigurationPath = config.ConfigurationPath;
                        WSAUrl = config.WSAUrl;

                    }
                }
            }


        }

        /// <summary>
        /// The setter trims and uppercases, so " sales " is stored as "SALES"; a null value throws
        /// NullReferenceException from Trim.
        /// </summary>
        public string ConfigurationID
        {
            get 
            {
                return _configurationID;
            }
            set
            {
                _configurationID = value.Trim().ToUpper();
            }
        }

        /// <summary>
        /// The setter only trims; a null value throws from Trim.
        /// </summary>
        public string ConfigurationPath
        { 
            get
            {
                return _configurationPath;
            }
            set
            {
                _configurationPath = value.Trim();
            }
        }

        public string WSAUrl
        {
            get
            {
                return _WSAUrl;
            }
            set
            {
                _WSAUrl = value.Trim();
             }
        }
      

        /// <summary>
        /// Reports whether the default folder exists without creating it.
        /// </summary>
        internal static bool ExistDefaultLocation()
        {
            string CommonAppDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            _defaultLocation = CommonAppDataPath + DEFAULT_PATH;

            DirectoryInfo di = new DirectoryInfo(_defaultLocation);

            return di.Exists;
        }

        internal static string DefaultLocation()
        {
            string CommonAppDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            _defaultLocation = CommonAppDataPath + DEFAULT_PATH;

            return _defaultLocation;

        }

        /// <summary>
        /// Creates any missing parent folders as well and does nothing if the folder already
        /// exists.
        /// </summary>
        internal static void CreateFolderFromPath(string Path)
        {
            System.IO.Directory.CreateDirectory(Path);
        }

        /// <summary>
        /// Checks the switches in two passes: the first records which ones appear and rejects
        /// unknown names and disallowed combinations; the second checks the value of each switch.
        /// Returns false with the reasons in Message, each preceded by a newline.
        /// </summary>
        internal static bool ValidateArguments(Arguments arguments, out string Message)
        {
            bool bSuccess = true;
            
            Message = "";

            string _Message = "";

            // Keys are matched case-insensitively through ToUpper in both passes.
            List<string> args = arguments.GetParameters();

            

            bool bLocation=false;
            bool bID=false;
            bool bSilent=false;
            bool bDelete = false;
            bool bLog = false;
            bool bIni = false;

            foreach (string key in args)
            {
                // Stops at the first unknown key, so only one InvalidArgument line is reported.
                if(bSuccess==false)
                    break;
                switch (key.ToUpper())
                {
                    case Configuration.LOCATION_ARG:
                        {
                            bLocation = true;

                            break;
                        }
                    case Configuration.ID_ARG:
                        {
                            bID = true;

                            break;
                        }
                    case Configuration.SILENT_ARG:
                        {
                            bSilent = true;

                            break;
                        }
                    case Configuration.DELETE_ARG:
                        {
                            bDelete = true;

                            break;
                        }
                    case Configuration.LOG_ARG:
                        {
                            bLog = true;

                            break;
                        }
                    case Configuration.INI_ARG:
                        {
                            bIni = true;

                            break;
                        }
                    default:
                        {
                            bSuccess = false;

                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgument, key.ToString());

                            break;
                        }
                }
                
            }
            if (bSuccess == true)
            {
                // Accepted combinations: ID with LOCATION, LOCATION alone, ID alone, ID with
                // DELETE and an optional SILENT, and INI with optional SILENT and LOG. Every other
                // mix fails with the combination message.
                if (bID && bLocation && !bIni && !bSilent && !bDelete && !bLog)
                {
                    ;
                }
                else if (!bID && bLocation && !bIni && !bSilent && !bDelete && !bLog)
                {
                    ;
                }
                else if (bID && !bLocation && !bIni && !bSilent && !bDelete && !bLog)
                {
                    ;
                }
                else if (bID && !bLocation && !bIni && bDelete && !bLog)
                {
                    ;
                }
                else if (!bID && !bLocation && bIni && !bDelete  )
                {

                    // With INI, a SILENT switch must be exactly "true"; other values fail at this
                    // point instead of in the second pass.
                    if (bSilent == true && arguments[Configuration.SILENT_ARG] != "true")
                    {
                        Message = Message + "\n" + ClientResources.InvalidSilentSwitch;
                        bSuccess = false;
                    }

                    if (bLog == true)
                    {

                        // LOG needs a real file path, so both "true" and an empty value are
                        // rejected.
                        if (arguments[Configuration.LOG_ARG] == "true")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.LOG_ARG);
                            bSuccess = false;
                        }

                        else if (arguments[Configuration.LOG_ARG] == "")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.LOG_ARG);
                            bSuccess = false;
                        }
                        else
                        {
                            // The log file's folder must already exist; when it does, a
                            // StreamWriter opens the file here so that INI validation can write to
                            // it, replacing any earlier content.
                            FileInfo file = new FileInfo(arguments[Configuration.LOG_ARG]);

                            if (!file.Directory.Exists)
                            {
                                Message = Message + "\n" + string.Format(ClientResources.DirectoryNotExists, arguments[Configuration.LOG_ARG]);
                                bSuccess = false;

                            }
                            else
                                txtLog = new StreamWriter(file.FullName);

                        }
                    }
                }
                else
                {
                    bSuccess = false;
                    Message = Message + "\n" + ClientResources.IvalidArgumentCombinations;
                }
            }


            // Runs only when the first pass and the combination check succeeded, and stops after
            // the first value that fails.
            foreach (string key in args)
            {
                if(bSuccess==false)
                    break;
                switch (key.ToUpper())
                {
                    case Configuration.LOCATION_ARG:
                        {
                            bSuccess = ValidateArgument(arguments,Configuration.LOCATION_ARG, out _Message);

                            break;
                        }
                    case Configuration.ID_ARG:
                        {
                            bSuccess = ValidateArgument(arguments,Configuration.ID_ARG, out _Message);

                            break;
                        }
                    case Configuration.SILENT_ARG:
                        {
                            bSuccess = ValidateArgument(arguments,Configuration.SILENT_ARG, out _Message);

                            break;
                        }
                    case Configuration.DELETE_ARG:
                        {
                            bSuccess = ValidateArgument(arguments,Configuration.DELETE_ARG, out _Message);

                            break;
                        }
                    case Configuration.INI_ARG:
                        {
                            bSuccess = ValidateArgument(arguments,Configuration.INI_ARG, out _Message);

                            break;
                        }
                    // LOG was already validated and opened in the combination check, so nothing
                    // more is done here.
                    case Configuration.LOG_ARG:
                        {

                            break;
                        }
                    default:
                        {
                            bSuccess = false;

                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgument, key.ToString());

                            break;
                        }
                }
            }

            // Closes the log writer, so it exists only for the duration of this validation.
            if (txtLog != null)
            {
                txtLog.Close();
                txtLog = null;
            }

            // Each ValidateArgument call resets _Message, and the loop stops after a failure, so
            // this appends the failing switch's message (or the empty message of the last switch
            // that passed).
            Message = Message + _Message;

            return bSuccess;

        }

  
        /// <summary>
        /// True whenever any key equals DELETE, ignoring case and regardless of its value.
        /// </summary>
        internal static bool IsDelete(Arguments arguments)
        {
            List<string> args = arguments.GetParameters();

            bool bDelete = false;

            bool bSuccess=false;

            foreach (string key in args)
            {
                

                if (key.ToUpper() == Configuration.DELETE_ARG)
                {
                    bDelete = true;
                }
            }

            if (bDelete)
            {
                bSuccess = true;
            }

            

            return bSuccess;

        }

        /// <summary>
        /// True only for the two combinations that may run silently (INI without ID or LOCATION, or
        /// ID with DELETE) and only when SILENT is exactly "true".
        /// </summary>
        internal static bool IsSilent(Arguments arguments)
        {
            List<string> args = arguments.GetParameters();

            bool bLocation = false;
            bool bID = false;
            bool bSilent = false;
            bool bDelete = false;
            bool bIni = false;

            bool bSuccess = false;

            foreach (string key in args)
            {


                if (key.ToUpper() == Configuration.LOCATION_ARG)
                {
                    bLocation = true;
                }
                else if (key.ToUpper() == Configuration.ID_ARG)
                {
                    bID = true;

                }
                else if (key.ToUpper() == Configuration.SILENT_ARG)
                {
                    bSilent = true;

                }
                else if (key.ToUpper() == Configuration.INI_ARG)
                {
                    bIni = true;

                }
                else if (key.ToUpper() == Configuration.DELETE_ARG)
                {
                    bDelete = true;

                }
            }

            // && binds tighter than ||, so this reads (!bID && !bLocation && bIni) || (bID &&
            // bDelete).
            if (!bID && !bLocation && bIni || bID && bDelete)
            {
                if (arguments[Configuration.SILENT_ARG] == "true")
                    bSuccess = true;
            }

            

            return bSuccess;

        }

        /// <summary>
        /// Checks the value of one command-line switch; the caller passes keys already uppercased
        /// to the constants, which the switch statement matches exactly.
        /// </summary>
        private static bool ValidateArgument(Arguments arguments, string key, out string Message)
        {
            bool bSuccess = true;
            
            Message = ""; 

            switch (key)
            {
                case Configuration.LOCATION_ARG:
                    {
                        // A blank value or "true" is rejected for LOCATION, ID and INI alike.
                        if (arguments[Configuration.LOCATION_ARG].Trim() == "")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.LOCATION_ARG);
                            bSuccess = false;

                        }
                        else if (arguments[Configuration.LOCATION_ARG] == "true")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.LOCATION_ARG);
                            bSuccess = false;

                        }
                        else if (bSuccess)
                        {
                            // The folder must already exist; it is never created from a
                            // command-line location.
                            bSuccess = Directory.Exists(arguments[Configuration.LOCATION_ARG]);

                            if (!bSuccess)
                            {
                                Message = Message + "\n" + string.Format(ClientResources.DirectoryNotExists, arguments[Configuration.LOCATION_ARG]);

                            }

                        }

                        break;
                    }
                case Configuration.ID_ARG:
                    {

                        if ( arguments[Configuration.ID_ARG].Trim() == "")
                            {
                                Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.ID_ARG);
                                bSuccess = false;
                            }

                        else if (arguments[Configuration.ID_ARG] == "true")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.ID_ARG);
                            bSuccess = false;
                        }



                        break;
                    }

                case Configuration.INI_ARG:
                    {
                        if (arguments[Configuration.INI_ARG].Trim() == "")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.INI_ARG);
                            bSuccess = false;

                        }
                        else if (arguments[Configuration.INI_ARG] == "true")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidArgumentValue, Configuration.INI_ARG);
                            bSuccess = false;

                        }
                        else if (bSuccess)
                        {

                            FileInfo file = new FileInfo(arguments[Configuration.INI_ARG]);

                            // The path is resolved to a full path first, so the error message
                            // names the absolute file.
                            bSuccess = File.Exists(file.FullName);

                            if (!bSuccess)
                            {
                                Message = Message + "\n" + string.Format(ClientResources.FileNotExists, file.FullName);
                            }

                            if (bSuccess)
                            {
                                // Replaces Message with the INI content check's result; Message
                                // was still empty at this point because the file existed.
                                bSuccess = Configuration.ValidateIniFile(file.FullName, out Message);
                            }
                            

                            // Writes the INI errors with a timestamp only when a LOG file was
                            // opened by ValidateArguments.
                            if (txtLog != null && Message.Trim() !="")
                            {
                                txtLog.WriteLine(DateTime.Now + " " + Message);
                            }

                        }

                        break;
                    }
                case Configuration.SILENT_ARG:
                    {

                        // SILENT and DELETE take no real value: each must equal exactly "true".
                        if (arguments[Configuration.SILENT_ARG] != "true")
                        {
                            Message = Message + "\n" + ClientResources.InvalidSilentSwitch;
                            bSuccess = false;
                        }
                        break;
                    }

                case Configuration.DELETE_ARG:
                    {

                        if (arguments[Configuration.DELETE_ARG] != "true")
                        {
                            Message = Message + "\n" + ClientResources.InvalidDeleteSwitch;
                            bSuccess = false;
                        }
                        break;
                    }
            }

            return bSuccess;

        }

        /// <summary>
        /// Checks one value read from the INI Settings section, where a missing key arrives as
        /// null.
        /// </summary>
        private static bool ValidateArgument(string key, string value, out string Message)
        {
            bool bSuccess = true;
            Message = "";
            
            switch (key)
            {
                case Configuration.LOCATION_ARG:
                    {

                        if (value == null)
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidINIValue, Configuration.LOCATION_ARG);
                            bSuccess = false;
                        }
                        else if (value.Trim() == "")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidINIValue, Configuration.LOCATION_ARG);
                            bSuccess = false;

                        }
                        else if (bSuccess)
                        {
                            // As on the command line, the configured folder must already exist.
                            bSuccess = Directory.Exists(value);

                            if (!bSuccess)
                            {
                                Message = Message + "\n" + string.Format(ClientResources.DirectoryNotExists, value);

                            }

                        }

                        break;
                    }
                case Configuration.ID_ARG:
                    {
                        if (value == null)
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidINIValue, Configuration.ID_ARG);
                            bSuccess = false;
                        }
                        else if (value.Trim() == "")
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidINIValue, Configuration.ID_ARG);
                            bSuccess = false;
                        }


                        break;
                    }

                // Only the presence of WSAURL is required; an empty URL passes.
                case Configuration.INI_WSA_URL:
                    {
                        if (value == null)
                        {
                            Message = Message + "\n" + string.Format(ClientResources.InvalidINIValue, Configuration.INI_WSA_URL);
                            bSuccess = false;
                        }

                        
                        break;
                    }

            }

            return bSuccess;

        }

        /// <summary>
        /// Checks LOCATION, then ID, then WSAURL in the Settings section, stopping at the first
        /// failure; each call resets Message, so it holds only the message of the check that
        /// failed.
        /// </summary>
        private static bool ValidateIniFile(string iniPath, out string Message)
        {
            bool bSuccess = true;

            Message = "";

            IniParser parser = new IniParser(iniPath);

            bSuccess = Configuration.ValidateArgument(Configuration.LOCATION_ARG, parser.GetSetting("Settings", Configuration.LOCATION_ARG), out Message);

            if (bSuccess)
                bSuccess = Configuration.ValidateArgument(Configuration.ID_ARG, parser.GetSetting("Settings", Configuration.ID_ARG), out Message);

            if (bSuccess)
            {
                bSuccess = Configuration.ValidateArgument(INI_WSA_URL, parser.GetSetting("Settings", Configuration.INI_WSA_URL), out Message);

            }
            
                    

               
            return bSuccess;

        }


        /// <summary>
        /// Finds the ID's entry in ConfigInfo.xml under the default location and builds a
        /// Configuration from the folder of the stored file path; throws IOException when the
        /// registry file or the entry is missing.
        /// </summary>
        public static Configuration Load(string ID)
        {
            FileInfo file = new FileInfo(Configuration.DefaultLocation() +"\\"+ Configuration.CONFIGINFO_XML);
            XElement xe = null;

            if (!file.Exists)
            {
                throw new IOException(string.Format(ClientResources.FileNotExists,file.FullName));
            }
            xe = XElement.Load(file.FullName);

            IEnumerable<XElement> configElements;

            // Common is matched by an entry with no attributes; any other ID by an entry whose
            // first attribute equals the uppercased ID, for example "sales" matching ID="SALES".
            if (ID.ToUpper() != Configuration.DEFAULT_ID.ToUpper())
            {
                configElements =
                    from el in xe.Elements()
                    where ((el.Name == "ConfigurationPath")
                    && (el.HasAttributes)
                     && (el.FirstAttribute.Value == ID.ToUpper()))
                    select el;
            }
            else
            {
                configElements =
                    from el in xe.Elements()
                    where ((el.Name == "ConfigurationPath")
                    && (!el.HasAttributes))
                    select el;
            }
            if (configElements.Any())
            {
                // If duplicate entries exist, only the first in document order is used.
                XElement xEl = configElements.First();
                FileInfo ConfigurationXml = new FileInfo(xEl.Value);
                // The stored value is the full path of the XML file, so its DirectoryName gives
                // the folder that Create expects; Create throws if that folder is gone.
                return new Configuration(ConfigurationXml.DirectoryName, ID);
            }
            else
            {
                throw new IOException(string.Format(ClientResources.ConfigurationNotExists, ID, file.FullName));
            }
        }


        /// <summary>
        /// Uses the same lookup rules as Load, then removes the configuration XML file and its
        /// registry entry; the configuration folder itself stays in place.
        /// </summary>
        public static void Delete(string ID)
        {
            FileInfo file = new FileInfo(Configuration.DefaultLocation() + "\\" + Configuration.CONFIGINFO_XML);
            XElement xe = null;

            if (!file.Exists)
            {
                throw new IOException(string.Format(ClientResources.FileNotExists, file.FullName));
            }
            xe = XElement.Load(file.FullName);

            IEnumerable<XElement> configElements;

            if (ID.ToUpper() != Configuration.DEFAULT_ID.ToUpper())
            {
                configElements =
                    from el in xe.Elements()
                    where ((el.Name == "ConfigurationPath")
                    && (el.HasAttributes)
                     && (el.FirstAttribute.Value == ID.ToUpper()))
                    select el;
            }
            else
            {
                configElements =
                    from el in xe.Elements()
                    where ((el.Name == "ConfigurationPath")
                    && (!el.HasAttributes))
                    select el;
            }
            if (configElements.Any())
            {
                XElement xEl = configElements.First();
                FileInfo ConfigurationXml = new FileInfo(xEl.Value);
                // The file is removed before the entry, so an exception on the entry side leaves
                // the registry pointing at a missing file.
                ConfigurationXml.Delete();
                xEl.Remove();
                xe.Save(file.FullName);
                // Deletes ConfigInfo.xml itself once its last entry is gone.
                TryRemoveConfigInfo(file);
            }
            else
            {
                throw new IOException(string.Format(ClientResources.ConfigurationNotExists, ID, file.FullName));
            }

        }


        /// <summary>
        /// Assigns the path and ID before checking the folder, so both properties are already
        /// changed when the IOException is thrown. If the XML file exists, its version is checked
        /// and WSAUrl is read; if it does not, _WSAUrl keeps its current value.
        /// </summary>
        public void Create(string LocationPath, string ID)
        {


            FileInfo ConfigurationXml = new FileInfo(System.IO.Path.Combine(LocationPath, Configuration.CONFIGURATION_XML));

            

            ConfigurationPath = LocationPath;
            ConfigurationID = ID;

            if (!Directory.Exists(LocationPath))
            {
                throw new IOException(string.Format(ClientResources.DirectoryNotExists, LocationPath));
            }

            if (File.Exists(ConfigurationXml.FullName))
            {
                // Streams every node of the file; only the Configuration and WSAUrl elements
                // matter.
                using (XmlReader reader = XmlReader.Create(ConfigurationXml.FullName))
                {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                if (reader.Name == "Configuration")
                                {
                                    // Takes the first attribute of the Configuration element,
                                    // which Save writes as Version.
                                    string val = reader.GetAttribute(0);

                                    if (Convert.ToInt64(val.Replace(".", "")) > Convert.ToInt64(Configuration.XML_VERSION.Replace(".", "")))
                                    {
                                        throw new Exception(string.Format(ClientResources.NewerXMLVersion, ConfigurationXml.DirectoryName));
                                    }

                                }
                                if (reader.Name == "WSAUrl")
                                {

                                    // ReadElementString reads the text and moves the reader past
                                    // the element.
                                    _WSAUrl = reader.ReadElementString().Trim();

                                }
                                
                            }
                        }
                }
            }
            
            
        }
        /// <summary>
        /// Adds an Allow rule for read access for the Everyone group (the world SID) to the file's
        /// existing access list.
        /// </summary>
        private void SetAccessAll(string path)
        {
            FileSecurity fileSecurity = File.GetAccessControl(path);
            SecurityIdentifier everyoneSID = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            
            fileSecurity.AddAccessRule(new FileSystemAccessRule(everyoneSID, FileSystemRights.Read, AccessControlType.Allow));
            File.SetAccessControl(path, fileSecurity);


        }
        /// <summary>
        /// Registers or updates this configuration in ConfigInfo.xml and then rewrites the
        /// configuration XML with the current URL; the configuration folder must exist, while the
        /// default folder and ConfigInfo.xml are created when missing.
        /// </summary>
        public void Save()
        {
            FileInfo ConfigurationFile = new FileInfo(System.IO.Path.Combine(_configurationPath, Configuration.CONFIGURATION_XML));
            FileInfo ConfigurationXml = new FileInfo(Configuration.DefaultLocation() +"\\"+ Configuration.CONFIGINFO_XML);

            XElement configInfo = null;

                // Checked before anything is written, so a missing folder leaves both files
                // untouched.
                if (!System.IO.Directory.Exists(_configurationPath))
                {
                    throw new IOException(string.Format(ClientResources.DirectoryNotExists, _configurationPath));
                }

                if (!Configuration.ExistDefaultLocation())
                {
                    Configuration.CreateFolderFromPath(DefaultLocation());
                }

                // Starts a new registry as an empty ConfigInfo root element.
                if (!(ConfigurationXml.Exists))
                {
                    XElement newXE = new XElement("ConfigInfo");

                    newXE.Save(ConfigurationXml.FullName);

                }
                configInfo = XElement.Load(ConfigurationXml.FullName);

                // A freshly created empty root is IsEmpty, so the entry is simply added; otherwise
                // an existing entry is searched for first.
                if (!configInfo.IsEmpty)
                {
                    IEnumerable<XElement> configElements;

                    // Uses the same matching rules as Load, so a saved ID can be found again by
                    // Load and Delete.
                    if (_configurationID.ToUpper() != Configuration.DEFAULT_ID.ToUpper())
                    {
                        configElements =
                            from el in configInfo.Elements()
                            where ((el.Name == "ConfigurationPath")
                            && (el.HasAttributes)
                             && (el.FirstAttribute.Value == _configurationID.ToUpper()))
                            select el;
                    }
                    else
                    {
                        configElements =
                            from el in configInfo.Elements()
                            where ((el.Name == "ConfigurationPath")
                            && (!el.HasAttributes))
                            select el;
                    }
                    if (configElements.Any())
                    {
                        // Updating the first match in place keeps one entry per ID instead of
                        // adding a duplicate.
                        XElement xEl = configElements.First();
                        xEl.Value = System.IO.Path.Combine(_configurationPath, Configuration.CONFIGURATION_XML);


                    }
                    else
                    {

                        XElement xEl = new XElement("ConfigurationPath");
                        // Only non-Common IDs get an ID attribute, matching the attribute-less
                        // lookup used for Common.
                        if (_configurationID.ToUpper() != Configuration.DEFAULT_ID.ToUpper())
                        {
                            xEl.SetAttributeValue(Configuration.ID_ARG, this._configurationID.ToUpper());
                        }
                        xEl.Value = System.IO.Path.Combine(_configurationPath, Configuration.CONFIGURATION_XML);

                        configInfo.Add(xEl);

                    }
                }
                else
                {
                    XElement xEl = new XElement("ConfigurationPath");
                    if (_configurationID.ToUpper() != Configuration.DEFAULT_ID.ToUpper())
                    {
                        xEl.SetAttributeValue(Configuration.ID_ARG, this._configurationID.ToUpper());
                    }
                    xEl.Value = System.IO.Path.Combine(_configurationPath, Configuration.CONFIGURATION_XML);

                    configInfo.Add(xEl);

                }

                // The registry is saved before the configuration file is written, so it may
                // already point to a file that a failed write did not produce.
                configInfo.Save(ConfigurationXml.FullName);

                XmlTextWriter writer = null;

                try
                {

                    // Overwrites any existing file with a single Configuration element holding the
                    // Version attribute and a WSAUrl child, indented with one tab per level.
                    writer = new XmlTextWriter(ConfigurationFile.FullName, Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    writer.IndentChar = '\t';
                    writer.Indentation = 1;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Configuration");
                    writer.WriteAttributeString("Version", Configuration.XML_VERSION);
                    writer.WriteElementString("WSAUrl",_WSAUrl);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();



                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The finally block closes the writer and then grants read access on both
                    // files, even when writing failed.
                    if (writer != null)
                        writer.Close();
                    writer = null;
                    this.SetAccessAll(ConfigurationFile.FullName);
                    this.SetAccessAll(ConfigurationXml.FullName);

                }


            
        }

        /// <summary>
        /// Deletes the registry file once it has no child elements left; a registry that still has
        /// entries is left unchanged.
        /// </summary>
        private static void TryRemoveConfigInfo(FileInfo configInfo)
        {
            XElement xe = XElement.Load(configInfo.FullName);

            if (!xe.Elements().Any())
            {
                configInfo.Delete();
            }
        }


        
    }

    /// <summary>
    /// Declares only a parameterless constructor and holds no state.
    /// </summary>
    class DirectoryExtensions
    {
        public DirectoryExtensions()
        {
        }
    }
}
