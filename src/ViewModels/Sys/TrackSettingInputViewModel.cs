/*
 * Backs a dialog that adds or edits one tracking configuration row. The caller sets Id, or leaves
 * it null for a new entry, and then runs QueryCommand. Quety decides whether the save button is
 * visible from the add or update permission, turns a null Id into 0, and reads the row from
 * t_tracking_config into the bound properties. UpdateCommand runs update: it posts an update when
 * Id is neither null nor 0, and otherwise checks Code and posts an add. On success it sets the
 * window's DialogResult to true.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;




namespace TELREBEX.Client.ViewModels.Sys
{
    public class TrackSettingInputViewModel : NotificationObject
    {
        public DelegateCommand QueryCommand { get; set; }

        public DelegateCommand<Window> UpdateCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

        public TrackSettingInputViewModel()
        {
            this.QueryCommand = new DelegateCommand(Quety);
            this.UpdateCommand = new DelegateCommand<Window>(update);
            this.CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }

        #region 属性

        /// <summary>
        /// Null before Quety runs for a new entry; Quety turns it into 0, and update treats null
        /// and 0 alike as a new entry.
        /// </summary>
        private int? _id;
        /// <summary>
        /// id
        /// </summary>
        public int? Id
        {
            get { return this._id; }
            set
            {
                this._id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        private string _code;
        /// <summary>
        /// Code
        /// </summary>
        public string Code
        {
            get { return this._code; }
            set
            {
                this._code = value;
                this.RaisePropertyChanged("Code");
            }
        }

        private string _name;
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private string _alias;
        /// <summary>
        /// Alias
        /// </summary>
        public string Alias
        {
            get { return this._alias; }
            set
            {
                this._alias = value;
                this.RaisePropertyChanged("Alias");
            }
        }

        /// <summary>
        /// Read from the TRACK_STATUS column and posted back under the key track_status, separately
        /// from Status.
        /// </summary>
        private int? _trackStatus;
        /// <summary>
        /// track_status
        /// </summary>
        public int? TrackStatus
        {
            get { return this._trackStatus; }
            set
            {
                this._trackStatus = value;
                this.RaisePropertyChanged("TrackStatus");
            }
        }

        private int? _status;
        /// <summary>
        /// Status
        /// </summary>
        public int? Status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        

        private string _memo;
        /// <summary>
        /// Memo
        /// </summary>
        public string Memo
        {
            get { return this._memo; }
            set
            {
                this._memo = value;
                this.RaisePropertyChanged("Memo");
            }
        }

        /// <summary>
        /// Holds the whole row returned by the query, including the create and modify columns that
        /// no other property exposes.
        /// </summary>
        private Dictionary<string, Object> _data;
        /// <summary>
        /// Data
        /// </summary>
        public Dictionary<string, Object> Data
        {
            get { return this._data; }
            set
            {
                this._data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        /// <summary>
        /// A VisibilityModel string. Quety collapses it first and makes it visible only when the
        /// matching add or update permission is granted.
        /// </summary>
        private string _isHiddenSaveCommand;
        /// <summary>
        /// IsHiddenSaveCommand
        /// </summary>
        public string IsHiddenSaveCommand
        {
            get { return this._isHiddenSaveCommand; }
            set
            {
                this._isHiddenSaveCommand = value;
                this.RaisePropertyChanged("IsHiddenSaveCommand");
            }
        }

        #endregion





        /// <summary>
        /// Permission checks run only when the login settings hold a non-empty permission
        /// dictionary; otherwise the save button stays collapsed.
        /// </summary>
        public void Quety()
        {
            this.IsHiddenSaveCommand = VisibilityModel.COLLAPSED;
            var loginSetting = SerializeUtils.Get<TELREBEX.Client.Models.LoginSettingModel>();
            var dic = loginSetting.Permission;
            if (this.Id == null)
            {
                if (dic != null && dic.Count > 0)////判断保存按钮显示
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddTrackingConfig")))
                    {
                        this.IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                    }
                }
                // Setting 0 keeps update on the add path and gives the query a non-null parameter.
                this.Id = 0;
            }
            else
            {
                if (dic != null && dic.Count > 0)//判断修改按钮显示
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateTrackingConfig")))
                    {
                        this.IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                    }
                }
            }

            try
            {
                string sql = @"
                                select t.id,
                                       t.code,
                                       t.name,
                                       t.alias,
                                       t.status,
                                       t.memo,
                                       t.create_user,
                                       t.create_date,
                                       t.modify_user,
                                       t.modify_date,
                                       t.track_status
                                  from t_tracking_config t
                                 where 1 = 1  
                                   and t.id = ?";

                // The column reads index Data directly. Any exception from the query or a read is
                // shown in the message box, and fields not yet assigned keep their earlier values.
                this.Data = DataRequest.QueryDictionary(sql, new object[] { this.Id }, true);
                this.Code = Converter.Convert<string>(this.Data["CODE"]);
                this.Name = Converter.Convert<string>(this.Data["NAME"]);
                this.Alias = Converter.Convert<string>(this.Data["ALIAS"]);
                this.Memo = Converter.Convert<string>(this.Data["MEMO"]);
                this.Status = Converter.Convert<int?>(this.Data["STATUS"]);
                this.TrackStatus = Converter.Convert<int?>(this.Data["TRACK_STATUS"]);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void update(Window win)
        {
            // Any Id that is neither null nor 0 takes the update path, which sends the fields
            // without checking them.
            if (this.Id != null && this.Id != 0)
            {
                #region 修改
                try
                {
                    // Posted as a single JSON object with snake_case keys such as track_status.
                    dynamic param = new
                    {
                        id = Converter.Convert<int?>(this.Id),
                        code = Converter.Convert<string>(this.Code),
                        name = Converter.Convert<string>(this.Name),
                        alias = Converter.Convert<string>(this.Alias),
                        track_status = Converter.Convert<int?>(this.TrackStatus),
                        status = Converter.Convert<int?>(this.Status),
                        memo = Converter.Convert<string>(this.Memo),
                    };

                    string json = JsonConvert.SerializeObject(param);
                    Result<int?> result = DataRequest.Post<int?>("/tracking/updateTrackingConfig", json, 60000, true);
                    // Only a Status of "success" counts as saved. Otherwise the server's Message
                    // follows the failure text and the window stays open.
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        // Closes a window opened with ShowDialog and reports success to the
                        // caller.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                #endregion
            }
            else
            {
                #region 保存

                try
                {

                    dynamic param = new
                    {
                        code = this.Code,
                        name = this.Name,
                        alias = this.Alias,
                        track_status = this.TrackStatus,
                        status = this.Status,// 1 启用    0  禁用     
                        memo = this.Memo
                    };
                    // Code is the only required field for a new entry. A blank or whitespace Code
                    // stops here, before any request is sent.
                    if (string.IsNullOrWhiteSpace(param.code))
                    {
                        MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.TrackCode"));
                        return;
                    }
                    string json = JsonConvert.SerializeObject(param);

                    Result<int?> result = DataRequest.Post<int?>("/tracking/addTrackingConfig", json, 60000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                #endregion
            }
        }

        /// <summary>
        /// Closes without setting DialogResult, so the caller does not see a successful save.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.Close();
        }
    }
}
