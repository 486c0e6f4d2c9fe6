/*
 * Stores and checks OCR API-key licences and page usage in SQL Server, and returns OCR task
 * results. Each public method opens a new DatabaseAccessor, binds parameters, and runs one or two
 * commands. Licence and usage calls use OCRDatabaseConnectionString; GetResult uses
 * MainDBConnectionString. API keys and operation ids arrive as strings but are bound as binary
 * through BinaryConverter.ConvertStringToByte, and keys are logged only through MaskApiKey.
 * GetLicenseVolume chains CalculateLastResetDate and GetVolumeUsed to work out remaining pages
 * from the rows AddVolumeUsed inserts. A DbException becomes a system exception with
 * ErrorCode.Database, or a user exception where a primary-key clash has its own code; user
 * exceptions raised inside a try block pass through the catch unchanged, because they are not
 * DbExceptions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implements ICloudOCRRepository. It keeps no fields of its own and reaches both databases
    /// through the OCRDatabaseConnectionString and MainDBConnectionString members, so calls share
    /// no state.
    /// </summary>
    public class CloudOCRCommonRepository : BaseRepository, ICloudOCRRepository
    {
        #region Methods:Public

        /// <summary>
        /// Overwrites every licence column of the OCR_API_KEY row whose key matches. The key itself
        /// is only used in the WHERE clause and is never changed. If no row matches, it throws
        /// APIKeyNotFound.
        /// </summary>
        public void UpdateAPIKey(string APIKey, CustomerLicenseDetails customerLicenseDetails)
        {
            // Both null checks run before the try block, so validator failures reach the caller
            // without being wrapped as database errors.
            ArgumentValidator.ValidateForNotNull("APIKeyValue", APIKey);
            ArgumentValidator.ValidateForNotNull(nameof(customerLicenseDetails), customerLicenseDetails);

            try
            {
                Logger.LogMessage(@"UpdateAPIKey() repository >> executing sql for apiKey {0}", MaskApiKey(APIKey));
                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);

                CloudOCRHelper helper = new CloudOCRHelper();

                string sql = @"UPDATE OCR_API_KEY SET
						CUSTOMER_ID = @CustomerId,
						IS_API_KEY_ACTIVE = @IsApiKeyActive,
						START_DATE = @StartDate, 
						RESET_PERIOD_IN_MONTHS = @ResetPeriod,
                        EXPIRY_DATE=@ExpiryDate, PAGE_VOLUME_ALLOCATION = @VolumeAllocation, 
                        IS_IMAGE_PERFECTION_LICENSED = @IsImagePerfectionLicensed, IS_CREATE_PDF_LICENSED = @IsCreatePDFLicensed, 
                        IS_PRODUCTION= @IsProduction WHERE API_KEY= @APIKeyValue";

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);

                ctx.AddInParameter(command, "@CustomerId", DbType.String, customerLicenseDetails.CustomerId);
                ctx.AddInParameter(command, "@IsApiKeyActive", DbType.Boolean, customerLicenseDetails.IsAPIKeyActive);
                // Dates are written through ConvertDateToDatabase, and the read methods below use
                // ConvertDateFromDatabase. A change to one side has to be matched on the other.
                ctx.AddInParameter(command, "@StartDate", DbType.DateTime, helper.ConvertDateToDatabase(customerLicenseDetails.StartDate));
                // The reset period is bound as Int16, so the month count must fit in a 16-bit
                // value even though the model and the readers treat it as an int.
                ctx.AddInParameter(command, "@ResetPeriod", DbType.Int16, customerLicenseDetails.ResetPeriodInMonths);
                // A missing expiry is stored as NULL. Every reader in this class treats a NULL
                // EXPIRY_DATE as a key that never expires.
                if (customerLicenseDetails.ExpiryDate.HasValue)
                {
                    ctx.AddInParameter(command, "@ExpiryDate", DbType.DateTime, helper.ConvertDateToDatabase(customerLicenseDetails.ExpiryDate.Value));
                }
                else
                {
                    ctx.AddInParameter(command, "@ExpiryDate", DbType.DateTime, DBNull.Value);
                }
                ctx.AddInParameter(command, "@VolumeAllocation", DbType.Int64, customerLicenseDetails.PageVolumeAllocation);
                ctx.AddInParameter(command, "@IsImagePerfectionLicensed", DbType.Boolean, customerLicenseDetails.IsImagePerfectionLicensed);
                ctx.AddInParameter(command, "@IsCreatePDFLicensed", DbType.Boolean, customerLicenseDetails.IsCreatePDFLicensed);
                ctx.AddInParameter(command, "@IsProduction", DbType.Boolean, customerLicenseDetails.IsProduction);
                // The string key is converted to bytes the same way in every lookup here, so the
                // stored bytes only match when the caller passes the key in the same string form
                // it was generated in.
                ctx.AddInParameter(command, "@APIKeyValue", DbType.Binary, BinaryConverter.ConvertStringToByte(APIKey));
                
                int rowsAffected = ctx.ExecuteNonQuery(command);

                // Zero affected rows means the key does not exist. The user exception raised here
                // is not a DbException, so the catch below leaves it alone.
                if (rowsAffected <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.APIKeyNotFound, null);
                }
                Logger.LogMessage(@"UpdateAPIKey() repository >> finished executing sql for apiKey {0}", MaskApiKey(APIKey));
            }
            catch (DbException ex)
            {
                // Primary-key violations are reported to the user as ApiKeyAlreadyExist. Every
                // other database failure becomes a generic database system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ApiKeyAlreadyExist, ex);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
                }
            }
        }

        /// <summary>
        /// Returns null, rather than throwing, when the key is unknown. For a known key it reads
        /// the allocation and adds VolumeRemaining, computed from usage since the most recent
        /// reset.
        /// </summary>
        public LicenseVolume GetLicenseVolume(string APIKey)
        {
            LicenseVolume licenseVolume = null;

            try
            {
                Logger.LogMessage(@"GetLicenseVolume() repository >> executing sql for apiKey {0}", MaskApiKey(APIKey));

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);

                CloudOCRHelper helper = new CloudOCRHelper();

                string sql = @"SELECT START_DATE, RESET_PERIOD_IN_MONTHS, EXPIRY_DATE, PAGE_VOLUME_ALLOCATION FROM OCR_API_KEY 
                               WHERE API_KEY= @Apikey";

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(APIKey));

                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {

                    if (reader.Read())
                    {
                        licenseVolume = new LicenseVolume();
                        // Column indexes follow the SELECT list order (0 start, 1 reset period, 2
                        // expiry, 3 allocation). Reordering the query means updating these
                        // indexes.
                        licenseVolume.StartDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        licenseVolume.ResetPeriodInMonths = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // A NULL expiry leaves ExpiryDate at its default instead of converting
                        // DBNull, which would throw.
                        if (!reader.IsDBNull(2))
                        {
                            licenseVolume.ExpiryDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        }
                        licenseVolume.VolumeAllocation = Convert.ToInt64(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                }

                // The usage query runs only after the reader is disposed and only for a found key.
                // GetVolumeUsed opens its own accessor and command.
                if (licenseVolume != null)
                {
                    DateTime lastResetDate = CalculateLastResetDate(licenseVolume.StartDate, licenseVolume.ResetPeriodInMonths);
                    // For example, an allocation of 1000 with 1200 pages used since the last reset
                    // gives -200, which the check below clamps to 0. Callers therefore never see a
                    // negative balance.
                    licenseVolume.VolumeRemaining = licenseVolume.VolumeAllocation - this.GetVolumeUsed(APIKey, lastResetDate);

                    if (licenseVolume.VolumeRemaining < 0)
                    {
                        licenseVolume.VolumeRemaining = 0;
                    }
                }
                Logger.LogMessage(@"GetLicenseVolume() repository >> finished executing sql for apiKey {0}", MaskApiKey(APIKey));
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return licenseVolume;
        }

        /// <summary>
        /// Checks that a key exists and has not expired; IS_API_KEY_ACTIVE is not read here. An
        /// unknown key throws ApikeyInvalid, and a key with a NULL expiry always passes.
        /// </summary>
        public void ValidateAPIKeyAndExpiryDate(string apiKey, bool validateProductionValue)
        {
            try
            {
                // Serves only as a found/not-found flag: it stays empty when no row is read, and
                // any read row makes it non-empty.
                string savedApiKey = string.Empty;
                DateTime? expiryDate = null;
                // The true default is never used for an unknown key, because that case throws
                // before isProduction is looked at.
                bool isProduction = true;
                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                string sql = "SELECT API_KEY, EXPIRY_DATE, IS_PRODUCTION FROM OCR_API_KEY WHERE API_KEY= @Apikey";
                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(apiKey));
                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        savedApiKey = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(1))
                        {
                            // Unlike the other readers, the expiry here is not passed through
                            // ConvertDateFromDatabase. The raw value goes to GetNewExpiryDateFrom,
                            // and its result is what gets compared.
                            expiryDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                        isProduction = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
                if (string.IsNullOrWhiteSpace(savedApiKey))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ApikeyInvalid, null);
                }
                else if (expiryDate.HasValue)
                {
                    CloudOCRHelper expiryHelper = new CloudOCRHelper();
                    expiryDate = expiryHelper.GetNewExpiryDateFrom(expiryDate.Value);
                    // The comparison is against local DateTime.Now. When validateProductionValue
                    // is true, only non-production keys fail once expired and production keys
                    // pass. When it is false, any expired key fails with APIKeyExpired, which
                    // carries the computed expiry date.
                    if (expiryDate < DateTime.Now)
                    {
                        if (validateProductionValue)
                        {
                            if (!isProduction)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.APIKeyExpired, null, expiryDate);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.APIKeyExpired, null, expiryDate);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }


        /// <summary>
        /// Rejects a null, empty or non-GUID admin key before any database work. Otherwise it
        /// throws AdminApikeyDoesNotExist unless OCR_SYSTEM_SETTINGS holds a matching
        /// ADMIN_API_KEY.
        /// </summary>
        public void ValidateSystemAdminAPIKey(string adminAPIKey)
        {
            try
            {
                if (string.IsNullOrEmpty(adminAPIKey) || !BinaryConverter.IsValidGuid(adminAPIKey))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AdminApikeyInvalid, null);
                }
    
                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
    
                string sql = "SELECT ADMIN_API_KEY FROM OCR_SYSTEM_SETTINGS WHERE ADMIN_API_KEY= @Apikey";
    
                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(adminAPIKey));
                // ExecuteScalar returns null when the query yields no row, and that is the only
                // not-found signal checked.
                var valueObj = ctx.ExecuteScalar(command);
    
                if (valueObj == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AdminApikeyDoesNotExist, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }
        }

        /// <summary>
        /// Loads the full licence record for one key. Unlike GetLicenseVolume, an unknown key
        /// throws APIKeyNotFound instead of returning null.
        /// </summary>
        public CustomerLicenseDetails GetCustomerLicenseDetails(string APIKey)
        {
            CustomerLicenseDetails customerLicenseDetails = null;
            
            try
            {
                Logger.LogMessage(@"GetCustomerLicenseDetails() repository >> executing sql for apiKey {0}", MaskApiKey(APIKey));

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                string sql = @"SELECT API_KEY, CUSTOMER_ID, IS_API_KEY_ACTIVE, START_DATE, RESET_PERIOD_IN_MONTHS, EXPIRY_DATE, PAGE_VOLUME_ALLOCATION, IS_IMAGE_PERFECTION_LICENSED, IS_CREATE_PDF_LICENSED, IS_PRODUCTION
                               FROM OCR_API_KEY WHERE API_KEY= @Apikey";
                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                // The helper is used only to convert START_DATE and EXPIRY_DATE from their stored
                // form.
                CloudOCRHelper helper = new CloudOCRHelper();
                ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(APIKey));

                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        customerLicenseDetails = new CustomerLicenseDetails();
                        // API_KEY comes back as a byte array and is turned into a string with
                        // ConvertByteToString. The cast fails if the column is ever read as a
                        // different type.
                        customerLicenseDetails.APIKey = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        customerLicenseDetails.CustomerId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsAPIKeyActive = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customerLicenseDetails.StartDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        customerLicenseDetails.ResetPeriodInMonths = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Same NULL-expiry handling as the other readers: ExpiryDate stays unset
                        // when the column is NULL.
                        if (!reader.IsDBNull(5))
                        {
                            customerLicenseDetails.ExpiryDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture));
                        }
                        customerLicenseDetails.PageVolumeAllocation = Convert.ToInt64(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsImagePerfectionLicensed = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsCreatePDFLicensed = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsProduction = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Thrown inside the using block, so the reader is still disposed. The
                        // catch passes it through because it is not a DbException.
                        throw ExceptionHandler.CreateUserException(ErrorCode.APIKeyNotFound, null);
                    }
                }
                Logger.LogMessage(@"GetCustomerLicenseDetails() repository >> finished executing sql for apiKey {0}", MaskApiKey(APIKey));
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return customerLicenseDetails;
        }

        /// <summary>
        /// Returns every licence row for a customer, mapped with the same column indexes as
        /// GetCustomerLicenseDetails. The two mappings must be kept in step.
        /// </summary>
        public CustomerLicenseDetailsCollection GetAPIKeysForCustomer(string customerId)
        {
            CustomerLicenseDetailsCollection customerLicenseDetailsCollection = new CustomerLicenseDetailsCollection();

            try
            {
                Logger.LogMessage(@"GetAPIKeysForCustomer() repository >> executing sql for customerId {0}", customerId);

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                CloudOCRHelper helper = new CloudOCRHelper();
                string sql = @"SELECT API_KEY, CUSTOMER_ID, IS_API_KEY_ACTIVE, START_DATE, RESET_PERIOD_IN_MONTHS, EXPIRY_DATE, PAGE_VOLUME_ALLOCATION, IS_IMAGE_PERFECTION_LICENSED, IS_CREATE_PDF_LICENSED, IS_PRODUCTION
                               FROM OCR_API_KEY WHERE CUSTOMER_ID= @CustomerId";

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                ctx.AddInParameter(command, "@CustomerId", DbType.String, customerId);

                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {

                    // Each row produces a new CustomerLicenseDetails object, so the entries in the
                    // collection never share an instance.
                    while (reader.Read())
                    {
                        CustomerLicenseDetails customerLicenseDetails = new CustomerLicenseDetails();

                        customerLicenseDetails.APIKey = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        customerLicenseDetails.CustomerId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsAPIKeyActive = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customerLicenseDetails.StartDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        customerLicenseDetails.ResetPeriodInMonths = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(5))
                        {
                            customerLicenseDetails.ExpiryDate = helper.ConvertDateFromDatabase(Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture));
                        }
                        customerLicenseDetails.PageVolumeAllocation = Convert.ToInt64(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsImagePerfectionLicensed = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsCreatePDFLicensed = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        customerLicenseDetails.IsProduction = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        customerLicenseDetailsCollection.Add(customerLicenseDetails);
                    }
                }
                // A customer with no keys is reported as CustomerIdDoesNotExist instead of
                // returning an empty collection.
                if (customerLicenseDetailsCollection.Count <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CustomerIdDoesNotExist, null);
                }
                Logger.LogMessage(@"GetAPIKeysForCustomer() repository >> finished executing sql for customerId {0}", customerId);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return customerLicenseDetailsCollection;
        }

        /// <summary>
        /// Sums PAGE_COUNT from OCR_PAGE_VOLUME_USED joined to OCR_API_KEY, filtered by key or
        /// customer and optionally by a date range. Returns 0 when no usage rows match.
        /// </summary>
        public int GetPageCount(string customerId, string apiKey, DateTime? startDate, DateTime? endDate)
        {
            int pageCount = 0;
            string sql = string.Empty;

            try
            {
                Logger.LogMessage(@"GetPageCount() repository >> executing sql for customerId {0} and apiKey {1}", customerId, MaskApiKey(apiKey));

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                sql = "SELECT SUM(PAGE_COUNT) FROM OCR_PAGE_VOLUME_USED OV INNER JOIN OCR_API_KEY OA ON OV.API_KEY = OA.API_KEY";

                // A non-empty apiKey takes precedence: customerId filters the query only when
                // apiKey is null or empty.
                if (!string.IsNullOrEmpty(apiKey))
                {
                    sql += " WHERE OA.API_KEY= @Apikey";
                }
                else if (!string.IsNullOrEmpty(customerId))
                {
                    sql += " WHERE OA.CUSTOMER_ID= @customerId";
                }

                // Either end of the range may be given alone, which gives an open-ended filter.
                // Both together give an inclusive range.
                if (startDate.HasValue && endDate.HasValue)
                {
                    sql += " AND (OV.USED_DATE_TIME >= @startDate AND OV.USED_DATE_TIME <= @endDate)";
                }
                else if (startDate.HasValue)
                {
                    sql += " AND OV.USED_DATE_TIME >= @startDate";
                }
                else if (endDate.HasValue)
                {
                    sql += " AND OV.USED_DATE_TIME <= @endDate";
                }

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                CloudOCRHelper helper = new CloudOCRHelper();
                if (!string.IsNullOrEmpty(apiKey))
                {
                    ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(apiKey));
                }
                if (!string.IsNullOrEmpty(customerId))
                {
                    ctx.AddInParameter(command, "@customerId", DbType.String, customerId);
                }
           
                // Both bounds are bound as DbType.Date, so only the day part of each bound is
                // sent.
                if (startDate.HasValue)
                {
                    ctx.AddInParameter(command, "@startDate", DbType.Date, helper.ConvertDateToDatabase(startDate.Value));
                }
                if (endDate.HasValue)
                {
                    ctx.AddInParameter(command, "@endDate", DbType.Date, helper.ConvertDateToDatabase(endDate.Value));
                }

                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {

                    if (reader.Read())
                    {
                        // SUM returns NULL when no rows match, and that is mapped to 0 instead of
                        // being converted.
                        if (!reader.IsDBNull(0))
                        {
                            pageCount = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                Logger.LogMessage(@"GetPageCount() repository >> finished executing sql for customerId {0} and apiKey {1}", customerId, MaskApiKey(apiKey));
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return pageCount;
        }

        #endregion

        #region Methods:Private

        /// <summary>
        /// Steps forward from startDate in resetPeriodInMonths increments and returns the last step
        /// that falls before today, or startDate itself when startDate is today or later.
        /// resetPeriodInMonths must be positive: with zero or less the date never advances, and the
        /// loop does not end once startDate is before today.
        /// </summary>
        private DateTime CalculateLastResetDate(DateTime startDate, int resetPeriodInMonths)
        {
            DateTime date = startDate;
            DateTime lastDate = date;

            // With a 3-month period and today exactly 6 months after start, the loop visits start
            // and start+3. It stops when date reaches start+6, because that is not before today,
            // and returns start+3. A reset falling on today itself is not taken.
            while (date.Date < DateTime.Now.Date)
            {
                lastDate = date;
                // AddMonths clamps to the last day of a shorter month, and each step builds on the
                // previous one. A start on day 31 with a 1-month period drops to day 30 or earlier
                // and stays on the lower day afterwards.
                date = lastDate.AddMonths(resetPeriodInMonths);
            }

            return lastDate.Date;
        }

        /// <summary>
        /// Sums pages recorded for the key from the midnight of lastResetDate up to the database
        /// server's current time (GETDATE), not the application's clock. Returns 0 when no rows
        /// exist.
        /// </summary>
        private int GetVolumeUsed(string APIKey, DateTime lastResetDate)
        {
            int volumeUsed = 0;
            try
            {
                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);

                CloudOCRHelper helper = new CloudOCRHelper();

                string sql = @"SELECT SUM(PAGE_COUNT) FROM OCR_PAGE_VOLUME_USED WHERE API_KEY= @Apikey AND (USED_DATE_TIME BETWEEN @LastResetDate AND GETDATE())";

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                ctx.AddInParameter(command, "@Apikey", DbType.Binary, BinaryConverter.ConvertStringToByte(APIKey));
                // DbType.Date and .Date both drop the time part, so usage earlier on the reset day
                // is counted too.
                ctx.AddInParameter(command, "@LastResetDate", DbType.Date, helper.ConvertDateToDatabase(lastResetDate.Date));

                using (DatabaseReader reader = ctx.ExecuteReader(command))
                {

                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            volumeUsed = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Because this runs inside GetLicenseVolume's try, the system exception built here
                // is not a DbException and passes through that method's catch unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return volumeUsed;
        }

        /// <summary>
        /// A ten-character key is logged as four asterisks followed by its last four characters.
        /// Null, empty and keys of four or fewer characters all become just "****", so a short key
        /// never appears in full.
        /// </summary>
        private static string MaskApiKey(string apiKey)
        {
            if (string.IsNullOrEmpty(apiKey) || apiKey.Length <= 4)
            {
                return "****";
            }

            return "****" + apiKey.Substring(apiKey.Length - 4);
        }

        /// <summary>
        /// Removes the licence row for a key and throws APIKeyNotFound when nothing was deleted.
        /// </summary>
        public void DeleteAPIKey(string APIKey)
        {
            try
            {
                // Logging before the null check works because MaskApiKey returns "****" for null.
                // The validator exception that follows is not a DbException, so it is not wrapped.
                Logger.LogMessage(@"DeleteAPIKey() repository >> executing sql for APIKey {0}", MaskApiKey(APIKey));
                ArgumentValidator.ValidateForNotNull("APIKey", APIKey);

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);

                string sql = "DELETE FROM OCR_API_KEY WHERE API_KEY = @ApiKey";

                DatabaseCommand command = ctx.GetSqlStringCommand(sql);

                ctx.AddInParameter(command, "@ApiKey", DbType.Binary, BinaryConverter.ConvertStringToByte(APIKey));

                //Executes the query
                int rowsDeleted = ctx.ExecuteNonQuery(command);
                // Zero deleted rows means the key did not exist. The user exception raised here
                // passes through the catch unchanged.
                if (rowsDeleted <= 0)
                {
                    Logger.LogMessage(@"DeleteAPIKey() repository >> APIKey {0} not found", MaskApiKey(APIKey));
                    throw ExceptionHandler.CreateUserException(ErrorCode.APIKeyNotFound, null);
                }
                Logger.LogMessage(@"DeleteAPIKey() repository >> finished executing sql for APIKey {0}", MaskApiKey(APIKey));
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbException);
            }
        }

        /// <summary>
        /// First consumes a completed task: the DELETE removes the WORKER_TASK row and returns its
        /// XML, so a completed result can be fetched only once. Failing that, it looks for a
        /// waiting or taken task and reports it as in progress. If neither query finds a row, it
        /// throws OcrOperationIdNotFound.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        public OCRDocumentResult GetResult(string operationId, string apiKey)
        {
            OCRDocumentResult ret = null;

            try
            {
                Logger.LogMessage(@"GetResult() repository >> executing sql for operationId {0}", operationId);

                // The status value is formatted into the SQL from the enum rather than bound as a
                // parameter. DELETE with OUTPUT DELETED removes and returns the row in one
                // statement.
                string sql = string.Format(CultureInfo.InvariantCulture, @"DELETE FROM WORKER_TASK OUTPUT DELETED.DATA_XML WHERE ID=@OperationId AND STATUS={0}", (short)WorkerTaskStatus.Completed);

                DatabaseAccessor ctx = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The same accessor serves both attempts. The fallback query runs only when the
                // first one returned no row.
                ret = InternalGetResult(ctx, sql, operationId, false, apiKey);

                if (ret == null)
                {
                    Logger.LogMessage(@"GetResult() repository >> Completed task not found for operationId {0}. Looking for taken status...", operationId);

                    // Waiting and Taken are both reported as in progress. Any other status, apart
                    // from Completed handled above, ends in the not-found error.
                    sql = string.Format(CultureInfo.InvariantCulture, "SELECT DATA_XML FROM WORKER_TASK WHERE ID=@OperationId AND STATUS IN ({0},{1})", (short)WorkerTaskStatus.Waiting, (short)WorkerTaskStatus.Taken);

                    ret = InternalGetResult(ctx, sql, operationId, true, apiKey);
                }

                if (ret == null)
                {
                    Logger.LogMessage(@"GetResult() repository >> operationId {0} not found!", operationId);
                    throw ExceptionHandler.CreateUserException(ErrorCode.OcrOperationIdNotFound, null);
                }

                Logger.LogMessage(@"GetResult() repository >> finished executing sql");
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, ex);
            }

            return ret;
        }

        /// <summary>
        /// Runs the given query with the operation id bound as binary and reads only the first row.
        /// It returns null when there is none, so the caller can try its next query.
        /// </summary>
        private OCRDocumentResult InternalGetResult(DatabaseAccessor databaseAccessor, string sql, string operationId, bool forSelect, string apiKey)
        {
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(command, "@OperationId", DbType.Binary, BinaryConverter.ConvertStringToByte(operationId));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
            {
                if (reader.Read())
                {
                    if (forSelect)
                    {
                        // For unfinished tasks, the stored XML is the task's OCRDocumentConfig. It
                        // is parsed only to check ownership, and a fresh result carrying just the
                        // InProgress status is returned.
                        OCRDocumentConfig docConfigClone = XmlConverter.ConvertFromXml<OCRDocumentConfig>((string)reader.GetColumnValue(0));
                        ValidateApiKey(apiKey, docConfigClone.ApiKey);
                        return new OCRDocumentResult() { Status = OcrResultStatus.InProgress };
                    }

                    // For completed tasks, the stored XML is the full OCRDocumentResult, returned
                    // as-is after the key check.
                    OCRDocumentResult result = XmlConverter.ConvertFromXml<OCRDocumentResult>((string)reader.GetColumnValue(0));
                    ValidateApiKey(apiKey, result.APIKey);
                    return result;
                }
            }

            return null;
        }

        private void ValidateApiKey(string apiKey, string savedApiKey)
        {
            // if the saved api key is not null and the saved apiKey is not the same as the passed api key
            if (!string.IsNullOrEmpty(savedApiKey) && apiKey != savedApiKey)
            {
                // A task with no stored key can be read with any key. Otherwise the comparison is
                // the ordinal, case-sensitive string inequality.
                throw ExceptionHandler.CreateUserException(ErrorCode.OperationIdNotFoundForApiKey, null);
            }
        }

        /// <summary>
        /// Inserts one usage row stamped with the current local time. On a primary-key clash it
        /// moves the timestamp forward 1 ms and tries again, up to
        /// ApplicationSettings.DatabaseRetryCount attempts. If every attempt clashes, or the count
        /// is zero, the method returns without inserting a row or throwing.
        /// </summary>
        public void AddVolumeUsed(string apiKey, int volumeUsed)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace(nameof(apiKey), apiKey);
            // The clock is read once, before the loop, so retries use consecutive offsets (T, T+1
            // ms, T+2 ms) rather than fresh clock readings.
            DateTime dateTimeToAdd = DateTime.Now;
            bool retryOperation = true;
            for (int i = 0; retryOperation && i < ApplicationSettings.DatabaseRetryCount; i++)
            {
                // Copied at the start of each attempt, so the catch can move dateTimeToAdd forward
                // for the next attempt without changing the timestamp this attempt logs and binds.
                DateTime timeToAttempt = dateTimeToAdd;
                try
                {
                    // The timestamp and page count are concatenated into the format string, so {0}
                    // is the only placeholder and it receives the masked key.
                    Logger.LogMessage(@"AddVolumeUsed() repository >> executing sql for apiKey {0}, used datetime " + timeToAttempt.ToString(CultureInfo.CurrentCulture) + " and pageCount " + volumeUsed.ToString(CultureInfo.CurrentCulture), MaskApiKey(apiKey));

                    string sql = @" INSERT INTO OCR_PAGE_VOLUME_USED 
                                    (API_KEY, USED_DATE_TIME, PAGE_COUNT)
		    		  			        Values(@APIKey, @UsedDate, @PageCount)";

                    DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                    // Set query parameters
                    ctx.AddInParameter(command, "@APIKey", DbType.Binary, BinaryConverter.ConvertStringToByte(apiKey));
                    ctx.AddInParameter(command, "@UsedDate", DbType.DateTime, timeToAttempt);
                    ctx.AddInParameter(command, "@PageCount", DbType.Int32, volumeUsed);
                    ctx.ExecuteNonQuery(command);

                    Logger.LogMessage(@"AddVolumeUsed() repository >> finished executing sql for apiKey {0}, used datetime " + timeToAttempt.ToString(CultureInfo.CurrentCulture) + " and pageCount " + volumeUsed.ToString(CultureInfo.CurrentCulture), MaskApiKey(apiKey));
                    // Clearing the flag after a successful insert is what stops the loop before
                    // the retry count is used up.
                    retryOperation = false;
                }
                catch (DbException dbEx)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                    {
                        dateTimeToAdd = dateTimeToAdd.AddMilliseconds(1);
                    }
                    else
                    {
                        // Any failure other than a primary-key clash ends the loop at once with a
                        // system exception and is not retried.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbEx);
                    }
                }
            }
        }

        #endregion

        #region Methods:ICloudOCRRepository

        /// <summary>
        /// Generates a new key, writes it onto the caller's CustomerLicenseDetails, inserts the
        /// licence row and returns the key. A primary-key clash raises DuplicateAPIKey without
        /// retrying.
        /// </summary>
        public string GenerateAPIKey(CustomerLicenseDetails customerLicenseDetails)
        {
            ArgumentValidator.ValidateForNotNull(nameof(customerLicenseDetails), customerLicenseDetails);

            try
            {
                Logger.LogMessage(@"GenerateAPIKey() repository >> executing sql for customerId {0}", customerLicenseDetails.CustomerId);

                string sql = @" INSERT INTO OCR_API_KEY 
                                    (API_KEY, CUSTOMER_ID, IS_API_KEY_ACTIVE, START_DATE, RESET_PERIOD_IN_MONTHS, EXPIRY_DATE, PAGE_VOLUME_ALLOCATION, 
                                    IS_IMAGE_PERFECTION_LICENSED, IS_CREATE_PDF_LICENSED, IS_PRODUCTION)
		    		  			        Values(@APIKey, @CustomerId, @IsAPIKeyActive, @StartDate, @ResetPeriod, @ExpiryDate, @VolumeAllocation,  
                                    @IsImagePerfectionLicensed, @IsCreatePDFLicensed, @IsProduction)";

                DatabaseAccessor ctx = new DatabaseAccessor(OCRDatabaseConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = ctx.GetSqlStringCommand(sql);
                CloudOCRHelper helper = new CloudOCRHelper();
                // Set query parameters
                customerLicenseDetails.APIKey = BinaryConverter.GenerateGuid();
                ctx.AddInParameter(command, "@APIKey", DbType.Binary, BinaryConverter.ConvertStringToByte(customerLicenseDetails.APIKey));
                ctx.AddInParameter(command, "@CustomerId", DbType.String, customerLicenseDetails.CustomerId);
                ctx.AddInParameter(command, "@IsAPIKeyActive", DbType.Boolean, customerLicenseDetails.IsAPIKeyActive);
                ctx.AddInParameter(command, "@StartDate", DbType.DateTime, helper.ConvertDateToDatabase(customerLicenseDetails.StartDate));
                ctx.AddInParameter(command, "@ResetPeriod", DbType.Int16, customerLicenseDetails.ResetPeriodInMonths);
                if (customerLicenseDetails.ExpiryDate.HasValue)
                {
                    ctx.AddInParameter(command, "@ExpiryDate", DbType.DateTime, helper.ConvertDateToDatabase(customerLicenseDetails.ExpiryDate.Value));
                }
                else
                {
                    ctx.AddInParameter(command, "@ExpiryDate", DbType.DateTime, DBNull.Value);
                }
                ctx.AddInParameter(command, "@VolumeAllocation", DbType.Int64, customerLicenseDetails.PageVolumeAllocation);
                ctx.AddInParameter(command, "@IsImagePerfectionLicensed", DbType.Boolean, customerLicenseDetails.IsImagePerfectionLicensed);
                ctx.AddInParameter(command, "@IsCreatePDFLicensed", DbType.Boolean, customerLicenseDetails.IsCreatePDFLicensed);
                ctx.AddInParameter(command, "@IsProduction", DbType.Boolean, customerLicenseDetails.IsProduction);
                // The affected-row count is not checked; failures surface only as DbExceptions
                // handled below.
                ctx.ExecuteNonQuery(command);

                Logger.LogMessage(@"GenerateAPIKey() repository >> finished executing sql for customerId {0}", customerLicenseDetails.CustomerId);
            }
            catch (DbException dbEx)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateAPIKey, dbEx);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbEx);
                }
            }

            return customerLicenseDetails.APIKey;
        }

        #endregion

    }
}
