/*
 * Backs a dialog that loads per-waybill fee amounts from an Excel sheet into a table, checks them
 * and posts them to the server in one batch. Import reads the sheet and rejects it whole if any
 * fee is negative. It also looks up each waybill's order and client to fill display columns, or
 * writes a hint when no order matches. Del drops checked rows, and Add checks every row again
 * before sending the waybill number and nine fees as JSON. All of these share the DataTable
 * property, which InitDataTable rebuilds empty with a fixed schema; DownloadTemplate copies a
 * blank workbook for the user to fill in.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.ViewModels.Finance
{
    /// <summary>
    /// View model bound to the fee import window; property setters raise change notifications so
    /// the view refreshes when a table or visibility string is replaced.
    /// </summary>
    class ImportReceiptOrderFeeWindowViewModel : NotificationObject
    {
        private string _isShowC = "Collapsed";
        
        /// <summary>
        /// Visibility string for the save button; it starts collapsed and is shown only when the
        /// logged-in user holds the fee-adding permission.
        /// </summary>
        private string _isHiddenSaveCommand;
		/// <summary>
		/// Backing store for the grid. It is replaced whole rather than cleared, so every reset
		/// goes through the DataTable setter and raises a change notification.
		/// </summary>
		private DataTable _dataTable;
		private DataRowView _row;
		
		public DelegateCommand<Window> SaveCommand { get; private set; }
		public DelegateCommand<Window> CloseCommand { get; private set; }
		public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand ImportExeclCommand { get; private set; }
        public DelegateCommand DownloadTemplateCommand { get; private set; }
        public DelegateCommand DateClickCommand { get; private set; }
        public string IsHiddenSaveCommand
        {
            get { return _isHiddenSaveCommand; }
            set
            {
                _isHiddenSaveCommand = value;
                RaisePropertyChanged("IsHiddenSaveCommand");
            }
        }

        public string IsShowC
        {

            get { return _isShowC; }
            set
            {
                _isShowC = value;
                RaisePropertyChanged("IsShowC");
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
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        public ImportReceiptOrderFeeWindowViewModel()
        {
            // Hide the save button first, so the default holds when the permission list is null,
            // empty or lacks the fee-adding entry.
            IsHiddenSaveCommand = VisibilityModel.COLLAPSED;
            var loginSetting = SerializeUtils.Get<LoginSettingModel>();
            var permission = loginSetting.Permission;
            if (permission != null && permission.Count > 0)
            {
                if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddFee")))
                {
                    IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                }
            }
            SaveCommand = new DelegateCommand<Window>(Add);
			CloseCommand = new DelegateCommand<Window>(CloseWindown);
            ImportExeclCommand = new DelegateCommand(Import);
            DownloadTemplateCommand = new DelegateCommand(DownloadTemplate);
            DeleteCommand = new DelegateCommand(Del);
            // Built last so the grid opens empty but already has every column Import and Add read
            // by name.
            InitDataTable();
		}

        /// <summary>
        /// Replaces the table with a new empty one. Import, Del and Add index rows by these exact
        /// column names, so renaming a column here means changing those string lookups too. ID,
        /// CLIENT_ID and CLIENT_NAME are filled only by the order lookup in Import, and
        /// HINT_INFORMATION only when that lookup finds nothing.
        /// </summary>
        private void InitDataTable()
        {
            DataTable = new DataTable();
            DataTable.Columns.Add("IsSelected", typeof(bool));
            DataTable.Columns.Add("WAYBILL_NUM", typeof(string));
            DataTable.Columns.Add("TOTAL_AMOUNT", typeof(decimal));
            DataTable.Columns.Add("BASE_FEE", typeof(decimal));
            DataTable.Columns.Add("CUSTOMS_FEES", typeof(decimal));
            DataTable.Columns.Add("PICK_FEE", typeof(decimal));
            DataTable.Columns.Add("SHIP_FEE", typeof(decimal));
            DataTable.Columns.Add("PACK_FEE", typeof(decimal));
            DataTable.Columns.Add("CHECK_FEE", typeof(decimal));
            DataTable.Columns.Add("REMOTE_FEE", typeof(decimal));
            DataTable.Columns.Add("OTHER_FEE", typeof(decimal));
            DataTable.Columns.Add("INSURANCE_FEE", typeof(decimal));
            DataTable.Columns.Add("HINT_INFORMATION", typeof(string));
            DataTable.Columns.Add("ID", typeof(long));
            DataTable.Columns.Add("CLIENT_ID", typeof(long));
            DataTable.Columns.Add("CLIENT_NAME", typeof(string));
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog and reports false to the
        /// caller, which tells cancel apart from a successful save.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.DialogResult = false;
        }

        /// <summary>
        /// Checks every row, then posts all rows in a single request. Nothing is sent unless every
        /// row passes, because the first failure returns. A successful save closes the dialog with
        /// DialogResult true.
        /// </summary>
        public void Add(Window win)
        {
            try
            {
                // An empty table is rejected before any request is built.
                if (DataTable == null || DataTable.Rows.Count == 0)
                {
                    MessageBox.Show(Language.Get("Lang.QueryEmpty"));
                    return;
                }
                List<object> list = new List<object>();
                for (int i = 0; i < DataTable.Rows.Count; i++)
                {
                    DataRow dataRow = DataTable.Rows[i];
                    // A missing or empty waybill number stops the whole save at that row.
                    string waybillNum = Converter.Convert<string>(dataRow["WAYBILL_NUM"] == null ? "" : dataRow["WAYBILL_NUM"]);
                    if (string.IsNullOrEmpty(waybillNum))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", Language.Get("Lang.WaybillNumber")));
                        return;
                    }
                    // The nine fee columns are read in the same order as the checks below. Each
                    // value is kept nullable, so a fee that converts to null passes the check and
                    // is sent as null.
                    decimal? staticCost = Converter.Convert<decimal?>(dataRow["BASE_FEE"] == null ? 0 : dataRow["BASE_FEE"]);
                    decimal? customsFees = Converter.Convert<decimal?>(dataRow["CUSTOMS_FEES"] == null ? 0 : dataRow["CUSTOMS_FEES"]);
                    decimal? deliveryCost = Converter.Convert<decimal?>(dataRow["PICK_FEE"] == null ? 0 : dataRow["PICK_FEE"]);
                    decimal? deliveryCharges = Converter.Convert<decimal?>(dataRow["SHIP_FEE"] == null ? 0 : dataRow["SHIP_FEE"]);
                    decimal? packagingCost = Converter.Convert<decimal?>(dataRow["PACK_FEE"] == null ? 0 : dataRow["PACK_FEE"]);
                    decimal? inspectionFee = Converter.Convert<decimal?>(dataRow["CHECK_FEE"] == null ? 0 : dataRow["CHECK_FEE"]);
                    decimal? remotePlace = Converter.Convert<decimal?>(dataRow["REMOTE_FEE"] == null ? 0 : dataRow["REMOTE_FEE"]);
                    decimal? otherFees = Converter.Convert<decimal?>(dataRow["OTHER_FEE"] == null ? 0 : dataRow["OTHER_FEE"]);
                    decimal? costOfInsurance = Converter.Convert<decimal?>(dataRow["INSURANCE_FEE"] == null ? 0 : dataRow["INSURANCE_FEE"]);

                    // Only negative amounts are rejected, and zero is allowed. The message names
                    // the first failing field of the first failing row; rows after it are not
                    // examined.
                    if (staticCost != null && staticCost < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.BaseFee")));
                        return;
                    }
                    if (customsFees != null && customsFees < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.CustomsFees")));
                        return;
                    }
                    if (deliveryCost != null && deliveryCost < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.DeliveryFee")));
                        return;
                    }
                    if (deliveryCharges != null && deliveryCharges < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.DeliveryCharges")));
                        return;
                    }
                    if (packagingCost != null && packagingCost < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.PackagingFee")));
                        return;
                    }
                    if (inspectionFee != null && inspectionFee < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.InspectionFee")));
                        return;
                    }
                    if (remotePlace != null && remotePlace < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.RemoteCost")));
                        return;
                    }
                    if (otherFees != null && otherFees < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.OtherFee")));
                        return;
                    }
                    if (costOfInsurance != null && costOfInsurance < 0)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.Insurance")));
                        return;
                    }
                    // The anonymous type's member names become the JSON keys the server receives,
                    // so renaming a local variable changes the payload. For a row with waybill
                    // "A1" and base fee 12.5, the list gains
                    // {"waybillNum":"A1","staticCost":12.5,...} with all nine fees. The ID and
                    // client columns are not sent.
                    var item = new
                    {
                        waybillNum,
                        staticCost,
                        customsFees,
                        deliveryCost,
                        deliveryCharges,
                        packagingCost,
                        inspectionFee,
                        remotePlace,
                        otherFees,
                        costOfInsurance
                    };
                    list.Add(item);
                }
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                // The whole list goes in one call, so the server gets either every row or nothing
                // from this dialog. Any status other than "success" keeps the window open and
                // shows the server's message.
                var result = DataRequest.Post<int?>("/order/batchUpdateOrderFee", json, 60000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + ":" + result.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public void del(Window win)
        {
          
        }


        /// <summary>
        /// Asks for an Excel file, maps its localized header captions to fixed internal keys, and
        /// rebuilds the grid from its rows. The import is all-or-nothing: a negative fee in any
        /// row, or any exception, empties the table again. Cancelling the file dialog leaves the
        /// current rows untouched.
        /// </summary>
        public void Import() {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "Excel文件|*.xls;*.xlsx";
            if (ofd.ShowDialog() == true)
            {
                // The keys are the column captions expected in the sheet, in the current UI
                // language, and the values are the column names of the returned table. The sheet's
                // headers therefore have to match the captions of the language in use; the
                // template from DownloadTemplate provides such a sheet.
                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    { Language.Get("Lang.WaybillNumber"),"waybillNum" },
                    { Language.Get("Lang.BaseFee"),"BaseFee" },
                    { Language.Get("Lang.CustomsFees"),"CustomsFees" },
                    { Language.Get("Lang.DeliveryFee"),"DeliveryFee" },
                    { Language.Get("Lang.DeliveryCharges"),"DeliveryCharges" },
                    { Language.Get("Lang.PackagingFee"),"PackagingFee" },
                    { Language.Get("Lang.InspectionFee"),"InspectionFee" },
                    { Language.Get("Lang.RemoteCost"),"RemoteCost" },
                    { Language.Get("Lang.OtherFee"),"OtherFee" },
                    { Language.Get("Lang.Insurance"),"Insurance" },
                };
                DataTable dt = ExcelHelper.ExcelToTable(ofd.FileName, headers);
                try
                {
                    // Starting from a fresh table makes an import replace earlier rows rather than
                    // append to them.
                    InitDataTable();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow row = dt.Rows[i];
                        DataRow newRow = DataTable.NewRow();
                        // The waybill number is not checked here. An empty one still produces a
                        // row, flagged with a hint further down.
                        string waybillNum = Converter.Convert<string>(row["waybillNum"]);
                        decimal? staticCost = Converter.Convert<decimal?>(row["BaseFee"] == null ? 0 : row["BaseFee"]);
                        decimal? customsFees = Converter.Convert<decimal?>(row["CustomsFees"] == null ? 0 : row["CustomsFees"]);
                        decimal? deliveryCost = Converter.Convert<decimal?>(row["DeliveryFee"] == null ? 0 : row["DeliveryFee"]);
                        decimal? deliveryCharges = Converter.Convert<decimal?>(row["DeliveryCharges"] == null ? 0 : row["DeliveryCharges"]);
                        decimal? packagingCost = Converter.Convert<decimal?>(row["PackagingFee"] == null ? 0 : row["PackagingFee"]);
                        decimal? inspectionFee = Converter.Convert<decimal?>(row["InspectionFee"] == null ? 0 : row["InspectionFee"]);
                        decimal? remotePlace = Converter.Convert<decimal?>(row["RemoteCost"] == null ? 0 : row["RemoteCost"]);
                        decimal? otherFees = Converter.Convert<decimal?>(row["OtherFee"] == null ? 0 : row["OtherFee"]);
                        decimal? costOfInsurance = Converter.Convert<decimal?>(row["Insurance"] == null ? 0 : row["Insurance"]);

                        // Same non-negative rule as Add. Here a failure also clears rows already
                        // copied from earlier lines of the sheet, so a partly loaded table never
                        // stays in the grid.
                        if (staticCost != null && staticCost < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.BaseFee")));
                            InitDataTable();
                            return;
                        }
                        if (customsFees != null && customsFees < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.CustomsFees")));
                            InitDataTable();
                            return;
                        }
                        if (deliveryCost != null && deliveryCost < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.DeliveryFee")));
                            InitDataTable();
                            return;
                        }
                        if (deliveryCharges != null && deliveryCharges < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.DeliveryCharges")));
                            InitDataTable();
                            return;
                        }
                        if (packagingCost != null && packagingCost < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.PackagingFee")));
                            InitDataTable();
                            return;
                        }
                        if (inspectionFee != null && inspectionFee < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.InspectionFee")));
                            InitDataTable();
                            return;
                        }
                        if (remotePlace != null && remotePlace < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat",Language.Get("Lang.RemoteCost")));
                            InitDataTable();
                            return;
                        }
                        if (otherFees != null && otherFees < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.OtherFee")));
                            InitDataTable();
                            return;
                        }
                        if (costOfInsurance != null && costOfInsurance < 0)
                        {
                            MessageBox.Show(Language.Get("Lang.Validate.InvalidFormat", Language.Get("Lang.Insurance")));
                            InitDataTable();
                            return;
                        }

                        // Imported rows start unchecked, so Del removes none of them until the
                        // user ticks them. Any null fee is stored as 0 in the grid.
                        newRow["IsSelected"] = false;
                        newRow["WAYBILL_NUM"] = Converter.Convert<string>(row["waybillNum"]);
                        newRow["BASE_FEE"] = staticCost == null ? 0 : staticCost;
                        newRow["CUSTOMS_FEES"] = customsFees == null ? 0 : customsFees;
                        newRow["PICK_FEE"] = deliveryCost == null ? 0 : deliveryCost;
                        newRow["SHIP_FEE"] = deliveryCharges == null ? 0 : deliveryCharges;
                        newRow["PACK_FEE"] = packagingCost == null ? 0 : packagingCost;
                        newRow["CHECK_FEE"] = inspectionFee == null ? 0 : inspectionFee;
                        newRow["REMOTE_FEE"] = remotePlace == null ? 0 : remotePlace;
                        newRow["OTHER_FEE"] = otherFees == null ? 0 : otherFees;
                        newRow["INSURANCE_FEE"] = costOfInsurance == null ? 0 : costOfInsurance;

                        // Starts as an empty dictionary, so a row with no waybill number skips the
                        // copy block below without a lookup.
                        Dictionary<string, object> sellerRow = new Dictionary<string, object>();
                        // Both an empty waybill and a waybill with no matching order get the same
                        // hint text, and the row is still added with its ID and client columns
                        // left empty.
                        if (waybillNum == null || waybillNum == "")
                        {
                            newRow["HINT_INFORMATION"] = Language.Get("Lang.HintInformation.5");
                        }
                        else
                        {
                            // Runs one query per sheet row to find the order by exact waybill
                            // number and join its client name. Single quotes in the waybill are
                            // doubled so the value stays inside the SQL string literal. For
                            // example, O'1 is sent as 'O''1'.
                            string sqlSeller = string.Format(@"
                                            SELECT
                                                T.ID AS ORDER_ID,
                                                T.WAYBILL_NUM AS WAYBILL_NUM,
                                                T.TOTAL_AMOUNT,
                                                T.CLIENT_ID,
                                                C.NAME AS CLIENT_NAME
                                                FROM T_ORDER T
                                                LEFT JOIN T_CLIENT C ON C.ID =T.CLIENT_ID
                                                WHERE T.WAYBILL_NUM = '{0}'", waybillNum.Replace("'", "''"));
                            sellerRow = DataRequest.QueryDictionary(sqlSeller, null, false);
                            if (sellerRow == null || sellerRow.Count == 0)
                            {
                                newRow["HINT_INFORMATION"] = Language.Get("Lang.HintInformation.5");
                            }
                        }

                        // The result is read by the column aliases in the query, so those aliases
                        // and these keys must stay in step.
                        if (sellerRow != null && sellerRow.Count > 0)
                        {
                            newRow["ID"] = Converter.Convert<long?>(sellerRow["ORDER_ID"]);
                            newRow["CLIENT_ID"] = Converter.Convert<long?>(sellerRow["CLIENT_ID"]);
                            newRow["CLIENT_NAME"] = Converter.Convert<string>(sellerRow["CLIENT_NAME"]);
                        }
                        // The row is added only after every field is set, so a conversion
                        // exception part way through leaves this row out before the catch clears
                        // the table.
                        DataTable.Rows.Add(newRow);

                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Language.Get("Lang.ExcelError") + ex.Message);
                    InitDataTable();
                }
            }
        }

        /// <summary>
        /// Lets the user save a copy of the blank import template shipped in the application folder
        /// under a localized file name, and optionally opens it. The suggested file name carries
        /// the current date in yyyyMMdd form.
        /// </summary>
        public void DownloadTemplate()
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();//表单
                sfd.Filter = "Excel文件|*.xls;*.xlsx";//过滤文件后缀
                sfd.RestoreDirectory = true;
                sfd.FileName = "ReceiptOrderFeeTep-" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)//判断用户是否选择保存
                {
                    // File.Copy without its overwrite flag fails when the target exists, so an
                    // existing file the user chose to replace is deleted first.
                    if (File.Exists(sfd.FileName))
                    {
                        File.Delete(sfd.FileName);
                    }
                    // The template is found next to the executable through the base directory. A
                    // missing template file makes File.Copy throw, which the catch reports.
                    string fileTemp = AppDomain.CurrentDomain.BaseDirectory + string.Format(@"\{0}", Language.Get("Lang.Template.3"));
                    File.Copy(fileTemp, sfd.FileName);
                    if (MessageBox.Show(Language.Get("Lang.DownloadCompletedOpenNow"), Language.Get("Lang.Title.Hint"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // Hands the saved path to the operating system, which opens it with
                        // whatever program is associated with the extension.
                        Process.Start(sfd.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Get("Lang.ExcelError") + ex.Message);
            }
        }

        /// <summary>
        /// Removes every row whose IsSelected box is checked.
        /// </summary>
        private void Del()
        {
            try
            {
                // Walks backwards because removing a row shifts the indexes of the rows after it.
                // Going forwards would skip the row that follows each removal.
                for (int i = DataTable.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = DataTable.Rows[i];
                    // If a value cannot be parsed as a boolean, bool.Parse throws. The catch shows
                    // the message, while rows already removed in this pass stay removed.
                    var isSelect = bool.Parse(row["IsSelected"].ToString());
                    if (isSelect)
                    {
                        DataTable.Rows.Remove(row);

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

    }
}
