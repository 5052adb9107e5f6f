/*
 * Caches server lookup data for the client. Each Load method runs one SQL query through
 * DataRequest.Query, assigns the result to its property and returns that same object, so a caller
 * can refresh and use the data in one step. Fee types, cost types and auto-add tracks come from
 * t_config through LoadConfig, whose row key is the current language's text for a Lang key.
 * LoadOrderAutoTrack also parses that row's JSON into OrderAutoTrack objects. The loads are
 * independent and may run in any order.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;

namespace TELREBEX.Client.Data
{
    /// <summary>
    /// Lookup data shared by the whole client. Each property holds what its Load method last
    /// loaded (null when nothing has been loaded, or the load failed); each Load method queries
    /// the server again, caches the result and returns it.
    /// </summary>
    public static class DataCache
    {
        public static DataTable Role { get; private set; }
        public static DataTable User { get; private set; }
        public static DataTable Client { get; private set; }
        public static DataTable ExpressModel { get; private set; }
        public static DataTable Countrytination { get; private set; }
        public static DataTable OrderTrack { get; private set; }
        public static DataTable Organization { get; private set; }
        public static DataTable OrderFeeType { get; private set; }
        public static DataTable OrderCostType { get; private set; }
        public static DataTable ServiceProvider { get; private set; }
        public static DataTable Currency { get; private set; }
        public static DataTable Schedule { get; private set; }
        /// <summary>
        /// Unlike the other members this holds parsed objects, not a table. It is an empty list
        /// when the config row is missing or blank, and null only when the config query itself
        /// returned null.
        /// </summary>
        public static List<OrderAutoTrack> OrderAutoTrack { get; private set; }

        public static DataTable LoadRole()
        {
            return Role = DataRequest.Query("select t.id, t.name from t_role t order by t.id");
        }

        public static DataTable LoadUser()
        {
            return User = DataRequest.Query("select t.id, t.account, t.name from t_user t order by t.id");
        }

        public static DataTable LoadClient()
        {
            return Client = DataRequest.Query(@"select c.id, c.name, c.email, c.mobile_phone, c.manager_name, c.create_date
                                                  from t_client c order by c.id", true);
        }

        public static DataTable LoadExpressModel()
        {
            return ExpressModel = DataRequest.Query("select t.id, t.code, t.name, t.type from t_product_channel t order by t.code", true);
        }

        public static DataTable LoadCountrytination()
        {
            // nlssort with SCHINESE_PINYIN_M orders countries by the pinyin of their Chinese name
            // rather than by code points.
            return Countrytination = DataRequest.Query(@"select c.id, c.code, c.cname, c.ename from t_country c
                                                          order by nlssort(c.cname,'NLS_SORT=SCHINESE_PINYIN_M')", true);
        }

        public static DataTable LoadOrderTrack()
        {
            return OrderTrack = DataRequest.Query(@"select t.id, t.code, t.name, t.alias, t.track_status, t.status, t.memo
                                                      from t_tracking_config t order by t.id");
        }

        public static DataTable LoadOrganization()
        {
            return Organization = DataRequest.Query(@"select o.id, o.name, o.alias, o.type, o.address, o.contact, o.phone,
                                                             o.create_user, o.create_date, o.modify_user, o.modify_date, o.status, o.memo
                                                        from t_organization o order by o.id", true);
        }

        public static DataTable LoadOrderFeeType()
        {
            // Fee and cost types are whole t_config rows (key and value columns), found by the
            // translated key, not rows of a dedicated table.
            return OrderFeeType = LoadConfig("Lang.Config.Key.1");
        }

        public static DataTable LoadOrderCostType()
        {
            return OrderCostType = LoadConfig("Lang.Config.Key.2");
        }

        public static DataTable LoadServiceProvider()
        {
            return ServiceProvider = DataRequest.Query(@"select t.id, t.name, t.address, t.contact, t.phone, t.account,
                                                                t.cooperation_status as status, t.memo
                                                           from t_service_provider t order by t.id", true);
        }

        public static DataTable LoadCurrency()
        {
            return Currency = DataRequest.Query("select t.name, t.exchange_rate from t_currency t order by t.name", true);
        }

        public static DataTable LoadSchedule()
        {
            // Unlike LoadConfig, this reads every t_config row without a filter.
            return Schedule = DataRequest.Query("select t.key, t.value from t_config t order by t.key");
        }

        /// <summary>
        /// Reads the JSON array that the auto-add trace route screen stores under
        /// Lang.Config.Key.4; each action is stored by its token (e.g. "WEIGHING").
        /// </summary>
        public static List<OrderAutoTrack> LoadOrderAutoTrack()
        {
            DataTable table = LoadConfig("Lang.Config.Key.4");
            // A null table is passed on as a null property, so callers can tell a failed query
            // from an empty configuration.
            if (table == null)
            {
                return OrderAutoTrack = null;
            }
            List<OrderAutoTrack> list = new List<OrderAutoTrack>();
            // Only the first matching row is read, through the upper-case column name VALUE; with
            // no row the list stays empty.
            string json = table.Rows.Count > 0 ? Converter.Convert<string>(table.Rows[0]["VALUE"]) : null;
            if (!string.IsNullOrWhiteSpace(json))
            {
                // Each array element becomes one item. For example, action WEIGHING, status true
                // and trackingStatus 3 give Action "WEIGHING", AutoAdd true and TrackingStatus 3,
                // and absent fields reach Converter.Convert as null. A parse error from
                // JArray.Parse is not caught here and reaches the caller.
                foreach (JToken item in JArray.Parse(json))
                {
                    list.Add(new OrderAutoTrack()
                    {
                        Action = Converter.Convert<string>(Value(item["action"])),
                        AutoAdd = Converter.Convert<bool?>(Value(item["status"])),
                        TrackingName = Converter.Convert<string>(Value(item["trackingName"])),
                        TrackingAlias = Converter.Convert<string>(Value(item["trackingAlias"])),
                        TrackingStatus = Converter.Convert<int?>(Value(item["trackingStatus"])),
                    });
                }
            }
            return OrderAutoTrack = list;
        }

        private static DataTable LoadConfig(string langKey)
        {
            // The ? placeholder is bound to the translated key from the argument array rather than
            // being pasted into the SQL text.
            return DataRequest.Query("select t.key, t.value from t_config t where t.key = ?", new object[] { Language.Get(langKey) });
        }

        private static object Value(JToken token)
        {
            // Only a JValue carries a scalar; a missing field (null token), an object or an array
            // all give null.
            object value = (token as JValue)?.Value;
            // An empty string also becomes null, so an empty trackingStatus ends up as a null int
            // rather than reaching conversion as text.
            return "".Equals(value) ? null : value;
        }
    }
}
