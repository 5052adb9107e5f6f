/*
 * Changes the logged-in user's own password. The account name and user ID come from the serialized
 * login settings. Save checks the three input fields in order, stops at the first failing check
 * and shows that check's message, then posts the ID, old password and new password to the server.
 * On success it clears all three fields.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.User;
using Microsoft.Practices.Prism.Commands;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    class UpdateUserpasswordViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private int? _id;

        public Microsoft.Practices.Prism.Commands.DelegateCommand SaveCommand { get; private set; }

        /// <summary>
        /// When the stored login has no permission dictionary, the constructor returns early and
        /// leaves Account, Id and SaveCommand unset.
        /// </summary>
        public UpdateUserpasswordViewModel()
        {
            var setting = SerializeUtils.Get<LoginSettingModel>();
            var dic = setting.Permission;
            if (dic == null)
            {
                return;
            }

            Account = setting.Account;
            Id = setting.Id;
            SaveCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Save);
        }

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

        private string _account;
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                RaisePropertyChanged("Account");
            }
        }

        private string _oldPassword;
        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                _oldPassword = value;
                RaisePropertyChanged("OldPassword");
            }
        }

        private string _oldPasswordErrorMsg;
        public string OldPasswordErrorMsg
        {
            get { return _oldPasswordErrorMsg; }
            set
            {
                _oldPasswordErrorMsg = value;
                RaisePropertyChanged("OldPasswordErrorMsg");
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                _newPassword = value;
                RaisePropertyChanged("NewPassword");
            }
        }

        private string _newPasswordErrorMsg;
        public string NewPasswordErrorMsg
        {
            get { return _newPasswordErrorMsg; }
            set
            {
                _newPasswordErrorMsg = value;
                RaisePropertyChanged("NewPasswordErrorMsg");
            }
        }

        private string _reNewPassword;
        public string ReNewPassword
        {
            get { return _reNewPassword; }
            set
            {
                _reNewPassword = value;
                RaisePropertyChanged("ReNewPassword");
            }
        }

        private string _reNewPasswordErrorMsg;
        public string ReNewPasswordErrorMsg
        {
            get { return _reNewPasswordErrorMsg; }
            set
            {
                _reNewPasswordErrorMsg = value;
                RaisePropertyChanged("ReNewPasswordErrorMsg");
            }
        }

        /// <summary>
        /// Only the first failing check sets its message. Save never clears the error properties,
        /// so a message from an earlier attempt stays after a later attempt gets past that check.
        /// For example, an empty old password sets only OldPasswordErrorMsg, while new and
        /// confirmed values "abc" and "abd" set only ReNewPasswordErrorMsg.
        /// </summary>
        private void Save()
        {
            try
            {
                if (string.IsNullOrEmpty(OldPassword))
                {
                    OldPasswordErrorMsg = Language.Get("Lang.UpdateUserpassword.Msg1");
                    return;
                }

                if (string.IsNullOrEmpty(NewPassword))
                {
                    NewPasswordErrorMsg = Language.Get("Lang.UpdateUserpassword.Msg2");
                    return;
                }

                if (string.IsNullOrEmpty(ReNewPassword))
                {
                    ReNewPasswordErrorMsg = Language.Get("Lang.UpdateUserpassword.Msg3");
                    return;
                }

                // The earlier empty checks make ReNewPassword non-null here. Equals compares
                // ordinally, so the case of each letter must match.
                if (!ReNewPassword.Equals(NewPassword))
                {
                    ReNewPasswordErrorMsg = Language.Get("Lang.UpdateUserpassword.Msg4");
                    return;
                }

                // This serializes to {"id":…,"oldPassword":…,"newPassword":…}, and a null Id is
                // sent as null.
                var obj = new { id = Id, oldPassword = OldPassword, newPassword = NewPassword };
                string reqjson = JsonConvert.SerializeObject(obj);

                var result = DataRequest.Post<int?>("/user/updateOwnPasswd", reqjson);

                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                    // Clearing the fields after success means the same form can be submitted again
                    // only with new input.
                    OldPassword = "";
                    NewPassword = "";
                    ReNewPassword = "";
                }
                else
                {
                    // The server message is appended directly after the failure text, with no
                    // separator.
                    MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

    }
}
