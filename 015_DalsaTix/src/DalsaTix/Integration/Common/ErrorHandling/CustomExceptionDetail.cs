/*
 * Pairs caller-supplied data with a ServiceModel ExceptionDetail built from an exception. Both are
 * exposed as settable data members for data contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Integration.Common.ErrorHandling
{
    [DataContract]
    public class CustomExceptionDetail
    {
        public CustomExceptionDetail(Exception ex, object customData)
        {
            CustomData = customData;
            ExceptionDetail = new ExceptionDetail(ex);
        }

        [DataMember]
        public object CustomData { get; set; }

        [DataMember]
        public ExceptionDetail ExceptionDetail { get; set; }
    }
}
