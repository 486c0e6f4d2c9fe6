namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the errors information returned when validating the package
    /// </summary>
    [DataContract]
    public class RestErrors
    {
        /// <summary>
        /// Gets or sets the errors.
        /// </summary>
        [DataMember(Name = "list", IsRequired = false)]
        public List<RestResponse> Errors { get; set; }

        /// <summary>
        /// Gets errors message.
        /// </summary>
        public string ErrorMessage
        {
            // Messages are joined with a comma and no space, so for example "a" and "b" give
            // "a,b". A null list gives an empty string. A message that is null or empty adds
            // nothing and does not trigger a comma before the next one.
            get
            {
                string errorMsg = string.Empty;
                if (this.Errors != null)
                {
                    foreach (RestResponse errorResponse in this.Errors)
                    {
                        if (!string.IsNullOrEmpty(errorMsg))
                        {
                            errorMsg += ",";
                        }

                        errorMsg += errorResponse.Message;
                    }
                }

                return errorMsg;
            }
        }
    }
}
