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

            var data = Utils.DataRequest.QueryDictionary(sql);
            AnalysisData(data);
        }

        void AnalysisData(Dictionary<string, object> data)
        {
            var p = Utils.Converter.Convert<string>(data["PERMISSION"] == null ? "" : data["PERMISSION"].ToString());
            
            Data = PermissionListUtil.GetAllpermissionDic2(p);
        }

        //保存按钮
        public void Update(Window win)
        {
            try
            {
                var per = GetPermission();
                var du = new { id = Id, permission = per };
                string json = JsonConvert.SerializeObject(du);
                var r = Utils.DataRequest.Post<int?>("/role/updateRolePermission", json);
                if (r.Status == "success")
                {
                    MessageBox.Show(Utils.Language.Get("Lang.UpdateSuccess"));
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

        private string GetPermission()
        {

            var per = "";
            if (Data == null || Data.Count == 0)
            {
                return per;
            }
            foreach (var s in Data)
            {
                var p = s.ChildrenData;
                if (p == null || p.Count == 0)
                {
                    continue;
                }
                foreach (var q in p)
                {
                    var r = q.PermissionListData;
                    if (r == null || r.Count == 0)
                    {
                        continue;
                    }
                    foreach (var so in r)
                    {


                        if (so.IsSelected)
                        {
                            per = per +"," + so.Code;
                        }
                    }
                }

            }
            if (per.Length == 0)
            {
                return per;
            }

            return per.Substring(1);
        }

        private void Cancel(Window win)
        {
            win.DialogResult = false;
        }
    }
}
