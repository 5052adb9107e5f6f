/*
 * Backs a password-change dialog for one user row. Query reads that user's id, account and name by
 * Id into Data and the bound properties, and decides whether the save action is shown. Update
 * posts the old and new passwords and closes the dialog on success, and CloseWindown cancels it.
 * Id must be set before Query runs, and Update does nothing while Data is null, so Query must have
 * loaded a row first. Exceptions in Query and Update are shown in a message box rather than
 * rethrown.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class UserSettingPpasswordViewModel : NotificationObject
    {
        private string _isHiddenSaveCommand;
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> UpdateCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        /// <summary>
        /// Holds a VisibilityModel value for the save control; Query sets it to VISIBLE only when
        /// the update-password permission is granted.
        /// </summary>
        public string IsHiddenSaveCommand
        {
            get
            {
                return _isHiddenSaveCommand;
            }
            set
            {
                _isHiddenSaveCommand = value;
                this.RaisePropertyChanged(() => this.IsHiddenSaveCommand);
            }
        }
        private int? _id;
        /// <summary>
        /// Row returned by Query, keyed by upper-case column names; null means no user is loaded
        /// and disables Update.
        /// </summary>
        private Dictionary<string, object> _data;
        private int _clientId;
        private string _account;
        private string _oldPass;
        private string _name;
        private string _passWord;
        public int? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                this.RaisePropertyChanged(() => this.Id);
            }
        }
        public Dictionary<string, object> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                this.RaisePropertyChanged(() => this.Data);
            }
        }
        public int ClientId
        {
            get
            {
                return _clientId;
            }
            set
            {
                _clientId = value;
                this.RaisePropertyChanged(() => this.ClientId);
            }
        }
        public string Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                this.RaisePropertyChanged(() => this.Account);
            }
        }
        public string OldPass
        {
            get
            {
                return _oldPass;
            }
            set
            {
                _oldPass = value;
                this.RaisePropertyChanged(() => this.OldPass);
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.RaisePropertyChanged(() => this.Name);
            }
        }
        public string PassWord
        {
            get
            {
                return _passWord;
            }
            set
            {
                _passWord = value;
                this.RaisePropertyChanged(() => this.PassWord);
            }
        }
        /// <summary>
        /// Each command forwards to a method of this class; UpdateCommand and CloseCommand expect
        /// the dialog Window as their parameter.
        /// </summary>
        public UserSettingPpasswordViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);

        }
        public void Query()
        {
            try
            {
                // Collapse first so the save control stays hidden when Id is null or the
                // permission check fails.
                IsHiddenSaveCommand = VisibilityModel.COLLAPSED;
                var loginModel = SerializeUtils.Get<LoginSettingModel>();
                var permission = loginModel.Permission;
                if (Id == null)
                {
                    return;
                }
                // The permission lookup only runs when the logged-in model carries at least one
                // permission; an empty or null list keeps the save control collapsed.
                if (permission != null && permission.Count > 0)
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdatePassword")))
                    {
                        IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                    }
                }
                string sql = $@" select s.id, s.name,s.account from t_user s where s.id=?";
                // The final argument is passed as true to DataRequest.QueryDictionary. If no row
                // matches and Data comes back null, the fields keep their previous values.
                this.Data = DataRequest.QueryDictionary(sql, new object[] { Id }, true);
                if (Data != null)
                {
                    // A missing "ID" key or a value that won't convert throws here, and the catch
                    // below reports it.
                    ClientId = this.Data["ID"].ToString().Convert<int>();
                    Account = this.Data["ACCOUNT"] == null ? "" : this.Data["ACCOUNT"].ToString();
                    Name = this.Data["NAME"] == null ? "" : this.Data["NAME"].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public void Update(Window win)
        {

            // Without a loaded row there is no ClientId to send, so the call returns silently.
            if (this.Data != null)
            {
                try
                {
                    if (string.IsNullOrEmpty(OldPass) || string.IsNullOrEmpty(PassWord))
                    {
                        MessageBox.Show(Language.Get("Lang.InputPassWord"));
                        return;
                    }
                    // The old password is passed through UpdateUserpassword.MD5Encrypt32 before
                    // sending; ClientId comes from the row Query loaded.
                    var data = new { ID = ClientId, PASSWORD = Views.Sys.UpdateUserpassword.MD5Encrypt32(OldPass), NEW_PASSWORD = PassWord };
                    string json = JsonConvert.SerializeObject(data);
                    // Waits up to 60000 for the response; a thrown error lands in the catch below.
                    var result = DataRequest.Post<int?>("/user/updatePasswd", json, 60000, true);
                    // Only the exact status "success" counts; any other status shows the failure
                    // text followed by the server message.
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        // Setting DialogResult closes a window opened with ShowDialog and returns
                        // true to its caller.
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
            }
        }
        /// <summary>
        /// Returns false to the ShowDialog caller and closes the window without sending anything.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.DialogResult = false;
        }
    }
}
