/*
 * Describes a benchmark set upload as a WCF message contract. The session, name, id, description,
 * category and overwrite values travel as SOAP headers, and the zipped set is the sole body
 * member, a Stream.
 */
using System;
using System.ServiceModel;
using System.IO;

namespace DalsaTix.Core.Model.Capture
{
    [MessageContract]
    public class BenchmarkSetData
    {
        [MessageHeader]
        public String SessionId
        {
            get;
            set;
        }

        [MessageHeader]
        public String Name
        {
            get;
            set;
        }

        [MessageHeader]
        public String Id
        {
            get;
            set;
        }

        [MessageHeader]
        public String Description
        {
            get;
            set;
        }

        [MessageHeader]
        public String CategoryId
        {
            get;
            set;
        }

        [MessageHeader]
        public Boolean Overwrite
        {
            get;
            set;
        }

        /// <summary>
        /// WCF streaming allows only one body member, and it must be this Stream, so any further
        /// fields have to be added as headers.
        /// </summary>
        [MessageBodyMember]
        public Stream BenchmarkSetZip
        {
            get;
            set;
        }
    }
}
