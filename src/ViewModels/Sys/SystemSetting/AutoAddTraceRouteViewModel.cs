/*
 * Lets the user choose, for each action, whether it gets an auto-add flag and a tracking step, and
 * stores all choices as one JSON array under a single t_config key. Query reads that key, turns
 * each array entry into a DataTable row, then adds an unticked row for each entry of Actions that
 * has no stored entry. Track fills the tracking columns of the selected Row from a dialog. Save
 * writes every row back in the same JSON shape, posts it to /config/update or /config/add
 * depending on whether the key already exists, then reloads the cache and calls Query again.
 */
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.WIN;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class AutoAddTraceRouteViewModel : NotificationObject
    {
        public AutoAddTraceRouteViewModel()
        {
            // Collapsed by default; it becomes visible only when the saved login settings carry a
            // non-empty permission map and the user holds the update-system-setting permission.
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

            // Query reads Actions to add rows for actions with no stored entry, so Actions must be
            // set before Query runs; the constructor itself never calls Query.
            Actions = new EnumProvider().Action;

            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
            TrackCommand = new DelegateCommand(Track);
            SelectActCommand = new DelegateCommand(SelectAct);
            PriceSelectedCommand = new DelegateCommand(PriceSelect);
        }
        #region 命令
        public DelegateCommand QueryCommand { private set; get; }
        public DelegateCommand AddCommand { private set; get; }
        public DelegateCommand SaveCommand { private set; get; }
        public DelegateCommand TrackCommand { private set; get; }
        public DelegateCommand DeleteCommand { private set; get; }
        public DelegateCommand UpdateCommand { private set; get; }
        public DelegateCommand SelectActCommand { private set; get; }
        public DelegateCommand PriceSelectedCommand { private set; get; }
        public DelegateCommand ImportCommand { private set; get; }
        public DelegateCommand ExportCommand { private set; get; }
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
        public int Id { set; get; }
        private DataTable _data;
        public DataTable Data
        {
            get { return this._data; }
            set
            {
                this._data = value;
                this.RaisePropertyChanged("Data");
            }
        }
        private DataRowView _row;
        public DataRowView Row
        {
            get { return this._row; }
            set
            {
                this._row = value;
                this.RaisePropertyChanged("Row");
                this.RaisePropertyChanged("Editable");
            }
        }
        /// <summary>
        /// Has no backing field, so the Row setter raises its change notification; it is true only
        /// while a grid row is selected.
        /// </summary>
        public bool Editable
        {
            get { return this.Row != null; }

        }
        private List<StringEntry> _actions;

        public List<StringEntry> Actions
        {
            get { return this._actions; }
            set
            {
                this._actions = value;
                this.RaisePropertyChanged("Actions");
            }
        }
        private bool _isDropDownOpen;
        public bool IsDropDownOpen
        {
            get { return this._isDropDownOpen; }
            set
            {
                this._isDropDownOpen = value;
                this.RaisePropertyChanged("IsDropDownOpen");
            }
        }

        private bool _isEditable = true;
        public bool IsEditable
        {
            get { return this._isEditable; }
            set
            {
                this._isEditable = value;
                this.RaisePropertyChanged("IsEditable");
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            try
            {
                // Save reads and writes the same Lang.Config.Key.4 key, so both methods must
                // resolve it to the same text for a saved value to be read back.
                string sql = string.Format(" SELECT KEY,VALUE FROM t_config where key = '{0}'", Language.Get("Lang.Config.Key.4"));
                DataTable configTable = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                // Stays empty when the key has no row; the array null check below then skips the
                // loop, and the rows come only from Actions.
                string json = "";
                if (configTable != null && configTable.Rows.Count != 0)
                {
                    json = Converter.Convert<string>(configTable.Rows[0]["VALUE"]);
                }
                DataTable dt = new DataTable();
                DataRow row = null;
                dt.Columns.Add("ACTION", typeof(string));
                dt.Columns.Add("AUTOADD", typeof(bool));
                dt.Columns.Add("TRACESTATUS", typeof(int));
                dt.Columns.Add("TRACENAME", typeof(string));
                dt.Columns.Add("TRACEALIAS", typeof(string));
                // Adds the same selection column definition that is passed to the query above.
                dt.Columns.Add(DataColumnUtils.IsSelectedDefaultFalse);
                // The cast needs the stored value to be a JSON array; any other shape throws, and
                // the catch block shows the message.
                JArray array = (JArray)JsonConvert.DeserializeObject(json);
                if (array != null)
                {
                    foreach (var item in array)
                    {
                        row = dt.NewRow();
                        row["ACTION"] = Converter.Convert<string>(item["action"]);
                        row["TRACENAME"] = Converter.Convert<string>(item["trackingName"]);
                        // Save stores this flag as 1 or 0, and the conversion turns it back into a
                        // bool.
                        row["AUTOADD"] = Converter.Convert<bool>(item["status"]);
                        // A missing or empty trackingStatus is set to 0 on the token itself, so
                        // the conversion below sees 0; for example, {"action":"X","status":true}
                        // gives TRACESTATUS 0.
                        if (item["trackingStatus"] == null || item["trackingStatus"].ToString() == "")
                        {
                            item["trackingStatus"] = 0;
                        }
                        row["TRACESTATUS"] = Converter.Convert<int?>(item["trackingStatus"] == null ? 0 : item["trackingStatus"]);
                        row["TRACEALIAS"] = Converter.Convert<string>(item["trackingAlias"]);
                        dt.Rows.Add(row);
                    }
                }
                // Entries are added only when some action has no stored entry: one unticked row
                // with no tracking step for each such action. Example: entries for 3 of 5 actions
                // add the 2 missing ones.
                if (Actions.Any(a => dt.Select("ACTION = '" + a.Value + "'").Length == 0))
                {
                    foreach (StringEntry action in Actions)
                    {
                        // Repeats the test from the Any check, but for one action at a time, and
                        // adds a row only for actions that have none.
                        if (dt.Select("ACTION   =   '" + action.Value + "'").Length.Equals(0)) //如果Select为空                            
                        {
                            row = dt.NewRow();
                            row["ACTION"] = Converter.Convert<string>(action.Value);
                            // The tracking columns stay empty here; Track fills them later for the
                            // selected row.
                            row["AUTOADD"] = false;
                            dt.Rows.Add(row);
                        }
                    }
                }
                // Setting a new table raises the Data change, so the grid rebinds to it.
                this.Data = dt;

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
            // Nothing is posted when Query has not run or produced no rows.
            if (this.Data == null || this.Data.Rows.Count.Equals(0))
            {
                MessageBox.Show(Language.TryGet("Lang.CheckBeforeConfirm"));
                return;
            }
            List<object> substanceList = new List<object>();
            foreach (DataRow dr in this.Data.Rows)
            {
                // Uses the key names that Query reads, so a saved array loads back into the same
                // columns. AUTOADD is stored as 1 or 0, and TRACESTATUS is passed on without
                // conversion.
                substanceList.Add(new
                {
                    action = Converter.Convert<string>(dr["ACTION"]),
                    trackingStatus = dr["TRACESTATUS"],
                    trackingName = Converter.Convert<string>(dr["TRACENAME"]),
                    trackingAlias = Converter.Convert<string>(dr["TRACEALIAS"]),
                    status = Converter.Convert<int>(dr["AUTOADD"]),
                });
            }
            string data_json = JsonConvert.SerializeObject(substanceList);
            // The whole array is nested as one string value under the config key; that string is
            // the VALUE text Query parses.
            db<string, string> dbClass = new db<string, string>(Language.Get("Lang.Config.Key.4"), data_json.ToString());//json实体
            string data = JsonConvert.SerializeObject(dbClass);
            string sql = string.Format("SELECT KEY,VALUE FROM t_config where key = '{0}'", Language.Get("Lang.Config.Key.4"));
            // Decides between update and add: for example, the first save on a system with no row
            // posts to /config/add, and later saves post to /config/update.
            DataTable dt = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
            if (dt.Rows.Count > 0)
            {
                Result<int?> result = DataRequest.Post<int?>("/config/update", data, 60000, true);//更新
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    // Reloads the order auto-track cache so other screens use the new settings,
                    // then calls Query to rebuild the grid from what was stored.
                    DataCache.LoadOrderAutoTrack();
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                }
            }
            else
            {
                Result<int?> result = DataRequest.Post<int?>("/config/add", data, 60000, true);//添加
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    DataCache.LoadOrderAutoTrack();
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                }
            }
        }
        /// <summary>
        /// Needs a selected Row, which Editable reports. Cancelling the dialog leaves the row
        /// unchanged, and the changes stay in memory until Save posts them.
        /// </summary>
        public void Track()
        {
            TrackSelectedWindow win = new TrackSelectedWindow();
            bool? result = win.ShowDialog();
            if (result == true)
            {
                // The dialog's view model holds the chosen tracking row, and its TRACKING_STATUS,
                // NAME and ALIAS columns are copied into this row.
                DataRow dr = (win.DataContext as TrackSelectedViewModel).DataRow;
                this.Row["TRACESTATUS"] = dr["TRACKING_STATUS"];
                this.Row["TRACENAME"] = dr["NAME"].ToString();
                this.Row["TRACEALIAS"] = dr["ALIAS"].ToString();
            }
        }
        private void SelectAct()
        {

        }
        public void PriceSelect()
        {
        }
        public void Cancel(Window window)
        {
            window.Close();
        }
    }
}
