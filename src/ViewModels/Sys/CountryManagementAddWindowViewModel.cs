/*
 * Backs the dialog that creates or edits one country record, holding its Chinese name, English
 * name and code as bindable properties. The caller sets Id before the dialog runs. Query then
 * picks which action button to show from the user's permissions and, for an existing Id, fills the
 * fields from the t_country row. Update validates the three fields and posts them as JSON to the
 * add or update endpoint, depending on Id. On success it sets the window's DialogResult to true so
 * the opener knows to refresh, and every failure is reported in a message box.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.ViewModels.Sys
{
    class CountryManagementAddWindowViewModel : NotificationObject
    {
        /// <summary>
        /// 查询CommonCommand
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }
        /// <summary>
        /// 修改CommonCommand
        /// </summary>
        public DelegateCommand<Window> UpdateCommand { get; private set; }
        /// <summary>
        /// 保存CommonCommand
        /// </summary>
        public DelegateCommand<Window> SaveCommand { get; private set; }
        /// <summary>
        /// 关闭窗口CommonCommand
        /// </summary>
        public DelegateCommand<Window> CloseCommand { get; private set; }

        /// <summary>
        /// Key of the record being edited. Query treats only null as a new record, while Update
        /// treats both null and 0 as new; the list page sets it right after creating the window.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
        }
        private string _cnName;

        public string CnName
        {
            get { return _cnName; }
            set
            {
                _cnName = value;
                this.RaisePropertyChanged("CnName");
            }
        }
        private string _enName;

        public string EnName
        {
            get { return _enName; }
            set
            {
                _enName = value;
                this.RaisePropertyChanged("EnName");
            }
        }
        private string _code;

        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                this.RaisePropertyChanged("Code");
            }
        }

        /// <summary>
        /// Holds a VisibilityModel string: Query makes it VISIBLE only for a null Id when the user
        /// holds the add-country permission.
        /// </summary>
        private string _isShowBtn1;

        public string IsShowBtn1
        {
            get { return _isShowBtn1; }
            set
            {
                _isShowBtn1 = value;
                this.RaisePropertyChanged("IsShowBtn1");
            }
        }
        /// <summary>
        /// Holds a VisibilityModel string: Query makes it VISIBLE only for a non-null Id when the
        /// user holds the update-country permission.
        /// </summary>
        private string _isShowBtn2;

        public string IsShowBtn2
        {
            get { return _isShowBtn2; }
            set
            {
                _isShowBtn2 = value;
                this.RaisePropertyChanged("IsShowBtn2");
            }
        }
        /// <summary>
        /// UpdateCommand and SaveCommand both run Update, so either binding saves the same way.
        /// Query is not run here; it loads data only when QueryCommand executes.
        /// </summary>
        public CountryManagementAddWindowViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            SaveCommand = new DelegateCommand<Window>(Update);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindown(Window win) {
             // Closing here leaves DialogResult unset, so ShowDialog in the opener does not return
             // true and the list is not reloaded.
             win.Close();
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        private void Update(Window win)
        {
            try
            {
                // Fields are checked in the order Chinese name, English name, code, and the first
                // empty one shows a message and stops before anything is sent. For example, with
                // CnName set and EnName empty, only the English-name message appears.
                if (string.IsNullOrEmpty(CnName))
                {
                    MessageBox.Show("" + Language.Get("Lang.CountryName.Cnname") + Language.Get("Lang.Msg.Empty") + "");
                    return;
                }
                if (string.IsNullOrEmpty(EnName))
                {
                    MessageBox.Show("" + Language.Get("Lang.CountryName.EnName") + Language.Get("Lang.Msg.Empty") + "");
                    return;
                }
                if (string.IsNullOrEmpty(Code))
                {
                    MessageBox.Show("" + Language.Get("Lang.CountryName.Code") + Language.Get("Lang.Msg.Empty") + "");
                    return;
                }
                
                // Id is sent even for a new record, as a null value in the JSON.
                var para = new
                {
                    Id = Id,
                    CnName = CnName,
                    EnName = EnName,
                    Code = Code
                };
                var sendData = JsonConvert.SerializeObject(para);
                Result<int?> result = null;
                // Both endpoints expect a result whose Status is the string "success"; on any
                // other status, the server's Message is appended to the failure text.
                if (Id == null || Id == 0)
                {
                    result = DataRequest.Post<int?>("/country/add", sendData, 60 * 1000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        // Setting DialogResult on a window opened with ShowDialog closes it and
                        // makes ShowDialog return true, which is the opener's signal to re-query.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    }
                }
                else
                {
                    result = DataRequest.Post<int?>("/country/update", sendData, 60 * 1000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);
                    }
                }
            }
            catch (Exception ex)
            {
               // On an exception the window stays open and DialogResult is left unset.
               MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public void Query()
        {
            try
            {
                // Both buttons start collapsed, so each call recomputes visibility. A missing or
                // empty permission dictionary leaves both collapsed.
                IsShowBtn1 = VisibilityModel.COLLAPSED;
                IsShowBtn2 = VisibilityModel.COLLAPSED;
                var loginSetting = SerializeUtils.Get<LoginSettingModel>();
                var dic = loginSetting.Permission;
                if (Id == null)
                {
                    if (dic != null && dic.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddCountry")))
                        {
                            IsShowBtn1 = VisibilityModel.VISIBLE;
                        }
                    }
                    // A new record has nothing to load, so the method stops once the add button is
                    // decided.
                    return;
                }
                else
                {
                    if (dic != null && dic.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateCountry")))
                        {
                            IsShowBtn2 = VisibilityModel.VISIBLE;
                        }
                    }
                    // Id is a non-null int? here, so the formatted SQL carries a plain integer,
                    // e.g. where c.id = 42.
                    string sql = string.Format(@"select c.id,c.cname,c.ename,c.code from t_country c where c.id = {0}", Id);
                    var resultDic = DataRequest.QueryDictionary(sql);
                    if (resultDic != null && resultDic.Count > 0)
                    {
                        object resultValue = null;
                        // Result keys are read in upper case, and a missing column yields an empty
                        // string. If the query returns no row, the fields keep their previous
                        // values.
                        this.CnName = Converter.Convert<string>(resultDic.TryGetValue("CNAME", out resultValue) ? resultDic["CNAME"] : "");
                        this.EnName = Converter.Convert<string>(resultDic.TryGetValue("ENAME", out resultValue) ? resultDic["ENAME"] : "");
                        this.Code = Converter.Convert<string>(resultDic.TryGetValue("CODE", out resultValue) ? resultDic["CODE"] : "");
                    }
                }

                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
