/*
 * Builds small SQL fragments: a comma-separated column list for SELECT statements, and fixed
 * column names that get an extra "I" prefix when the provider is Oracle.
 */
using System.Collections.Generic;
namespace qualelia.DBSyncPlugin.Plugin.DB_UTILS
{
    public class DBUtils
    {
        /// <summary>
        /// Joins the names with ", " and ends with a space, so the result can be placed between
        /// SELECT and FROM. An empty list yields " * ", which selects every column. Example: [A, B]
        /// gives "A, B ". The list must not be null.
        /// </summary>
        internal static string SelectColumns(List<string> columns)
        {
            if (columns.Count == 0)
            {
                return " * ";
            }

            string str = "";
            for (int i = 0; i < columns.Count; i++)
            {
                str += columns[i];
                if (i < columns.Count - 1) str += ", ";
                else str += " ";
            }
            return str;
        }

        /// <summary>
        /// Returns three names in fixed order (file id, file name, time stamp), each with the same
        /// provider-dependent prefix.
        /// </summary>
        internal static List<string> GetQualeliaColumns(DbProviderEnum dataBaseProvider)
        {
            return new List<string> { GetQualeliaColumnNameFileId(dataBaseProvider), GetQualeliaColumnNameFileName(dataBaseProvider), GetQualeliaColumnNameTimeStamp(dataBaseProvider) };
        }

        internal static string GetQualeliaColumnNameAvailable()
        {
            return "FILE_REFERENCE_VALID";
        }

        internal static string GetQualeliaColumnNameFileId(DbProviderEnum dataBaseProvider)
        {
            return (dataBaseProvider == DbProviderEnum.Oracle ? "I" : "") + "_FileId";
        }

        internal static string GetQualeliaColumnNameFileName(DbProviderEnum dataBaseProvider)
        {
            return (dataBaseProvider == DbProviderEnum.Oracle ? "I" : "") + "_FileName";
        }

        internal static string GetQualeliaColumnNameTimeStamp(DbProviderEnum dataBaseProvider)
        {
            return (dataBaseProvider == DbProviderEnum.Oracle ? "I" : "") + "_TimeStamp";
        }

    }
}
