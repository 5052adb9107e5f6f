/*
 * Shapes of the server's table JSON, which is column metadata plus rows as object arrays. Also two
 * helpers: one turns underscore column names into property names, the other is an extension form
 * of Converter.Convert.
 */
using System.Collections.Generic;
using System.Text;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// /data 返回的表: 列信息与行
    /// </summary>
    public class JSONTable
    {
        public List<ColumnMeta> ColumnMeta { get; set; }
        public object[][] Data { get; set; }
    }

    public class ColumnMeta
    {
        public string Name { get; set; }
        public string JavaType { get; set; }
        public int Idx { get; set; }
    }

    public static class PropertyUtils
    {
        /// <summary>
        /// 列名转属性名: CREATE_DATE → CreateDate
        /// </summary>
        public static string ToCamelCase(string columnName)
        {
            StringBuilder builder = new StringBuilder();
            // Empty parts from doubled or edge underscores are skipped, so _ID__NO gives IdNo.
            foreach (string part in columnName.Split('_'))
            {
                if (part.Length > 0)
                {
                    // Each part has its first letter upper-cased and the rest lowered; for
                    // example, ORDER_NO gives OrderNo.
                    builder.Append(char.ToUpperInvariant(part[0])).Append(part.Substring(1).ToLowerInvariant());
                }
            }
            return builder.ToString();
        }
    }

    public static class ConvertExtensions
    {
        public static T Convert<T>(this object value)
        {
            return Converter.Convert<T>(value);
        }
    }
}
