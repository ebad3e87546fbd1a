/*
 * Holds SQL Server query text that reads table and column metadata from INFORMATION_SCHEMA. The
 * callers supply the connection and, for the column query, the @TABLE_NAME parameter.
 */
namespace sApp.Service
{
    public class SQL_APLIB
    {
        /// <summary>
        /// Returns one row for each base table, with its IS_ONLINE flag from APMAP.dbo.AP_TABLE,
        /// its column count and the fixed label 'AP'. The LEFT JOIN keeps tables that have no
        /// AP_TABLE row, and for those tables IS_ONLINE is null.
        /// </summary>
        public static string Sql_Read_Table = "	SELECT A.TABLE_NAME,B.IS_ONLINE,COUNT(C.COLUMN_NAME) COLUMN_COUNT,'AP' DATABASE_TYPE                                       \n"+
                                            "	FROM INFORMATION_SCHEMA.TABLES A                                                                         \n" +
                                            "	LEFT JOIN APMAP.dbo.AP_TABLE B ON A.TABLE_NAME=B.TABLE_NAME                                              \n" +
                                            "	LEFT JOIN INFORMATION_SCHEMA.COLUMNS C ON A.TABLE_NAME=C.TABLE_NAME	                                     \n" +
                                            "	WHERE A.TABLE_TYPE='BASE TABLE'                                                                          \n" +
                                            "	GROUP BY A.TABLE_NAME,B.IS_ONLINE    ";

        /// <summary>
        /// Rows come back in declared column order. CHARACTER_MAXIMUM_LENGTH is null for
        /// non-character types and -1 for max-length types.
        /// </summary>
        public static string Sql_Read_Column = "  SELECT COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,NUMERIC_PRECISION,NUMERIC_SCALE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@TABLE_NAME ORDER BY ORDINAL_POSITION ";
    }
}
