/*
 * Maintains a grid of tracking configuration records and the commands that act on it. Construction
 * decides once, from the stored login's permissions, whether the add, update and delete buttons
 * are shown, then loads the newest 5000 records on a background worker. Ticking rows writes to
 * each row's IsSelected column, and Select keeps the tri-state IsSelectAll box in step with those
 * ticks. Delete posts the ticked IDs to the server, while Add and Update open a modal input
 * window. All three reload the grid only when they succeed. Export hands the current table to an
 * export window, and Search replaces the table with a filtered query.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.ViewModels.WIN;
using TELREBEX.Client.Views.Sys;
using TELREBEX.Client.Views.WIN;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class TrackSettingViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private string _selectionFormat;
        private DataTable _dataTable;
        private DataRowView _row;
        private string _isHiddenAddCommand;
        private string _isHiddenUpdateCommand;
        private string _isHiddenDeleteCommand;

        public Microsoft.Practices.Prism.Commands.DelegateCommand AddCommand { get; private set; }
        public Microsoft.Practices.Prism.Commands.DelegateCommand DeleteCommand { get; private set; }
        public Microsoft.Practices.Prism.Commands.DelegateCommand QueryCommand { get; private set; }
        public Microsoft.Practices.Prism.Commands.DelegateCommand UpdateCommand { get; private set; }
        public Microsoft.Practices.Prism.Commands.DelegateCommand ExportCommand { get; private set; }

        public Action<String> SearchAction { get; set; }

        public string SelectionFormat
        {
            get { return _selectionFormat; }
            set
            {
                _selectionFormat = value;
                RaisePropertyChanged("SelectionFormat");
            }
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        public DataTable DataTable
        {
            get { return _dataTable; }
            set
            {
                _dataTable = value;
                RaisePropertyChanged("DataTable");
            }
        }

        /// <summary>
        /// The grid's current row. Update reads its ID, and a null value stops Update with a prompt
        /// to choose data.
        /// </summary>
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        private bool? _IsSelectAll = false;
        /// <summary>
        /// Null stands for a partial selection. Setting true or false writes that value into every
        /// row's IsSelected cell, while setting null leaves the rows untouched.
        /// </summary>
        public bool? IsSelectAll
        {
            get { return _IsSelectAll; }
            set
            {
                _IsSelectAll = value;
                if (_IsSelectAll != null && DataTable != null)
                {
                    foreach (DataRow row in DataTable.Rows)
                    {
                        row["IsSelected"] = value;
                    }
                }
                RaisePropertyChanged("IsSelectAll");
            }
        }

        /// <summary>
        /// 轨迹配置页面 新增权
        /// </summary>
        public string IsHiddenAddCommand
        {
            get { return _isHiddenAddCommand; }
            set
            {
                _isHiddenAddCommand = value;
                RaisePropertyChanged("IsHiddenAddCommand");
            }
        }

        /// <summary>
        /// 轨迹配置页面 修改权
        /// </summary>
        public string IsHiddenUpdateCommand
        {
            get { return _isHiddenUpdateCommand; }
            set
            {
                _isHiddenUpdateCommand = value;
                RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        /// <summary>
        /// 轨迹配置页面 删除
        /// </summary>
        public string IsHiddenDeleteCommand
        {
            get { return _isHiddenDeleteCommand; }
            set
            {
                _isHiddenDeleteCommand = value;
                RaisePropertyChanged("IsHiddenDeleteCommand");
            }
        }

        public TrackSettingViewModel()
        {
            // Buttons start collapsed, so a user whose permission dictionary is null or empty sees
            // none of them.
            IsHiddenAddCommand = VisibilityModel.COLLAPSED;
            IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
            IsHiddenDeleteCommand = VisibilityModel.COLLAPSED;

            var loginSetting = SerializeUtils.Get<LoginSettingModel>();
            var dic = loginSetting.Permission;
            if (dic != null && dic.Count > 0)
            {
                // Each check passes the localized permission text from Language.TryGet, not a
                // fixed key.
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddTrackingConfig")))
                {
                    IsHiddenAddCommand = VisibilityModel.VISIBLE;
                }

                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateTrackingConfig")))
                {
                    IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                }

                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.DeleteTrackingConfig")))
                {
                    IsHiddenDeleteCommand = VisibilityModel.VISIBLE;
                }
            }

            DeleteCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Delete);
            QueryCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Query);
            AddCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Add);
            UpdateCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Update);
            ExportCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Export);

            // SearchAction lets a view start a filter through the delegate. The initial Query runs
            // last, after every command exists, so the grid fills as soon as the view model is
            // built.
            SearchAction = Search;
            QueryCommand.Execute();
        }

        /// <summary>
        /// Called with a row's ID after its tick changes, to update IsSelectAll. If the row is now
        /// unticked and IsSelectAll was true, only the field is cleared, because going through the
        /// setter would untick every row. If the row is now ticked and IsSelectAll is false, every
        /// row is checked, and any unticked row ends the method early. For example, with three rows
        /// of which two are ticked, ticking the third sets IsSelectAll to true. When IsSelectAll is
        /// null, ticking a row changes nothing. Boolean.Parse throws if a cell's text is not True
        /// or False.
        /// </summary>
        public void Select(string id)
        {
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                if (DataTable.Rows[i]["ID"].ToString() == id)
                {
                    if (!Boolean.Parse(DataTable.Rows[i]["IsSelected"].ToString()))
                    {
                        if (IsSelectAll == true)
                        {
                            _IsSelectAll = false;
                            RaisePropertyChanged("IsSelectAll");
                        }
                    }
                    else if (Boolean.Parse(DataTable.Rows[i]["IsSelected"].ToString()))
                    {
                        if (IsSelectAll == false)
                        {
                            for (int j = 0; j < DataTable.Rows.Count; j++)
                            {
                                if (!Boolean.Parse(DataTable.Rows[j]["IsSelected"].ToString()))
                                    return;
                            }
                            // Going through the setter writes true into every row, which are all
                            // true already, and raises the change.
                            IsSelectAll = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The SQL runs inside DoWork, and the table is assigned in RunWorkerCompleted. If the
        /// query throws, the message is shown, e.Result stays null, and DataTable becomes null.
        /// </summary>
        public void Query()
        {
            try
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    try
                    {
                        IsLoading = true;
                        // The inner query sorts by create_date descending before the outer rownum
                        // filter applies. This keeps the 5000 newest records, not an arbitrary
                        // 5000.
                        string sql = @" select *
                                      from (select t.id, t.code, t.name, t.alias, t.track_status
                                              from t_tracking_config t
                                             where 1 = 1
                                             order by t.create_date desc)
                                     where rownum <= 5000";
                        e.Result = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    DataTable = (DataTable)e.Result;
                    IsLoading = false;
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception)
            {

            }
        }

        public void Delete()
        {
            try
            {
                // A null DataTable yields an empty list, which leads to the choose-data prompt
                // instead of a null reference.
                List<string> delids = DataTable?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).Select(i => i["ID"].ToString()).ToList() ?? new List<string>();
                if (delids.Count > 0)
                {
                    var confirm = MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert")
                        , MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (confirm == MessageBoxResult.OK)
                    {
                        List<object> ids = new List<object>();
                        // Each string ID becomes an int wrapped in its own dictionary. For
                        // example, IDs "7" and "12" serialize to [{"id":7},{"id":12}].
                        foreach (string id in delids)
                        {
                            Dictionary<String, object> dic = new Dictionary<String, object>();
                            dic.Add("id", Converter.Convert<int>(id.ToString()));
                            ids.Add(dic);
                        }
                        string json = JsonConvert.SerializeObject(ids);

                        var responsResult = DataRequest.Post<int?>("/tracking/deleteTrackingConfig", json);
                        // Only the exact status text "success" counts. Any other status shows the
                        // server's message after the failure text.
                        if (responsResult.Status == "success")
                        {
                            MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                            // Reloading replaces the table, so all ticks and the select-all state
                            // of the old rows are dropped.
                            Query();
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + responsResult.Message);
                        }
                    }

                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Add()
        {
            TrackSettingInputWindow win = new TrackSettingInputWindow();
            (win.DataContext as TrackSettingInputViewModel).Id = null;
            if (win.ShowDialog() == true)
            {
                Query();
            }
        }

        public void Update()
        {
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return;
            }
            // The ID is read from the underlying DataRow of the grid's current row, and it tells
            // the dialog which record to edit.
            int? id = Converter.Convert<int?>(Row.Row["ID"]);
            TrackSettingInputWindow win = new TrackSettingInputWindow();
            (win.DataContext as TrackSettingInputViewModel).Id = id;
            if (win.ShowDialog() == true)
            {
                Query();
            }
        }

        public void Export()
        {
            // Only a missing table or one with no columns is refused. A table with columns but no
            // rows still goes to the export window.
            if (DataTable == null || DataTable.Columns.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.QueryEmpty"));
                return;
            }
            List<Export.ExcelGridTextColumn> columns = new List<Export.ExcelGridTextColumn>();
            // The second argument of each column is a DataTable column name and must match the
            // uppercase names the queries return, as "ID" does elsewhere.
            columns.Add(new Export.ExcelGridTextColumn(Language.Get("Lang.TrackCode"), "CODE"));
            columns.Add(new Export.ExcelGridTextColumn(Language.Get("Lang.Name"), "NAME"));
            columns.Add(new Export.ExcelGridTextColumn(Language.Get("Lang.Alias"), "ALIAS"));
            columns.Add(new Export.ExcelGridTextColumn(Language.Get("Lang.TrackSate"), "TRACK_STATUS"));
            ExportWindow win = new ExportWindow();
            (win.DataContext as ExportViewModel).DataSouce = DataTable;
            (win.DataContext as ExportViewModel).Columns = columns;
            (win.DataContext as ExportViewModel).Name = Language.Get("Lang.TrackSetting");
            // Show is not modal, so the window works on the same DataTable instance that later
            // queries replace.
            win.Show();
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. Unlike Query, it has no 5000-row limit and no
        /// ordering.
        /// </summary>
        public void Search(string str)
        {
            string whereSql = "";
            if (string.IsNullOrEmpty(str))
            {
                whereSql = "where 1=1";
            }
            else
            {
                // The keyword is uppercased to match the upper() columns, and each single quote is
                // doubled for the SQL string literal. For example, "o'k" becomes O''K, giving like
                // '%O''K%' against both name and code.
                string keyword = str.ToUpper().Replace("'", "''");
                whereSql = String.Format("where upper(t.name) like '%{0}%' or upper(t.code) like '%{1}%'", keyword, keyword);
            }
            try
            {
                string sql = string.Format(@"
                                select
	                                t .id,
	                                t .code,
	                                t .name,
	                                t .alias,
	                                t .track_status
                                from
	                                t_tracking_config t {0}", whereSql);
                // The result replaces DataTable as a whole, so any earlier ticks are lost.
                DataTable = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
