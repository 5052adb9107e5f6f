/*
 * Builds DataColumn instances by name with an optional default value, and exposes ready-made
 * columns that callers pass to DataRequest.Query to be appended after the server's columns. Each
 * property creates a new column on every access. ADO.NET lets a column belong to only one table,
 * so a fresh column is needed each time.
 */
using System.Data;

namespace TELREBEX.Client.Utils
{
    public class DataColumnUtils
    {
        /// <summary>
        /// The column keeps the DataTable default type of string, because no DataType is set.
        /// DataTable.NewRow fills new rows with defaultValue.
        /// </summary>
        public static DataColumn Create(string columnName, object defaultValue)
        {
            DataColumn dataColumn = new DataColumn();
            dataColumn.ColumnName = columnName;
            dataColumn.DefaultValue = defaultValue;

            return dataColumn;
        }

        public static DataColumn Create(string columnName)
        {
            DataColumn dataColumn = new DataColumn();
            dataColumn.ColumnName = columnName;

            return dataColumn;
        }

        /// <summary>
        /// IsSelected has no default, so new rows hold DBNull until they are set. The DefaultTrue
        /// and DefaultFalse variants below fill new rows with true or false.
        /// </summary>
        public static DataColumn IsSelected
        {
            get
            {
                return Create("IsSelected");
            }
        }

        public static DataColumn IsSelectedDefaultTrue
        {
            get
            {
                return Create("IsSelected", true);
            }
        }

        public static DataColumn IsSelectedDefaultFalse
        {
            get
            {
                return Create("IsSelected", false);
            }
        }

        public static DataColumn RowStatus
        {
            get
            {
                return Create("RowStatus", 0);
            }
        }
        
        public static DataColumn CHECK_RESULT
        {
            get
            {
                return Create("CHECK_RESULT", 0);
            }
        }
        
        public static DataColumn RowResult
        {
            get
            {
                return Create("RowResult","");
            }
        }

        public static DataColumn MapResult
        {
            get
            {
                return Create("MapResult","→");
            }
        }

    }
}
