/*
 * Backs a dialog that prints packing labels for one order, found by its waybill number. Print
 * first checks that WaybillNum and PrintCount are filled, then looks up the order id with a SQL
 * query. Only once an id is found does it post the id, the print count and fixed label names as
 * JSON. On success the returned data goes to PrintData and the dialog ends; any other outcome
 * shows a message box and keeps the window open.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;

using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{
    class PrintWlmsPackingWindowViewModel : NotificationObject
    {
        public DelegateCommand<Views.Operate.PrintWlmsPackingWindow> SaveCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

        private string _waybillNum;

        public string WaybillNum
        {
            get { return _waybillNum; }
            set
            {
                _waybillNum = value;
                RaisePropertyChanged("WaybillNum");
            }
        }

        /// <summary>
        /// Nullable so an unfilled count can be told apart from a value; Print refuses to run while
        /// it has none.
        /// </summary>
        private int? _printCount;

        public int? PrintCount
        {
            get { return _printCount; }
            set
            {
                _printCount = value;
                RaisePropertyChanged("PrintCount");
            }
        }

        /// <summary>
        /// Filled by Print from the waybill lookup, not by the user.
        /// </summary>
        private long? _orderId;

        public long? OrderId
        {
            get { return _orderId; }
            set
            {
                _orderId = value;
                RaisePropertyChanged("OrderId");
            }
        }

        private string _printData;

        public string PrintData
        {
            get { return _printData; }
            set
            {
                _printData = value;
                RaisePropertyChanged("PrintData");
            }
        }

        public PrintWlmsPackingWindowViewModel()
        {
            SaveCommand = new DelegateCommand<Views.Operate.PrintWlmsPackingWindow>(Print);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }

        public void CloseWindown(Window win)
        {
            win.Close();
        }

        private void Print(Views.Operate.PrintWlmsPackingWindow win)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(WaybillNum))
                {
                    MessageBox.Show(Language.Get("Lang.WaybillNumber") + Language.Get("Lang.Msg.Empty"));
                    return;
                }
                if (!PrintCount.HasValue)
                {
                    MessageBox.Show(Language.Get("Lang.PrintCount") + Language.Get("Lang.Msg.Empty"));
                    return;
                }
                // The waybill is upper-cased and trimmed, and each single quote is doubled so the
                // value stays inside the quoted SQL literal. For example " ab'1 " is searched as
                // 'AB''1'.
                var sql = string.Format("select id from t_order where waybill_num= '{0}'", WaybillNum.ToUpper().Trim().Replace("'", "''"));
                var row = DataRequest.QueryDictionary(sql);
                // A missing row and a row without a usable id both get the same empty-waybill
                // message as missing input.
                if (row == null)
                {
                    MessageBox.Show(Language.Get("Lang.WaybillNumber") + Language.Get("Lang.Msg.Empty"));
                    return;
                }
                OrderId = Converter.Convert<long?>(row["ID"]);
                if (!OrderId.HasValue)
                {
                    MessageBox.Show(Language.Get("Lang.WaybillNumber") + Language.Get("Lang.Msg.Empty"));
                    return;
                }
                // Only order_id and print_count vary here; the title name is fixed text and the
                // other name fields are sent as empty strings.
                var request = new
                {
                    order_id = OrderId,
                    print_count = PrintCount,
                    attach_pic_name = "",
                    receive_order_num_title_name = "头程箱单",
                    memo_name = "",
                    p_tag_name = ""
                };
                var json = JsonConvert.SerializeObject(request);
                var result = DataRequest.Post<string>("/label/wlms/packing", json, 60000, true);
                if (result.Status == "success")
                {
                    PrintData = result.Data;
                    // Set after PrintData, so the data is already in place when the modal dialog
                    // closes.
                    win.DialogResult = true;
                }
                else
                {
                    // A non-success status keeps the dialog open and appends the server message to
                    // the failure text.
                    MessageBox.Show(Language.Get("Lang.PrintFail") + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
