/*
 * Holds a global column's numeric id, guid, name and display name. A fixed table maps predefined
 * column ids to constant guid strings. When the caller passes Guid.Empty, the constructor takes
 * the guid from that table if the id is in it, or generates a random one otherwise. This gives
 * predefined columns the same guid in every instance. GetGlobalColumnGuid and IsPredefinedColumn
 * read the same table.
 */
namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;
    using System.Collections.Generic;

    internal class KttGlobalColumn
    {
        /// <summary>
        /// The keys are sparse: 0 to 11 plus four higher ids, and lookups match exact keys only.
        /// Each value is 32 hex digits without dashes, a form that new Guid(string) parses.
        /// </summary>
        private static readonly Dictionary<int, string> ColumnIds = new Dictionary<int, string>()
                                                                        {
                                                                            { 0, "00F2D6B00581406795FD017EA000EB83" },
                                                                            { 1, "0216C85A5FC1405F8B0CC1979C9BD2DD" },
                                                                            { 2, "9C53C9C9472246D894B4A70A3B552E13" },
                                                                            { 3, "6AC6E3C14F4C4D92897F632E850A6521" },
                                                                            { 4, "26D98EE1B5934B59A7EA55512CE1AA85" },
                                                                            { 5, "E5143991CEA34F0480A8D9E374B6651C" },
                                                                            { 6, "F494F1C98FEF4225AF0FFCB5F88ED95A" },
                                                                            { 7, "25253D052D8647489D2D6F8AF96A057E" },
                                                                            { 8, "5012A53D9B5740E683A8E00F75A5311D" },
                                                                            { 9, "96E7D1DC94684C0BBE6775C631E1332C" },
                                                                            { 10, "9E901CD228C84C69B7B7444F1B538E34" },
                                                                            { 11, "A83A83D802694998BB5D34350156A6AB" },
                                                                            { 10000, "0C738C841973443D88380CFF5A0BA99A" },
                                                                            { 15000, "900BA360C1C6441A9BE7A31F29ADFA1D" },
                                                                            { 15001, "DF5C6F177FEA4FBAB96936B0B52435D5" },
                                                                            { 16000, "2E2DD2DDDD6A4C5187DFCD2AD44A39B5" }
                                                                        };

        public KttGlobalColumn(int globalColumnId, Guid guid, string name, string displayName)
        {
            this.GlobalColumnId = globalColumnId;
            this.Name = name;
            this.DisplayName = displayName;

            // Example: id 3 with Guid.Empty gets the table guid for 3, while id 12 with Guid.Empty
            // gets a new random guid, so two such instances differ. A non-empty guid is used as
            // given, even for a predefined id.
            if (guid == Guid.Empty)
            {
                this.Guid = ColumnIds.ContainsKey(this.GlobalColumnId)
                                ? new Guid(ColumnIds[this.GlobalColumnId])
                                : Guid.NewGuid();
            }
            else
            {
                this.Guid = guid;
            }
        }

        /// <summary>
        /// Returns the stored string unchanged, uppercase with no dashes, without converting it
        /// through Guid.
        /// </summary>
        public static string GetGlobalColumnGuid(int columnId)
        {
            string result;
            // An unknown id yields string.Empty instead of an exception, so callers have to test
            // for that result.
            if (!ColumnIds.TryGetValue(columnId, out result))
            {
                return string.Empty;
            }

            return result;
        }

        public Guid Guid { get; }

        public int GlobalColumnId { get; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// This depends only on the id, so a predefined id stays predefined even when the caller
        /// supplied its own guid.
        /// </summary>
        public bool IsPredefinedColumn => ColumnIds.ContainsKey(this.GlobalColumnId);
    }
}
