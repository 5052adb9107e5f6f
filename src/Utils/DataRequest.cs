/*
 * Sends SQL text and arguments to the server's "/data" endpoint and turns the reply into a
 * DataTable, a dictionary of the first row, a single value or object, or a list. The server
 * address is the "server.url" app setting, and the reply carries column metadata and row arrays.
 * It also posts JSON or form data to other server paths. Query's four-argument overload does the
 * main work and the other overloads forward to it. QueryDictionary and QueryOne build on Query,
 * while QueryList repeats the HTTP exchange itself. Most failures are shown in a message box and
 * yield null, but QueryList lets its errors reach the caller.
 */
using TELREBEX.Client.Models;
using TELREBEX.Utils;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Windows;

namespace TELREBEX.Client.Utils
{
    public class DataRequest
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// BaseUrl is read again from app settings on every access. Query, QueryDictionary and
        /// QueryList return null before any request when it is missing or whitespace.
        /// </summary>
        private static string BaseUrl
        {
            get
            {
                return ConfigurationManager.AppSettings["server.url"];
            }
        }

        /// <summary>
        /// With strict false, every server column keeps the default string type and raw values are
        /// assigned. With strict true, column types come from JavaType and each cell passes through
        /// Converter. Caller-supplied columns are appended after the server columns. Any failure,
        /// including a non-success status, is shown in a message box and returns null.
        /// </summary>
        public static DataTable Query(string sql, object[] args, DataColumn[] columns, bool strict)
        {
            if (string.IsNullOrWhiteSpace(DataRequest.BaseUrl))
            {
                return null;
            }

            try
            {
                W.Core.Loger.LogStart(" Query>>\r\nsql:" + sql, "strict:" + strict.ToString());
                string url = DataRequest.BaseUrl + "/data";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Accept = "application/json";
                request.ContentType = "application/json";
                request.Method = "POST";

                // Account and password from the stored LoginSettingModel are URL-encoded as UTF-8
                // into the "key" and "secret" headers. Either header is left out when its value is
                // null or empty.
                LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
                if (loginSetting != null)
                {
                    if (!string.IsNullOrEmpty(loginSetting.Account))
                    {
                        request.Headers.Add("key", HttpUtility.UrlEncode(loginSetting.Account, Encoding.GetEncoding("UTF-8")));
                    }
                    if (!string.IsNullOrEmpty(loginSetting.Password))
                    {
                        request.Headers.Add("secret", HttpUtility.UrlEncode(loginSetting.Password, Encoding.GetEncoding("UTF-8")));
                    }
                }

                // The timeout set below is 300000 ms (five minutes), ten times the 30000 ms that
                // QueryList allows.
                request.KeepAlive = true;

                // 设置请求超时时间
                request.Timeout = 300000;

                SQLQueryObject queryObject = new SQLQueryObject() { sql = sql, args = args };
                if (queryObject.args != null)
                {
                    W.Core.Loger.Log("args:" + queryObject.args.Serialize<object[]>().ToString());
                }
                // The debug log call is wrapped so that a failure while serializing the query for
                // the log cannot abort the request. The body is serialized again below.
                try
                {
                    _logger.Debug("查询:\n" + queryObject.Serialize<SQLQueryObject>());
                }
                catch (Exception)
                {

                }
                byte[] json = Encoding.GetEncoding("utf-8").GetBytes(queryObject.Serialize<SQLQueryObject>());
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(json, 0, json.Length);
                    requestStream.Close();
                }

                // The reply text is parsed as a DataRequestResult wrapping a JSONTable. Only a
                // Status equal to SUCCESS builds a table. Any other status is thrown with the
                // server's message and ends in the catch below.
                Stream responseStream = request.GetResponse().GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                String result = streamReader.ReadToEnd();
                DataRequestResult<JSONTable> res = result.Deserialize<DataRequestResult<JSONTable>>();
                streamReader.Close();
                if (res.Status == DataRequestResult<JSONTable>.SUCCESS)
                {

                    #region 构造DataTable

                    DataTable dt = new DataTable();

                    JSONTable table = res.Data;

                    // Columns are added in ColumnMeta order and row cells are copied by position.
                    // Cell j of every row is therefore taken to belong to the j-th server column.
                    foreach (ColumnMeta columnMeta in table.ColumnMeta)
                    {
                        if (!strict)
                        {
                            dt.Columns.Add(columnMeta.Name);
                        }
                        else //强类型
                        {
                            Type type = null;
                            // Java type names are matched exactly: Short, Integer, Long,
                            // BigDecimal and Timestamp become Int16, Int32, Int64, Decimal and
                            // DateTime. Any other name, e.g. java.lang.String, gives a String
                            // column.
                            if (columnMeta.JavaType.Equals("java.lang.Short"))
                            {
                                type = typeof(Int16);
                            }
                            else if (columnMeta.JavaType.Equals("java.lang.Integer"))
                            {
                                type = typeof(Int32);
                            }
                            else if (columnMeta.JavaType.Equals("java.lang.Long"))
                            {
                                type = typeof(Int64);
                            }
                            else if (columnMeta.JavaType.Equals("java.math.BigDecimal"))
                            {
                                type = typeof(Decimal);
                            }
                            else if (columnMeta.JavaType.Equals("java.sql.Timestamp"))
                            {
                                type = typeof(DateTime);
                            }
                            else
                            {
                                //其余值暂时全部先转换为String
                                type = typeof(String);
                            }
                            dt.Columns.Add(columnMeta.Name, type);
                        }

                    }

                    // Extra columns go after the server columns, so positions 0..n-1 still line up
                    // with the row data. Their cells are never written and keep the column
                    // default. For example, with two server columns plus IsSelectedDefaultFalse,
                    // index 2 starts as false in every row.
                    if (columns != null && columns.Length > 0)
                    {
                        dt.Columns.AddRange(columns);
                    }

                    object[][] rows = table.Data;
                    for (int i = 0; i < rows.Length; i++)
                    {
                        object[] row = rows[i];
                        DataRow newRow = dt.NewRow();
                        for (int j = 0; j < row.Length; j++)
                        {
                            if (!strict)
                            {
                                newRow[j] = row[j];
                            }
                            else //强类型
                            {
                                // In strict mode a null on a value-type column becomes DBNull
                                // through Converter. The string "12" on an Int32 column is stored
                                // as 12.
                                newRow[j] = Converter.Convert(row[j], dt.Columns[j].DataType);
                            }
                        }
                        dt.Rows.Add(newRow);
                    }

                    #endregion
                    W.Core.Loger.LogEnd("返回的行数:" + dt?.Rows.Count);
                    try
                    {
                        _logger.Debug("返回的行数:" + dt?.Rows.Count);
                    }
                    catch (Exception)
                    {

                    }
                    return dt;
                }
                else
                {
                    throw new Exception(res.Message);
                }
            }
            catch (Exception e)
            {
                // Network errors, parse errors and non-success replies all end here. The caller
                // sees only a null result.
                MessageBox.Show(e.Message);
                return null;
            }

        }

        /// <summary>
        /// These overloads only fill in defaults: no args, no extra columns, and strict false
        /// unless given. A single column is wrapped in a one-element array.
        /// </summary>
        public static DataTable Query(string sql, object[] args, DataColumn[] columns)
        {
            return Query(sql, args, columns, false);
        }

        public static DataTable Query(string sql, object[] args, DataColumn column)
        {
            return Query(sql, args, new DataColumn[] { column });
        }

        public static DataTable Query(string sql, object[] args, DataColumn column, bool strict)
        {
            return Query(sql, args, new DataColumn[] { column }, strict);
        }

        public static DataTable Query(string sql, object[] args)
        {
            return Query(sql, args, (DataColumn[])null);
        }

        public static DataTable Query(string sql, object[] args, bool strict)
        {
            return Query(sql, args, (DataColumn[])null, strict);
        }

        public static DataTable Query(string sql, DataColumn[] columns)
        {
            return Query(sql, null, columns);
        }

        public static DataTable Query(string sql, DataColumn[] columns, bool strict)
        {
            return Query(sql, null, columns, strict);
        }

        public static DataTable Query(string sql, DataColumn column)
        {
            return Query(sql, null, new DataColumn[] { column });
        }

        public static DataTable Query(string sql, DataColumn column, bool strict)
        {
            return Query(sql, null, new DataColumn[] { column }, strict);
        }

        public static DataTable Query(string sql)
        {
            return Query(sql, null, (DataColumn[])null);
        }

        public static DataTable Query(string sql, bool strict)
        {
            return Query(sql, null, (DataColumn[])null, strict);
        }

        /// <summary>
        /// Returns the first row as a map from column name to value. When the query returns no rows
        /// and forceKey is true, every column name maps to null instead. No rows without forceKey,
        /// a failed query or a missing BaseUrl give null.
        /// </summary>
        public static Dictionary<String, Object> QueryDictionary(string sql, object[] args, bool forceKey, bool strict)
        {
            if (string.IsNullOrWhiteSpace(DataRequest.BaseUrl))
            {
                return null;
            }

            try
            {
                DataTable dt = Query(sql, args, strict);
                // dt?.Rows.Count is null when Query returned null, and null compares false both
                // here and in the zero-row check below. A null table therefore never reaches
                // dt.Columns.
                if (dt?.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    Dictionary<String, Object> dic = new Dictionary<string, object>();

                    foreach (DataColumn column in dt.Columns)
                    {
                        dic.Add(column.ColumnName, row[column]);
                    }

                    return dic;
                }
                else
                {
                    if (dt?.Rows.Count == 0 && forceKey)
                    {
                        Dictionary<String, Object> dic = new Dictionary<string, object>();

                        foreach (DataColumn column in dt.Columns)
                        {
                            dic.Add(column.ColumnName, null);
                        }
                        return dic;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return null;
        }

        public static Dictionary<String, Object> QueryDictionary(string sql, object[] args, bool forceKey)
        {
            return QueryDictionary(sql, args, forceKey, false);
        }

        public static Dictionary<String, Object> QueryDictionary(string sql, object[] args)
        {
            return QueryDictionary(sql, args, false);
        }

        public static Dictionary<String, Object> QueryDictionary(string sql, bool forceKey)
        {
            return QueryDictionary(sql, null, forceKey);
        }

        public static Dictionary<String, Object> QueryDictionary(string sql, bool forceKey, bool strict)
        {
            return QueryDictionary(sql, null, forceKey, strict);
        }

        public static Dictionary<String, Object> QueryDictionary(string sql)
        {
            return QueryDictionary(sql, null, false);
        }

        /// <summary>
        /// Uses only the first row of a non-strict query, so cells arrive as strings or DBNull and
        /// Converter turns them into the target type. Returns default(T) when there are no rows or
        /// the query failed.
        /// </summary>
        public static T QueryOne<T>(string sql, object[] args = null)
        {
            DataTable dt = Query(sql, args);

            if (dt?.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                DataColumnCollection columns = dt.Columns;
                Type type = typeof(T);
                // The test ends with IsValueType, so string and every value type, nullable ones
                // included, take the first cell of the first row. Any other T is built as an
                // object from all columns.
                if (type.Equals(typeof(string)) || type.Equals(typeof(int)) || type.Equals(typeof(int?)) || type.Equals(typeof(short)) || type.Equals(typeof(short?)) || type.Equals(typeof(long)) || type.Equals(typeof(long?)) || type.Equals(typeof(decimal)) || type.Equals(typeof(decimal?)) || type.Equals(typeof(bool?)) || type.IsValueType)
                {
                    return (dynamic)Converter.Convert(row[0], type);
                }
                // T needs a public parameterless constructor. Each column name goes through
                // PropertyUtils.ToCamelCase to find a public property. The value is read under the
                // original column name and converted to the property type. Columns with no
                // matching property, and conversions or assignments that throw, are skipped and
                // leave the property unchanged.
                T t = (T)Activator.CreateInstance(type);
                foreach (DataColumn column in columns)
                {
                    string propertyName = column.ColumnName;
                    string camelPropertyName = PropertyUtils.ToCamelCase(column.ColumnName);
                    try
                    {
                        System.Reflection.PropertyInfo info = type.GetProperty(camelPropertyName);
                        if (info != null)
                        {
                            Object convertVal = Converter.Convert(row[propertyName], info.PropertyType);
                            info.SetValue(t, convertVal);

                        }
                    }
                    catch (Exception e)
                    {

                    }
                }

                return t;
            }
            return default(T);
        }

        /// <summary>
        /// Repeats Query's HTTP exchange instead of calling it, with a 30000 ms timeout and no
        /// outer catch. Network errors, parse errors and scalar conversion errors reach the caller,
        /// and a non-success status is thrown with the server's message. Values come straight from
        /// the parsed JSON rows, not from a string-typed DataTable.
        /// </summary>
        public static List<T> QueryList<T>(string sql, object[] args = null)
        {
            if (string.IsNullOrWhiteSpace(DataRequest.BaseUrl))
            {
                return null;
            }
            string url = DataRequest.BaseUrl + "/data";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = "POST";

            LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
            if (loginSetting != null)
            {
                if (!string.IsNullOrEmpty(loginSetting.Account))
                {
                    request.Headers.Add("key", HttpUtility.UrlEncode(loginSetting.Account, Encoding.GetEncoding("UTF-8")));
                }
                if (!string.IsNullOrEmpty(loginSetting.Password))
                {
                    request.Headers.Add("secret", HttpUtility.UrlEncode(loginSetting.Password, Encoding.GetEncoding("UTF-8")));
                }
            }

            request.KeepAlive = true;

            request.Timeout = 30000;

            SQLQueryObject queryObject = new SQLQueryObject() { sql = sql, args = args };

            try
            {
                _logger.Debug("查询:\n" + queryObject.Serialize<SQLQueryObject>());
            }
            catch (Exception)
            {

            }
            byte[] json = Encoding.GetEncoding("utf-8").GetBytes(queryObject.Serialize<SQLQueryObject>());
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(json, 0, json.Length);
                requestStream.Close();
            }

            Stream responseStream = request.GetResponse().GetResponseStream();
            StreamReader streamReader = new StreamReader(responseStream);
            String result = streamReader.ReadToEnd();
            DataRequestResult<JSONTable> res = result.Deserialize<DataRequestResult<JSONTable>>();
            streamReader.Close();
            if (res.Status == DataRequestResult<JSONTable>.SUCCESS)
            {

                List<T> list = new List<T>();

                #region 构造List
                JSONTable table = res.Data;
                object[][] rows = table.Data;
                for (int i = 0; i < rows.Length; i++)
                {
                    object[] row = rows[i];

                    Type type = typeof(T);
                    // This is the same scalar test as in QueryOne, checked for each row. For
                    // string or value-type T only the first value of each row is kept, one list
                    // item per row.
                    if (type.Equals(typeof(string)) || type.Equals(typeof(int)) || type.Equals(typeof(int?)) || type.Equals(typeof(short)) || type.Equals(typeof(short?)) || type.Equals(typeof(long)) || type.Equals(typeof(long?)) || type.Equals(typeof(decimal)) || type.Equals(typeof(decimal?)) || type.Equals(typeof(bool?)) || type.IsValueType)
                    {
                        list.Add(Converter.Convert<T>(row[0]));
                        continue;
                    }
                    T newRow = (T)Activator.CreateInstance(type);
                    foreach (ColumnMeta column in table.ColumnMeta)
                    {
                        string propertyName = column.Name;
                        string camelPropertyName = PropertyUtils.ToCamelCase(column.Name);
                        try
                        {
                            System.Reflection.PropertyInfo info = type.GetProperty(camelPropertyName);
                            if (info != null)
                            {
                                // ColumnMeta.Idx is treated as 1-based: Idx 1 reads row[0] and Idx
                                // 3 reads row[2]. A failed lookup or conversion is swallowed for
                                // that property only.
                                Object convertVal = Converter.Convert(row[column.Idx - 1], info.PropertyType);
                                info.SetValue(newRow, convertVal);
                            }
                        }
                        catch (Exception e)
                        {

                        }
                    }

                    list.Add(newRow);
                }

                #endregion

                try
                {
                    _logger.Debug("返回的数据行数:\n" + list.Count);
                }
                catch (Exception)
                {

                }
                return list;
            }
            else
            {
                throw new Exception(res.Message);
            }
        }

        /// <summary>
        /// Posts a JSON string to BaseUrl + url with the same credential headers and returns the
        /// raw response text. A null or empty json sends no body. On any failure the error is
        /// logged, and when alert is true the localized connect-timeout message is shown whatever
        /// the cause. The method then returns null.
        /// </summary>
        public static string Post(string url, string json, int timeout = 60000, bool alert = true)
        {
            _logger.Debug("提交数据到：" + url + "超时设置" + timeout + "毫秒");
            _logger.Debug("提交内容：" + json);
            W.Core.Loger.LogStart("Post>>\r\nurl:" + url, "json:" + json);

            string result = string.Empty;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + url);
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = "POST";

            LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
            if (loginSetting != null)
            {
                if (!string.IsNullOrEmpty(loginSetting.Account))
                {
                    request.Headers.Add("key", HttpUtility.UrlEncode(loginSetting.Account, Encoding.GetEncoding("UTF-8")));
                }
                if (!string.IsNullOrEmpty(loginSetting.Password))
                {
                    request.Headers.Add("secret", HttpUtility.UrlEncode(loginSetting.Password, Encoding.GetEncoding("UTF-8")));
                }
            }

            request.KeepAlive = true;

            //设置请求超时时间
            request.Timeout = timeout;

            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(json);

                    // 设置请求内容的长度
                    request.ContentLength = buffer.Length;


                    // 将请求内容交给请求流，发送给远程的WEB服务器
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(buffer, 0, buffer.Length);
                        requestStream.Close();
                    }

                }


                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                _logger.Debug("服务器返回：" + result);
                W.Core.Loger.LogEnd("result:" + result);
                return result;
            }
            catch (Exception e)
            {
                _logger.Debug("请求服务器失败:" + e.Message);
                if (alert)
                {
                    MessageBox.Show(Language.Get("Lang.ConnectTimeout"));

                }
                return null;
            }
        }

        /// <summary>
        /// A null reply from Post becomes "{}", so callers always get a Result object. After a
        /// failed request its Status and Message are null and Data is default, instead of the
        /// Result itself being null.
        /// </summary>
        public static Result<T> Post<T>(string url, string json, int timeout = 60000, bool alert = true)
        {
            string result = Post(url, json, timeout, alert);
            if (result == null)
            {
                result = "{}";
            }
            return JsonConvert.DeserializeObject<Result<T>>(result);
        }

        /// <summary>
        /// Sends the dictionary as a form-encoded body to BaseUrl + uri; e.g. {a: "1", b: "x y"}
        /// becomes "a=1&amp;b=x+y". It adds no credential headers, only the fixed user-agent,
        /// x-requested-with and language headers. Errors, including a reply that fails to
        /// deserialize, show the exception message when alert is true and return null.
        /// </summary>
        public static Result<T> Post<T>(string uri, Dictionary<string, string> dic, int timeout = 60000, bool alert = true)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                int i = 0;
                foreach (var item in dic)
                {
                    if (i > 0)
                        builder.Append("&");
                    builder.AppendFormat("{0}={1}", HttpUtility.UrlEncode(item.Key), HttpUtility.UrlEncode(item.Value));
                    i++;
                }

                _logger.Debug("提交数据到：" + uri + "超时设置" + timeout + "毫秒");
                _logger.Debug("提交内容：" + builder);

                string result = string.Empty;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + uri);

                request.Method = "POST";
                request.UserAgent = "JNET/1.0";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Headers.Add("x-requested-with", "XMLHttpRequest");
                request.Headers.Add("language", "zh_CN");

                request.Timeout = timeout;
                request.ProtocolVersion = HttpVersion.Version11;
                byte[] buffer = Encoding.UTF8.GetBytes(builder.ToString());
                request.ContentLength = buffer.Length;

                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(buffer, 0, buffer.Length);
                    requestStream.Close();
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                _logger.Debug("服务器返回：" + result);
                return JsonConvert.DeserializeObject<Result<T>>(result);

            }
            catch (Exception e)
            {
                _logger.Debug("请求服务器失败");
                if (alert)
                {
                    MessageBox.Show(e.Message);
                }
                return null;
            }
        }

    }

    /// <summary>
    /// This is the body posted to /data. The DataMember attributes carry no Name, so the contract
    /// keeps the lowercase property names sql and args.
    /// </summary>
    [DataContract]
    class SQLQueryObject
    {
        [DataMember]
        public string sql { get; set; }
        [DataMember]
        public object[] args { get; set; }
    }
}
