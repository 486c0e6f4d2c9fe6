/*
 * Holds one scan job's data as settable properties: its IDs, submit type, button, and the FTP and
 * local temp file lists. Nothing here enforces an order among the JobTicketState values, so
 * callers set ProcessingState themselves.
 */
using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;

namespace Galtarix.DORDALIX.KonicaMinolta.Processing
{  
    public class KonicaMinoltaScanJob
    {
        private List<String> _ftpFiles;
        /// <summary>
        /// Both lists stay null until assigned. SendToDestination.Submit iterates
        /// LocalTempProcessingFiles and sends only the paths ending in .tif or .jpg.
        /// </summary>
        private List<String> _localTempProcessingFiles;

        private JobTicketState _processingState = JobTicketState.Created;
        private SubmitType _type;
        private ClientButtonWrapper _button;

        public KonicaMinoltaScanJob()
        {
        }

        /// <summary>
        /// Submit finds the transaction by ScanJobID and the session state by SessionID.
        /// </summary>
        public String ScanJobID { get; set; }
        public String EndFileName { get; set; }
        public String SessionID { get; set; }

        public JobTicketState ProcessingState { get { return _processingState; } set { _processingState = value; } }
        public SubmitType Type { get { return _type; } set { _type = value; } }

        public List<String> FTPFiles { get { return _ftpFiles; } set { _ftpFiles = value; } }
        public List<String> LocalTempProcessingFiles { get { return _localTempProcessingFiles; } set { _localTempProcessingFiles = value; } }

        public ClientButtonWrapper Button { get { return _button; } set { _button = value; } }

        public enum JobTicketState
        {
            Created,
            UploadedToFTP,
            ErrorUploadingToFTP,
            ErrorRetrievingFromMFP,
            CopiedLocal,
            ErrorSubmitToDORDALIX,
            SucessSubmitToDORDALIX
        }

        public enum SubmitType
        {
            Inbox,
            Coversheet,
            Destination
        }

    }
}
