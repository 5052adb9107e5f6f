/*
 * Builds the option lists that selection controls bind to. Each property creates a new list on
 * every read, pairing a stored value with display text that Language.Get resolves at that moment.
 * The one piece of shared state is Optional. When it is true before a read, most lists gain a
 * leading placeholder whose label comes from Lang.All or Lang.None and which carries no real
 * value. PaymentMethod, ExportType and PageNumber ignore Optional. Nothing is cached, so callers
 * may change Optional between reads or mutate a returned list without affecting later reads. The
 * order of each array is the order the entries appear in.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using System.Collections.Generic;
using System.Linq;


namespace TELREBEX.Client.Data
{
    /// <summary>
    /// Holds no data besides Optional, and every list is rebuilt on access. Reading the same
    /// property twice therefore yields two independent lists with equal contents, and display text
    /// is fetched again each time. One instance can serve several views, but only if they all want
    /// the same Optional setting, since the flag applies to every later read on that instance.
    /// </summary>
    public class EnumProvider
    {
        /// <summary>
        /// Always returns exactly the two entries 0 and 1, because this getter never consults
        /// Optional. Even with Optional set, no placeholder is added and a real payment method is
        /// always selected.
        /// </summary>
        public List<IntEntry> PaymentMethod
        {
            get
            {
                // The explicit IntEntry[] type behaves the same as the implicitly typed arrays
                // used by the other getters; ToList then copies it into a fresh list.
                var ret=new IntEntry[]
                {
                new IntEntry(){Value=0,Name=Language.Get("Lang.Enum.PaymentMethod.0")},
                new IntEntry(){Value=1,Name=Language.Get("Lang.Enum.PaymentMethod.1") }
                };
                // The list is returned without any placeholder step, unlike most getters below.
                return ret.ToList();
            }
        }
        /// <summary>
        /// Auto-property that defaults to false, so lists carry no placeholder until a caller sets
        /// it. Every getter except PaymentMethod, ExportType and PageNumber reads it at call time.
        /// A view that needs one list with a placeholder and another without must toggle it between
        /// reads or use two instances.
        /// </summary>
        public bool Optional { get; set; }
        /// <summary>
        /// Two string codes, "Record" and "NoRecord". With Optional set, the placeholder label
        /// comes from Lang.None rather than Lang.All, and its Value is never assigned.
        /// </summary>
        public List<StringEntry> BusinessRecord
        {
            get
            {
                // An implicitly typed array needs every element to be the same type; here they are
                // all StringEntry, so the array is StringEntry[].
                var ret = new[]
                {
                new StringEntry { Value = "Record", Name = Language.Get("Lang.Enum.BusinessRecord.Record") },
                new StringEntry { Value = "NoRecord", Name = Language.Get("Lang.Enum.BusinessRecord.NoRecord") }
                };
                // The array is copied into a List because arrays are fixed-size, and the
                // placeholder step below needs Insert.
                var list = ret.ToList();
                // Inserting at index 0 shifts the real entries down by one. For example, "Record"
                // moves from index 0 to index 1 when Optional is true.
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }

        /// <summary>
        /// Always two entries with the lowercase literal codes "excel" and "csv". Optional is never
        /// read, so there is no empty choice.
        /// </summary>
        public List<StringEntry> ExportType
        {
            get
            {
                var ret = new[]
                {
                new StringEntry { Value = "excel", Name = Language.Get("Lang.Excel") },
                new StringEntry { Value = "csv", Name = Language.Get("Lang.Csv") }
                };
                return ret.ToList();
            }
        }
        /// <summary>
        /// Builds the same values and labels as PublicEnum, using the same Lang.Enum.Public keys.
        /// Entry 1 is listed before entry 0, so the first real item has Value 1.
        /// </summary>
        public List<IntEntry> Chargeback
        {
            get
            {
                var ret = new[]
                {
                new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.Public.1") },
                new IntEntry { Value = 0, Name = Language.Get("Lang.Enum.Public.0") }
                };
                // The same ToList-then-Insert sequence recurs in most getters below, and
                // placeholder handling always happens after the real entries are in place.
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Three values, 1 to 3. With Optional true the list becomes [placeholder, 1, 2, 3], so
        /// each real entry's index equals its Value; without the placeholder the index is Value
        /// minus 1. Code that maps by index has to allow for this shift.
        /// </summary>
        public List<IntEntry> OrganizationType
        {
            get
            {
                var ret = new[]
                {
                new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.OrganizationType.1") },
                new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.OrganizationType.2") },
                new IntEntry { Value = 3, Name = Language.Get("Lang.Enum.OrganizationType.3") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Value 1 appears before 0, so the displayed order is not numeric. The placeholder uses
        /// Lang.None rather than Lang.All.
        /// </summary>
        public List<IntEntry> RefundState
        {
            get
            {
                var ret = new[]
                {
                new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.RefundState.1") },
                new IntEntry { Value = 0, Name = Language.Get("Lang.Enum.RefundState.0") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Values 0 and 1, with labels under the Lang.Status.Default prefix rather than Lang.Enum.
        /// </summary>
        public List<IntEntry> Status
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 0, Name = Language.Get("Lang.Status.Default.0") },
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Status.Default.1") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Two values, 0 and 1. With Optional the placeholder sits first, giving three items in
        /// total.
        /// </summary>
        public List<IntEntry> Gender
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 0, Name = Language.Get("Lang.Enum.Gender.0") },
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.Gender.1") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values 1 to 3, with labels taken from keys whose suffix is the value number.
        /// </summary>
        public List<IntEntry> InvoiceType
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.InvoiceType.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.InvoiceType.2") },
                    new IntEntry { Value = 3, Name = Language.Get("Lang.Enum.InvoiceType.3") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Only the values 0 and 2 exist; there is no entry for 1. A stored status of 1 will match
        /// no item in this list.
        /// </summary>
        public List<IntEntry> ClientStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 0, Name = Language.Get("Lang.Status.Client.0") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Status.Client.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Three values, 1 to 3, in ascending order.
        /// </summary>
        public List<IntEntry> ClientSource
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.ClientSource.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.ClientSource.2") },
                    new IntEntry { Value = 3, Name = Language.Get("Lang.Enum.ClientSource.3") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Uppercase string codes, and each localization key reuses its code as the suffix. A
        /// caller comparing stored text must supply the same spelling and case.
        /// </summary>
        public List<StringEntry> ClientType
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "INDIVIDUAL", Name = Language.Get("Lang.Enum.ClientType.INDIVIDUAL") },
                    new StringEntry { Value = "COMPANY", Name = Language.Get("Lang.Enum.ClientType.COMPANY") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Five string codes in the listed order. "HALF-MONTH" keeps its hyphen both as the value
        /// and in its key, so a renamed code needs its key renamed too.
        /// </summary>
        public List<StringEntry> BillingMode
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "CASH", Name = Language.Get("Lang.Enum.BillingMode.CASH") },
                    new StringEntry { Value = "DAY", Name = Language.Get("Lang.Enum.BillingMode.DAY") },
                    new StringEntry { Value = "WEEKLY", Name = Language.Get("Lang.Enum.BillingMode.WEEKLY") },
                    new StringEntry { Value = "HALF-MONTH", Name = Language.Get("Lang.Enum.BillingMode.HALF-MONTH") },
                    new StringEntry { Value = "MONTHLY", Name = Language.Get("Lang.Enum.BillingMode.MONTHLY") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values 1 and 2; there is no 0 entry.
        /// </summary>
        public List<IntEntry> UserStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Status.User.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Status.User.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Three values, 0 to 2.
        /// </summary>
        public List<IntEntry> PriceType
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 0, Name = Language.Get("Lang.Enum.PriceType.0") },
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.PriceType.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.PriceType.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// The three Values are fixed literals, while each Name is localized. The value handed back
        /// therefore stays the same whatever language is active. The second entry's key is
        /// Lang.EntryAndExitDate.
        /// </summary>
        public List<StringEntry> DateType
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "业务日期", Name = Language.Get("Lang.BusinessDate") },
                     new StringEntry { Value = "出库日期", Name = Language.Get("Lang.EntryAndExitDate") },
                    new StringEntry { Value = "签收日期", Name = Language.Get("Lang.SigningDate") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }


        /// <summary>
        /// Fifteen status codes in ascending order with gaps, from 10 to 80. Labels use the
        /// Lang.Status.Order prefix plus the code. TrackStatus repeats these codes, so an edit here
        /// usually has to be mirrored there.
        /// </summary>
        public List<IntEntry> OrderStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 10, Name = Language.Get("Lang.Status.Order.10") },
                    new IntEntry { Value = 20, Name = Language.Get("Lang.Status.Order.20") },
                    new IntEntry { Value = 21, Name = Language.Get("Lang.Status.Order.21") },
                    new IntEntry { Value = 22, Name = Language.Get("Lang.Status.Order.22") },
                    new IntEntry { Value = 23, Name = Language.Get("Lang.Status.Order.23") },
                    new IntEntry { Value = 24, Name = Language.Get("Lang.Status.Order.24") },
                    new IntEntry { Value = 30, Name = Language.Get("Lang.Status.Order.30") },
                    new IntEntry { Value = 33, Name = Language.Get("Lang.Status.Order.33") },
                    new IntEntry { Value = 40, Name = Language.Get("Lang.Status.Order.40") },
                    new IntEntry { Value = 45, Name = Language.Get("Lang.Status.Order.45") },
                    new IntEntry { Value = 50, Name = Language.Get("Lang.Status.Order.50") },
                    new IntEntry { Value = 55, Name = Language.Get("Lang.Status.Order.55") },
                    new IntEntry { Value = 60, Name = Language.Get("Lang.Status.Order.60") },
                    new IntEntry { Value = 70, Name = Language.Get("Lang.Status.Order.70") },
                    new IntEntry { Value = 80, Name = Language.Get("Lang.Status.Order.80") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Values 1, 2, 3, 5, 6 and 7; 4 is absent. Labels come from Lang.Type.InputType keys,
        /// which are separate from the Lang.Enum.InputType keys used by InputDataType.
        /// </summary>
        public List<IntEntry> InputType
        {
            get
            {
                var ret = new[]
            {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Type.InputType.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Type.InputType.2") },
                    new IntEntry { Value = 3, Name = Language.Get("Lang.Type.InputType.3") },
                    new IntEntry { Value = 5, Name = Language.Get("Lang.Type.InputType.5") },
                    new IntEntry { Value = 6, Name = Language.Get("Lang.Type.InputType.6") },
                    new IntEntry { Value = 7, Name = Language.Get("Lang.Type.InputType.7") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Sixteen codes: the same ones as OrderStatus plus 12, placed between 10 and 20. It reuses
        /// the Lang.Status.Order keys, so shared codes get identical labels in both lists.
        /// </summary>
        public List<IntEntry> TrackStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 10, Name = Language.Get("Lang.Status.Order.10") },
                    new IntEntry { Value = 12, Name = Language.Get("Lang.Status.Order.12") },
                    new IntEntry { Value = 20, Name = Language.Get("Lang.Status.Order.20") },
                    new IntEntry { Value = 21, Name = Language.Get("Lang.Status.Order.21") },
                    new IntEntry { Value = 22, Name = Language.Get("Lang.Status.Order.22") },
                    new IntEntry { Value = 23, Name = Language.Get("Lang.Status.Order.23") },
                    new IntEntry { Value = 24, Name = Language.Get("Lang.Status.Order.24") },
                    new IntEntry { Value = 30, Name = Language.Get("Lang.Status.Order.30") },
                    new IntEntry { Value = 33, Name = Language.Get("Lang.Status.Order.33") },
                    new IntEntry { Value = 40, Name = Language.Get("Lang.Status.Order.40") },
                    new IntEntry { Value = 45, Name = Language.Get("Lang.Status.Order.45") },
                    new IntEntry { Value = 50, Name = Language.Get("Lang.Status.Order.50") },
                    new IntEntry { Value = 55, Name = Language.Get("Lang.Status.Order.55") },
                    new IntEntry { Value = 60, Name = Language.Get("Lang.Status.Order.60") },
                    new IntEntry { Value = 70, Name = Language.Get("Lang.Status.Order.70") },
                    new IntEntry { Value = 80, Name = Language.Get("Lang.Status.Order.80") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Four string codes. Their key suffixes do not simply repeat the codes; for example,
        /// ORDER_BILL maps to OrderBillDownload. Changing a code does not change its label.
        /// </summary>
        public List<StringEntry> LabelType
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "ORDER_PACKAGE", Name = Language.Get("Lang.Enum.Label.OrderPackage") },
                    new StringEntry { Value = "ORDER_IMPORT", Name = Language.Get("Lang.Enum.Label.OrderImport") },
                    new StringEntry { Value = "ORDER_BILL", Name = Language.Get("Lang.Enum.Label.OrderBillDownload") },
                    new StringEntry { Value = "ORDER_DOWNLOAD", Name = Language.Get("Lang.Enum.Label.OrderDownload") },
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Six string codes in alphabetical order, each labelled from a Lang.Enum.InputType key.
        /// This list is independent of the integer InputType property above.
        /// </summary>
        public List<StringEntry> InputDataType
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "Date", Name = Language.Get("Lang.Enum.InputType.Date") },
                    new StringEntry { Value = "Dictionary", Name = Language.Get("Lang.Enum.InputType.Dictionary") },
                    new StringEntry { Value = "Enum", Name = Language.Get("Lang.Enum.InputType.Enum") },
                    new StringEntry { Value = "In", Name = Language.Get("Lang.Enum.InputType.In") },
                    new StringEntry { Value = "Number", Name = Language.Get("Lang.Enum.InputType.Number") },
                    new StringEntry { Value = "Text", Name = Language.Get("Lang.Enum.InputType.Text") },
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Each int.ToString call on a small non-negative literal yields a plain digit string, so
        /// the Values are "0" to "4". That is the same form PaymentStatus writes out as literals.
        /// </summary>
        public List<StringEntry> PaymentType
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = 0.ToString(), Name = Language.Get("Lang.Enum.PaymentType.Cash") },
                    new StringEntry { Value = 1.ToString(), Name = Language.Get("Lang.Enum.PaymentType.Transfer") },
                    new StringEntry { Value = 2.ToString(), Name = Language.Get("Lang.Enum.PaymentType.Network") },
                    new StringEntry { Value = 3.ToString(), Name = Language.Get("Lang.Enum.PaymentType.WriteOff") },
                    new StringEntry { Value = 4.ToString(), Name = Language.Get("Lang.Enum.PaymentType.Other") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values "0", "1" and "11" are strings, so matching is textual. For example, "11" is a
        /// distinct code, not a number that sorts or compares after 1.
        /// </summary>
        public List<StringEntry> PaymentStatus
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "0", Name = Language.Get("Lang.Status.PaymentStatus.0") },
                    new StringEntry { Value = "1", Name = Language.Get("Lang.Status.PaymentStatus.1") },
                    new StringEntry { Value = "11", Name = Language.Get("Lang.Status.PaymentStatus.11") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values "0", "1" and "2", produced through int.ToString.
        /// </summary>
        public List<StringEntry> BillStatus
        {
            get
            {
                var ret = new[]
               {
                    new StringEntry { Value = 0.ToString(), Name = Language.Get("Lang.Status.BillStatus.0") },
                    new StringEntry { Value = 1.ToString(), Name = Language.Get("Lang.Status.BillStatus.1") },
                    new StringEntry { Value = 2.ToString(), Name = Language.Get("Lang.Status.BillStatus.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values "0" to "3", produced through int.ToString. The labels come from general keys such
        /// as Lang.WaybillNumber rather than from a Lang.Enum prefix.
        /// </summary>
        public List<StringEntry> MatchingMethod
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = 0.ToString(), Name = Language.Get("Lang.WaybillNumber") },
                    new StringEntry { Value = 1.ToString(), Name = Language.Get("Lang.TransportNumber") },
                    new StringEntry { Value = 2.ToString(), Name = Language.Get("Lang.ReferenceNo") },
                    new StringEntry { Value = 3.ToString(), Name = Language.Get("Lang.TelrebexNum") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Two string values, "1" and "2". There is no "0" entry.
        /// </summary>
        public List<StringEntry> BillType
        {
            get
            {
                var ret = new[]
               {
                    new StringEntry { Value = 1.ToString(), Name = Language.Get("Lang.MonthlyAndWeeklyBill") },
                    new StringEntry { Value = 2.ToString(), Name = Language.Get("Lang.ExCreditsBill") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// The three entries set only Name, and Value is never assigned. The real entries are
        /// therefore distinguishable only by their labels, and the placeholder is built the same
        /// way.
        /// </summary>
        public List<StringEntry> TrackingSource
        {
            get
            {
                var ret = new[]
               {
                    new StringEntry { Name = Language.Get("Lang.Artificial") },
                    new StringEntry { Name = Language.Get("Lang.system") },
                    new StringEntry {  Name = Language.Get("Lang.NextHome") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// The constructor takes the label first and the number second. The numbers 1, 2, 4, 8 and
        /// 16 are distinct powers of two, so each occupies its own bit. The placeholder passes null
        /// for the number, which means that parameter accepts null.
        /// </summary>
        public List<SpecialProducts> SpecialProducts
        {
            get
            {
                var ret = new[]
               {
                    new SpecialProducts( Language.Get("Lang.Enum.SpecialProducts.1"),1),
                    new SpecialProducts( Language.Get("Lang.Enum.SpecialProducts.2"),2),
                    new SpecialProducts( Language.Get("Lang.Enum.SpecialProducts.4"),4),
                    new SpecialProducts( Language.Get("Lang.Enum.SpecialProducts.8"),8),
                    new SpecialProducts( Language.Get("Lang.Enum.SpecialProducts.16"),16),


                };
                // The items are SpecialProducts objects rather than IntEntry or StringEntry, so
                // the placeholder must also be built through the same constructor.
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new SpecialProducts(Language.Get("Lang.All"), null));
                return list;
            }
        }
        /// <summary>
        /// Values "1" to "3". This is the one placeholder that sets Value explicitly to an empty
        /// string, so picking it yields "" rather than an unassigned Value.
        /// </summary>
        public List<StringEntry> DesType
        {
            get
            {
                var ret = new[]
               {
                    new StringEntry { Value = "1",  Name = Language.Get("Lang.Enum.DesType.1")},
                    new StringEntry { Value = "2",  Name = Language.Get("Lang.Enum.DesType.2")},
                    new StringEntry { Value = "3",  Name = Language.Get("Lang.Enum.DesType.3")},

                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Value = "", Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// The same constructor pattern as SpecialProducts, with the power-of-two numbers 1, 2, 4
        /// and 8 and a null number on the placeholder.
        /// </summary>
        public List<GoodType> GoodsType
        {
            get
            {
                var ret = new[]
               {
                    new GoodType( Language.Get("Lang.Enum.GoodsType.1"),1),
                    new GoodType( Language.Get("Lang.Enum.GoodsType.2"),2),
                    new GoodType( Language.Get("Lang.Enum.GoodsType.4"),4),
                    new GoodType( Language.Get("Lang.Enum.GoodsType.8"),8),


                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new GoodType(Language.Get("Lang.All"), null));
                return list;
            }
        }

        /// <summary>
        /// Like TrackingSource, these entries set only Name, so the label is the only thing that
        /// tells them apart.
        /// </summary>
        public List<StringEntry> LandPlace
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Name = Language.Get("Lang.Enum.LandPlace.1")},
                    new StringEntry { Name = Language.Get("Lang.Enum.LandPlace.2")},
                    new StringEntry { Name = Language.Get("Lang.Enum.LandPlace.3")},
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// String values "0" and "1", with labels under the Lang.Status.OrderPayment prefix.
        /// </summary>
        public List<StringEntry> IsPayment
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "0", Name = Language.Get("Lang.Status.OrderPayment.0")},
                    new StringEntry { Value = "1", Name = Language.Get("Lang.Status.OrderPayment.1")}
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Values 0 to 2, with labels under the Lang.Status.Pickup prefix.
        /// </summary>
        public List<IntEntry> PickUpStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry(){Value=0,Name=Language.Get("Lang.Status.Pickup.0")},
                    new IntEntry(){Value=1,Name=Language.Get("Lang.Status.Pickup.1")},
                    new IntEntry(){Value=2,Name=Language.Get("Lang.Status.Pickup.2")},
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Values 0 and 1, with labels under the Lang.Enum.Charge prefix.
        /// </summary>
        public List<IntEntry> IsCharge
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry(){Value=0,Name=Language.Get("Lang.Enum.Charge.0")},
                    new IntEntry(){Value=1,Name=Language.Get("Lang.Enum.Charge.1")}
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Values 1 to 3, with labels under the Lang.Status.PackingList prefix.
        /// </summary>
        public List<IntEntry> PackingListStatus
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry() { Value = 1, Name = Language.Get("Lang.Status.PackingList.1") },
                    new IntEntry() { Value = 2, Name = Language.Get("Lang.Status.PackingList.2") },
                    new IntEntry() { Value = 3, Name = Language.Get("Lang.Status.PackingList.3") },
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Nine fixed sizes, from 50 up to 50000. Each Name is the literal digit string of its
        /// Value, so these labels are never localized. Optional is not read, so there is never an
        /// empty choice and a size is always selected.
        /// </summary>
        public List<IntEntry> PageNumber
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry(){Value=50,Name="50"},
                    new IntEntry(){Value=100,Name="100"},
                    new IntEntry(){Value=500,Name="500"},
                    new IntEntry(){Value=1000,Name="1000"},
                    new IntEntry(){Value=5000,Name="5000"},
                    new IntEntry(){Value=10000,Name="10000"},
                    new IntEntry(){Value=20000,Name="20000"},
                    new IntEntry(){Value=30000,Name="30000"},
                    new IntEntry(){Value=50000,Name="50000"},
                };
                return ret.ToList();
            }
        }

        /// <summary>
        /// Values 1 to 5, with labels under Lang.Enum.DeliveryType. These keys are separate from
        /// the ProductChannel delivery-type keys below.
        /// </summary>
        public List<IntEntry> DeliveryType
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.DeliveryType.1") },
            new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.DeliveryType.2") },
            new IntEntry { Value = 3, Name = Language.Get("Lang.Enum.DeliveryType.3") },
            new IntEntry { Value = 4, Name = Language.Get("Lang.Enum.DeliveryType.4") },
            new IntEntry { Value = 5, Name = Language.Get("Lang.Enum.DeliveryType.5") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// Produces the same list as Chargeback, with 1 listed before 0.
        /// </summary>
        public List<IntEntry> PublicEnum
        {
            get
            {
                var ret = new[]
               {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.Public.1") },
                    new IntEntry { Value = 0, Name = Language.Get("Lang.Enum.Public.0") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Builds the list with sequential Add calls instead of an array, and passes the code and
        /// label through a StringEntry constructor rather than initializers. Eighteen codes are
        /// added in this order. The placeholder, when present, is inserted only after all of them.
        /// </summary>
        public List<StringEntry> Action
        {
            get
            {
                List<StringEntry> list = new List<StringEntry>();
                // Each code string is paired with a Lang.Operate.Track key. The key's suffix is
                // written differently from the code, so renaming one does not rename the other.
                list.Add(new StringEntry("NEW_ORDER", Language.Get("Lang.Operate.Track.NewOrder")));
                list.Add(new StringEntry("CONFIRMED", Language.Get("Lang.Operate.Track.Confirmed")));
                list.Add(new StringEntry("INVENTORY", Language.Get("Lang.Operate.Track.Inventory")));
                list.Add(new StringEntry("WEIGHING", Language.Get("Lang.Operate.Track.Weighing")));
                list.Add(new StringEntry("BAGGING", Language.Get("Lang.Operate.Track.Bagging")));
                list.Add(new StringEntry("CHECK_IN", Language.Get("Lang.Operate.Track.CheckIn")));
                list.Add(new StringEntry("SITE_SENDING", Language.Get("Lang.Operate.Track.SiteSending")));
                list.Add(new StringEntry("TRANSSHIPMENT", Language.Get("Lang.Operate.Track.Transshipment")));
                list.Add(new StringEntry("NORMALINSPECTION", Language.Get("Lang.Operate.Track.NormalInspection")));
                list.Add(new StringEntry("BILLED", Language.Get("Lang.Operate.Track.Billed")));
                list.Add(new StringEntry("CUSTOMIZED", Language.Get("Lang.Operate.Track.Customized")));
                list.Add(new StringEntry("CHECK_OUT", Language.Get("Lang.Operate.Track.CheckOut")));
                list.Add(new StringEntry("CUSTOMS_CLEARANCE", Language.Get("Lang.Operate.Track.CustomsClearance")));
                list.Add(new StringEntry("DESTINATION_PORT_CLEARANCE", Language.Get("Lang.Operate.Track.DestinationPortClearance")));
                list.Add(new StringEntry("RECEIVED", Language.Get("Lang.Operate.Track.Received")));
                // RECEIVED and RECEIVE are separate codes with different keys, Received and
                // SiteReceiving. Each resolves to its own label.
                list.Add(new StringEntry("RECEIVE", Language.Get("Lang.Operate.Track.SiteReceiving")));
                list.Add(new StringEntry("INTERCEPT", Language.Get("Lang.Operate.Track.OrderIntercept")));
                // The UNPAID code is labelled from the Arrears key.
                list.Add(new StringEntry("UNPAID", Language.Get("Lang.Operate.Track.Arrears")));
                // The braces make no difference here; like every other getter, the placeholder is
                // inserted at index 0, which shifts all eighteen codes down by one.
                if (Optional)
                {
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.All") });
                }
                return list;
            }
        }

        /// <summary>
        /// Values 1 and 2, with labels under Lang.Enum.ProductChannel.Type.
        /// </summary>
        public List<IntEntry> ProductChannelType
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry() { Value = 1, Name =Language.Get("Lang.Enum.ProductChannel.Type.1") },
                    new IntEntry() { Value = 2, Name = Language.Get("Lang.Enum.ProductChannel.Type.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Values 1 and 2, with labels under Lang.Enum.ProductChannel.DeliveryType. These are
        /// separate from the five-value DeliveryType list.
        /// </summary>
        public List<IntEntry> ProductChannelDeliveryType
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry() { Value = 1, Name =Language.Get("Lang.Enum.ProductChannel.DeliveryType.1") },
                    new IntEntry() { Value = 2, Name = Language.Get("Lang.Enum.ProductChannel.DeliveryType.2") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Two values, 6000 and 8000. Each label key ends with the same number as its value, so a
        /// new value needs a matching key.
        /// </summary>
        public List<IntEntry> VolumetricWeightMode
        {
            get
            {
                var ret = new[]
               {
                    new IntEntry() { Value = 6000, Name = Language.Get("Lang.Enum.VolumetricWeightMode.6000") },
                    new IntEntry() { Value = 8000, Name = Language.Get("Lang.Enum.VolumetricWeightMode.8000") },
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }
        /// <summary>
        /// A single real entry, Value 1. With Optional the list has two items, and the placeholder
        /// comes first.
        /// </summary>
        public List<IntEntry> VolumetricWeightType
        {
            get
            {
                var ret = new[]
               {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.VolumetricWeightType.1") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.All") });
                return list;
            }
        }

        /// <summary>
        /// Each entry's Value and Name come from the same Language.Get call on the same key, so
        /// Value equals the display text rather than a fixed code. Ten entries mix keys from the
        /// Compesation and Indemnity prefixes. The placeholder uses Lang.None.
        /// </summary>
        public List<StringEntry> CompesationType
        {
            get
            {
                var ret = new[]
               {
                    new StringEntry {Value= Language.Get("Lang.Enum.Compesation.Other"), Name = Language.Get("Lang.Enum.Compesation.Other") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Compesation.Main"), Name = Language.Get("Lang.Enum.Compesation.Main") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Compesation.NonMain"), Name = Language.Get("Lang.Enum.Compesation.NonMain") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.Lost"), Name = Language.Get("Lang.Enum.Indemnity.Lost") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.Damaged"), Name = Language.Get("Lang.Enum.Indemnity.Damaged") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.Delay"), Name = Language.Get("Lang.Enum.Indemnity.Delay") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.ReturnShipping"), Name = Language.Get("Lang.Enum.Indemnity.ReturnShipping") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.Other"), Name = Language.Get("Lang.Enum.Indemnity.Other") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.1103"), Name = Language.Get("Lang.Enum.Indemnity.1103") },
                    new StringEntry {Value=Language.Get("Lang.Enum.Indemnity.WarehouseOperationError"), Name = Language.Get("Lang.Enum.Indemnity.WarehouseOperationError") },

                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Eleven entries whose Values are fixed literal strings, while Names come from numbered
        /// keys 1 to 11 in list order. The value stays the same across languages even though the
        /// label changes. The placeholder uses Lang.None.
        /// </summary>
        public List<StringEntry> BankAccount
        {
            get
            {
                var ret = new StringEntry[]
                {
                    new StringEntry { Value = "支付宝", Name =Language.Get("Lang.Enum.BankAccountName.1") },
                    new StringEntry { Value = "中国建设银行上海闵行航华支行", Name =Language.Get("Lang.Enum.BankAccountName.2") },
                    new StringEntry {Value = "中国银行上海市浦东国际机场支行", Name =Language.Get("Lang.Enum.BankAccountName.3") },
                    new StringEntry {Value = "中国银行上海市苏河湾支行", Name =Language.Get("Lang.Enum.BankAccountName.4") },
                    new StringEntry {Value = "中国银行上海市古北支行", Name = Language.Get("Lang.Enum.BankAccountName.5") },
                    new StringEntry {Value = "招商银行上海分行天山支行", Name = Language.Get("Lang.Enum.BankAccountName.6") },
                    new StringEntry {Value = "中国农业银行深圳坂田支行", Name = Language.Get("Lang.Enum.BankAccountName.7") },
                    new StringEntry {Value = "中国建设银行上海天山支行", Name = Language.Get("Lang.Enum.BankAccountName.8") },
                    new StringEntry {Value = "支付宝(示例公司)", Name = Language.Get("Lang.Enum.BankAccountName.9") },
                    new StringEntry {Value = "中国工商银行杭州祥符支行", Name =Language.Get("Lang.Enum.BankAccountName.10") },
                    new StringEntry {Value = "中国工商银行上海天山支行", Name = Language.Get("Lang.Enum.BankAccountName.11")}
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Value 1 appears before 0. The placeholder uses Lang.None.
        /// </summary>
        public List<IntEntry> CooperationState
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name =Language.Get("Lang.Enum.CooperationState.1") },
                    new IntEntry { Value = 0, Name =Language.Get("Lang.Enum.CooperationState.0") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Values 1, 2, 3, 8 and 9, with gaps between 3 and 8. Each label key suffix equals its
        /// value. The placeholder uses Lang.None.
        /// </summary>
        public List<IntEntry> PayMethod
        {
            get
            {
                var ret = new[]
                {
                    new IntEntry { Value = 1, Name = Language.Get("Lang.Enum.PayMethod.1") },
                    new IntEntry { Value = 2, Name = Language.Get("Lang.Enum.PayMethod.2") },
                    new IntEntry { Value = 3, Name = Language.Get("Lang.Enum.PayMethod.3") },
                    new IntEntry { Value = 8, Name =  Language.Get("Lang.Enum.PayMethod.8") },
                    new IntEntry { Value = 9, Name =Language.Get("Lang.Enum.PayMethod.9") }
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Values 0 and 1, with labels under Lang.Status.OrderFeeStatus. The placeholder uses
        /// Lang.None.
        /// </summary>
        public List<IntEntry> FeeReleaseStatus
        {
            get
            {
                var ret = new[]
               {
                    new IntEntry(){Value= 0,Name=Language.Get("Lang.Status.OrderFeeStatus.0")},
                    new IntEntry(){Value= 1,Name=Language.Get("Lang.Status.OrderFeeStatus.1")}
                };
                var list = ret.ToList();
                if (Optional)
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
        /// <summary>
        /// Eight string codes that all begin with "PDF_". The label keys are numbered 1 to 8 by
        /// position, not by the code text, so the key number and the code are linked only through
        /// this array.
        /// </summary>
        public List<StringEntry> LabelPaperRatio
        {
            get
            {
                var ret = new[]
                {
                    new StringEntry { Value = "PDF_1x1", Name = Language.Get("Lang.Enum.LabelPaperRatio.1") },
                    new StringEntry { Value = "PDF_2x1", Name = Language.Get("Lang.Enum.LabelPaperRatio.2") },
                    new StringEntry { Value = "PDF_3x2", Name = Language.Get("Lang.Enum.LabelPaperRatio.3") },
                    new StringEntry { Value = "PDF_4x3", Name = Language.Get("Lang.Enum.LabelPaperRatio.4") },
                    new StringEntry { Value = "PDF_5x2", Name = Language.Get("Lang.Enum.LabelPaperRatio.5") },
                    new StringEntry { Value = "PDF_5x3", Name = Language.Get("Lang.Enum.LabelPaperRatio.6") },
                    new StringEntry { Value = "PDF_5x4", Name = Language.Get("Lang.Enum.LabelPaperRatio.7") },
                    new StringEntry { Value = "PDF_A4", Name = Language.Get("Lang.Enum.LabelPaperRatio.8") }
                };
                var list = ret.ToList();
                // As in the other Lang.None lists, the placeholder's Value is never assigned.
                if (Optional)
                    list.Insert(0, new StringEntry { Name = Language.Get("Lang.None") });
                return list;
            }
        }
    }
}
