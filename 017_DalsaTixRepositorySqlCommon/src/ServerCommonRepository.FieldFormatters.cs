/*
 * Loads field formatters from the FIELD_FORMATTER table by id. The public getters validate their
 * argument and pass plain id strings to ReadFieldFormatters. That method builds one parameterised
 * IN query and maps each row into a FieldFormatter. ReadFormatter turns the DATA_XML text into a
 * typed formatter object, choosing the type from FORMATTER_TYPE.
 * ExecuteFieldFormatterDataReaderForUpdate uses the same ReadFormatter to fill an existing
 * formatter from a reader whose columns come in a different order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Field formatters read by their identities from FIELD_FORMATTER.
    /// </summary>
    public partial class ServerCommonRepository
    {
        /// <summary>
        /// ReadFieldFormatters reads these columns by position (0 to 6), so reordering the list
        /// breaks the mapping.
        /// </summary>
        private const string SelectFieldFormatters = @"SELECT ID, NAME, DATA_XML, CATEGORY_ID, FORMATTER_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_USER
                                FROM FIELD_FORMATTER";

        /// <summary>
        /// Returns null when the formatter does not exist.
        /// </summary>
        public FieldFormatter GetFieldFormatter(FormatterIdentity formatterIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formatterIdentity", formatterIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", formatterIdentity.Id);

            // Rows come back ordered by NAME and only the first is kept; when no row matches,
            // FirstOrDefault yields null.
            return ReadFieldFormatters(new[] { formatterIdentity.Id }).FirstOrDefault();
        }

        public FieldFormatterCollection GetFieldFormatterUsingIdentities(StringCollection fieldFormatterIds)
        {
            ArgumentValidator.ValidateForNotNull("fieldFormatterIds", fieldFormatterIds);

            return ReadFieldFormatters(fieldFormatterIds);
        }

        public FieldFormatterCollection GetFieldFormatters(FormatterIdentityCollection formatterIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("formatterIdentityCollection", formatterIdentityCollection);

            // Only each identity's Id is passed on; null or empty ids are dropped later in
            // ReadFieldFormatters.
            return ReadFieldFormatters(formatterIdentityCollection.Select(identity => identity.Id));
        }

        /// <summary>
        /// The formatters of a package; for a compare they are read the same way.
        /// </summary>
        public FieldFormatterCollection GetFieldFormattersByIdentities(StringCollection identityCollection, bool isCompare)
        {
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);

            return ReadFieldFormatters(identityCollection);
        }

        private FieldFormatterCollection ReadFieldFormatters(IEnumerable<string> formatterIds)
        {
            var fieldFormatters = new FieldFormatterCollection();
            // Null and empty ids are removed and duplicates are kept; for example ["A", "", null]
            // becomes ["A"].
            List<string> ids = formatterIds.Where(id => !string.IsNullOrEmpty(id)).ToList();
            // Returning early avoids a database call and also avoids building "IN ()", which is
            // not valid SQL.
            if (ids.Count == 0)
            {
                return fieldFormatters;
            }

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // For two ids the filter reads "WHERE ID IN (@Id0, @Id1) ORDER BY NAME"; the
                // invariant culture keeps the parameter names in plain digits.
                string query = SelectFieldFormatters + " WHERE ID IN (" + string.Join(", ", ids.Select((id, index) => "@Id" + index.ToString(CultureInfo.InvariantCulture))) + ") ORDER BY NAME";
                DatabaseCommand command = accessor.GetSqlStringCommand(query);
                for (int index = 0; index < ids.Count; index++)
                {
                    // Uses the same index as the placeholders, so @Idn binds to ids[n]; each id
                    // string is converted to binary to match the ID column.
                    accessor.AddInParameter(command, "@Id" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(ids[index]));
                }

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var fieldFormatter = new FieldFormatter
                        {
                            Identity = new FormatterIdentity
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                                Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture)
                            },
                            Category = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3)) },
                            FormatterType = (FieldFormatterType)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture),
                            LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture),
                            LastModifiedUser = reader.IsDBNull(6) ? null : new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6)) }
                        };
                        // Runs after the initializer so that FormatterType is already set, because
                        // ReadFormatter picks the deserialization type from it.
                        fieldFormatter.Formatter = ReadFormatter(fieldFormatter.FormatterType, Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        fieldFormatters.Add(fieldFormatter);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only database errors are wrapped; XML or column conversion failures reach the
                // caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return fieldFormatters;
        }

        /// <summary>
        /// DATA_XML holds the formatter serialized as its own type, which the formatter type names.
        /// </summary>
        private static Formatter ReadFormatter(FieldFormatterType formatterType, string dataXml)
        {
            Type type;
            // Amount, Percentage and BusinessRule map to their own classes; any other value,
            // including one not listed here, is deserialized as a DateFormatter.
            switch (formatterType)
            {
                case FieldFormatterType.Amount:
                    type = typeof(AmountFormatter);
                    break;
                case FieldFormatterType.Percentage:
                    type = typeof(PercentageFormatter);
                    break;
                case FieldFormatterType.BusinessRule:
                    type = typeof(BusinessRuleFormatter);
                    break;
                default:
                    type = typeof(DateFormatter);
                    break;
            }
            // A null or empty DATA_XML gives a null Formatter rather than a deserialization
            // attempt.
            return string.IsNullOrEmpty(dataXml) ? null : (Formatter)XmlConverter.ConvertFromXml(dataXml, type);
        }

        /// <summary>
        /// Reads the DELETED columns of the formatter update's OUTPUT clause (name, data, category,
        /// date, user, type) into the formatter as it was, and returns the number of rows.
        /// </summary>
        private int ExecuteFieldFormatterDataReaderForUpdate(FieldFormatter currentFieldFormatter, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int recordCount = 0;

            // The columns here are name 0, data 1, category 2, date 3, user 4 and type 5, which
            // differs from SelectFieldFormatters. The caller's formatter must already have an
            // Identity, because its Name is assigned directly.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    currentFieldFormatter.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    currentFieldFormatter.Category = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2)) };
                    currentFieldFormatter.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    // A null user keeps the formatter's existing LastModifiedUser, whereas
                    // ReadFieldFormatters sets it to null in that case.
                    if (!dataReader.IsDBNull(4))
                    {
                        currentFieldFormatter.LastModifiedUser = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4)) };
                    }
                    // The type is assigned before the next line, because ReadFormatter depends on
                    // it to deserialize DATA_XML.
                    currentFieldFormatter.FormatterType = (FieldFormatterType)Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    currentFieldFormatter.Formatter = ReadFormatter(currentFieldFormatter.FormatterType, Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                    // When several rows are read, the last row's values remain on the formatter
                    // and the count reports all rows. There is no catch here, so a DbException
                    // reaches the caller unwrapped.
                    recordCount++;
                }
            }

            return recordCount;
        }
    }
}
