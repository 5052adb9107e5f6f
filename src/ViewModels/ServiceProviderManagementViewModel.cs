/*
 * View model for a service provider screen. Query and Search load the provider list, with computed
 * balance columns, into Data. SelectionChange copies the current Row into the editable properties.
 * Save sends those properties to an add or update endpoint, and Delete sends the IDs of checked
 * rows. Each successful change, and each closed balance dialog, runs Query again, so the grid
 * always shows server state. Row is the one shared input that nothing in this class assigns;
 * SelectionChange, BalanceDetail and the edit form all depend on what it holds.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.FC;
using NLog;
using Microsoft.Practices.Prism.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels
{
    public class ServiceProviderManagementViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region Commands

        /// <summary>
        /// Opens the import dialog modally; bound by the constructor to Import.
        /// </summary>
        public DelegateCommand ImportCommand
        {
            get;
            private set;
        }
        public DelegateCommand AddCommand
        {
            get;
            private set;
        }

        public DelegateCommand DeleteCommand
        {
            get;
            private set;
        }

        public DelegateCommand BalanceDetailCommand
        {
            get;
            private set;
        }

        public DelegateCommand QueryCommand
        {
            get;
            private set;
        }

        public DelegateCommand SaveCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Bound to SelectionChange, which re-reads Row into the edit properties; it must run after
        /// Row changes or the form keeps showing the previous provider.
        /// </summary>
        public DelegateCommand SelectionChangeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Assigned Search in the constructor so the view can pass the typed filter text straight
        /// to it.
        /// </summary>
        public Action<string> SearchAction
        {
            get;
            set;
        }

        #endregion

        #region Properties


        private bool _isDisplayM;
        public bool IsDisplayM
        {
            get
            {
                return _isDisplayM;
            }
            set
            {
                _isDisplayM = value;
                RaisePropertyChanged("IsDisplayM");
            }
        }

        /// <summary>
        /// Set to "Visible" in the constructor; nothing else in this class changes it.
        /// </summary>
        private string _serviceProviderAuth;
        public string ServiceProviderAuth
        {
            get
            {
                return _serviceProviderAuth;
            }
            set
            {
                _serviceProviderAuth = value;
                RaisePropertyChanged("ServiceProviderAuth");
            }
        }


        /// <summary>
        /// Result grid from Query or Search; each load replaces the whole table, which discards
        /// unsaved rows inserted by Add and all IsSelected checks.
        /// </summary>
        private DataTable _data;
        public DataTable Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        /// <summary>
        /// Current grid row, assigned from outside this class; BalanceDetail and SelectionChange
        /// read it by column name.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = value;
                this.RaisePropertyChanged("Row");
            }
        }

        /// <summary>
        /// Query, Search and Add set this to 0 to move selection to the top row; it does not by
        /// itself update the edit properties.
        /// </summary>
        private int? _selectedIndex;
        public int? SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Key of the provider being edited; null or 0 sends Save down the add path, any other
        /// value down the update path.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// This and the following properties are copies of Row's columns made by SelectionChange;
        /// editing them leaves Row and Data unchanged until Save and the reload after it.
        /// </summary>
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private string _address;
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                this.RaisePropertyChanged("Address");
            }
        }

        private string _contact;
        public string Contact
        {
            get
            {
                return _contact;
            }
            set
            {
                _contact = value;
                this.RaisePropertyChanged("Contact");
            }
        }

        private string _phone;
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
                this.RaisePropertyChanged("Phone");
            }
        }

        private string _account;
        public string Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                this.RaisePropertyChanged("Account");
            }
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        private string _website;
        public string WebSite
        {
            get
            {
                return _website;
            }
            set
            {
                _website = value;
                this.RaisePropertyChanged("WebSite");
            }
        }

        public string _cooperationstate;
        public string CooperationState
        {
            get
            {
                return _cooperationstate;
            }
            set
            {
                _cooperationstate = value;
                this.RaisePropertyChanged("CooperationState");
            }
        }

        private decimal? _discount;
        public decimal? Discount
        {
            get
            {
                return _discount;
            }
            set
            {
                _discount = value;
                this.RaisePropertyChanged("Discount");
            }
        }

        private string _memo;
        public string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
                this.RaisePropertyChanged("Memo");
            }
        }

        #endregion

        /// <summary>
        /// Wires each command to its method; commands have no can-execute checks, so each method
        /// validates its own input.
        /// </summary>
        public ServiceProviderManagementViewModel()
        {
            ServiceProviderAuth = "Visible";
            ImportCommand = new DelegateCommand(this.Import);
            AddCommand = new DelegateCommand(this.Add);
            DeleteCommand = new DelegateCommand(this.Delete);
            QueryCommand = new DelegateCommand(this.Query);
            BalanceDetailCommand = new DelegateCommand(this.BalanceDetail);
            SaveCommand = new DelegateCommand(this.Save);
            SelectionChangeCommand = new DelegateCommand(this.SelectionChange);
            SearchAction = Search;
        }

        /// <summary>
        /// Data is not reloaded here after the dialog closes.
        /// </summary>
        public void Import()
        {
            var serviceproviderimportwindow = new ServiceProviderImportWindow();
            serviceproviderimportwindow.ShowDialog();
        }
        /// <summary>
        /// Loads every provider with three computed amounts. prechage is the sum of the provider's
        /// transaction amounts. torefund is the sum of amount minus refund_amount over its refunds.
        /// BALANCE is their sum. topay is bill item totals minus payment totals. Example:
        /// transactions 500 and 200 give prechage 700; one refund of 100 with 40 refunded gives
        /// torefund 60, so BALANCE is 760.
        /// </summary>
        public void Query()
        {
            try
            {
                // nvl turns a missing sum into 0. For topay, bills of 300 with no payments give dd
                // null and a result of 300. A provider with no bills gets no row from M, and the
                // outer nvl yields 0.
                string sql
              = @"SELECT t.id,
        t.name,
        t.address,
        t.contact,
        t.phone,
        t.account,
        t.memo,
        t.discount,
        t.prechage,
        t.password,
        t.website,
        t.cooperation_Status,
        t.torefund,
        (t.prechage + t.torefund) BALANCE,
        t.topay
   FROM (select t.id,
                t.name,
                t.address,
                t.contact,
                t.phone,
                t.account,
                t.password,
                t.website,
                t.cooperation_Status,
                t.memo,
                t.discount,
                nvl((SELECT sum(AMOUNT)
                      FROM T_SERVICE_PROVIDER_TRANSACTION
                     WHERE SERVICE_PROVIDER_ID = t.id),
                    0) prechage,
                nvl((select sum(r.amount - r.refund_amount)
                      from T_SERVICE_PROVIDER_REFUND r
                      left join t_service_provider sp
                        on r.service_provider_id = sp.id
                     where 1 = 1
                       and r.service_provider_id = t.id),
                    0) torefund,
                nvl((SELECT nvl(m.cc - nvl(dd, 0), 0)
                     FROM (SELECT B.SERVICE_PROVIDER_ID,
                                  SUM(I.SERVICE_PROVIDER_AMOUNT) CC
                             FROM T_SERVICE_PROVIDER_BILL_ITEM I,
                                  T_SERVICE_PROVIDER_BILL      B
                            WHERE I.BILL_ID = B.ID
                            GROUP BY B.SERVICE_PROVIDER_ID) M
                     LEFT JOIN
                          (SELECT P.SERVICE_PROVIDER_ID,
                                  SUM(J.PAYMENT_AMOUNT) DD
                             FROM T_SERVICE_PROVIDER_PAY_ITEM J,
                                  T_SERVICE_PROVIDER_PAYMENT  P
                            WHERE J.PAYMENT_ID = P.ID
                            GROUP BY P.SERVICE_PROVIDER_ID) N
                       ON M.SERVICE_PROVIDER_ID = N.SERVICE_PROVIDER_ID
                    WHERE M.SERVICE_PROVIDER_ID = t.id),
                    0) topay
           from t_service_provider t) t
                        ";
                // Add and Delete depend on Data having an IsSelected column, so every load goes
                // through the same call and second argument.
                this.Data =
                    DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                // Selection is reset before SelectionChange so the form is refreshed to match
                // whatever Row now holds. On any failure only the message is shown and the old
                // Data stays.
                this.SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the payment detail dialog for the current Row, or shows a prompt when none is
        /// selected.
        /// </summary>
        public void BalanceDetail()
        {
            if (this.Row == null)
            {
                System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
            }
            else
            {
                try
                {
                    // The dialog's DataContext is cast with as; if it is not a
                    // ServiceProviderPayDetailViewModel the property assignment throws, and the
                    // catch below reports it.
                    ServiceProviderPayDetail serviceproviderpaydetail = new ServiceProviderPayDetail();
                   
                    (serviceproviderpaydetail.DataContext as ServiceProviderPayDetailViewModel).ServiceId = Converter.Convert<int?>(this.Row["ID"]);
                    (serviceproviderpaydetail.DataContext as ServiceProviderPayDetailViewModel).ToRefund = Converter.Convert<double?>(this.Row["TOREFUND"]);
                    (serviceproviderpaydetail.DataContext as ServiceProviderPayDetailViewModel).ToPay = Converter.Convert<double?>(this.Row["TOPAY"]);
                    (serviceproviderpaydetail.DataContext as ServiceProviderPayDetailViewModel).ServiceName = Converter.Convert<string>(this.Row["NAME"]);
                    // ShowDialog blocks until the dialog closes; the Query after it refreshes
                    // prechage, torefund and topay, which the dialog may have changed.
                    serviceproviderpaydetail.ShowDialog();
                    Query();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Adds an unsaved placeholder row at the top of the grid. Nothing is sent to the server
        /// until Save.
        /// </summary>
        public void Add()
        {

            DataRow newRow = this.Data.NewRow();
            // DataTable column lookup ignores case when names are unique, so "Name" and "ID" match
            // the NAME and ID columns from the query.
            newRow["Name"] = Language.Get("Lang.NewItem");
            // ID 0 sends Save down the add path once SelectionChange has copied this row into Id.
            newRow["ID"] = "0";
            // Stored as the text "False" so Delete's bool.Parse of this column reads it as
            // unchecked.
            newRow["IsSelected"] = "False";
            this.Data.Rows.InsertAt(newRow, 0);
            this.SelectedIndex = 0;
        }

        /// <summary>
        /// Deletes every row whose IsSelected check is set, after confirmation, then reloads. With
        /// nothing checked it only shows a prompt.
        /// </summary>
        public void Delete()
        {
            try
            {
                // bool.Parse on each row's IsSelected text; a value that is not "True" or "False"
                // throws, and the outer catch shows the message.
                var providerIds =
                    (from i in this.Data.AsEnumerable()
                     where bool.Parse(i["IsSelected"].ToString())
                     select i["ID"].ToString()).ToList();
                if (providerIds.Count > 0)
                {
                    var answer = MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.ServiceProvider"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.OK)
                    {
                        // Each ID becomes its own object, so IDs 3 and 7 serialize as
                        // [{"id":3},{"id":7}]. long.Parse throws on non-numeric text before
                        // anything is posted.
                        var listid = new List<object>();
                        foreach (string item in providerIds)
                        {
                            Dictionary<string, long> dic = new Dictionary<string, long>();
                            dic.Add("id", long.Parse(item.ToString()));
                            listid.Add(dic);
                        }
                        try
                        {
                            string ids = JsonConvert.SerializeObject(listid);
                            // Only a Status of exactly "success" counts as done; any other status
                            // shows the server's Message and leaves Data as it is.
                            var result = DataRequest.Post<int?>("/serviceProvider/delete", ids, 60000, true);
                            if (result.Status == "success")
                            {
                                Client.Utils.Toast.Show(Language.Get("Lang.DeleteSuccess"));
                                Query();
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                            }

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            // Serialization and request errors are caught here, so the outer catch
                            // only sees errors from building the ID list or from the dialog.
                            return;
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Posts the edit properties as JSON. Every successful save reloads the list, which drops
        /// unsaved placeholder rows and resets selection to row 0.
        /// </summary>
        public void Save()
        {
            // New record: the payload has no id, and the server gets the snake_case field names of
            // the anonymous object.
            if (this.Id == null || this.Id == 0)
            {
                var data = new
                {

                    name = Converter.Convert<string>(Name),
                    address = Converter.Convert<string>(Address),
                    contact = Converter.Convert<string>(Contact),
                    phone = Converter.Convert<string>(Phone),
                    account = Converter.Convert<string>(Account),
                    website = Converter.Convert<string>(WebSite),
                    password = Converter.Convert<string>(Password),
                    cooperation_status = Converter.Convert<string>(CooperationState),
                    discount = Converter.Convert<decimal?>(Discount),
                    memo = Converter.Convert<string>(Memo),
                };

                // Name is the only field checked on the client; a blank or whitespace name stops
                // the add with a required-field prompt.
                if (string.IsNullOrWhiteSpace(data.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.ServiceProvider"));
                }
                else
                {
                    string json = JsonConvert.SerializeObject(data);
                    Client.Utils.Result<int?> result
                        = DataRequest.Post<int?>("/serviceProvider/add", json, 60000, true);
                    if (result.Status == "success")
                    {
                        Client.Utils.Toast.Show(Language.Get("Lang.SaveSuccess"));
                        this.Query();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
            }
            else
            {
                // Existing record: the same fields plus id and a constant type of 1 are posted to
                // the update endpoint.
                var data = new
                {
                    id = Converter.Convert<int?>(Id),
                    type = 1,
                    name = Converter.Convert<string>(Name),
                    address = Converter.Convert<string>(Address),
                    contact = Converter.Convert<string>(Contact),
                    phone = Converter.Convert<string>(Phone),
                    account = Converter.Convert<string>(Account),
                    website = Converter.Convert<string>(WebSite),
                    password = Converter.Convert<string>(Password),
                    cooperation_status = Converter.Convert<string>(CooperationState),
                    discount = Converter.Convert<decimal?>(Discount),
                    memo = Converter.Convert<string>(Memo),
                };
                if (data.id == null)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.ServiceProvider"));
                }
                else
                {
                    string json = JsonConvert.SerializeObject(data);
                    Client.Utils.Result<int?> result
                        = DataRequest.Post<int?>("/serviceProvider/update", json, 60000, true);
                    if (result.Status == "success")
                    {
                        Client.Utils.Toast.Show(Language.Get("Lang.SaveSuccess"));
                        this.Query();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the edit properties from Row by the query's upper-case column aliases, or clears
        /// them all when Row is null. Clearing sets Id to null, so the next Save adds a new
        /// provider.
        /// </summary>
        public void SelectionChange()
        {
            if (this.Row != null)
            {
                // A placeholder from Add has only NAME and ID filled; its other columns are DBNull
                // and are passed to Converter like any other value.
                this.Id = Converter.Convert<int?>(this.Row["ID"]);
                this.Name = Converter.Convert<string>(this.Row["NAME"]);
                this.Address = Converter.Convert<string>(this.Row["ADDRESS"]);
                this.Contact = Converter.Convert<string>(this.Row["CONTACT"]);
                this.Phone = Converter.Convert<string>(this.Row["PHONE"]);
                this.Account = Converter.Convert<string>(this.Row["ACCOUNT"]);
                this.WebSite = Converter.Convert<string>(this.Row["WEBSITE"]);
                this.Password = Converter.Convert<string>(this.Row["PASSWORD"]);
                this.CooperationState = Converter.Convert<string>(this.Row["COOPERATION_STATUS"]);
                this.Discount = Converter.Convert<decimal?>(this.Row["DISCOUNT"]);
                this.Memo = Converter.Convert<string>(this.Row["MEMO"]);
            }
            else
            {
                this.Id = null;
                this.Name = null;
                this.Address = null;
                this.Contact = null;
                this.Phone = null;
                this.Account = null;
                this.WebSite = null;
                this.Password = null;
                this.CooperationState = null;
                this.Discount = null;
                this.Memo = null;
            }
        }

        /// <summary>
        /// Same query as Query with a name filter appended to the outer select. An empty or null
        /// str loads every provider.
        /// </summary>
        public void Search(string str)
        {
            string strwhere = "";
            if (string.IsNullOrEmpty(str))
            {
                // 1=1 keeps the appended clause valid when there is no filter.
                strwhere = "where 1=1";
            }
            else
            {
                // Matches names containing str anywhere; single quotes are doubled so the literal
                // stays closed, e.g. A'B becomes '%A''B%'.
                strwhere = string.Format("where t.name like '%{0}%'", str.Replace("'", "''"));
            }

            try
            {
                // The inner select list orders its columns differently from Query's, but the outer
                // select names them, and Row lookups go by name, so SelectionChange reads both
                // results the same way.
                string sql
              = string.Format(@"
                       SELECT t.id,
        t.name,
        t.address,
        t.contact,
        t.phone,
        t.account,
        t.password,
        t.website,
        t.cooperation_Status,
        t.memo,
        t.discount,
        t.prechage,
        t.torefund,
        (t.prechage + t.torefund) BALANCE,
        t.topay
   FROM (select t.id,
                t.name,
                t.address,
                t.contact,
                t.password,
                t.website,
                t.cooperation_Status,
                t.phone,
                t.account,
                t.memo,
                t.discount,
                nvl((SELECT sum(AMOUNT)
                      FROM T_SERVICE_PROVIDER_TRANSACTION
                     WHERE SERVICE_PROVIDER_ID = t.id),
                    0) prechage,
                nvl((select sum(r.amount - r.refund_amount)
                      from T_SERVICE_PROVIDER_REFUND r
                      left join t_service_provider sp
                        on r.service_provider_id = sp.id
                     where 1 = 1
                       and r.service_provider_id = t.id),
                    0) torefund,
                nvl((SELECT nvl(m.cc - nvl(dd, 0), 0)
                     FROM (SELECT B.SERVICE_PROVIDER_ID,
                                  SUM(I.SERVICE_PROVIDER_AMOUNT) CC
                             FROM T_SERVICE_PROVIDER_BILL_ITEM I,
                                  T_SERVICE_PROVIDER_BILL      B
                            WHERE I.BILL_ID = B.ID
                            GROUP BY B.SERVICE_PROVIDER_ID) M
                     LEFT JOIN
                          (SELECT P.SERVICE_PROVIDER_ID,
                                  SUM(J.PAYMENT_AMOUNT) DD
                             FROM T_SERVICE_PROVIDER_PAY_ITEM J,
                                  T_SERVICE_PROVIDER_PAYMENT  P
                            WHERE J.PAYMENT_ID = P.ID
                            GROUP BY P.SERVICE_PROVIDER_ID) N
                       ON M.SERVICE_PROVIDER_ID = N.SERVICE_PROVIDER_ID
                    WHERE M.SERVICE_PROVIDER_ID = t.id),
                    0) topay
           from t_service_provider t) t {0}", strwhere);
                // As in Query, selection resets to row 0 and the form is refreshed; on failure the
                // message is shown and the previous Data stays.
                this.Data =
                    DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                this.SelectedIndex = 0;
                SelectionChange();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

    }
}
