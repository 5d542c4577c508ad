namespace System.Data
{
    /// <summary>
    /// The by-column-name reader calls that newer frameworks have and .NET Framework lacks.
    /// </summary>
    internal static class DataReaderExtensions
    {
        public static string GetString(this IDataRecord record, string name) => record.GetString(record.GetOrdinal(name));

        public static int GetInt32(this IDataRecord record, string name) => record.GetInt32(record.GetOrdinal(name));

        public static DateTime GetDateTime(this IDataRecord record, string name) => record.GetDateTime(record.GetOrdinal(name));

        public static bool IsDBNull(this IDataRecord record, string name) => record.IsDBNull(record.GetOrdinal(name));
    }
}
