using System;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace DalsaTix.Common.Database
{
    /// <summary>
    /// Database reader that will be returned for concrete databases.
    /// </summary>
    public class DatabaseReader : IDisposable
    {
        /// <summary>
        /// Encapsulated raw reader.
        /// </summary>
        private IDataReader reader;

        /// <summary>
        /// Constructs a new database reader.
        /// </summary>
        /// <param name="dataReader">Base data reader.</param>
        internal DatabaseReader(IDataReader dataReader)
        {
            reader = dataReader;
        }

        /// <summary>
        /// The total number of values in the current row.
        /// </summary>
        public int FieldCount
        {
            get { return reader.FieldCount; }
        }

        /// <summary>
        /// Gets the current record.
        /// </summary>
        public IDataRecord DataRecord
        {
            // This is the live reader, not a copy, so its values change with every Read call.
            get { return reader; }
        }

        /// <summary>
        /// Moves to the next record in the set.
        /// </summary>
        /// <returns>true if successful, false if no more records remain.</returns>
        public bool Read()
        {
            // The reader starts before the first row, so this must return true before any column
            // value is read.
            return reader.Read();
        }

        /// <summary>
        /// Gets the column value at the specified column index.
        /// </summary>
        /// <param name="columnIndex">Index to fetch.</param>
        /// <returns>Value of the result, note that the caller must check for DBNull.Value.</returns>
        public object GetColumnValue(int columnIndex)
        {
            return reader[columnIndex];
        }

        /// <summary>
        /// Gets the column value for the specified column name.
        /// </summary>
        /// <param name="columnName">Column name to fetch.</param>
        /// <returns>Value of the result, note that the caller must check for DBNull.Value.</returns>
        public object GetColumnValue(string columnName)
        {
            return reader[columnName];
        }

        /// <summary>
        /// Gets the column value at the specified column index as a rounded double.
        /// </summary>
        /// <param name="columnIndex">Index to fetch.</param>
        /// <param name="digits">Number of decimal places to round to (versions keep three).</param>
        /// <returns>Value of the result rounded to the given number of decimal places.</returns>
        public double GetColumnDoubleValue(int columnIndex, int digits = 3)
        {
            // The invariant culture makes a string value such as "1.5" parse the same on any
            // server locale. A DBNull value throws here. Rounding is to even at midpoints, so 2.5
            // with zero places gives 2 and 3.5 gives 4.
            return Math.Round(Convert.ToDouble(reader[columnIndex], CultureInfo.InvariantCulture), digits);
        }

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer as an array.
        /// </summary>
        /// <param name="columnIndex">The zero-based column ordinal.</param>
        /// <param name="fieldOffset">The index within the field from which to start the read operation.</param>
        /// <param name="buffer">The buffer into which to read the stream of bytes.</param>
        /// <param name="bufferOffset">The index for buffer to start the read operation.</param>
        /// <param name="length">The number of bytes to read.</param>
        /// <returns>The actual number of bytes read.</returns>
        public long GetBytes(int columnIndex, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            // By ADO.NET convention, a null buffer returns the field's total length, which lets a
            // caller size the buffer first.
            return reader.GetBytes(columnIndex, fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Return whether the specified field is set to null.
        /// </summary>
        /// <param name="columnIndex">Index to fetch.</param>
        /// <returns>true if the specified field is set to null; otherwise, false</returns>
        public bool IsDBNull(int columnIndex)
        {
            return reader.IsDBNull(columnIndex);
        }

        /// <summary>
        /// Return whether the specified field is set to null.
        /// </summary>
        /// <param name="columnName">Column name to fetch.</param>
        /// <returns>true if the specified field is set to null; otherwise, false</returns>
        public bool IsDBNull(string columnName)
        {
            // IDataRecord.IsDBNull only takes an index, so the name is first resolved to its
            // ordinal.
            return reader.IsDBNull(reader.GetOrdinal(columnName));
        }

        /// <summary>
        /// Closes the reader.
        /// Do not call both Close() and Dispose(), pick one.
        /// </summary>
        public void Close()
        {
            reader.Close();

            // Once the reader is null, every member except Dispose throws a
            // NullReferenceException, so Close must be the last call on this object.
            reader = null;
        }

        /// <summary>
        /// Closes the reader.
        /// Do not call both Dispose() and Close(), pick one.
        /// </summary>
        public void Dispose()
        { 
            Dispose(true);
            GC.SuppressFinalize(this);

        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The null check lets Dispose follow Close without error; Dispose leaves the field
            // set, so a later Close reaches the closed reader again.
            if (disposing)
                if (reader != null) reader.Close();
        }
    }
}
