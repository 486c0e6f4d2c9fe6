// Stands in for edtFTPnet/PRO (EnterpriseDT.Net.Ftp, EnterpriseDT.Net.Ftp.Ssl), which no registry
// serves: FTP goes through FluentFTP and SFTP through SSH.NET. The licence properties are kept as
// given; nothing checks them.
using System.IO;
using FluentFTP;
using Renci.SshNet;

namespace EnterpriseDT.Net.Ftp
{
    public enum FileTransferProtocol
    {
        FTP,
        SFTP
    }

    public class FTPConnection
    {
        private FtpClient client;

        public FTPConnection()
        {
            ServerPort = 21;
        }

        public string ServerAddress { get; set; }

        public int ServerPort { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public virtual void Connect()
        {
            client = new FtpClient(ServerAddress, UserName, Password, ServerPort);
            client.Connect();
        }

        public virtual void ChangeWorkingDirectory(string directory)
        {
            client.SetWorkingDirectory(directory);
        }

        /// <summary>Downloads the remote file into the local file, or into the local folder under its own name.</summary>
        public virtual void DownloadFile(string localPath, string remoteFile)
        {
            // Failures come out as FluentFTP exceptions or as this IOException, where edtFTPnet
            // reports server errors with its own FTPException.
            if (client.DownloadFile(LocalFile(localPath, remoteFile), remoteFile, FtpLocalExists.Overwrite) != FtpStatus.Success)
            {
                throw new IOException("The file " + remoteFile + " could not be downloaded.");
            }
        }

        public virtual void Close()
        {
            if (client != null)
            {
                client.Disconnect();
                client.Dispose();
                client = null;
            }
        }

        protected static string LocalFile(string localPath, string remoteFile)
        {
            return Directory.Exists(localPath) ? Path.Combine(localPath, Path.GetFileName(remoteFile)) : localPath;
        }
    }
}

namespace EnterpriseDT.Net.Ftp.Ssl
{
    public class SecureFTPConnection : FTPConnection
    {
        private SftpClient sftp;

        public FileTransferProtocol Protocol { get; set; }

        public string LicenseKey { get; set; }

        public string LicenseOwner { get; set; }

        public override void Connect()
        {
            if (Protocol != FileTransferProtocol.SFTP)
            {
                base.Connect();
                return;
            }

            sftp = new SftpClient(ServerAddress, ServerPort == 21 ? 22 : ServerPort, UserName, Password);
            sftp.Connect();
        }

        public override void ChangeWorkingDirectory(string directory)
        {
            if (sftp == null)
            {
                base.ChangeWorkingDirectory(directory);
                return;
            }

            sftp.ChangeDirectory(directory);
        }

        public override void DownloadFile(string localPath, string remoteFile)
        {
            if (sftp == null)
            {
                base.DownloadFile(localPath, remoteFile);
                return;
            }

            using (Stream output = File.Create(LocalFile(localPath, remoteFile)))
            {
                sftp.DownloadFile(remoteFile, output);
            }
        }

        public override void Close()
        {
            if (sftp == null)
            {
                base.Close();
                return;
            }

            sftp.Disconnect();
            sftp.Dispose();
            sftp = null;
        }
    }
}
