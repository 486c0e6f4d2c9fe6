/*
 * Models a validation run as a tree. A ValidationHistory holds ValidationErrors, and each error
 * carries one ValidationErrorType and a list of ValidationErrorParameter name-value pairs.
 */
using System;
using System.Collections.Generic;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class ValidationError
    {
        public int? ValidationErrorId { get; set; }
        public int? ValidationId { get; set; }

        public ValidationErrorType ErrorType { get; set; }
        /// <summary>
        /// These lists have setters and no initializer, so they are null until assigned and must be
        /// checked before iterating.
        /// </summary>
        public List<ValidationErrorParameter> ErrorParameters { get; set; }
    }

    public class ValidationErrorParameter
    {
        public int? ErrorParameterId { get; set; }
        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
        public int? ValidationErrorId { get; set; }
    }

    public class ValidationErrorType
    {
        /// <summary>
        /// ErrorCode is non-nullable, so an unset type reports code 0.
        /// </summary>
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class ValidationHistory
    {
        public int? ValidationId { get; set; }
        public string ValidationType { get; set; }
        public DateTime? ValidationTimestamp { get; set; }
        public int? InvoiceId { get; set; }
        public string ValidationSuccessStatus { get; set; }

        public List<ValidationError> ValidationErrors { get; set; }
    }
}
