/*
 * Drives the country list page. It loads up to 5000 t_country rows that match optional name and
 * code filters into a DataTable, and it opens the edit dialog to add or change a row. The
 * constructor sets the visibility of the add, update and delete buttons from the logged-in user's
 * permissions, wires the commands and runs a first query. Add and Update pass an Id to the
 * dialog's view model and re-query only when the dialog returns true. Delete collects checked
 * rows, posts their ids and re-queries on success, and loading runs on a BackgroundWorker with
 * IsLoading raised meanwhile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;

namespace TELREBEX.Client.ViewModels.Sys
{
    class CountryManagementListPageViewModel : NotificationObject
    {
        /// <summary>
        /// 查询CommonCommand
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }
        /// <summary>
        /// 新增CommonCommand
        /// </summary>
        public DelegateCommand AddCommand { get; private set; }
        /// <summary>
        /// 修改CommonCommand
        /// </summary>
        public DelegateCommand UpdateCommand { get; private set; }
        /// <summary>
        /// 删除CommonCommand
        /// </summary>
        public DelegateCommand DeleteCommand { get; private set; }
        /// <summary>
        /// 双击修改CommonCommand
        /// </summary>
        public DelegateCommand MouseDoubleClickModifyCommand { get; private set; }

        /// <summary>
        /// Holds a VisibilityModel string: VISIBLE shows the add button and COLLAPSED hides it.
        /// </summary>
        private string _isHiddenAddCommand;
        /// <summary>
        /// 是否禁用新增按钮
        /// </summary>
        public string IsHiddenAddCommand
        {
            get { return _isHiddenAddCommand; }
            set
            {
                _isHiddenAddCommand = value;
                this.RaisePropertyChanged("IsHiddenAddCommand");
            }
        }
        private string _isHiddenUpdateCommand;
        /// <summary>
        /// 是否禁用修改按钮
        /// </summary>
        public string IsHiddenUpdateCommand
        {
            get { return _isHiddenUpdateCommand; }
            set
            {
                _isHiddenUpdateCommand = value;
                this.RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }
        private string _isHiddenDeleteCommand;
        /// <summary>
        /// 是否禁用删除按钮
        /// </summary>
        public string IsHiddenDeleteCommand
        {
            get { return _isHiddenDeleteCommand; }
            set
            {
                _isHiddenDeleteCommand = value;
                this.RaisePropertyChanged("IsHiddenDeleteCommand");
            }
        }

        /// <summary>
        /// True from the moment the background query starts until its completion handler has stored
        /// the result.
        /// </summary>
        private bool _isLoading = false;
        /// <summary>
        /// 加载中
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                this.RaisePropertyChanged("IsLoading");
            }
        }
        private string _cnName;

        public string CnName
        {
            get { return _cnName; }
            set
            {
               _cnName = value;
               this.RaisePropertyChanged("CnName");
            }
        }
        private string _enName;

        public string EnName
        {
            get { return _enName; }
            set
            {
               _enName = value;
               this.RaisePropertyChanged("EnName");
            }
        }
        private string _code;

        public string Code
        {
            get { return _code; }
            set
            {
               _code = value;
               this.RaisePropertyChanged("Code");
            }
        }
       
       /// <summary>
        /// 表格数据
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// 表格数据
        /// </summary>
        public DataTable DataTable { get { return _dataTable; } set { _dataTable = value; this.RaisePropertyChanged("DataTable"); } }
        /// <summary>
        /// 选中行
        /// </summary>
        private DataRowView _row;
        /// <summary>
        /// 选中行
        /// </summary>
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                this.RaisePropertyChanged("Row");
            }
        }
        public CountryManagementListPageViewModel()
        {
            // All three buttons start hidden. Each one is shown only if the permission dictionary
            // is non-empty and its own permission check passes.
            IsHiddenAddCommand = VisibilityModel.COLLAPSED;
            IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
            IsHiddenDeleteCommand = VisibilityModel.COLLAPSED;
            var loginSetting = SerializeUtils.Get<LoginSettingModel>();
            var dic = loginSetting.Permission;
            if (dic != null && dic.Count > 0)
            {
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddCountry")))
                {
                    IsHiddenAddCommand = VisibilityModel.VISIBLE;
                }
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateCountry")))
                {
                    IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                }
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.DeleteCountry")))
                {
                    IsHiddenDeleteCommand = VisibilityModel.VISIBLE;
                }
            }
            QueryCommand = new DelegateCommand(Query);
            AddCommand = new DelegateCommand(Add);
            UpdateCommand = new DelegateCommand(Update);
            DeleteCommand = new DelegateCommand(Delete);
            // A double-click runs the same Update as the update button, so it edits whatever Row
            // is currently selected.
            MouseDoubleClickModifyCommand = new DelegateCommand(Update);
            //检索
            Query();
        }

        /// <summary>
        /// 检索方法
        /// </summary>
        public void Query()
        {
            try
            {
                // Values are added in the same order as their ? placeholders in sqlParam, because
                // the placeholders are positional.
                List<object> parameters = new List<object>();
                // The inner query filters the rows and sorts them by the pinyin collation of
                // cname. The outer rownum filter then keeps the first 5000 rows of that order, and
                // {0} receives the optional filter clauses.
                string sql = @" select * from (select
                                            c.id,
                                            c.cname,
                                            c.ename,
                                            c.code from t_country c where 1=1  {0}
                                            order by nlssort(c.cname,'NLS_SORT=SCHINESE_PINYIN_M'))
                                            where rownum <= 5000 ";
                string sqlParam = "";
                // Each non-empty filter adds a substring match. For example, CnName "A" with Code
                // "cn" gives parameters ["A", "cn"] and two clauses, and the code clause applies
                // upper on both sides to ignore case. An empty EnName adds nothing.
                if (!string.IsNullOrEmpty(this.CnName))
                {
                    parameters.Add(this.CnName);
                    sqlParam += " and c.cname like '%' || ? ||'%' ";
                }
                if (!string.IsNullOrEmpty(this.EnName))
                {
                    parameters.Add(this.EnName);
                    sqlParam += " and c.ename like '%' || ? || '%' ";
                }
                if (!string.IsNullOrEmpty(this.Code))
                {
                    parameters.Add(this.Code);
                    sqlParam += " and upper(c.code) like upper('%' || ? || '%') ";
                }
                sql = string.Format(sql, sqlParam);
                if (string.IsNullOrEmpty(sql))
                {
                    return;
                }
                // The query runs off the UI thread. RunWorkerAsync returns at once, and the result
                // arrives in the completion handler.
                var bw = new BackgroundWorker();
                bw.DoWork += (sender, e) =>
                {
                    try
                    {
                        // Clearing the table first empties the grid while the new rows load.
                        this.DataTable = null;
                        IsLoading = true;
                        // Delete later reads an IsSelected column from these rows. If this call
                        // throws, the message is shown and e.Result stays null.
                        e.Result = DataRequest.Query(sql, parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse,true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                };
                // The handler stores whatever DoWork produced, so a failed query leaves DataTable
                // null and still turns IsLoading off.
                bw.RunWorkerCompleted += (sender, e) =>
                {
                    this.DataTable = (DataTable)e.Result;
                    IsLoading = false;
                };
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 新增方法
        /// </summary>
        public void Add()
        {

            try
            {
                // A null Id makes the dialog act as an add form, and the list reloads only when
                // the dialog returns true.
                var win = new CountryManagementAddWindow();
                (win.DataContext as CountryManagementAddWindowViewModel).Id = null;
                if (win.ShowDialog() == true)
                {
                    this.Query();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        public void Update()
        {

            // A selected Row is required; its ID column is converted to int? and handed to the
            // dialog, which loads that record.
            int? id = null;
            if (this.Row != null)
            {
                id = Converter.Convert<int?>(this.Row["ID"]);
                var win = new CountryManagementAddWindow();

                (win.DataContext as CountryManagementAddWindowViewModel).Id = id;
                if (win.ShowDialog() == true)
                {
                    this.Query();
                }
            }
            else
            {
                // With no selected row, the dialog is not opened and a prompt is shown instead.
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
            }
        }

        /// <summary>
        /// 删除方法
        /// </summary>
        public void Delete()
        {
            try
            {
                // Keeps rows whose IsSelected text parses to true and takes their ID as text. A
                // null DataTable gives an empty list, which leads to the prompt below.
                var deleteList = DataTable?.AsEnumerable()
                .Where(i => bool.Parse(i["IsSelected"].ToString()))
                .Select(i => i["ID"].ToString()).ToList() ?? new List<string>();
                if (deleteList.Count > 0)
                {
                    var confirm = MessageBox.Show(Language.Get("Lang.ConfirmDeleteSelected", "Lang.Country"), Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);

                    // Nothing is sent unless the user confirms with OK.
                    if (confirm == MessageBoxResult.OK)
                    {
                        // IDs are parsed to long and serialized as a JSON array, e.g. checked rows
                        // with ID 3 and 7 send [3,7].
                        List<long> idList = new List<long>();
                        foreach (string item in deleteList)
                        {
                            idList.Add(long.Parse(item.ToString()));
                        }
                        var sendData = JsonConvert.SerializeObject(idList);
                        // A success status shows a message and re-queries the list. Any other
                        // status shows the server's Message after a space.
                        var result = DataRequest.Post<int?>("/country/delete", sendData, 60 * 1000, true);
                        if (result.Status == "success")
                        {
                            MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                            Query();
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.DeleteFailed")+" " +result.Message);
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
