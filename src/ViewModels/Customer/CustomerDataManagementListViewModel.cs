/*
 * Lists customers from t_client, newest id first, optionally filtered by a name substring, and
 * opens modal windows to add or edit one customer or to change the settler of all ticked ones. The
 * constructor runs the first query at once. Any dialog that closes with a true result triggers a
 * fresh query, and errors from queries or dialogs go to a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Customer;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.ViewModels.Customer
{
    /// <summary>
    /// 客户资料管理: 客户列表, 新增/修改客户, 批量修改结算人
    /// </summary>
    public class CustomerDataManagementListViewModel : NotificationObject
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
        /// 修改结算人CommonCommand
        /// </summary>
        public DelegateCommand ModifySettlerCommand { get; private set; }

        private string _name;
        /// <summary>
        /// 客户名称(检索条件)
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private DataTable _dataTable;
        /// <summary>
        /// 表格数据
        /// </summary>
        public DataTable DataTable
        {
            get { return this._dataTable; }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }

        /// <summary>
        /// Update reads this row's ID column; null means no row is selected.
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

        public CustomerDataManagementListViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            AddCommand = new DelegateCommand(Add);
            UpdateCommand = new DelegateCommand(Update);
            ModifySettlerCommand = new DelegateCommand(ModifySettler);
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
                List<object> parameters = new List<object>();
                // The {0} placeholder takes the optional filters, and where 1=1 lets each one
                // begin with and; with no filter the query returns every customer.
                string sql = @" select c.id,
                                       c.name,
                                       c.mobile_phone,
                                       c.email,
                                       c.manager_name,
                                       c.settlement_mode,
                                       c.settler_name
                                  from t_client c where 1=1 {0}
                                 order by c.id desc ";
                string sqlParam = "";
                if (!string.IsNullOrEmpty(this.Name))
                {
                    // Worked example: a Name of abc adds one parameter, abc, and the clause c.name
                    // like '%' || ? || '%', which the || concatenation turns into '%abc%', so any
                    // name containing abc matches; an empty or null Name adds nothing.
                    parameters.Add(this.Name);
                    sqlParam += " and c.name like '%' || ? || '%' ";
                }
                sql = string.Format(sql, sqlParam);
                // The whole table is replaced, and ModifySettler later reads its IsSelected column
                // to find the ticked rows.
                this.DataTable = DataRequest.Query(sql, parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, false);
            }
            catch (Exception ex)
            {
                // On failure the previous table stays bound.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 新增方法
        /// </summary>
        public void Add()
        {
            Edit(null);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        public void Update()
        {
            if (this.Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return;
            }
            // The selected row's ID goes to Edit as the id of the customer to change.
            Edit(Converter.Convert<int?>(this.Row["ID"]));
        }

        /// <summary>
        /// 打开客户编辑窗口(id 为空时新增), 保存后重新检索
        /// </summary>
        private void Edit(int? id)
        {
            try
            {
                // The id is handed to the input view model before ShowDialog; Add passes null
                // here.
                var win = new CustomerDataManagementInputWindow();
                (win.DataContext as CustomerDataManagementInputViewModel).Id = id;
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
        /// 修改勾选客户的结算人
        /// </summary>
        public void ModifySettler()
        {
            try
            {
                // Collects the ID of each row whose IsSelected text parses as true; text other
                // than True or False makes bool.Parse throw, and the catch below shows its
                // message.
                List<int?> idList = DataTable.AsEnumerable()
                    .Where(i => bool.Parse(i["IsSelected"].ToString()))
                    .Select(i => Converter.Convert<int?>(i["ID"])).ToList();
                // With nothing ticked, the prompt is shown and no window opens.
                if (idList.Count == 0)
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                    return;
                }
                var win = new ModifySettlerWindow();
                (win.DataContext as ModifySettlerWindowViewModel).ClientIdList = idList;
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
    }
}
