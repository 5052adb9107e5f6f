/*
 * Edits three single-value t_config entries, under the keys from Lang.Config.Key.1 to .3: order
 * fee type, order cost type and an auto-send-email flag. Query reads each key with its own
 * QueryDictionary call. Save sends all three as key/value pairs in one /config/batchAdd post, then
 * reloads the fee and cost type caches; the email flag has no cache reload. The constructor does
 * not call Query, so the values stay empty until QueryCommand runs.
 */
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Newtonsoft.Json;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class OtherSettingViewModel : NotificationObject
    {
        public OtherSettingViewModel()
        {
            // Hidden unless the saved login settings have a non-empty permission map and the user
            // holds the update-system-setting permission.
            IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
            LoginSettingModel objSetting = SerializeUtils.Get<LoginSettingModel>();
            Dictionary<string, bool> permission = objSetting.Permission;
            if (permission != null && permission.Count > 0)
            {
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateSystemSetting")))
                {
                    IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                }
            }
            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
        }

        #region 命令
        public DelegateCommand QueryCommand { private set; get; }
        public DelegateCommand SaveCommand { private set; get; }
        #endregion

        private string _isHiddenUpdateCommand;
        public string IsHiddenUpdateCommand
        {
            get { return this._isHiddenUpdateCommand; }
            set
            {
                this._isHiddenUpdateCommand = value;
                this.RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        /// <summary>
        /// These fields are public, but only the property setters raise change notifications;
        /// writing a field directly leaves the bound view showing the old value.
        /// </summary>
        public int? _isAutoSendEmail;
        public int? IsAutoSendEmail
        {
            get { return this._isAutoSendEmail; }
            set
            {
                this._isAutoSendEmail = value;
                this.RaisePropertyChanged("IsAutoSendEmail");
            }
        }
        public string _orderFeeType;
        public string OrderFeeType
        {
            get { return this._orderFeeType; }
            set
            {
                this._orderFeeType = value;
                this.RaisePropertyChanged("OrderFeeType");
            }
        }
        public string _orderCostType;
        public string OrderCostType
        {
            get { return this._orderCostType; }
            set
            {
                this._orderCostType = value;
                this.RaisePropertyChanged("OrderCostType");
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            try
            {
                string sql1 = string.Format("SELECT KEY,VALUE FROM t_config where key = '{0}'", Language.Get("Lang.Config.Key.1"));
                Dictionary<string, object> orderFeeType = DataRequest.QueryDictionary(sql1);
                // A null dictionary means the key has no row; the fee type then becomes an empty
                // string.
                OrderFeeType = Converter.Convert<string>(orderFeeType == null ? "" : orderFeeType["VALUE"]);

                string sql2 = string.Format("SELECT KEY,VALUE FROM t_config where key = '{0}'", Language.Get("Lang.Config.Key.2"));
                Dictionary<string, object> orderCostType = DataRequest.QueryDictionary(sql2);
                OrderCostType = Converter.Convert<string>(orderCostType == null ? "" : orderCostType["VALUE"]);

                string sql3 = string.Format("SELECT KEY,VALUE FROM t_config where key = '{0}'", Language.Get("Lang.Config.Key.3"));
                Dictionary<string, object> autoEmail = DataRequest.QueryDictionary(sql3);
                // "1".Equals(object) is true only when VALUE is the string "1"; a missing row, a
                // null value or any other value gives 0. For example, VALUE "1" gives 1 and VALUE
                // "0" gives 0.
                IsAutoSendEmail = Converter.Convert<int>(autoEmail != null && autoEmail["VALUE"] != null && "1".Equals(autoEmail["VALUE"]) ? 1 : 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            db<string, string> orderFeeType = new db<string, string>(Language.Get("Lang.Config.Key.1"), OrderFeeType);//json实体
            db<string, string> orderCostType = new db<string, string>(Language.Get("Lang.Config.Key.2"), OrderCostType);//json实体
            // The flag stays int?, so it goes into the JSON as null when Query has not set it.
            db<string, int?> autoEmail = new db<string, int?>(Language.Get("Lang.Config.Key.3"), IsAutoSendEmail);//json实体

            List<object> db = new List<object>();
            db.Add(orderFeeType);
            db.Add(orderCostType);
            db.Add(autoEmail);
            string data = JsonConvert.SerializeObject(db);

            // All three pairs go in one request, whether or not they changed.
            Result<int?> result = DataRequest.Post<int?>("/config/batchAdd", data, 60000, true);
            if (result.Status == "success")
            {
                // The caches are reloaded only after a successful post, so other screens keep the
                // old fee and cost types when the save fails.
                DataCache.LoadOrderFeeType();
                DataCache.LoadOrderCostType();
                MessageBox.Show(Language.Get("Lang.SaveSuccess"));
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
            }
        }
    }
}
