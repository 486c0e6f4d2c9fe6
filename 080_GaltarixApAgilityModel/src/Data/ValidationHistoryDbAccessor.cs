/*
 * Writes the outcomes of invoice validations into the VALIDATION_HISTORY, VALIDATION_ERROR and
 * VALIDATION_ERROR_PARAMETER tables and reads them back. InsertValidationResult creates one
 * history row. It then creates one error row per code and one parameter row per name/value pair of
 * that code, feeding each generated ID into the next insert as its parent key. GetValidationErrors
 * lists the error row IDs under one history row. GetErrorMessage turns one of those IDs into text
 * by looking up the message template for its code and substituting the stored parameters. Each
 * method gets its own executor from CreateExecutor.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class ValidationHistoryDbAccessor : DatabaseAccessBase
    {
        public ValidationHistoryDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        { }

        /// <summary>
        /// Inserts validation result into database and returns ID of created validation result row.
        /// </summary>
        /// <param name="invoiceId">Invoice ID.</param>
        /// <param name="validationType">Type of validation result as string. Should match with ValidationResult.ValidationType property.</param>
        /// <param name="errorsCodes">Validation error codes. Should match actual error code (ERROR_CODE column in VALIDATION_ERROR_CODE table).</param>
        /// <param name="errorsParams">Parameters of validation errors.</param>
        /// <returns>ID of created validation result row.</returns>
        public virtual int InsertValidationResult(int invoiceId, string validationType, IList<int> errorsCodes, IDictionary<int, Dictionary<string, string>> errorsParams)
        {
            // An empty code list is the only thing that marks the validation as successful; any
            // code at all stores false and leads to the error inserts below.
            bool validationSuccessStatus = errorsCodes.Count == 0;
            // Local time from DateTime.Now, not UTC, taken once before any database work.
            DateTime validationTimestamp = DateTime.Now;

            string insertValidationResult = @"
                INSERT INTO VALIDATION_HISTORY(
                    INVOICE_ID, 
                    VALIDATION_TYPE,
                    VALIDATION_TIMESTAMP, 
                    VALIDATION_SUCCESS_STATUS
                ) 
                OUTPUT INSERTED.VALIDATION_ID 
                VALUES(
                    @invoiceId, 
                    @validationType,
                    @validationTimestamp, 
                    @validationSuccessStatus
                );";

            SqlExecutor executor = CreateExecutor();

            // OUTPUT INSERTED.VALIDATION_ID makes the insert return the new key as a scalar; the
            // boxed value is kept as object and reused unchanged as the parent key of every error
            // row below.
            object validationId = executor.ExecuteScalar(insertValidationResult, command =>
            {
                command.Parameters.AddWithValue("@invoiceId", (decimal)invoiceId);
                command.Parameters.AddWithValue("@validationType", validationType);
                command.Parameters.AddWithValue("@validationTimestamp", validationTimestamp);
                command.Parameters.AddWithValue("@validationSuccessStatus", validationSuccessStatus);
            });

            if (!validationSuccessStatus)
            {
                // A code that appears twice in the list gets two VALIDATION_ERROR rows, and each
                // of them receives the full parameter set stored for that code.
                foreach (int errorCode in errorsCodes)
                {
                    string insetErrorCode = @"
                        INSERT INTO VALIDATION_ERROR(
                            VALIDATION_ID, 
                            ERROR_CODE
                        ) 
                        OUTPUT INSERTED.VALIDATION_ERROR_ID
                        VALUES(
                            @validationId,
                            @errorCode
                        );";

                    // Same OUTPUT pattern: the new VALIDATION_ERROR_ID is needed as the ERROR_ID
                    // of this code's parameter rows.
                    object errorId = executor.ExecuteScalar(insetErrorCode, command =>
                    {
                        command.Parameters.AddWithValue("@validationId", validationId);
                        command.Parameters.AddWithValue("@errorCode", errorCode);
                    });

                    // Codes without an entry in errorsParams get only the error row; errorsParams
                    // is read only when at least one code exists.
                    if (errorsParams.ContainsKey(errorCode))
                    {
                        string insertErrorParameter = @"
                            INSERT INTO VALIDATION_ERROR_PARAMETER(
                                PARAMETER_VALUE,
                                PARAMETER_NAME,
                                ERROR_ID
                            )
                            VALUES(
                                @parameterValue,
                                @parameterName,
                                @errorId
                            );";

                        // One row per name/value pair; for example, code 5 with the pairs
                        // {amount}=100 and {limit}=50 yields two VALIDATION_ERROR_PARAMETER rows
                        // with the same error ID.
                        foreach (KeyValuePair<string, string> parameterIdPairKey in errorsParams[errorCode])
                        {
                            string parameterName = parameterIdPairKey.Key;
                            string parameterValue = parameterIdPairKey.Value;
                            executor.ExecuteNonQuery(insertErrorParameter, command =>
                            {
                                command.Parameters.AddWithValue("@parameterValue", parameterValue);
                                command.Parameters.AddWithValue("@parameterName", parameterName);
                                command.Parameters.AddWithValue("@errorId", errorId);
                            });
                        }
                    }
                }
            }

            // Returns the key from the first insert; the error and parameter inserts never change
            // it.
            return Convert.ToInt32(validationId);
        }

        /// <summary>
        /// Gets validation errors for specified validation result.
        /// </summary>
        /// <param name="validationId">Validation ID.</param>
        /// <returns>List of validation errors IDs.</returns>
        public virtual IList<int> GetValidationErrors(int validationId)
        {
            string sql = @"SELECT 
                    VALIDATION_ERROR_ID 
                FROM 
                    VALIDATION_ERROR 
                WHERE
                    VALIDATION_ID = @validationId;";

            SqlExecutor executor = CreateExecutor();
            List<int> errors = new List<int>();
            // The reader callback appends one VALIDATION_ERROR_ID per row returned, so no matching
            // rows gives an empty list rather than null.
            executor.ExecuteReader(sql, command =>
            {
                command.Parameters.AddWithValue("@validationId", (decimal)validationId);
            },
            (reader) =>
            {
                errors.Add(reader.GetInt32Column(0).Value);
            });

            return errors;
        }

        /// <summary>
        /// Gets error message for specified validation error.
        /// </summary>
        /// <param name="errorId">Validation error ID.</param>
        /// <returns>Error message.</returns>
        public virtual string GetErrorMessage(int errorId)
        {
            string selectErrorMessage = @"SELECT 
                ValidationErrorCode.ERROR_MESSAGE 
                FROM 
                    VALIDATION_ERROR_CODE ValidationErrorCode
                JOIN 
                    VALIDATION_ERROR ValidationError
                ON
                    ValidationError.ERROR_CODE = ValidationErrorCode.ERROR_CODE
                WHERE
                    ValidationError.VALIDATION_ERROR_ID = @errorId;";

            SqlExecutor executor = CreateExecutor();

            // Stays null when the join finds no error row or no code row for this ID; if it
            // returned several rows, the last one read would win.
            string errorMessage = null;

            executor.ExecuteReader(
            selectErrorMessage,
            command =>
            {
                command.Parameters.AddWithValue("@errorId", (decimal)errorId);
            },
            reader => {
                errorMessage = reader.GetStringColumn(0);
            });

            string selectParameters = @"SELECT
                PARAMETER_NAME, PARAMETER_VALUE 
                FROM
                    VALIDATION_ERROR_PARAMETER                  
                WHERE
                    ERROR_ID = @errorId;";

            Dictionary<string, string> errorParams = new Dictionary<string, string>();
            // The second query reuses the same executor. Parameter names must be unique per error,
            // because Dictionary.Add throws ArgumentException on a repeated key.
            executor.ExecuteReader(
            selectParameters,
            command =>
            {
                command.Parameters.AddWithValue("@errorId", (decimal)errorId);
            },
            reader =>
            {
                errorParams.Add(reader.GetStringColumn(0), reader.GetStringColumn(1));
            });

            if(errorParams.Count > 0)
            {
                // Each stored PARAMETER_NAME is replaced literally wherever it occurs in the
                // template, in dictionary enumeration order. For example, the template "Total
                // {amount} over {limit}" with {amount}=100 and {limit}=50 becomes "Total 100 over
                // 50". Any delimiters must therefore be part of the stored name, and a value that
                // contains a later name would be replaced too.
                errorMessage = errorParams.Aggregate(
                    errorMessage,
                    (current, parameter) => current.Replace(parameter.Key, parameter.Value)
                    );
            }
            

            // Without parameters, the template is returned exactly as stored.
            return errorMessage;
        }
    }
}
