/*
 * Backs a dialog that lists an order's boxes with declared and measured weight and size, and
 * confirms the order's weights on the server. Query reads the boxes into ItemBoxsData. Add posts
 * the confirmation and also posts a tracking entry, but only when the cached auto-track rule for
 * the WEIGHING action has AutoAdd true. OrderId must be set before either runs. A successful
 * confirmation closes the dialog with DialogResult true, CloseCommand closes it with false, and a
 * failed confirmation leaves it open.
 */
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Operate
{
    internal class ConfirmationBoxWeightWindowViewModel : NotificationObject
    {

        #region Binding Fields

        private string _numberType;
        private long? _orderId;
        private DataTable _itemBoxsData;
        #endregion

        #region Binding Properties

        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand<Window> CheckConfirmCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }
        /// <summary>
        /// Its setter raises no change notification, unlike OrderId and ItemBoxsData.
        /// </summary>
        public string NumberType
        {
            get { return _numberType; }
            set
            {
                _numberType = value;

            }
        }
        /// <summary>
        /// Each read calls SerializeUtils.Get again; nothing is kept in this class.
        /// </summary>
        private OrderInputPreSettingModel SettingValue
        {
            get { return SerializeUtils.Get<OrderInputPreSettingModel>(); }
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

        public DataTable ItemBoxsData
        {
            get { return _itemBoxsData; }
            set
            {
                _itemBoxsData = value;
                RaisePropertyChanged("ItemBoxsData");
            }
        }
        #endregion

        #region  Constructer
        public ConfirmationBoxWeightWindowViewModel()
        {
            // Starts with an empty table so the grid has a non-null source before the first query.
            ItemBoxsData = new DataTable();
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
            CheckConfirmCommand = new DelegateCommand<Window>(Add);

        }
        #endregion


        public void CloseWindown(Window win)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return false to the caller.
            win.DialogResult = false;
        }

        public void Add(Window win)
        {
            try
            {
                // The order id is sent as the request body text, and a null OrderId becomes an
                // empty string through Nullable.ToString. A null result would throw on the Status
                // check and end up in the outer catch as a save failure.
                var result = DataRequest.Post<int?>("/order/weightConfirmation", OrderId.ToString(), 60000, true);
                if (result.Status == "success")
                {

                    var orderAutoTracks = DataCache.OrderAutoTrack;
                    if (orderAutoTracks == null)
                    {
                        Toast.Show(Language.Get("Lang.SaveSuccess"));
                        win.DialogResult = true;
                        return;
                    }
                    // Find takes the first rule whose Action equals WEIGHING. If there is no rule
                    // list, no matching rule, or AutoAdd is null or false, the save is reported as
                    // done without a tracking entry.
                    var model = orderAutoTracks.Find(o => "WEIGHING".Equals(o.Action));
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
                    // The anonymous object is serialized to JSON with these member names as keys;
                    // status is sent as 12, as written.
                    var data = new
                    {
                        orderId = OrderId,
                        trackingAlias = model.TrackingAlias,
                        trackingName = model.TrackingName,
                        status = 12
                    };

                    var parameters = JsonConvert.SerializeObject(data);
                    // The weight confirmation has already succeeded, so a failed tracking call is
                    // shown on its own and the dialog still closes as saved.
                    try
                    {
                        var result1 = DataRequest.Post<int?>("/tracking/add", parameters, 60000, true);
                        // A null response from the tracking call shows nothing.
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
                    // The server's message follows the localized failure text, and the window
                    // stays open so the user can try again.
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                }

            }
            catch (Exception ex)
            {

                MessageBox.Show(Language.Get("Lang.SaveFailed") + ex.Message);
            }

        }



     

        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            try
            {
                // A missing or non-positive id returns without a query, so ItemBoxsData keeps its
                // current rows.
                if (OrderId == null || OrderId <= 0)
                {
                    return;
                }
                
                QueryAllBoxInfByOrderId(OrderId);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
        }


        private void QueryAllBoxInfByOrderId(long? orderId)
        {
            // Boxes with status 0 are left out. volume and actual_volume join the three sizes with
            // '*', with missing sizes as 0, so length 40, no width and height 30 gives '40*0*30'.
            // row_status is 2 when weight differs from the actual weight, with a missing actual
            // weight counted as 0: weight 12.5 with nothing measured gives 2. A null declared
            // weight makes the SQL comparison unknown, so such rows get 1.
            string sql = string.Format(@"
                                              select pl.id,
                                                   pl.order_id,
                                                   pl.packing_no,
                                                   pl.weight,
                                                   pl.length,
                                                   pl.width,
                                                   pl.height,
                                                   nvl(pl.length,0) || '*' || nvl(pl.width,0) || '*' || nvl(pl.height,0) as volume,
                                                   pl.actual_weight,
                                                   pl.actual_length,
                                                   pl.actual_width,
                                                   pl.actual_height,
                                                    (case when pl.weight <> nvl(pl.actual_weight,0) then 2 else 1 end) as row_status,
                                                   nvl(pl.actual_length,0) || '*' || nvl(pl.actual_width,0) || '*' || nvl(pl.actual_height,0) as actual_volume
                                                   from t_packing_list pl
                                                   where   pl.status <> 0
                                                    and  pl.order_id = {0}
                                            ", orderId);
            ItemBoxsData = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }

    }
}
