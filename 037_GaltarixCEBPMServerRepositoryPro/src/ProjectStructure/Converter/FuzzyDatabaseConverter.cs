/*
 * Builds the core-model fuzzy database description from a project fuzzy database. It copies the
 * identity, character settings, connection data and flags, and translates the type and numeric
 * execution mode through two private lookup helpers. Each database field is copied with its name,
 * hidden flag and filterable flag.
 */
using System;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.Converter
{
   internal class FuzzyDatabaseConverter
   {
      public static DalsaTix.Core.Model.Forms.Events.FuzzyDatabase ConvertToCoreModel(Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.FuzzyDatabase fuzzyDatabase)
      {
         // Entries that are not fuzzy databases yield null, so callers must handle a null result.
         if (!fuzzyDatabase.IsFuzzyDatabase)
            return null;

         var result = new DalsaTix.Core.Model.Forms.Events.FuzzyDatabase();
         result.Identity.Name = fuzzyDatabase.Name;
         result.Identity.DisplayName = fuzzyDatabase.DisplayName;
         result.RemovedCharacters = fuzzyDatabase.RemovedCharacters;
         result.DelimiterCharacters = fuzzyDatabase.DelimiterCharacters;
         // The tab is not kept in the delimiter string itself; it is appended only when the flag
         // is set. For example, delimiters ",;" with the flag set become ",;" followed by a tab
         // character.
         if (fuzzyDatabase.TabAsDelimiter)
            result.DelimiterCharacters += "\t";
         result.FuzzyDatabaseType = GetAgilityType(fuzzyDatabase.Type);
         result.IsFilterable = fuzzyDatabase.IsFilterable;
         result.Host = fuzzyDatabase.Host;
         result.Port = fuzzyDatabase.Port;
         result.Mode = GetAgilityMode(fuzzyDatabase.ExecutionMode);
         result.SubfieldDelimiterCharacters = fuzzyDatabase.WordSeperationCharacters;
         result.IgnoreCase = fuzzyDatabase.IgnoreCase;
         result.SubstitutionPairs = fuzzyDatabase.SubstitutionPairs;

         // Fields are added in the order the source enumerates them, one core field per project
         // field.
         foreach (var tdField in fuzzyDatabase.DatabaseFields)
         {
            var field = new FuzzyDatabaseField()
            {
               Name = tdField.Name,
               Hidden = tdField.Hidden,
               IsFilterable = tdField.IsFilterable
            };
            result.Fields.Add(field);
         }

         return result;
      }

      private static DBExecutionMode GetAgilityMode(int executionMode)
      {
         // Only 1 and 2 select a single mode; 255 and every other value, including 0, fall back to
         // _both.
         switch (executionMode)
         {
            case 1:
               return DBExecutionMode.Exclusive;
            case 2:
               return DBExecutionMode.Shared;
            case 255:
               return DBExecutionMode._both;
            default:
               return DBExecutionMode._both;
         }
      }

      private static FuzzyDatabaseType GetAgilityType(
         Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.FuzzyDatabase.DatabaseType databaseType)
      {
         // Unlike the execution mode, there is no fallback here: any type other than local or
         // remote raises InvalidProjectXmlException.
         switch (databaseType)
         {
            case ProjectStructure.FuzzyDatabase.DatabaseType.LocalFuzzyDatabase:
               return FuzzyDatabaseType.Local;
            case ProjectStructure.FuzzyDatabase.DatabaseType.RemoteFuzzyDatabase:
               return FuzzyDatabaseType.Remote;
            default:
               throw new InvalidProjectXmlException("The database type does not exist.");
         }
      }
   }
}
