/*
 * Edits the packing boxes of one order and the SKU lines inside each box, then sends all of them
 * to the server in one request. Query picks add or modify mode from OrderId and loads the box
 * rows. It also loads each box's cargo rows into SkuMap, keyed by packing number. Selecting a box
 * first stores the SKU table on screen back into SkuMap, then shows that box's cached table or
 * queries a new one. Add and Update both flush the table on screen, build a nested box/SKU list
 * with RealBoxItemData and post it as JSON; Add first looks up OrderId from a waybill or tracking
 * number. Export downloads a spreadsheet for OrderId and writes it to a file the user picks.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace TELREBEX.Client.ViewModels.service
{
    public class SupplierListAddWindowViewModel : NotificationObject
    {

        /// <summary>
        /// Query sets this to 2 for an existing order (modify mode) and to 1 for a new entry (add
        /// mode); nothing else in this class reads it.
        /// </summary>
        private int? _isUpdate;
        private int? _clientId;
        private string _clientName;
        /// <summary>
        /// Null before Query means a new entry, and Query then sets it to 0. Add replaces it with
        /// the id found by queryOrderId. Every box in the posted payload takes its orderId from
        /// here.
        /// </summary>
        private long? _orderId;
        private string _waybillNumber;
        private string _transportNumber;
        /// <summary>
        /// The one text the user types in add mode; queryOrderId matches it against both the
        /// waybill number and the tracking number.
        /// </summary>
        private string _waybillNumberOrTransportNumber;

        /// <summary>
        /// Box rows from t_real_packing_list plus an IsSelected column, bound to the box grid.
        /// </summary>
        private DataTable _itemRealBoxsData;
        private DataRowView _realBoxRow;

        /// <summary>
        /// The SKU table on screen, which is the same object as one of the tables held in SkuMap,
        /// so grid edits change the cached table directly.
        /// </summary>
        private DataTable _itemSKUData;
        private DataRowView _skuRow;

        /// <summary>
        /// Visibility strings for the add and modify buttons; both start collapsed, and Query shows
        /// at most one of them, depending on mode and permission.
        /// </summary>
        private string _isShowAdd = TELREBEX.Client.Models.VisibilityModel.COLLAPSED;
        private string _isShowModify = TELREBEX.Client.Models.VisibilityModel.COLLAPSED;

        /// <summary>
        /// Cache of SKU tables keyed by packing number, so that edits to a box's SKUs survive
        /// switching to another box. RealBoxItemData reads SKUs only from this map.
        /// </summary>
        public Dictionary<string, DataTable> _skuMap;

        /// <summary>
        /// Set by saveOldSkuItems from the BOX_NUM cell of the shown table's first row.
        /// </summary>
        private string _beforeBoxNum; //切换箱号的时候存储上一个箱号
        /// <summary>
        /// Visibility of the export button; Query shows it together with the add or modify button
        /// when the matching permission is held.
        /// </summary>
        public string _isExportCommand;
        /// <summary>
        /// Held as a string; Query sets "True" in add mode and "False" in modify mode.
        /// </summary>
        private string _isEnabled = "False";//当前录入栏不可以编辑

        //查询命令
        public DelegateCommand QueryCommand
        {
            get;
            private set;
        }

        //客户选择命令
        public DelegateCommand ClientCommand
        {
            get;
            private set;
        }

        //取消关闭
        public DelegateCommand<Window> CloseCommand
        {
            get;
            private set;
        }

        //新增行
        public DelegateCommand AddRealBoxsLineCommand
        {
            get;
            private set;
        }

        //删除行
        public DelegateCommand DeleteRealBoxsLineCommand
        {
            get;
            private set;
        }

        //新增行
        public DelegateCommand AddSKULineCommand
        {
            get;
            private set;
        }

        //删除行
        public DelegateCommand DeleteSKULineCommand
        {
            get;
            private set;
        }

        //修改
        public DelegateCommand<Window> UpdateCommand
        {
            get;
            private set;
        }

        //添加
        public DelegateCommand<Window> AddCommand
        {
            get;
            private set;
        }

        public DelegateCommand SkuClickCommand
        {
            get;
            private set;
        }

        public DelegateCommand BoxClickCommand
        {
            get;
            private set;
        }

        public DelegateCommand ExportCommand { get; private set; }

        public int? IsUpdate
        {
            get
            {
                return _isUpdate;
            }
            set
            {
                this._isUpdate = value;
                this.RaisePropertyChanged("IsUpdate");
            }
        }

        public int? ClientId
        {
            get
            {
                return _clientId;
            }
            set
            {
                this._clientId = value;
                this.RaisePropertyChanged("ClientId");
            }
        }

        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                this._clientName = value;
                this.RaisePropertyChanged("ClientName");
            }
        }

        public long? OrderId
        {
            get
            {
                return _orderId;
            }
            set
            {
                this._orderId = value;
                this.RaisePropertyChanged("OrderId");
            }
        }

        public string WaybillNumber
        {
            get
            {
                return _waybillNumber;
            }
            set
            {
                this._waybillNumber = value;
                this.RaisePropertyChanged("WaybillNumber");
            }
        }

        public string TransportNumber
        {
            get
            {
                return _transportNumber;
            }
            set
            {
                this._transportNumber = value;
                this.RaisePropertyChanged("TransportNumber");
            }
        }

        public string WaybillNumberOrTransportNumber
        {
            get
            {
                return _waybillNumberOrTransportNumber;
            }
            set
            {
                this._waybillNumberOrTransportNumber = value;
                this.RaisePropertyChanged("WaybillNumberOrTransportNumber");
            }
        }

        public DataTable ItemRealBoxsData
        {
            get
            {
                return _itemRealBoxsData;
            }
            set
            {
                this._itemRealBoxsData = value;
                this.RaisePropertyChanged("ItemRealBoxsData");
            }
        }

        public DataRowView RealBoxRow
        {
            get
            {
                return _realBoxRow;
            }
            set
            {
                this._realBoxRow = value;
                this.RaisePropertyChanged("RealBoxRow");
            }
        }

        public DataTable ItemSKUData
        {
            get
            {
                return _itemSKUData;
            }
            set
            {
                this._itemSKUData = value;
                this.RaisePropertyChanged("ItemSKUData");
            }
        }

        public DataRowView SkuRow
        {
            get
            {
                return _skuRow;
            }
            set
            {
                this._skuRow = value;
                this.RaisePropertyChanged("SkuRow");
            }
        }

        public Dictionary<string, DataTable> SkuMap
        {
            get
            {
                return _skuMap;
            }
            set
            {
                this._skuMap = value;
                this.RaisePropertyChanged("SkuMap");
            }
        }

        public string BeforeBoxNum
        {
            get
            {
                return _beforeBoxNum;
            }
            set
            {
                this._beforeBoxNum = value;
                this.RaisePropertyChanged("BeforeBoxNum");
            }
        }

        public string IsShowAdd
        {
            get
            {
                return _isShowAdd;
            }
            set
            {
                this._isShowAdd = value;
                this.RaisePropertyChanged("IsShowAdd");
            }
        }

        public string IsShowModify
        {
            get
            {
                return _isShowModify;
            }
            set
            {
                this._isShowModify = value;
                this.RaisePropertyChanged("IsShowModify");
            }
        }


        public string IsExportCommand
        {
            get
            {
                return _isExportCommand;
            }
            set
            {
                this._isExportCommand = value;
                this.RaisePropertyChanged("IsExportCommand");
            }
        }

        public string IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                this._isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }


        /**
       * 初始化方法
       */
        public SupplierListAddWindowViewModel()
        {
            // The field has no initializer, so the map is created here; Query, ClickBoxLine and
            // the save methods index into it without a null check.
            if (SkuMap == null)
            {
                SkuMap = new Dictionary<string, DataTable>();
            }

            this.QueryCommand = new DelegateCommand(this.Query);
            this.AddCommand = new DelegateCommand<Window>(this.Add);
            this.UpdateCommand = new DelegateCommand<Window>(this.Update);
            this.CloseCommand = new DelegateCommand<Window>(CloseWindown);
            this.AddRealBoxsLineCommand = new DelegateCommand(this.AddRealBoxsLine);
            this.DeleteRealBoxsLineCommand = new DelegateCommand(this.DeleteRealBoxsLine);
            this.AddSKULineCommand = new DelegateCommand(this.AddSKULine);
            this.DeleteSKULineCommand = new DelegateCommand(this.DeleteSKULine);
            this.BoxClickCommand = new DelegateCommand(this.ClickBoxLine);
            this.ExportCommand = new DelegateCommand(this.Export);
        }

        private void Query()
        {
            try
            {
                // If the login settings have no permission dictionary, all three buttons stay
                // collapsed and no data is loaded. The checks themselves go through UserPermition,
                // not through this dictionary.
                LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
                IDictionary<string, bool> permission = loginSetting.Permission;

                // Reset all visibilities before choosing the mode, so a repeated Query does not
                // leave an earlier button showing.
                IsShowAdd = VisibilityModel.COLLAPSED;
                IsShowModify = VisibilityModel.COLLAPSED;
                IsExportCommand = VisibilityModel.COLLAPSED;

                if (permission == null)
                {
                    return;
                }
                // An existing OrderId means modify mode, with the input row locked. A null OrderId
                // means add mode, with the input row editable.
                if (OrderId != null)
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateSupplierList")))
                    {
                        IsShowModify = VisibilityModel.VISIBLE;
                        IsExportCommand = VisibilityModel.VISIBLE;
                    }
                    IsEnabled = "False";
                    IsUpdate = 2;
                }
                else
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddSupplierList")))
                    {
                        IsShowAdd = VisibilityModel.VISIBLE;
                        IsExportCommand = VisibilityModel.VISIBLE;
                    }
                    IsEnabled = "True";
                    IsUpdate = 1;
                    // In add mode OrderId becomes 0, so the box query below filters on order_id =
                    // 0 instead of an empty value.
                    OrderId = 0;
                }

                // A null status is read as 1, and ordering by id keeps the box rows in a stable
                // order between loads.
                string realBoxSql = string.Format(@"select   pl.id,
                                                       pl.order_id,
                                                       pl.packing_no,
                                                       pl.weight,
                                                       pl.length,
                                                       pl.width,
                                                       pl.height,
                                                       o.waybill_num,
                                                       o.tracking_num,
                                                       nvl(pl.status,1) as status
                                                  from t_real_packing_list pl
                                                    left join t_order o on o.id=pl.order_id
                                                 where 1=1
                                                   and pl.order_id = {0} order by pl.id ", OrderId);
                // The added IsSelected column is what DeleteRealBoxsLine checks to find the rows
                // to remove.
                ItemRealBoxsData = DataRequest.Query(realBoxSql, DataColumnUtils.IsSelectedDefaultFalse);
                if (ItemRealBoxsData != null && ItemRealBoxsData.Rows.Count > 0)
                {
                    // Every box row carries the same joined order columns, so the first row is
                    // enough to fill the order id and the two numbers.
                    DataRow firstRow = ItemRealBoxsData.Rows[0];/*第一行数据*/
                    OrderId = Converter.Convert<long?>(firstRow["ORDER_ID"]);
                    WaybillNumber = Converter.Convert<string>(firstRow["WAYBILL_NUM"]);
                    TransportNumber = Converter.Convert<string>(firstRow["TRACKING_NUM"]);

                    // Walks from the last box to the first. Each querySkuByBoxId call replaces
                    // ItemSKUData, so the first box's SKUs end up on screen. Example: boxes with
                    // ids 5 and 7 are queried as 7 then 5, which leaves box 5 shown and both
                    // tables cached.
                    for (int i = ItemRealBoxsData.Rows.Count - 1; i >= 0; --i)
                    {
                        DataRow row = ItemRealBoxsData.Rows[i];
                        int? id = Converter.Convert<int?>(row["ID"] == null ? null : row["ID"]);
                        // Rows whose ID does not convert to a number get no SKU query and no cache
                        // entry.
                        if (id == null)
                        {
                            continue;
                        }
                        string boxNum = Converter.Convert<string>(row["PACKING_NO"] == null ? null : row["PACKING_NO"]);
                        querySkuByBoxId(id, boxNum);
                    }
                }
                else
                {
                    // With no boxes, this still loads a table with the SKU columns for box 0. Its
                    // box number is empty, so nothing is cached.
                    querySkuByBoxId(0, "");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Loads one box's cargo rows, adds a BOX_NUM column filled with boxNum and an IsSelected
        /// column, and makes the result the table on screen. If the query throws, a message is
        /// shown and ItemSKUData keeps its previous table.
        /// </summary>
        private void querySkuByBoxId(int? boxId, string boxNum)
        {
            try
            {
                string skuQuerySql = $@"
                        SELECT
                            ID,
                            PACKING_LIST_ID,
                            SKU,
                            ACTUAL_QUANTITY
                            FROM T_CARGO
                            WHERE PACKING_LIST_ID = '{boxId}'
                        ";
                ItemSKUData = DataRequest.Query(skuQuerySql, new DataColumn[] { DataColumnUtils.Create("BOX_NUM", boxNum), DataColumnUtils.IsSelectedDefaultFalse });
                // An empty box number is not cached, because the key "" would be shared by every
                // box that has no number.
                if (!string.IsNullOrEmpty(boxNum))
                {
                    SkuMap[boxNum] = ItemSKUData;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return;
            }
        }

        /**
 * 关闭窗口
 */
        public void CloseWindown(Window win)
        {
            // Setting DialogResult closes the modal dialog and tells the caller that nothing was
            // saved.
            win.DialogResult = false;
        }

        /**
         * 修改
         */
        private void Update(Window win)
        {
            try
            {
                // The table on screen is stored in SkuMap first, because RealBoxItemData reads SKU
                // rows only from the map.
                saveOldSkuItems();

                List<object> realData = RealBoxItemData();

                string dataStr = Newtonsoft.Json.JsonConvert.SerializeObject(realData);
                //修改数据库
                Result<int?> result = DataRequest.Post<int?>("/order/supplierList/update", dataStr, 60000, true);
                // Only a "success" status closes the dialog with DialogResult true. Otherwise the
                // server message is shown and the dialog stays open so the data can be corrected.
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.UpdateFailed") + " " + result.Message);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Returns the order id for the typed waybill or tracking number, or null after showing a
        /// message. Callers treat null as "stop".
        /// </summary>
        private long? queryOrderId()
        {
            if (string.IsNullOrEmpty(WaybillNumberOrTransportNumber))
            {
                MessageBox.Show(Language.Get("Lang.SupplierList.Msg1"));
                return null;
            }
            // The input is trimmed, upper-cased and has its single quotes doubled before use in
            // the string literals. For example, " ab'1 " becomes "AB''1", and the same value is
            // compared with both columns.
            string num = WaybillNumberOrTransportNumber.Trim().ToUpper().Replace("'", "''");
            string selectSql = string.Format("select o.id as order_id from t_order o where o.waybill_num = '{0}' or o.tracking_num = '{1}'", num, num);
            Dictionary<string, object> orderDic = DataRequest.QueryDictionary(selectSql);
            // An empty or null result and a null ORDER_ID both show the same "not found" message
            // and return null.
            if (orderDic == null || orderDic.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.SupplierList.Msg2", WaybillNumberOrTransportNumber));
                return null;
            }
            long? orderId = Converter.Convert<long?>(orderDic["ORDER_ID"]);
            if (orderId == null)
            {
                MessageBox.Show(Language.Get("Lang.SupplierList.Msg2", WaybillNumberOrTransportNumber));
                return null;
            }
            return orderId;
        }


        /**
         * 添加
         */
        public void Add(Window win)
        {
            try
            {
                long? orderId = queryOrderId();
                if (orderId == null)
                {
                    // queryOrderId has already shown why it failed, so the method just returns and
                    // nothing is posted.
                    return;
                }
                // OrderId must be set before RealBoxItemData runs, because every box item reads
                // orderId from this property.
                OrderId = orderId;

                saveOldSkuItems();

                List<object> realData = RealBoxItemData();

                string dataStr = Newtonsoft.Json.JsonConvert.SerializeObject(realData);
                //修改数据库
                Result<int?> result = DataRequest.Post<int?>("/order/supplierList/update", dataStr, 60000, true);
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /**
 * 箱子新增行
 */
        public void AddRealBoxsLine()
        {
            // ItemRealBoxsData must already be loaded by Query; the new row starts with empty
            // cells and has no SKU entry in SkuMap until the box is selected and SKUs are added.
            DataRow newrow = ItemRealBoxsData.NewRow();
            ItemRealBoxsData.Rows.Add(newrow);
        }

        /**
        * 箱子删除行
        */
        public void DeleteRealBoxsLine()
        {
            int rowCount = ItemRealBoxsData.Rows.Count;
            // Walks backwards so that RemoveAt(i) never shifts a row that has not been visited
            // yet.
            for (int i = rowCount - 1; i >= 0; i--)
            {
                DataRow row = ItemRealBoxsData.Rows[i];
                // Matches only when the cell holds the string "True".
                if (row["IsSelected"].Equals("True"))
                {
                    string packingNo = Converter.Convert<string>(row["PACKING_NO"]);
                    if (!string.IsNullOrEmpty(packingNo))
                    {
                        // Drops the deleted box's cached SKUs. If the table on screen belongs to
                        // that box, judged by its first row's BOX_NUM, the table is cleared too.
                        SkuMap.Remove(packingNo);
                        if (ItemSKUData != null && ItemSKUData.Rows.Count > 0)
                        {
                            string boxNum = Converter.Convert<string>(ItemSKUData.Rows[0]["BOX_NUM"]);
                            if (packingNo.Equals(boxNum))
                            {
                                ItemSKUData = null;
                            }
                        }
                    }
                    // Clears the selection when the deleted row is the selected box, so AddSKULine
                    // cannot attach SKUs to a removed box.
                    if (RealBoxRow != null && !string.IsNullOrWhiteSpace(packingNo) && packingNo.Equals(Converter.Convert<string>(RealBoxRow["PACKING_NO"])))
                    {
                        RealBoxRow = null;
                    }
                    ItemRealBoxsData.Rows.RemoveAt(i);
                }
            }
        }

        /**
         * sku新增行
         */
        public void AddSKULine()
        {
            // A SKU line needs both a selected box and a loaded SKU table; otherwise a message is
            // shown and nothing is added.
            if (ItemSKUData == null || RealBoxRow == null)
            {
                MessageBox.Show(Language.Get("Lang.Msg.packageMsg11"));
                return;
            }
            string boxNum = Converter.Convert<string>(RealBoxRow["PACKING_NO"]);
            DataRow newrow = ItemSKUData.NewRow();
            // Each SKU row carries its box number, because saveOldSkuItems and DeleteRealBoxsLine
            // read the box number from the table's first row.
            newrow["BOX_NUM"] = boxNum;
            ItemSKUData.Rows.Add(newrow);
        }

        public void DeleteSKULine()
        {
            // Selected rows are collected first and removed afterwards, because removing rows
            // while a foreach enumerates Rows would throw.
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in ItemSKUData.Rows)
            {
                if (row["IsSelected"].Equals("True"))
                {
                    rows.Add(row);
                }
            }

            foreach (DataRow row in rows)
            {
                ItemSKUData.Rows.Remove(row);
            }
        }

        /**
        * 切换箱子前，保存当前的箱子商品数据
        */
        private void saveOldSkuItems()
        {
            // A table with no rows has no BOX_NUM to use as a key, so nothing is stored for it.
            if (ItemSKUData != null && ItemSKUData.Rows.Count > 0)
            {
                BeforeBoxNum = ItemSKUData.Rows[0]["BOX_NUM"].ToString();
                // Removing before adding replaces an existing entry; Dictionary.Add on its own
                // would throw on a duplicate key.
                SkuMap.Remove(BeforeBoxNum);
                SkuMap.Add(BeforeBoxNum, ItemSKUData);
            }
        }

        public void ClickBoxLine()
        {
            try
            {
                if (RealBoxRow == null)
                {
                    return;
                }
                // The table of the box being left is saved first, so its edits are in SkuMap
                // before ItemSKUData is replaced.
                saveOldSkuItems();
                //新的箱号 从来没有被查询显示过
                string newBoxNum = Converter.Convert<string>(RealBoxRow.Row["PACKING_NO"]);
                int? newBoxId = Converter.Convert<int?>(RealBoxRow.Row["ID"] == null ? 0 : RealBoxRow.Row["ID"]);
                // A box without a packing number gets a fresh, uncached table for box 0.
                if (string.IsNullOrEmpty(newBoxNum))
                {
                    querySkuByBoxId(0, newBoxNum);
                    return;
                }
                // A cached table is reused, so unsaved edits come back. For example, clicking box
                // B1 a second time shows the edited table from the cache instead of querying
                // again.
                if (SkuMap.ContainsKey(newBoxNum))
                {
                    ItemSKUData = SkuMap[newBoxNum];
                }
                // The box is queried when it is not cached or its cached entry is null;
                // querySkuByBoxId then caches the result under newBoxNum.
                if (!SkuMap.ContainsKey(newBoxNum) || ItemSKUData == null)
                {
                    querySkuByBoxId(newBoxId, newBoxNum);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Builds the payload with one object per box row, holding its id, orderId, packing number,
        /// weight and dimensions, plus a skus list taken from SkuMap under that packing number. A
        /// box with no map entry is sent with an empty skus list.
        /// </summary>
        private List<object> RealBoxItemData()
        {
            List<object> realData = new List<object>();

            foreach (DataRow row in ItemRealBoxsData.Rows)
            {
                var skuList = new List<object>();

                if (SkuMap.ContainsKey(row["PACKING_NO"].ToString()))
                {
                    var skuData = SkuMap[row["PACKING_NO"].ToString()];
                    if (skuData != null && skuData.Rows.Count > 0)
                    {
                        foreach (DataRow item in skuData.Rows)
                        {
                            var skuItem = new
                            {
                                id = item["ID"] == null ? null : item["ID"],
                                packingListId = item["PACKING_LIST_ID"] == null ? null : item["PACKING_LIST_ID"],
                                sku = item["SKU"] == null ? null : item["SKU"].ToString().ToUpper(),
                                actualQuantity = item["ACTUAL_QUANTITY"] == null ? "0" : item["ACTUAL_QUANTITY"]
                            };
                            // SKU rows with an empty code are left out; an example is a blank line
                            // added by AddSKULine and never filled in.
                            if (!string.IsNullOrEmpty(skuItem.sku))
                            {
                                skuList.Add(skuItem);
                            }
                        }
                    }
                }

                var boxItem = new
                {
                    id = row["ID"] == null ? null : row["ID"],
                    orderId = OrderId,
                    packingNo = row["PACKING_NO"] == null ? "" : row["PACKING_NO"].ToString(),
                    weight = row["WEIGHT"] == null ? "0" : row["WEIGHT"],
                    length = row["LENGTH"] == null ? "0" : row["LENGTH"],
                    width = row["WIDTH"] == null ? "0" : row["WIDTH"],
                    height = row["HEIGHT"] == null ? "0" : row["HEIGHT"],
                    skus = skuList
                };
                realData.Add(boxItem);
            }

            return realData;
        }

        private void Export()
        {
            try
            {
                // On success, the server returns the spreadsheet as a base64 string in Data. Any
                // other status shows the failure message and opens no dialog.
                Result<object> result = DataRequest.Post<object>("/order/downloadExecl/" + OrderId, "", 60000, true);
                if (result.Status == "success")
                {
                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                    dlg.Filter = Language.Get("Lang.characters.3");
                    dlg.RestoreDirectory = true;
                    dlg.FileName = "OrderSupplierListData.xlsx";
                    // If the user cancels the save dialog, nothing is written.
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string base64 = (string)result.Data;
                        byte[] data = System.Convert.FromBase64String(base64);
                        // An existing file at the chosen path is deleted first, then the decoded
                        // bytes are written in its place.
                        if (System.IO.File.Exists(dlg.FileName))
                        {
                            System.IO.File.Delete(dlg.FileName);
                        }
                        System.IO.File.WriteAllBytes(dlg.FileName, data);
                        if (System.Windows.MessageBox.Show(Language.Get("Lang.DownloadCompletedOpenNow"), Language.Get("Lang.Title.Hint"), System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                        {
                            // Opens the saved file only if the user answers Yes to the prompt.
                            System.Diagnostics.Process.Start(dlg.FileName);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
