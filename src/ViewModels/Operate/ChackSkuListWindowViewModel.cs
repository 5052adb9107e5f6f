/*
 * Builds a per-SKU comparison for one order between its cargo on T_PACKING_LIST and on
 * T_PACKING_LIST_PRE, and exposes it as a bindable table. The caller sets OrderId and runs
 * QueryCommand. Query sends one SQL statement through DataRequest.Query and replaces DataTable,
 * and the change notification refreshes a bound grid. CloseCommand closes the window passed as the
 * command parameter.
 */
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Operate;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Data;

using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{
    public class ChackSkuListWindowViewModel : NotificationObject
    {
        private long? _orderId;

        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

     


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


        private System.Data.DataRowView _row;

        public System.Data.DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }


     
        public ChackSkuListWindowViewModel()
        {
            // Neither command has a CanExecute check, so both stay enabled; Query guards OrderId
            // itself.
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);

        }

        public void Query()
        {
            // Without an order id there is nothing to filter on, so the table keeps its previous
            // contents.
            if (OrderId == null)
            {
                return;
            }
            try
            {

                // Side a groups the order's cargo on T_PACKING_LIST by SKU, summing declared and
                // scanned quantities and listing packing numbers in ascending order; side b does
                // the same over T_PACKING_LIST_PRE. The left join keeps only SKUs found on side a,
                // and PRE_NUM takes side b's sum when there is one, else side a's. Example: SKU X
                // in box P2 (quantity 3, scanned 3) and box P1 (2, scanned 1), with no match on
                // side b, gives PRE_NUM 5, SCAN_NUM 4, Scan_PACKING_NO_LIST 'P1,P2' and a null
                // Pre_PACKING_NO_LIST.
                string sql = string.Format(@"select a.sku,
                                       NVL(b.PRE_NUM,a.PRE_NUM) AS  PRE_NUM,
                                       a.SCAN_NUM,
                                       b.Pre_PACKING_NO_LIST,
                                       a.Scan_PACKING_NO_LIST
                                  from (SELECT cc.sku,
                                                sum(cc.quantity) as PRE_NUM,
                                               sum(cc.actual_quantity) as SCAN_NUM,
                                               LISTAGG(PACKING_NO, ',') WITHIN GROUP(ORDER BY PACKING_NO) Scan_PACKING_NO_LIST
                                          FROM (select c.SKU,
                                                       c.actual_quantity as actual_quantity,
                                                       c.QUANTITY        as quantity,
                                                       pl.PACKING_NO
                                                  from T_CARGO c
                                                  left join T_PACKING_LIST pl
                                                    on pl.ID = c.PACKING_LIST_ID
                                                  left join T_ORDER o
                                                    on o.ID = pl.ORDER_ID
                                                 where 1 = 1
                                                   and o.id = {0}) cc
                                         group by cc.SKU) a left join
                                       (SELECT cc.sku,
                                               sum(cc.quantity) as PRE_NUM,
                                               LISTAGG(PACKING_NO, ',') WITHIN GROUP(ORDER BY PACKING_NO) Pre_PACKING_NO_LIST
                                          FROM (select c.SKU, c.QUANTITY as quantity, pl.PACKING_NO
                                                  from T_CARGO c
                                                  left join T_PACKING_LIST_PRE pl
                                                    on pl.ID = c.PACKING_LIST_ID
                                                  left join T_ORDER o
                                                    on o.ID = pl.ORDER_ID
                                                 where 1 = 1
                                                   and o.id = {0}) cc
                                         group by cc.SKU) b on a.sku=b.sku

                                ", OrderId);
                // If DataRequest.Query throws, the catch shows the message and DataTable keeps its
                // old value.
                DataTable = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        public void CloseWindown(Window win)
        {
            // Close is called directly and no DialogResult is set, unlike in the confirmation
            // dialogs.
            win.Close();
        }


     

    }
}
