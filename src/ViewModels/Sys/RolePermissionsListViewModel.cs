/*
 * Drives the role list screen. The constructor sets four button visibilities from the logged-in
 * user's permissions, starts an initial load, and wires the commands. Query (unfiltered) and
 * Search (keyword filter) both read T_ROLE on a BackgroundWorker and assign DataTable when it
 * completes. A shared version counter lets only the newest request's result land. Add and update
 * open RolePermissionsAddWindow with an Id on its view model. SettingPerm opens
 * PermissionsSettingWindow for exactly one checked row, and Delete posts every checked id. After a
 * dialog returns true or a delete succeeds, the list reloads through Query. SettingPerm and Delete
 * read an IsSelected column on each row, requested through IsSelectedDefaultFalse when querying.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class RolePermissionsListViewModel : NotificationObject
    {
        /// <summary>
        /// These four fields hold visibility strings for the add, update, delete and
        /// permission-setting buttons; each stays COLLAPSED unless its permission check in the
        /// constructor passes.
        /// </summary>
        private string _isHiddenAddCommand;
        private string _isHiddenUpdateCommand;
        private string _isHiddenDeleteCommand;
        private string _isHiddenSettingCommand;

        /// <summary>
        /// Set true in DoWork, and set back to false only by the completion of the newest request.
        /// </summary>
        private bool _isLoading = false;
        /// <summary>
        /// Each Query or Search call increments this and captures the new value; a completed worker
        /// whose captured value no longer matches is ignored. For example, Query starts as version
        /// 1 and Search starts as version 2; if version 1 finishes last, its table is discarded.
        /// </summary>
        private int _queryVersion;
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand SettingCommand { get; private set; }

        public DelegateCommand MouseDoubleClickModifyCommand { get; private set; }
        /// <summary>
        /// Lets the view pass in the search text without a command parameter; the constructor
        /// points it at Search.
        /// </summary>
        public Action<string> SearchAction { get; set; }

        public string IsHiddenAddCommand
        {
            get { return _isHiddenAddCommand; }
            set
            {
                _isHiddenAddCommand = value;
                this.RaisePropertyChanged("IsHiddenAddCommand");
            }
        }

        public string IsHiddenUpdateCommand
        {
            get { return _isHiddenUpdateCommand; }
            set
            {
                _isHiddenUpdateCommand = value;
                this.RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        public string IsHiddenDeleteCommand
        {
            get { return _isHiddenDeleteCommand; }
            set
            {
                _isHiddenDeleteCommand = value;
                this.RaisePropertyChanged("IsHiddenDeleteCommand");
            }
        }

        public string IsHiddenSettingCommand
        {
            get { return _isHiddenSettingCommand; }
            set
            {
                _isHiddenSettingCommand = value;
                this.RaisePropertyChanged("IsHiddenSettingCommand");
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }


        private DataTable _dataTable;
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
        /// The grid's current row; update (from the button or a double-click) edits this row,
        /// whereas SettingPerm and Delete use the checked rows.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        public RolePermissionsListViewModel()
        {
            // Every button starts collapsed, so a missing or empty permission list leaves them all
            // hidden.
            IsHiddenAddCommand = Models.VisibilityModel.COLLAPSED;
            IsHiddenUpdateCommand = Models.VisibilityModel.COLLAPSED;
            IsHiddenDeleteCommand = Models.VisibilityModel.COLLAPSED;
            IsHiddenSettingCommand = Models.VisibilityModel.COLLAPSED;
            var model = Utils.SerializeUtils.Get<Models.LoginSettingModel>();
            var permission = model.Permission;
            // Each of the four checks below is independent, so a user may see any combination of
            // buttons.
            if (permission != null && permission.Count > 0)
            {
                if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.AddRole")))
                {
                    IsHiddenAddCommand = Models.VisibilityModel.VISIBLE;
                }
                if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.UpdateRole")))
                {
                    IsHiddenUpdateCommand = Models.VisibilityModel.VISIBLE;

                };
                if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.DeleteRole")))
                {
                    IsHiddenDeleteCommand = Models.VisibilityModel.VISIBLE;
                };
                if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.UpdateRolePer")))
                {
                    IsHiddenSettingCommand = Models.VisibilityModel.VISIBLE;
                };
            }
            // Query only starts the background worker, so DataTable is filled after the
            // constructor has returned.
            Query();
            AddCommand = new DelegateCommand(Add);
            DeleteCommand = new DelegateCommand(Delete);
            UpdateCommand = new DelegateCommand(update);
            SettingCommand = new DelegateCommand(SettingPerm);
            // Double-clicking reuses update, so it behaves exactly like the update button for the
            // current Row.
            MouseDoubleClickModifyCommand = new DelegateCommand(update);

            SearchAction = Search;
        }

        public void Search(string str)
        {
            string where = "";
            // An empty keyword gives a filter that matches every row, so the result equals that of
            // Query.
            if (string.IsNullOrEmpty(str))
            {
                where = "where 1=1";
            } else
            {
                // Upper-casing matches the UPPER() columns, so the match ignores case; single
                // quotes are doubled because the keyword sits inside a quoted SQL literal. For
                // example, o'b becomes '%O''B%'. The same keyword fills all three placeholders, so
                // a row matches on its name, description or creator.
                var keyword = str.ToUpper().Replace("'", "''");
                where = string.Format("WHERE UPPER(T.NAME) LIKE '%{0}%' OR UPPER(T.DESCRIPTION) LIKE '%{1}%' OR  UPPER(T.CREATE_USER) LIKE '%{2}%' ", keyword, keyword, keyword);
            }
            
            try
            {
                // Uses the same columns as Query. Dates are formatted as YYYY-MM-DD HH24:MI text,
                // so the grid shows them as strings.
                var sql = string.Format(@"
                                SELECT
	                                T .ID,
	                                T .NAME,
	                                T .DESCRIPTION,
	                                T .CREATE_USER,
	                                 TO_CHAR(T.CREATE_DATE,'YYYY-MM-DD HH24:MI') AS CREATE_DATE,
	                                T .MODIFY_USER,
	                                TO_CHAR(T.MODIFY_DATE,'YYYY-MM-DD HH24:MI') AS MODIFY_DATE
                                FROM
	                                T_ROLE T  {0} ORDER BY T.ID  DESC
                             ", where);

                if (!string.IsNullOrEmpty(sql))
                {
                    // Captured by both lambdas below, so the completion handler can tell whether a
                    // newer request has started since.
                    int version = ++_queryVersion;
                    var backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            // The grid is emptied and the loading flag raised before the request,
                            // so stale rows are not shown during a load.
                            DataTable = null;
                            IsLoading = true;

                            // If the request throws, the message is shown and e.Result stays null,
                            // so the completion handler sets DataTable to null.
                            e.Result = Utils.DataRequest.Query(sql, Utils.DataColumnUtils.IsSelectedDefaultFalse);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (sender, e) =>
                    {
                        // A stale result is dropped without touching IsLoading, which is left for
                        // the newer request to clear.
                        if (version != _queryVersion)
                        {
                            return;
                        }
                        DataTable = (DataTable)e.Result;
                        IsLoading = false;
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reloads every role without a filter; every dialog and the delete action call this after
        /// they succeed.
        /// </summary>
        public void Query()
        {
            try
            {
                var sql = @"
                                SELECT
	                                T .ID,
	                                T .NAME,
	                                T .DESCRIPTION,
	                                T .CREATE_USER,
	                                 TO_CHAR(T.CREATE_DATE,'YYYY-MM-DD HH24:MI') AS CREATE_DATE,
	                                T .MODIFY_USER,
	                                TO_CHAR(T.MODIFY_DATE,'YYYY-MM-DD HH24:MI') AS MODIFY_DATE
                                FROM
	                                T_ROLE T ORDER BY T.ID  DESC
                            ";
                int version = ++_queryVersion;
                var backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (sender, e) =>
                {
                    try
                    {
                        DataTable = null;
                        IsLoading = true;

                        e.Result = Utils.DataRequest.Query(sql, Utils.DataColumnUtils.IsSelectedDefaultFalse);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (sender, e) =>
                {
                    if (version != _queryVersion)
                    {
                        return;
                    }
                    DataTable = (DataTable)e.Result;
                    IsLoading = false;
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Add()
        {
            try
            {

                // A fresh window is created for each call, and its DataContext is cast to
                // RolePermissionsAddViewModel to pass in Id.
                RolePermissionsAddWindow win = new RolePermissionsAddWindow();
                (win.DataContext as RolePermissionsAddViewModel).Id = null;
                // Only a successful save sets DialogResult to true; closing or failing leaves the
                // list as it is.
                if (win.ShowDialog() == true)
                {
                    Query();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads ID from the selected Row and hands it to the add window, which then runs in update
        /// mode because Id is not null.
        /// </summary>
        public void update()
        {

            int? id = null;
            if (Row != null)
            {
                id = Utils.Converter.Convert<int?>(Row["ID"]);

                RolePermissionsAddWindow win = new RolePermissionsAddWindow();
                (win.DataContext as RolePermissionsAddViewModel).Id = id;
                if (win.ShowDialog() == true)
                {
                    Query();
                }
            } else
            {
                // Shown when no row is selected in the grid.
                MessageBox.Show(Utils.Language.Get("Lang.PleaseCheckTheSata"));
            }
        }

        /// <summary>
        /// Works on checked rows, not the selected Row. Each key is the row's 1-based position and
        /// each value is its id as text. For example, checking rows 0 and 2 gives two entries and a
        /// "select one" message; exactly one entry opens the settings window for that id; none
        /// gives the "please check" message.
        /// </summary>
        public void SettingPerm()
        {
            Dictionary<string, string> selectedIds = new Dictionary<string, string>();
            for (int i = 0; DataTable != null && i < DataTable.Rows.Count; i++)
            {
                // The checkbox column is read as text and parsed as a bool.
                if (bool.Parse(DataTable.Rows[i]["IsSelected"].ToString()))
                {
                    selectedIds.Add((i + 1).ToString(), DataTable.Rows[i]["id"].ToString());
                }
            }
            if (selectedIds.Count > 1)
            {
                MessageBox.Show(Utils.Language.Get("Lang.PleaseSelectedOne"));

            }
            else if (selectedIds.Count == 1)
            {
                // With exactly one entry this loop body runs once.
                foreach (KeyValuePair<string, string> item in selectedIds)
                {
                    var id = Utils.Converter.Convert<long?>(item.Value);

                    PermissionsSettingWindow win = new PermissionsSettingWindow();
                    (win.DataContext as SettingPermissionsViewModel).Id = id;
                    if (win.ShowDialog() == true)
                    {
                        Query();
                    }
                }
            }
            else
            {
                MessageBox.Show(Utils.Language.Get("Lang.PleaseCheckTheSata"));
            }
        }
        public void Delete()
        {


            try
            {
                // Collects the ID text of every checked row; with no table loaded the list is
                // empty and the "please check" message is shown.
                var deleteIds = DataTable == null ? new List<string>() : (from i in DataTable.AsEnumerable()
                               where bool.Parse(i["IsSelected"].ToString())
                               select i["ID"].ToString())
                    .ToList();
                if (deleteIds.Count > 0)
                {
                    // Nothing is sent unless the user confirms with OK.
                    var result = MessageBox.Show(Utils.Language.Get("Lang.ConfirmDeleteSelected", "Lang.Role"), Utils.Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {

                        // Each id becomes its own object, so the posted JSON looks like
                        // [{"id":3},{"id":5}].
                        var deleteKeyValues = new List<object>();
                        foreach (var item in deleteIds)
                        {
                            var dic = new Dictionary<string, long>();
                            dic.Add("id", long.Parse(item.ToString()));
                            deleteKeyValues.Add(dic);
                        }

                        try
                        {
                            string json = JsonConvert.SerializeObject(deleteKeyValues);
                            var deleteResult = Utils.DataRequest.Post<int?>("/role/delete", json);
                            if (deleteResult.Status == "success")
                            {
                                MessageBox.Show(Utils.Language.Get("Lang.DeleteSuccess"));
                                Query();
                            }
                            else
                            {
                                // The failure message adds the server's Message text after the
                                // localized prefix.
                                MessageBox.Show(Utils.Language.Get("Lang.DeleteFailed") + " " + deleteResult.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Utils.Language.Get("Lang.PleaseCheckTheSata"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
    }



}
