/*
 * View model for a dialog that assigns one settler value to a list of client ids. It posts both as
 * JSON to "/client/updateSettler" through DataRequest.Post<T>. On success it shows a toast and
 * closes the dialog with DialogResult true. Both commands receive the window as their parameter.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Customer
{
    class ModifySettlerWindowViewModel : NotificationObject
    {
        #region //定义属性
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        private string _settler;
        public string Settler
        {
            get { return _settler; }
            set
            {
                _settler = value;
                this.RaisePropertyChanged("Settler");
            }
        }
        private List<Int32?> _clientIdList;
        public List<Int32?> ClientIdList
        {
            get { return _clientIdList; }
            set
            {
                _clientIdList = value;
                this.RaisePropertyChanged("ClientIdList");
            }
        }
        #endregion

        #region 构造函数
        public ModifySettlerWindowViewModel()
        {
            this.SaveCommand = new DelegateCommand<Window>(Update);
            this.CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }
        #endregion
        #region //定义方法
        public void CloseWindown(Window win)
        {
            win.Close();
        }

        /// <summary>
        /// Does nothing, without a message, when Settler is empty or ClientIdList is null. An empty
        /// list is still sent.
        /// </summary>
        private void Update(Window win)
        {
            try
            {
                if (string.IsNullOrEmpty(this.Settler))
                {
                    return ;
                }
                if (this.ClientIdList==null)
                {
                    return;
                }

                // The anonymous object's property names become the JSON keys, e.g.
                // {"settler":"A","clientIdList":[1,2]}.
                var data = new { settler = this.Settler, clientIdList = this.ClientIdList };

                string uri = "/client/updateSettler";
                string json = JsonConvert.SerializeObject(data);
                // After a failed request Post has already shown its own message, and Result.Status
                // is null here. The failure branch then shows the update-failed text with no
                // server message.
                Result<Int32?> res = DataRequest.Post<Int32?>(uri, json);
                if (res.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // On a window opened with ShowDialog, setting DialogResult closes it and
                    // returns true to the caller.
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.UpdateFailed") + res.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
