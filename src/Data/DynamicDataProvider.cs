/*
 * Supplies lookup data such as roles, users, clients, countries and fee types, either as raw
 * DataTables or as lists of model objects. Most properties follow one path: read the DataCache
 * property when Cache is true, call the matching DataCache.Load method when that gives null, then
 * map each row through Converter into a model object. When Optional is true, most of them put a
 * placeholder entry named from Language ("All" or "None") at index 0. TrackingConfig queries the
 * database directly on every read and always adds its "All" entry, whatever Optional says.
 * OrderAutoTrack, OrderFeeType and OrderCostType never add a placeholder.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TELREBEX.Client.Data
{
    /// <summary>
    /// Holds no data of its own; each property getter does fresh work on every read, so callers
    /// that bind the same property twice get two separate lists.
    /// </summary>
    public class DynamicDataProvider
    {
        /// <summary>
        /// When false, every getter skips the cached value and calls the DataCache.Load method
        /// directly.
        /// </summary>
        public bool Cache { get; set; }

        /// <summary>
        /// When true, most getters put a localized "All" or "None" entry at index 0, so a selector
        /// can offer "no filter" or "no value". Consumers must treat index 0 as that entry and not
        /// as a real record.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Leaves both flags false, so reads bypass the cache and add no placeholder entry.
        /// </summary>
        public DynamicDataProvider()
        {

        }

        public DynamicDataProvider(bool cache, bool optional)
        {
            Cache = cache;
            Optional = optional;
        }

        public DataTable Role
        {
            get
            {
                DataTable table = null;
                // One null check after this block covers two cases: Cache is off, or the cache has
                // not been filled yet.
                if (Cache)
                {
                    table = DataCache.Role;
                }
                if (table == null)
                {
                    table = DataCache.LoadRole();
                }
                // Without Optional the table is returned as is; with Cache on, that is the same
                // table object DataCache.Role returned, so changes a caller makes to it reach that
                // table.
                if (Optional)
                {
                    // The placeholder row is inserted into a copy, so the shared cached table
                    // never gains a "None" row.
                    table = table.Copy();
                    DataRow row = table.NewRow();
                    // Only NAME is set; the other columns of the placeholder row keep whatever
                    // default NewRow gives them.
                    row["NAME"] = Language.Get("Lang.None");
                    table.Rows.InsertAt(row, 0);
                }
                return table;
            }
        }

        public List<User> User
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.User;
                }
                if (table == null)
                {
                    table = DataCache.LoadUser();
                }
                // The array is sized to the row count, so an empty table gives an empty list, or a
                // list holding only the placeholder when Optional is set.
                User[] users = new User[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    users[i] = new User()
                    {
                        Id = Converter.Convert<string>(table.Rows[i]["ID"]),
                        Account = Converter.Convert<string>(table.Rows[i]["ACCOUNT"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                    };
                };
                List<User> list = users.ToList();
                if (Optional)
                {
                    // The placeholder sets only Name, so its Id and Account stay unset, which lets
                    // callers tell it apart from real users.
                    list.Insert(0, new User()
                    {
                        Name = Language.Get("Lang.All"),
                    });
                }
                return list;
            }
        }

        public List<Customer> Client
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.Client;
                }
                if (table == null)
                {
                    table = DataCache.LoadClient();
                }
                Customer[] clients = new Customer[table.Rows.Count];

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    clients[i] = new Customer()
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Email = Converter.Convert<string>(table.Rows[i]["EMAIL"]),
                        MobilePhone = Converter.Convert<string>(table.Rows[i]["MOBILE_PHONE"]),
                        ManagerName = Converter.Convert<string>(table.Rows[i]["MANAGER_NAME"]),
                        CreateDate = Converter.Convert<DateTime?>(table.Rows[i]["CREATE_DATE"])
                    };
                }
                List<Customer> list = clients.ToList();
                if (Optional)
                {
                    // Unlike Role, this placeholder reads "All", which suits a filter selector.
                    list.Insert(0, new Customer()
                    {
                        Name = Language.Get("Lang.All"),
                    });
                }
                return list;
            }
        }


        public List<ProductModel> ExpressModel
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.ExpressModel;
                }
                if (table == null)
                {
                    table = DataCache.LoadExpressModel();
                }
                ProductModel[] models = new ProductModel[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // TYPE is mapped as nullable while ID is not, so the ID column must hold
                    // values Converter can turn into an int.
                    models[i] = new ProductModel()
                    {
                        Id = Converter.Convert<int>(table.Rows[i]["ID"]),
                        Code = Converter.Convert<string>(table.Rows[i]["CODE"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Type = Converter.Convert<int?>(table.Rows[i]["TYPE"])
                    };
                }
                List<ProductModel> list = models.ToList();
                if (Optional)
                    list.Insert(0, new ProductModel() { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        public List<Country> Country
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    // Reads the same cached table as Destination, so both properties list the same
                    // rows with different mappings.
                    table = DataCache.Countrytination;
                }
                if (table == null)
                {
                    table = DataCache.LoadCountrytination();
                }
                Country[] countries = new Country[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    countries[i] = new Country()
                    {
                        Id = Converter.Convert<long?>(table.Rows[i]["ID"]),
                        Code = Converter.Convert<string>(table.Rows[i]["CODE"]),
                        Cname = Converter.Convert<string>(table.Rows[i]["CNAME"]),
                        Ename = Converter.Convert<string>(table.Rows[i]["ENAME"])
                    };
                }
                List<Country> list = countries.ToList();
                if (Optional)
                {
                    // Both Cname and Ename are set, so the placeholder shows whichever language
                    // column the view binds to. Its Code is an empty string rather than null.
                    list.Insert(0, new Country() { Id = null, Code = "", Cname = Language.Get("Lang.All"), Ename = Language.Get("Lang.All") });
                }
                return list;
            }
        }

        public List<StringEntry> TrackingConfig
        {
            get
            {
                // Not cached: each read of this property runs the query again.
                string sql = @"select t.code,t.name from T_TRACKING_CONFIG t";
                DataTable table = DataRequest.Query(sql);
                // One extra slot is reserved for the "All" entry at index 0. For example, 3 config
                // rows give an array of 4, with rows 0 to 2 written to slots 1 to 3.
                StringEntry[] entries = new StringEntry[table.Rows.Count + 1];
                // This entry is added whatever Optional is set to; its empty Value stands for no
                // tracking config chosen.
                entries[0] = new StringEntry()
                {
                    Value = "",
                    Name = Language.Get("Lang.All"),
                };
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    string value = Converter.Convert<string>(table.Rows[i]["CODE"]);
                    string name = Converter.Convert<string>(table.Rows[i]["NAME"]);
                    entries[i + 1] = new StringEntry()
                    {
                        Value = value,
                        Name = name
                    };
                }
                return entries.ToList();
            }
        }

        /// <summary>
        /// 订单跟踪节点
        /// </summary>
        public DataTable OrderTracks
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.OrderTrack;
                }
                if (table == null)
                {
                    table = DataCache.LoadOrderTrack();
                }
                // When Optional is false and Cache is on, the table DataCache.OrderTrack returned
                // is handed out itself, not a copy.
                if (Optional)
                {
                    // As with Role, the "All" row is inserted into a copy of the cached table.
                    table = table.Copy();
                    DataRow row = table.NewRow();
                    row["NAME"] = Language.Get("Lang.All");
                    table.Rows.InsertAt(row, 0);
                }
                return table;
            }
        }

        public List<Organization> Organization
        {
            get
            {
                DataTable table = null; ;
                if (Cache)
                {
                    table = DataCache.Organization;
                }
                if (table == null)
                {
                    table = DataCache.LoadOrganization();
                }
                Organization[] orgs = new Organization[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    orgs[i] = new Organization()
                    {
                        Id = Converter.Convert<int>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Alias = Converter.Convert<string>(table.Rows[i]["ALIAS"]),
                        Type = Converter.Convert<short>(table.Rows[i]["TYPE"]),
                        Address = Converter.Convert<string>(table.Rows[i]["ADDRESS"]),
                        Contact = Converter.Convert<string>(table.Rows[i]["CONTACT"]),
                        Phone = Converter.Convert<string>(table.Rows[i]["PHONE"]),
                        CreateUser = Converter.Convert<string>(table.Rows[i]["CREATE_USER"]),
                        CreateDate = Converter.Convert<DateTime?>(table.Rows[i]["CREATE_DATE"]),
                        ModifyUser = Converter.Convert<string>(table.Rows[i]["MODIFY_USER"]),
                        ModifyDate = Converter.Convert<DateTime?>(table.Rows[i]["MODIFY_DATE"]),
                        Status = Converter.Convert<short>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"])
                    };
                }
                List<Organization> list = orgs.ToList();
                if (Optional)
                {
                    list.Insert(0, new Organization()
                    {
                        Name = Language.Get("Lang.All"),
                    });
                }
                return list;
            }
        }

        /// <summary>
        /// 订单自动跟踪节点
        /// </summary>
        public List<OrderAutoTrack> OrderAutoTrack
        {
            get
            {
                // DataCache supplies a ready-made list here, so no row mapping happens and
                // Optional has no effect.
                List<OrderAutoTrack> list = null;
                if (Cache)
                {
                    list = DataCache.OrderAutoTrack;
                }
                if (list == null)
                {
                    // The list object from DataCache is returned without copying, so adding to it
                    // or removing from it changes that same list.
                    list = DataCache.LoadOrderAutoTrack();
                }

                return list;
            }
        }

        public DataTable OrderFeeType
        {
            get
            {
                // Returned as is, with no placeholder and no copy; Optional is ignored.
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.OrderFeeType;
                }
                if (table == null)
                {
                    table = DataCache.LoadOrderFeeType();
                }
                return table;
            }
        }

        public DataTable OrderCostType
        {
            get
            {
                // Works the same way as OrderFeeType: Optional is ignored and the table from
                // DataCache is returned itself.
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.OrderCostType;
                }
                if (table == null)
                {
                    table = DataCache.LoadOrderCostType();
                }
                return table;
            }
        }

        public List<ServiceProvider> ServiceProvider
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.ServiceProvider;
                }
                if (table == null)
                {
                    table = DataCache.LoadServiceProvider();
                }
                ServiceProvider[] providers = new ServiceProvider[table.Rows.Count];

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    providers[i] = new ServiceProvider()
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        Address = Converter.Convert<string>(table.Rows[i]["ADDRESS"]),
                        Contact = Converter.Convert<string>(table.Rows[i]["CONTACT"]),
                        Phone = Converter.Convert<string>(table.Rows[i]["PHONE"]),
                        Account = Converter.Convert<string>(table.Rows[i]["ACCOUNT"]),
                        Status = Converter.Convert<short?>(table.Rows[i]["STATUS"]),
                        Memo = Converter.Convert<string>(table.Rows[i]["MEMO"]),
                    };
                }
                List<ServiceProvider> list = providers.ToList();
                if (Optional)
                {
                    // The placeholder reads "None", so a form can leave the provider unset.
                    list.Insert(0, new ServiceProvider()
                    {
                        Name = Language.Get("Lang.None"),
                    });
                }
                return list;
            }
        }

        public List<Currency> Currency
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    table = DataCache.Currency;
                }
                if (table == null)
                {
                    table = DataCache.LoadCurrency();
                }
                Currency[] currencies = new Currency[table.Rows.Count];

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Only NAME and EXCHANGE_RATE are mapped; a currency has no Id here, so
                    // callers match on Name.
                    currencies[i] = new Currency()
                    {
                        Name = Converter.Convert<string>(table.Rows[i]["NAME"]),
                        ExchangeRate = Converter.Convert<decimal?>(table.Rows[i]["EXCHANGE_RATE"]),
                    };
                }
                List<Currency> list = currencies.ToList();
                if (Optional)
                {
                    list.Insert(0, new Currency()
                    {
                        Name = Language.Get("Lang.None"),
                    });
                }
                return list;
            }
        }



        /// <summary>
        /// Maps key/value config rows to entries whose display name comes from Language, and drops
        /// rows that have no display name.
        /// </summary>
        public List<KeyValueEntry> Schedule
        {
            get
            {
                DataTable table = null;
                if (Cache) { table = DataCache.Schedule; }
                if (table == null) { table = DataCache.LoadSchedule(); }
                // A List is used instead of a fixed array because the number of kept rows is not
                // known until each one is checked.
                var entries = new List<KeyValueEntry>();
                for (int i = 0; i < table.Rows.Count; ++i)
                {
                    var key = Converter.Convert<string>(table.Rows[i]["KEY"]);
                    var value = Converter.Convert<string>(table.Rows[i]["VALUE"]);
                    // The Language key is built from the row's KEY. For example, KEY "Daily" looks
                    // up "Lang.Enum.Config.Daily".
                    var name = Language.Get("Lang.Enum.Config." + key);
                    // Rows whose lookup gives null or empty are skipped. For example, 5 rows of
                    // which 2 have no name give 3 entries, before any placeholder is added.
                    if (string.IsNullOrEmpty(name)) continue;
                    entries.Add(new KeyValueEntry() { Key = key, Value = value, Name = name });
                }
                if (Optional)
                {
                    // The placeholder has only a Name; its null Key and Value mark "no schedule
                    // chosen".
                    entries.Insert(0, new KeyValueEntry() { Name = Language.Get("Lang.None") });
                }
                return entries;
            }
        }


        /// <summary>
        /// 派送目的地
        /// </summary>
        public List<Destination> Destination
        {
            get
            {
                DataTable table = null;
                if (Cache)
                {
                    // Uses the same cached table as Country: CNAME becomes Name and ENAME becomes
                    // Alias.
                    table = DataCache.Countrytination;
                }
                if (table == null)
                {
                    table = DataCache.LoadCountrytination();
                }
                Destination[] destinations = new Destination[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    destinations[i] = new Destination()
                    {
                        Id = Converter.Convert<int?>(table.Rows[i]["ID"]),
                        Name = Converter.Convert<string>(table.Rows[i]["CNAME"]),
                        Code = Converter.Convert<string>(table.Rows[i]["CODE"]),
                        Alias = Converter.Convert<string>(table.Rows[i]["ENAME"]),
                    };
                }
                List<Destination> list = destinations.ToList();
                if (Optional)
                {
                    // The placeholder reads "None", whereas Country's placeholder over the same
                    // table reads "All".
                    list.Insert(0, new Destination()
                    {
                        Name = Language.Get("Lang.None"),
                    });
                }
                return list;
            }
        }




    }
}
