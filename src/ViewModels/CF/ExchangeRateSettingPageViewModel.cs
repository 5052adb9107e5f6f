/*
 * Loads the local currency code and the currency table with its exchange rates from the database
 * into bindable properties, and posts edited rates back to the server. The constructor runs Query
 * once, before either command exists, and then wires QueryCommand to Query and SaveCommand to
 * Save. Save reads Data, the same table that Query filled and the view edits. It turns each row
 * into a name and exchangeRate pair, sends the list as JSON, and on success calls Query again to
 * reload. Errors in either path are shown in a message box rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

using TELREBEX.Client.Models;
using System.Windows;
using TELREBEX.Client.Utils;
using Newtonsoft.Json;


namespace TELREBEX.Client.ViewModels.CF
{
    public class ExchangeRateSettingPageViewModel : NotificationObject
    {
        /// <summary>
        /// 查询command
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }

        /// <summary>
        /// 保存command
        /// </summary>
        public DelegateCommand SaveCommand { get; private set; }

        /// <summary>
        /// Holds a visibility value rather than a boolean, and Query resets it to collapsed on
        /// every run, so the update control shows only while the latest permission check passes.
        /// </summary>
        private String _isHiddenUpdateCommand;
        public String IsHiddenUpdateCommand
        {
            get { return _isHiddenUpdateCommand; }
            set
            {
                _isHiddenUpdateCommand = value;
                RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        /// <summary>
        /// Filled by Query and read row by row by Save; it is replaced only when the query returns
        /// rows, so an empty result keeps the previous table.
        /// </summary>
        private DataTable _data;
        public DataTable Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        private string _currency;
        public string Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                RaisePropertyChanged("Currency");
            }
        }

        /// <summary>
        /// Query runs here before the commands are assigned, so a load failure during construction
        /// appears only as a message box and still leaves a usable object.
        /// </summary>
        public ExchangeRateSettingPageViewModel() {
            Query();
            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
        }

        public void Query()
        {
            try
            {
                // Resets the flag first, so a denied check, an empty permission set or an
                // exception later in Query leaves the update control hidden.
                IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;

                LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();//获取已登录的权限信息
                Dictionary<string, bool> permission = loginSetting.Permission;
                if (permission != null && permission.Count > 0)
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateSystemSetting")))
                    {
                        IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                    }
                }

                //登入地区的币种
                string sql = @"select t.value from  t_config t where t.key = 'currency.local'";
                var localCurrency = DataRequest.QueryDictionary(sql);
                // When the config lookup returns null, Currency keeps whatever value it had
                // before.
                if (localCurrency != null)
                {
                    Currency = localCurrency["VALUE"].Convert<string>();
                }

                //币种下拉列表
                string sql2 = @"select t.name,t.exchange_rate from t_Currency t";
                DataTable dt = DataRequest.Query(sql2, DataColumnUtils.IsSelectedDefaultFalse, true);
                // Assigns the table only when it has rows; zero rows leaves Data unchanged rather
                // than clearing the grid.
                if (dt.Rows.Count > 0)
                {
                    this.Data =  dt;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Save()
        {
            try
            {
                // Saving needs at least one row; a null or empty table prompts the user to check
                // the data instead of posting an empty list.
                if (this.Data != null && this.Data.Rows.Count > 0)
                {
                    List<Object> lists = new List<Object>();
                    foreach (DataRow dr in this.Data.Rows)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        // Reads the upper-case column names NAME and EXCHANGE_RATE from each row
                        // and sends them under the camel-case keys name and exchangeRate.
                        dic.Add("name", dr["NAME"].ToString().Convert<string>());
                        dic.Add("exchangeRate", dr["EXCHANGE_RATE"].Convert<decimal?>());
                        lists.Add(dic);
                    }

                    // Catches serialization and request errors here and returns, so the outer
                    // handler is left for errors raised while building the list.
                    try
                    {
                        string param = JsonConvert.SerializeObject(lists);
                        Result<int?> result = DataRequest.Post<int?>("/currency/update", param, 60000);
                        // Only the exact status string success counts as saved; any other status
                        // shows the server message after the failure text.
                        if (result.Status == "success")
                        {
                            Toast.Show(Language.Get("Lang.SaveSuccess"));
                            // Reloading also re-runs the permission check and replaces Data with
                            // the stored rates.
                            Query();
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
