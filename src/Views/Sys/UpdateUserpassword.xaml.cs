/*
 * A page that changes the logged-in user's password. The account and id come from the stored login
 * settings. Save checks the three password boxes in order, then posts the id, the MD5 hash of the
 * old password and the new password to the server. On success it turns off stored auto-login and
 * remembered password, saves the settings, asks the application to shut down and starts a new copy
 * of the client executable.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// UpdateUserpassword.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateUserpassword : Page
    {
        /// <summary>
        /// The user id sent with the request. It stays null unless the constructor finds stored
        /// permissions.
        /// </summary>
        private int? _id;

        public UpdateUserpassword()
        {
            InitializeComponent();
            var storedUser = SerializeUtils.Get<LoginSettingModel>();
            var permission = storedUser.Permission;
            // The account text, Id and DataContext are set only when the stored user has non-null
            // Permission. Otherwise the request later carries a null id.
            if (permission != null)
            {
                Account.Text = storedUser.Account;
                Id = storedUser.Id;
                this.DataContext = this;
            }
        }

        public int? Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the password with MD5 and returns the 16-byte digest as 32
        /// lowercase hex characters.
        /// </summary>
        internal static string MD5Encrypt32(string password)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(Encoding.GetEncoding("utf-8").GetBytes(password));
            StringBuilder sb = new StringBuilder();

            foreach (byte b in hash)
            {
                // The "x2" format writes each byte as two lowercase hex digits. For example, byte
                // 10 becomes "0a" and byte 255 becomes "ff".
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        private void Save(object sender, RoutedEventArgs e)
        {
            try
            {
                var oldPasswd = OldPassword.Password;
                var passowrd = NewPassword.Password;
                var repeatPasswd = ReNewPassword.Password;
                // Each check returns at its first failure and shows one message next to the
                // matching box. The checks run in order: old password empty, new password empty,
                // repeat empty, repeat differing from the new password.
                if (string.IsNullOrEmpty(oldPasswd))
                {
                    OldPasswordErrorMsg.Content = Utils.Language.Get("Lang.UpdateUserpassword.Msg1"); return;
                }
                if (string.IsNullOrEmpty(passowrd))
                {
                    NewPasswordErrorMsg.Content = Utils.Language.Get("Lang.UpdateUserpassword.Msg2"); return;
                }
                if (string.IsNullOrEmpty(repeatPasswd))
                {
                    ReNewPasswordErrorMsg.Content = Utils.Language.Get("Lang.UpdateUserpassword.Msg3"); return;
                }
                if (!repeatPasswd.Equals(passowrd))
                {
                    ReNewPasswordErrorMsg.Content = Utils.Language.Get("Lang.UpdateUserpassword.Msg4"); return;
                }
                // Only the old password is hashed, and the new one is sent exactly as typed.
                var request = new
                {
                    id = Id,
                    oldPasswd = MD5Encrypt32(oldPasswd),
                    newPasswd = passowrd
                };
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                // The request is posted with a 60000 timeout, and success is decided only by a
                // Status of "success".
                var result = DataRequest.Post<int?>("/user/updateOwnPasswd", json, 60000, true);
                if (result.Status == "success")
                {
                    MessageBox.Show(Utils.Language.Get("Lang.UpdateSuccess"));
                    var storedUser = SerializeUtils.Get<LoginSettingModel>();
                    // Auto-login and remembered password are switched off in the stored login
                    // settings before they are saved.
                    storedUser.IsAutoLogin = false;
                    storedUser.IsRememberPassword = false;
                    SerializeUtils.Save<LoginSettingModel>();
                    // Shutdown only requests the exit, so the following lines still run and start
                    // a new process from the executable in the application's base directory.
                    Application.Current.Shutdown();
                    string exeName = AppDomain.CurrentDomain.BaseDirectory + "TELREBEX.Client.exe";
                    System.Diagnostics.Process.Start(exeName);
                    System.Threading.Thread thread = new System.Threading.Thread(reStart);
                    thread.Start();
                }
                else
                {
                    MessageBox.Show(Utils.Language.Get("Lang.UpdateFailed") + result.Message);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one from the request or from starting the process, is
                // shown in a message box.
                MessageBox.Show(ex.Message);
            }
        }

        private void reStart()
        {
        }
    }
}
