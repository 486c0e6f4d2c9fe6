/*
 * Keeps per-license client secrets and a usage log in a SQL Server database reached through the
 * CloudExtractDatabaseConnectionString that the class inherits from BaseRepository. Each public
 * method checks its arguments, builds a new DatabaseAccessor and a parameterized SQL command, runs
 * it, and turns a DbException into a system exception with RepositoryOperationError49, unless a
 * particular case maps to a user error. EXTRACT_SECRET rows are looked up by serial number:
 * GenerateSecret inserts one, GetCustomerLicenseData and DoesLicenseSerialNumberExist read it, the
 * two Update methods change it, and DeleteSecret removes it. Every timestamp written here comes
 * from DateTime.UtcNow.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.CloudExtract;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Logging;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Represents the Cloud Extract Repository class for Sql Common.
    /// </summary>
    public class CloudExtractCommonRepository : BaseRepository, ICloudExtractRepository
    {
        /// <summary>
        /// Create a new record of CustomerLicenseData with the new generated secret.
        /// </summary>
        /// <param name="customerLicenseData">CustomerLicenseData value object to create.</param>
        /// <returns>generated secret number.</returns>
        public string GenerateSecret(CustomerLicenseData customerLicenseData)
        {
            // A null input is rejected before any database work starts.
            ArgumentValidator.ValidateForNotNull(nameof(customerLicenseData), customerLicenseData);

            try
            {
                string createSQL = @" INSERT INTO EXTRACT_SECRET 
                                    (SERIAL_NUMBER, MACHINE_ID, CLIENT_SECRET, LAST_ACCESSED_TIME)
                                VALUES(@SerialNumber, @MachineId, @ClientSecret, @LastAccessedTime)";

                // A new accessor is created for each call, so no connection object is held between
                // calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);

                //Create db command object
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(createSQL);
                // The new secret is written back onto the caller's object before the insert runs,
                // so that object carries the new value even if the insert then fails.
                customerLicenseData.ClientSecret = BinaryConverter.GenerateGuid();

                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, customerLicenseData.SerialNumber);
                dbAccessor.AddInParameter(dbCommand, "@MachineId", DbType.String, customerLicenseData.MachineId);
                // The secret is stored as binary. GetCustomerLicenseData turns it back into a
                // string with ConvertByteToString, so these two conversions must stay paired.
                dbAccessor.AddInParameter(dbCommand, "@ClientSecret", DbType.Binary, BinaryConverter.ConvertStringToByte(customerLicenseData.ClientSecret));
                // The row's last-accessed time starts as the insert time, in UTC.
                dbAccessor.AddInParameter(dbCommand, "@LastAccessedTime", DbType.DateTime, DateTime.UtcNow);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // A primary-key violation means a matching row already exists. It is reported as
                // the user error CloudExtractSecretAlreadyExists64 rather than as a system error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractSecretAlreadyExists64, dbException);
                }

                // Any other database failure becomes the generic repository system error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }

            // The value returned is the string form assigned above, the same value whose bytes
            // were inserted.
            return customerLicenseData.ClientSecret;
        }

        /// <summary>
        /// Records the serial number in the cloud extract log.
        /// </summary>
        /// <param name="serialNumber">The license serial number.</param>
        /// <param name="documentTypeName">The document type name.</param>
        public void RecordToLog(string serialNumber, string documentTypeName)
        {
            // Both values must be non-null and non-empty before anything is logged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(serialNumber), serialNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(documentTypeName), documentTypeName);

            try
            {
                string createSQL = @" INSERT INTO EXTRACT_LOG 
                                    (UNIQUE_ID, SERIAL_NUMBER, DOC_TYPE_NAME, SET_TIME)
                                VALUES(@UniqueID, @SerialNumber, @DocumentTypeName, @SetTime)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);

                //Create db command object
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(createSQL);

                // Each log row gets its own value from GenerateGuid, so repeated calls with the
                // same serial number and document type add separate rows.
                var uniqueId = BinaryConverter.GenerateGuid();

                dbAccessor.AddInParameter(dbCommand, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, serialNumber);
                dbAccessor.AddInParameter(dbCommand, "@DocumentTypeName", DbType.String, documentTypeName);
                // SET_TIME records when the entry was written, in UTC.
                dbAccessor.AddInParameter(dbCommand, "@SetTime", DbType.DateTime, DateTime.UtcNow);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // Unlike GenerateSecret, no database error here is mapped to a user error.
                // Constraint violations also surface as the system error.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }
        }

        /// <summary>
        /// Delete a record of CustomerLicenseData along with the the saved secret.
        /// </summary>
        /// <param name="licenseSerialNumber">customer license serial number to delete.</param>
        public void DeleteSecret(string licenseSerialNumber)
        {
            try
            {
                // The message is logged before validation runs, so a null or empty serial number
                // still appears in the log before it is rejected.
                Logger.LogMessage("DeleteSecret() repository >> executing sql for SerialNumber {0}", licenseSerialNumber);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(licenseSerialNumber), licenseSerialNumber);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);
                string deleteSql = "DELETE FROM EXTRACT_SECRET WHERE SERIAL_NUMBER = @SerialNumber";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(deleteSql);

                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, licenseSerialNumber);

                // ExecuteNonQuery returns the number of affected rows. A delete by serial number
                // removes every matching row, so the count can be greater than one.
                int rowCount = dbAccessor.ExecuteNonQuery(dbCommand);
                // A count of zero means no row had this serial number. That is reported as the
                // user error CloudExtractSecretNotFound65, not treated as a silent success.
                if (rowCount <= 0)
                {
                    Logger.LogMessage("DeleteSecret() repository >> SerialNumber {0} not found", licenseSerialNumber);
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractSecretNotFound65, null);
                }
                // This line is reached only after at least one row was deleted.
                Logger.LogMessage("DeleteSecret() repository >> finished executing sql for SerialNumber {0}", licenseSerialNumber);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }
        }

        /// <summary>
        /// Returns a record of CustomerLicenseData through the customer license serial number.
        /// </summary>
        /// <param name="licenseSerialNumber">customer license serial number.</param>
        /// <param name="ignoreError">Ignore error if we dont get secret</param>
        /// <returns>returns a CustomerLicenseData object which contains the all the metadata information for the client.</returns>
        public CustomerLicenseData GetCustomerLicenseData(string licenseSerialNumber, bool ignoreError)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(licenseSerialNumber), licenseSerialNumber);
            // This value stays null when no row matches and ignoreError is true, and it is
            // returned as null in that case.
            CustomerLicenseData customerLicenseData = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);
                string querySql = @"SELECT SERIAL_NUMBER, MACHINE_ID, CLIENT_SECRET, LAST_ACCESSED_TIME
                               FROM EXTRACT_SECRET WHERE SERIAL_NUMBER = @SerialNumber";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(querySql);
                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, licenseSerialNumber);

                // The using block disposes the reader even when the not-found exception is thrown
                // inside it.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read, and any further rows are ignored.
                    // Columns are read by position in the SELECT list, so changing the column
                    // order there breaks this mapping.
                    if (dbReader.Read())
                    {
                        customerLicenseData = new CustomerLicenseData();
                        customerLicenseData.SerialNumber = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        customerLicenseData.MachineId = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The stored bytes are turned back into the string form that
                        // GenerateSecret produced.
                        customerLicenseData.ClientSecret = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        customerLicenseData.LastAccessedTime = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                    else if (!ignoreError)
                    {
                        // A missing row becomes the user error CloudExtractSecretNotFound65 unless
                        // the caller set ignoreError.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractSecretNotFound65, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }

            return customerLicenseData;
        }

        /// <summary>
        /// Does record exist for the supplied license serial number.
        /// </summary>
        /// <param name="licenseSerialNumber">The license serial number.</param>
        /// <returns>True if record exists else false.</returns>
        public bool DoesLicenseSerialNumberExist(string licenseSerialNumber)
        {
            // The serial number must be non-null and non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(licenseSerialNumber), licenseSerialNumber);
            bool doesLicenseSerialNumberExists = false;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);
                string querySql = @"SELECT SERIAL_NUMBER 
                               FROM EXTRACT_SECRET WHERE SERIAL_NUMBER = @SerialNumber";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(querySql.ToString());
                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, licenseSerialNumber);

                // ExecuteScalar yields the first column of the first row, or null when no row
                // matches.
                object serialNumber = dbAccessor.ExecuteScalar(dbCommand);
                // Convert.ToString turns null or DBNull into an empty string, and TrimEnd strips
                // trailing spaces. For example, no row gives null, then "", then false; a value of
                // "AB12  " becomes "AB12", then true.
                if (!string.IsNullOrEmpty(Convert.ToString(serialNumber, CultureInfo.InvariantCulture).TrimEnd()))
                {
                    doesLicenseSerialNumberExists = true;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }

            return doesLicenseSerialNumberExists;
        }

        /// <summary>
        /// Updates the last accessed time.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        public void UpdateLastAccessedTime(string serialNumber)
        {
            // The serial number must be non-null and non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(serialNumber), serialNumber);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);
                string updateSql = @"UPDATE EXTRACT_SECRET 
                               SET LAST_ACCESSED_TIME = @LastAccessedTime WHERE SERIAL_NUMBER = @SerialNumber";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSql);

                // Each call moves the stored last-accessed time forward to the current UTC time.
                dbAccessor.AddInParameter(dbCommand, "@LastAccessedTime", DbType.DateTime, DateTime.UtcNow);
                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, serialNumber);

                // A count of zero means no secret exists for this serial number, so the caller
                // gets CloudExtractSecretNotFound65 instead of a silent no-op.
                int rowCount = dbAccessor.ExecuteNonQuery(dbCommand);
                if (rowCount <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractSecretNotFound65, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }
        }

        /// <summary>
        /// Updates the machine id for the license holder.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="machineId">The machine identifier.</param>
        public void UpdateMachineId(string serialNumber, string machineId)
        {
            // Both the serial number and the new machine id must be non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(serialNumber), serialNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(machineId), machineId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.CloudExtractDatabaseConnectionString, DatabaseType.SqlServer);
                // Changing the machine id also refreshes LAST_ACCESSED_TIME in the same statement,
                // so a separate UpdateLastAccessedTime call is not needed afterwards.
                string updateSql = @"UPDATE EXTRACT_SECRET 
                               SET MACHINE_ID = @Machine_Id, LAST_ACCESSED_TIME = @LastAccessedTime
                               WHERE SERIAL_NUMBER = @SerialNumber";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSql);

                // The parameter name @Machine_Id, with its underscore, must match the placeholder
                // in the SQL text exactly.
                dbAccessor.AddInParameter(dbCommand, "@Machine_Id", DbType.String, machineId);
                dbAccessor.AddInParameter(dbCommand, "@LastAccessedTime", DbType.DateTime, DateTime.UtcNow);
                dbAccessor.AddInParameter(dbCommand, "@SerialNumber", DbType.String, serialNumber);

                // Zero affected rows means the serial number is unknown. This follows the same
                // not-found rule as UpdateLastAccessedTime and DeleteSecret.
                int rowCount = dbAccessor.ExecuteNonQuery(dbCommand);
                if (rowCount <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractSecretNotFound65, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryOperationError49, dbException);
            }
        }
    }
}
