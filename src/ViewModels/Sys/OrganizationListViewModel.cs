/*
 * View model for the organization list screen. The constructor shows the add, update and delete
 * buttons only when the user's permissions allow them, starts loading every organization through
 * Query, and then wires the commands. Query and Search run their select on a BackgroundWorker and
 * publish the result in DataTable, with IsLoading true while the query runs. Search also adds a
 * case-insensitive substring filter over several columns. Add and Update open the same edit
 * dialog, with Id null or with the selected row's ID, and reload the list only when the dialog
 * reports success. Delete collects the rows whose IsSelected column is true and posts their ids.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class OrganizationListViewModel : NotificationObject
    {
        #region 字段
        /// <summary>
        /// Visibility strings for the three buttons. The constructor sets all of them to COLLAPSED
        /// before checking permissions.
        /// </summary>
        private string _isHiddenAddCommand;
        private string _isHiddenUpdateCommand;
        private string _isHiddenDeleteCommand;
        #endregion

        #region 绑定属性
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        /// <summary>
        /// Double-click reuses Update, so it edits whatever Row currently holds.
        /// </summary>
        public DelegateCommand MouseDoubleClickModifyCommand { get; private set; }
        /// <summary>
        /// Exposes Search as a plain delegate that takes the search text.
        /// </summary>
        public Action<string> SearchAction { get; set; }

        public string IsHiddenAddCommand
        {
            get => _isHiddenAddCommand;
            set
            {
                _isHiddenAddCommand = value;
                RaisePropertyChanged("IsHiddenAddCommand");
            }
        }

        public string IsHiddenUpdateCommand
        {
            get => _isHiddenUpdateCommand;
            set
            {
                _isHiddenUpdateCommand = value;
                RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        public string IsHiddenDeleteCommand
        {
            get => _isHiddenDeleteCommand;
            set
            {
                _isHiddenDeleteCommand = value;
                RaisePropertyChanged("IsHiddenDeleteCommand");
            }
        }
        #endregion

        public OrganizationListViewModel()
        {
            IsHiddenAddCommand = VisibilityModel.COLLAPSED;
            IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
            IsHiddenDeleteCommand = VisibilityModel.COLLAPSED;

            //权限
            LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
            Dictionary<string, bool> Permissions = loginSetting.Permission;

            // When the permission dictionary is null or empty, all three buttons stay collapsed
            // whatever HasPermition would return.
            if (Permissions != null && Permissions.Count > 0)
            {
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddOrganization")))
                {
                    IsHiddenAddCommand = VisibilityModel.VISIBLE;
                }

                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateOrganization")))
                {
                    IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                }

                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.DeleteOrganization")))
                {
                    IsHiddenDeleteCommand = VisibilityModel.VISIBLE;
                }

            }

            // RunWorkerAsync returns immediately, so the constructor finishes and assigns the
            // commands before the data arrives.
            Query();

            AddCommand = new DelegateCommand(Add);
            DeleteCommand = new DelegateCommand(Delete);
            UpdateCommand = new DelegateCommand(Update);

            MouseDoubleClickModifyCommand = new DelegateCommand(Update);
            SearchAction = new Action<string>(Search);
        }

        #region 数据及列表
        /// <summary>
        /// True from the moment the worker starts its query until RunWorkerCompleted assigns the
        /// table.
        /// </summary>
        private bool _isLoading = false;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// The list's rows. Delete reads the IsSelected and ID columns of this table, and DoWork
        /// sets it to null while a load runs.
        /// </summary>
        private DataTable _dataTable;
        public DataTable DataTable
        {
            get => _dataTable;
            set
            {
                _dataTable = value;
                RaisePropertyChanged("DataTable");
            }
        }

        /// <summary>
        /// The selected row. Update reads its ID column, and null means nothing is selected.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get=> _row;
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        #endregion

        /// <summary>
        /// Null or empty text gives "where 1=1", which returns the same rows as Query. Otherwise
        /// the text is upper-cased and each single quote is doubled before it goes into the LIKE
        /// patterns. For example, o'neil becomes O''NEIL inside '%O''NEIL%', which the database
        /// reads as O'NEIL. Percent and underscore are left as they are, so they act as wildcards.
        /// </summary>
        public void Search(string str)
        {   
            var whereSql = "";
            if (string.IsNullOrEmpty(str))
            {
                whereSql = "where 1=1";
            }
            else
            {
                var term = str.ToUpper().Replace("'", "''");
                // All five placeholders get the same term, and the conditions are joined with OR.
                // A row therefore matches when any of name, alias, phone, contact or create_user
                // contains the text.
                whereSql = string.Format(@"WHERE UPPER(O.NAME) LIKE '%{0}%' OR UPPER(O.ALIAS) LIKE '%{1}%' OR  UPPER(O.PHONE) LIKE '%{2}%'  OR  UPPER(O.CONTACT) LIKE '%{3}%'  OR  UPPER(O.CREATE_USER) LIKE '%{4}%' ", term, term, term, term, term);
            }
            try
            {
                var sql = string.Format(@"
                                select
	                                o. id,
	                                o. name,
	                                o. alias,
	                                o. type,
	                                o.address,
	                                o.contact,
                                    to_char(o.create_date,'yyyy-mm-dd hh24:mi') as create_date,
	                                o.phone
                                from
	                                t_organization o {0}  order by o.id  desc
                            ", whereSql);

                if (!string.IsNullOrEmpty(sql))
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    // If the query throws, the message is shown and e.Result stays null, so the
                    // completed handler sets DataTable to null.
                    backgroundWorker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            DataTable = null;
                            IsLoading = true;
                            e.Result = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    };
                    // Hands the loaded table to DataTable and clears IsLoading, whether or not the
                    // query succeeded.
                    backgroundWorker.RunWorkerCompleted += (sender, e) =>
                    {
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
        /// Same background pipeline as Search but with no filter, newest id first. It is called
        /// again after each successful add, update or delete.
        /// </summary>
        public void Query()
        {
            try
            {
                var sql = @"
                                select
	                                o. id,
	                                o. name,
	                                o. alias,
	                                o. type,
	                                o.address,
	                                o.contact,
                                    to_char(o.create_date,'yyyy-mm-dd hh24:mi') as create_date,
	                                o.phone
                                from
	                                t_organization o   order by o.id  desc
                            ";

                if (!string.IsNullOrEmpty(sql))
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            DataTable = null;
                            IsLoading = true;
                            e.Result = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (sender, e) =>
                    {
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
        /// Setting Id to null before ShowDialog makes the dialog treat the record as new. The list
        /// reloads only when ShowDialog returns true, which happens after a successful save.
        /// </summary>
        public void Add()
        {
            try
            {
                var view = new Views.Sys.OrganizationAddWindow();
                var viewModel = view.DataContext as OrganizationAddViewModel;
                viewModel.Id = null;

                if (view.ShowDialog() == true)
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
        /// Converts the selected row's ID to int? and hands it to the dialog, which then loads and
        /// updates that record. With no row selected it only shows a prompt.
        /// </summary>
        public void Update()
        {
            int? id = null;

            if (Row != null)
            {
                id = Converter.Convert<int?>(Row["ID"]);
                var view = new Views.Sys.OrganizationAddWindow();
                var viewModel = view.DataContext as OrganizationAddViewModel;
                viewModel.Id = id;

                if (view.ShowDialog() == true)
                {
                    Query();
                }
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
            }
        }


        /// <summary>
        /// Takes every row whose IsSelected text parses as true. A null DataTable gives an empty
        /// list and the same prompt as no selection. A value that bool.Parse rejects throws, and
        /// the outer handler shows the error.
        /// </summary>
        public void Delete()
        {
            try
            {
                var deleteIds = DataTable?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).Select(i => i["ID"].ToString()).ToList() ?? new List<string>();
                if (deleteIds.Count > 0)
                {

                    var result = MessageBox.Show(Language.Get("Lang.ConfirmDeleteSelected", "Lang.Organization"), Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {
                        // Each id becomes its own object, so ids "5" and "9" are posted as
                        // [{"id":5},{"id":9}].
                        var deleteKeyValues = new List<object>();
                        foreach (var item in deleteIds)
                        {
                            var dic = new Dictionary<string, long>();
                            dic.Add("id", long.Parse(item.ToString()));
                            deleteKeyValues.Add(dic);
                        }
                        try
                        {
                            var formDataJson = JsonConvert.SerializeObject(deleteKeyValues);
                            var deleteResult = DataRequest.Post<int?>("/organization/delete", formDataJson, 60000, true);
                            if (deleteResult.Status == "success")
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                                Query();
                            }
                            else
                            {
                                // The server's Message is appended so the user sees why the delete
                                // failed.
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + deleteResult.Message);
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
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }



    }
}
