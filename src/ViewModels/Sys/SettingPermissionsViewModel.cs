/*
 * Edits the permission codes of one role. The caller sets Id, and QueryCommand loads that role's
 * stored permission string, which PermissionListUtil turns into a module → area → permission tree
 * bound to Data. UpdateCommand joins the codes of every checked permission into one
 * comma-separated string and posts it with the id. A successful post sets DialogResult to true,
 * which makes the role list reload; Cancel sets it to false.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
   public class SettingPermissionsViewModel : NotificationObject
    {

        /// <summary>
        /// A three-level tree: modules, their ChildrenData areas, and each area's
        /// PermissionListData entries, each carrying IsSelected and Code.
        /// </summary>
        private ObservableCollection<Perm> _data;
        private long? _id;
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> UpdateCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        public ObservableCollection<Perm> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        public long? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        public SettingPermissionsViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            CancelCommand = new DelegateCommand<Window>(Cancel);

        }

        void Query()
        {
            // Without an id nothing is loaded, Data stays null, and GetPermission then returns an
            // empty string.
            if (Id == null)
            {
                return;
            }
            var sql = @"
                                select
	                                t .id,
	                                t .permission
                                from
	                                t_role t where t.id=" + Id;

            AnalysisData(Utils.DataRequest.QueryDictionary(sql));
        }

        void AnalysisData(Dictionary<string, object> data)
        {
            // A null PERMISSION column becomes an empty string before the tree is built.
            var permission = Utils.Converter.Convert<string>(data["PERMISSION"] == null ? "" : data["PERMISSION"].ToString());
            
            // Replacing Data raises a change notification, so the tree view rebuilds; Update later
            // reads the selections back from this same tree.
            Data = PermissionListUtil.GetAllpermissionDic2(permission);
        }

        //保存按钮
        public void Update(Window win)
        {
            try
            {
                var permission = GetPermission();
                // Serializes to {"id":…,"permission":"…"}, sending the joined codes as a single
                // string.
                var param = new { id = Id, permission = permission };
                string json = JsonConvert.SerializeObject(param);
                var result = Utils.DataRequest.Post<int?>("/role/updateRolePermission", json);
                if (result.Status == "success")
                {
                    MessageBox.Show(Utils.Language.Get("Lang.UpdateSuccess"));
                    // DialogResult true closes the window and makes the list's ShowDialog call
                    // return true.
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Utils.Language.Get("Lang.UpdateFailed"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Walks all three levels, skipping null or empty lists, and appends "," plus the code for
        /// each selected permission. For example, selecting A and B builds ",A,B" and returns
        /// "A,B"; selecting nothing returns "".
        /// </summary>
        private string GetPermission()
        {

            var codes = "";
            if (Data == null || Data.Count == 0)
            {
                return codes;
            }
            foreach (var module in Data)
            {
                var areas = module.ChildrenData;
                if (areas == null || areas.Count == 0)
                {
                    continue;
                }
                foreach (var area in areas)
                {
                    var permissions = area.PermissionListData;
                    if (permissions == null || permissions.Count == 0)
                    {
                        continue;
                    }
                    foreach (var permission in permissions)
                    {


                        if (permission.IsSelected)
                        {
                            codes = codes +"," + permission.Code;
                        }
                    }
                }

            }
            if (codes.Length == 0)
            {
                return codes;
            }

            // Drops the leading comma added before the first code.
            return codes.Substring(1);
        }

        private void Cancel(Window win)
        {
            // DialogResult false closes the window, and the caller's ShowDialog returns false, so
            // no reload happens.
            win.DialogResult = false;
        }
    }
}
