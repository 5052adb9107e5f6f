/*
 * Query loads the order's boxes into BoxNumsList, selects the first one and loads its SKU rows.
 * ClickBoxNum then shows the selected box's rows: it takes them from SkuDictionary when a
 * non-empty table is already there and queries otherwise. ItemSKUData is the one table the grid
 * sees, and every load also stores it in SkuDictionary. Add will not run until at least one box
 * has been loaded; it then asks for confirmation with a list of SKUs whose declared and scanned
 * totals differ, and on Yes posts the clearance confirmation followed by an optional tracking
 * entry. OrderId must be set before Query.
 */
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Operate;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{

    /// <summary>
    /// Dialog for checking scanned SKU quantities box by box, then confirming the clearance. Tables
    /// already loaded for the queried order are cached per packing number.
    /// </summary>
    internal class ConfirmationOrderWindowViewModel : NotificationObject
    {

        #region Binding Fields

        private string _typeMode;
        private long? _orderId;
        private BoxNumItem _selectBoxItem;
        private ObservableCollection<BoxNumItem> _boxNumsList;
        private DataTable _itemSKUData;
        /// <summary>
        /// Keyed by packing number. It is filled only through QuerySkuItemsByPackingId and emptied
        /// when Query runs for a valid order id.
        /// </summary>
        private Dictionary<string, DataTable> _skuDictionary;

        #endregion


        #region Binding Properties

        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand<Window> CheckConfirmCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }
        /// <summary>
        /// Runs ClickBoxNum, which takes no parameter and reads SelectBoxItem, so the binding must
        /// update SelectBoxItem before the command fires.
        /// </summary>
        public DelegateCommand ClickListCommand { get; private set; }

        public string TypeMode
        {
            get { return _typeMode; }
            set
            {
                _typeMode = value;
                RaisePropertyChanged("TypeMode");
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
                _orderId = value;
                RaisePropertyChanged("OrderId");
            }
        }

        public BoxNumItem SelectBoxItem
        {
            get { return _selectBoxItem; }
            set
            {
                _selectBoxItem = value;
                RaisePropertyChanged("SelectBoxItem");
            }
        }
        public ObservableCollection<BoxNumItem> BoxNumsList
        {
            get { return _boxNumsList; }
            set
            {
                _boxNumsList = value;
                RaisePropertyChanged("BoxNumsList");
            }
        }






        public DataTable ItemSKUData
        {
            get { return _itemSKUData; }
            set
            {
                _itemSKUData = value;
                RaisePropertyChanged("ItemSKUData");
            }
        }

        public Dictionary<string, DataTable> SkuDictionary
        {
            get { return _skuDictionary; }
            set
            {
                _skuDictionary = value;
                RaisePropertyChanged("SkuDictionary");
            }
        }


        #endregion

        #region  Constructer
        public ConfirmationOrderWindowViewModel()
        {

            // Gives ItemSKUData its columns before any query, so the grid has a shape while it is
            // empty. The dictionary is still null at this point, so the check below always creates
            // it.
            initDataTable();
            if (SkuDictionary == null)
            {
                SkuDictionary = new Dictionary<string, DataTable>();
            }
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
            CheckConfirmCommand = new DelegateCommand<Window>(Add);
            ClickListCommand = new DelegateCommand(ClickBoxNum);
            BoxNumsList = new ObservableCollection<BoxNumItem>();
        }

        #endregion




        public void CloseWindown(Window win)
        {
            // Setting DialogResult closes a window opened with ShowDialog and reports false to the
            // caller.
            win.DialogResult = false;
        }

        /// <summary>
        /// 清关确认
        /// </summary>
        public void Add(Window win)
        {
            try
            {
                // An empty cache means no box's SKU rows have been loaded, for example because
                // Query was never run or the order has no boxes, so confirmation is refused.
                if (SkuDictionary == null || SkuDictionary.Count == 0)
                {
                    MessageBox.Show(Language.Get("Lang.Msg.CheckOrderMsg6"));
                    return;
                }
                // Info queries the database itself, so the prompt covers every box of the order,
                // not just the ones cached here.
                string info = Info(OrderId);
                // Choosing No returns without any request, and the dialog stays open.
                if (MessageBox.Show(info, Language.Get("Lang.Title.Hint"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // A null OrderId is sent as an empty string. A null result throws on Status
                    // and is caught by the outer handler, which shows only the exception text.
                    var result = DataRequest.Post<int?>("/order/clearanceConfirmation", OrderId.ToString(), 60000, true);
                    if (result.Status == "success")
                    {
                        CheckBoxsPage BoxsPage = new CheckBoxsPage();
                        if ((TypeMode != null))
                        {
                            (BoxsPage.DataContext as CheckBoxsPageViewModel).TypeMode = "";
                        }

                        // As in the weighing dialog, each early exit still counts as a successful
                        // save. Only an "INVENTORY" rule with AutoAdd true adds a tracking entry,
                        // and a failure of it is shown on its own.
                        var orderAutoTracks = DataCache.OrderAutoTrack;
                        if (orderAutoTracks == null)
                        {
                            Toast.Show(Language.Get("Lang.SaveSuccess"));
                            win.DialogResult = true;
                            return;
                        }
                        // The first rule with Action INVENTORY decides; status 12 in the payload
                        // is sent as written.
                        var model = orderAutoTracks.Find(o => "INVENTORY".Equals(o.Action));
                        if (model == null)
                        {
                            Toast.Show(Language.Get("Lang.SaveSuccess"));
                            win.DialogResult = true;
                            return;
                        }
                        if (model.AutoAdd == null || !model.AutoAdd.Value)
                        {
                            Toast.Show(Language.Get("Lang.SaveSuccess"));
                            win.DialogResult = true;
                            return;
                        }
                        var data = new
                        {
                            orderId = OrderId,
                            trackingAlias = model.TrackingAlias,
                            trackingName = model.TrackingName,
                            status = 12
                        };
                        var parameters = JsonConvert.SerializeObject(data);
                        try
                        {
                            var result1 = DataRequest.Post<int?>("/tracking/add", parameters, 60000, true);
                            // A null tracking response shows nothing.
                            if (result1 != null && result1.Status != "success")
                            {
                                MessageBox.Show(Language.Get("Lang.AutoAddTrackFailed") + result1.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(Language.Get("Lang.AutoAddTrackFailed") + ex.Message);
                        }


                        Toast.Show(Language.Get("Lang.SaveSuccess"));
                        win.DialogResult = true;

                    }
                    else
                    {
                        // The window stays open after a failed confirmation.
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    }

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

        }

        private string Info(long? orderId)
        {
            string info = "";
            // Sums every cargo row of the order's packing lists per SKU, with missing quantities
            // as 0, and keeps only SKUs whose declared and scanned totals differ. Example: SKU A
            // with 4 declared and 4 scanned in box B1 and 6 declared and 5 scanned in box B2 gives
            // 10 against 9, so A is listed with packing numbers B1 and B2, which wm_concat joins
            // in no set order.
            string sql = string.Format(@" select ccc.sku,
         ccc.sum_quantity,
         ccc.sum_actual_quantity,
         ccc.packing_no_list from (select cc.sku,
                                     sum(cc.quantity) as sum_quantity,
                                     sum(cc.actual_quantity) as sum_actual_quantity,
                                     wm_concat(cc.packing_no) as packing_no_list
                                from (select c.packing_list_id,
                                             c.sku,
                                             nvl(c.quantity, 0) as quantity,
                                             nvl(c.actual_quantity, 0) as actual_quantity,
                                             pl.packing_no
                                        from t_cargo c
                                        left join t_packing_list pl
                                          on pl.id = c.packing_list_id

                                       where pl.order_id = {0}

                                      ) cc
                               group by cc.sku)  ccc where ccc.sum_quantity <> ccc.sum_actual_quantity
                                                    ", orderId);

            // Unlike the grid queries, no selection column is passed here.
            var dt = DataRequest.Query(sql);

            if (dt != null && dt.Rows.Count > 0)
            {
                // Each mismatched SKU adds one formatted line and a line break. Msg2 is always
                // appended, so when nothing mismatches the prompt holds only Msg2.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    var sku = Converter.Convert<string>(dr["SKU"]);
                    var sumQuantity = Converter.Convert<string>(dr["SUM_QUANTITY"] == null ? 0 : dr["SUM_QUANTITY"]);
                    var sumActualQuantity = Converter.Convert<string>(dr["SUM_ACTUAL_QUANTITY"] == null ? 0 : dr["SUM_ACTUAL_QUANTITY"]);
                    var packingNoList = Converter.Convert<string>(dr["PACKING_NO_LIST"]);


                    info +=
                          Language.Get("Lang.WeightingInformationTips.Msg1", sku, sumQuantity, sumActualQuantity, packingNoList);

                    info += "\n\r";
                }
            }

            info += Language.Get("Lang.WeightingInformationTips.Msg2");


            return info;
        }

        public void ClickBoxNum()
        {
            try
            {

                // Without a selection nothing is shown or queried.
                if (SelectBoxItem == null)
                {

                    return;
                }

                // Trace: an empty cache, or a packing number not yet cached, queries the box; a
                // cached table with rows is shown as it is; a cached table that is null or empty
                // is queried again, so an empty box is re-read on every click. Cached rows are not
                // refreshed until Query clears the cache.
                if (SkuDictionary == null || SkuDictionary.Count == 0)
                {
                    QuerySkuItemsByPackingId(SelectBoxItem.BoxNumId, SelectBoxItem.BoxNum);
                    return;
                } 
                if (SkuDictionary.ContainsKey(SelectBoxItem.BoxNum))
                {
                    ItemSKUData = SkuDictionary[SelectBoxItem.BoxNum];
                    if (ItemSKUData == null || ItemSKUData.Rows.Count == 0)
                    {
                        QuerySkuItemsByPackingId(SelectBoxItem.BoxNumId, SelectBoxItem.BoxNum);
                        return;
                    }

                }
                else
                {
                    QuerySkuItemsByPackingId(SelectBoxItem.BoxNumId, SelectBoxItem.BoxNum);
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            try
            {
                // A missing or non-positive id returns before the cache is cleared, so the
                // previous order's boxes and tables stay.
                if (OrderId == null || OrderId <= 0)
                {

                    return;
                }
                string sql = string.Format(@"select
                                                   pl.id,
                                                   pl.packing_no,
                                                   pl.status
                                                   from t_packing_list pl
                                                   where 1=1 and pl.status <> 0
                                                    and pl.order_id = {0}
                                                    order by pl.id
                                                    ", OrderId);
                // Boxes with status 0 are skipped and the rest come in id order, which sets the
                // list order and decides which box is chosen first.
                var boxTable = DataRequest.Query(sql);
                // The loaded SKU tables belong to the previous order.
                SkuDictionary.Clear();
                // If the order has no boxes, the box list and the SKU grid are emptied.
                if (boxTable == null || boxTable.Rows.Count == 0)
                {
                    BoxNumsList = new ObservableCollection<BoxNumItem>();
                    initDataTable();

                    return;
                }

                // analyticData builds BoxNumsList in the table's row order, so item 0 and row 0
                // describe the same box.
                analyticData(boxTable);
                var id = Converter.Convert<long?>(boxTable.Rows[0]["ID"]);
                var packingNo = Converter.Convert<string>(boxTable.Rows[0]["PACKING_NO"]);
                // Selecting the first box and loading its SKUs puts one entry in the cache, which
                // is what Add checks for. Setting BoxNum and BoxNumId again writes back the values
                // analyticData already gave this item.
                SelectBoxItem = BoxNumsList[0];
                SelectBoxItem.BoxNum = packingNo;
                SelectBoxItem.BoxNumId = id;
                QuerySkuItemsByPackingId(id, packingNo);



            }
            catch (Exception ex)
            {

                // Errors from the box query are shown here; QuerySkuItemsByPackingId catches and
                // shows its own errors.
                MessageBox.Show(ex.Message);
            }


        }


        private void analyticData(DataTable boxTable)
        {
            // A new collection is assigned rather than the old one cleared, so a single change
            // notification swaps the whole list. SelectBoxItem still refers to an item of the old
            // list until Query sets it.
            BoxNumsList = new ObservableCollection<BoxNumItem>();
            foreach (DataRow dr in boxTable.Rows)
            {


                string packingno = Converter.Convert<string>(dr["PACKING_NO"]);
                long? id = Converter.Convert<long?>(dr["ID"]);
                int? status = Converter.Convert<int?>(dr["STATUS"]);

                var boxNumItem = new BoxNumItem();
                boxNumItem.BoxNum = packingno;
                boxNumItem.BoxNumId = id;
                boxNumItem.BoxNumStatus = status;
                BoxNumsList.Add(boxNumItem);
            }

        }

        /// <summary>
        /// Loads one box's SKUs and stores them under its packing number, replacing any earlier
        /// table so the cache holds the latest query. row_status is 2 when the declared quantity
        /// differs from the scanned quantity, with a missing quantity or scan counted as 0. Single quotes in
        /// the packing number are doubled so the text stays inside the SQL literal. A null boxNum
        /// makes the dictionary call throw, and the catch below only shows the error.
        /// </summary>
        private void QuerySkuItemsByPackingId(long? packingId, string boxNum)
        {

            try
            {
                string sql = string.Format(@"select c.id,
                                               c.packing_list_id,
                                               c.sku,
                                               c.name,
                                               pl.packing_no as box_num,
                                               nvl(c.quantity,0) as quantity,
                                                 (case when nvl(c.quantity,0) <> nvl(c.actual_quantity,0) then 2 else 1 end) as row_status,
                                               nvl(c.actual_quantity,0)as actual_quantity
                                               from t_cargo c
                                            left join t_packing_list pl on pl.id =  c.packing_list_id
                                         where c.packing_list_id =  {0} and  pl.packing_no ='{1}' ", packingId, (boxNum ?? "").Replace("'", "''"));
                // ItemSKUData is replaced before caching, so the grid shows the new rows even if
                // the cache update then throws. If the query itself throws, both the grid and the
                // cache keep their old contents.
                ItemSKUData = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                // Remove followed by Add has the same effect as assigning through the indexer: one
                // entry per packing number.
                if (SkuDictionary.ContainsKey(boxNum))
                {
                    SkuDictionary.Remove(boxNum);
                    SkuDictionary.Add(boxNum, ItemSKUData);
                }
                else
                {
                    SkuDictionary.Add(boxNum, ItemSKUData);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }


        }

        private void initDataTable()
        {

            // The columns follow the SKU query's select list without ROW_STATUS. The first column
            // is the same DataColumnUtils member that the grid queries pass to DataRequest.Query.
            ItemSKUData = new DataTable();

            ItemSKUData.Columns.AddRange(new DataColumn[]
            {
                  DataColumnUtils.IsSelectedDefaultFalse,
                DataColumnUtils.Create("PACKING_LIST_ID"),
                DataColumnUtils.Create("BOX_NUM", ""),
                DataColumnUtils.Create("ID"),
                DataColumnUtils.Create("SKU",""),
                DataColumnUtils.Create("NAME",""),
                DataColumnUtils.Create("QUANTITY"),
                DataColumnUtils.Create("ACTUAL_QUANTITY")
            });
        }

        /// <summary>
        /// One box in BoxNumsList: BoxNum is the packing number used as the cache key, BoxNumId is
        /// the packing list id used in the SKU query, and BoxNumStatus holds the list's status
        /// value.
        /// </summary>
        public class BoxNumItem:Selectable
        {

            private string _boxNum;
            public string BoxNum
            {
                get { return _boxNum; }
                set
                {
                    _boxNum = value;
                    RaisePropertyChanged("BoxNum");
                }
            }

            private int? _boxNumStatus;
            public int? BoxNumStatus
            {
                get { return _boxNumStatus; }
                set
                {
                    _boxNumStatus = value;
                    RaisePropertyChanged("BoxNumStatus");
                }
            }

            private long? _boxNumId;
            public long? BoxNumId
            {
                get { return _boxNumId; }
                set
                {
                    _boxNumId = value;
                    RaisePropertyChanged("BoxNumId");
                }
            }

         
        }

      
    }
}
