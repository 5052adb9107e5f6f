/*
 * Signs a user in. It stores the account and an MD5 hash of the password in the login settings,
 * looks the account up together with its role permissions, flattens those permissions into a
 * name-to-flag map, saves the settings and then opens the main window.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Menu;
using TELREBEX.Client.Views.Sys;

namespace TELREBEX.Client.Views.User
{
    /// <summary>
    /// 登录: 账号与密码(MD5)存入 LoginSettingModel, 读取用户与角色权限后打开主窗口
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            string account = AccountBox.Text.Trim();
            string password = PasswordBox.Password;
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
            {
                // If both boxes are empty, the account is reported first, with the required
                // message for Lang.Account.
                MessageBox.Show(Utils.Language.Get("Lang.Validate.Required", string.IsNullOrEmpty(account) ? "Lang.Account" : "Lang.Password"));
                return;
            }
            LoginSettingModel login = SerializeUtils.Get<LoginSettingModel>();
            login.Account = account;
            login.Password = UpdateUserpassword.MD5Encrypt32(password);
            // Clears any earlier permission map first; while it is null, HasPermition answers
            // false for every name.
            login.Permission = null;
            DataTable users = DataRequest.Query("SELECT s.ID, r.PERMISSION FROM t_user s LEFT JOIN t_role r ON r.id = s.role_id WHERE s.account = ?", new object[] { account });
            if (users == null || users.Rows.Count == 0)
            {
                MessageBox.Show(Utils.Language.Get("Lang.LoginFailed"));
                return;
            }
            // Only the first matching row is used.
            DataRow user = users.Rows[0];
            login.Id = Converter.Convert<int?>(user["ID"]);
            login.Permission = new Dictionary<string, bool>();
            foreach (Perm perm in PermissionListUtil.GetAllpermissionDic2(Converter.Convert<string>(user["PERMISSION"])))
            {
                foreach (PermChildren children in perm.ChildrenData)
                {
                    foreach (Permission permission in children.PermissionListData)
                    {
                        // Indexer assignment lets a repeated name overwrite instead of throwing,
                        // so the last occurrence's IsSelected wins.
                        login.Permission[permission.Name] = permission.IsSelected;
                    }
                }
            }
            SerializeUtils.Save<LoginSettingModel>();
            DataCache.LoadOrderAutoTrack();
            // Showing the main window before closing this one keeps a window open throughout.
            new MainWindow().Show();
            Close();
        }
    }
}
