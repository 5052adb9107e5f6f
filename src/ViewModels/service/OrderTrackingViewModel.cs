/*
 * Backs an order-tracking screen for one order, selected by Id. Query loads the order header and
 * its tracking events into Data, works out how many days have passed since the newest event, and
 * shows or hides the add, update and delete buttons by user permission. Select copies the chosen
 * grid Row into the edit fields. Add and update post those fields as JSON to the server and then
 * call Query again; Delete posts the IDs of the ticked rows. Id should be set before any command
 * runs, because every query and post is keyed on it.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Service;
using TELREBEX.Client.Views.WIN;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels.service
{
    public class OrderTrackingViewModel : NotificationObject
    {
        /// <summary>
        /// Holds a VisibilityModel constant as text. The view binds to it to show or hide the
        /// delete button, and Query resets it each time it runs.
        /// </summary>
        private string _isHiddenDeleteCommand = null;

        private string _isHiddenAddCommand = null;

        private string _isHiddenUpdateCommand = null;

        private DateTime? _compareDate = null;

        /// <summary>
        /// The order whose events are shown. Query changes a null value to 0 before building its
        /// SQL, and Add and update send it as order_id.
        /// </summary>
        private int? _id = null;
        /// <summary>
        /// The tracking events from the last Query, newest first. Delete reads the IsSelected
        /// column of these rows to find which events are ticked.
        /// </summary>
        private DataTable _data = null;

        /// <summary>
        /// The grid row currently selected. Select copies its fields into the form, and update
        /// takes the ID of the event to change from it.
        /// </summary>
        private DataRowView _row = null;

        private string _waybillNum = null;

        private string _transferNum = null;

        private DateTime? _updateTime = null;

        private int? _day = null;

        private int? _status = null;

        private int? _orderStatus = null;

        private string _networkConfiguration = null;

        private string _tracking = null;

        private string _source = null;

        private DateTime? _originalTime = null;

        private string _originalLocation = null;

        private string _localInfo = null;

        private string _trackingStatus = null;

        private DateTime? _time = null;

        private string _location = null;

        private string _info = null;

        private string _memo = null;

        private string _response = null;

        public DelegateCommand QueryCommand { get; private set; }


        public DelegateCommand AddCommand { get; private set; }

        public DelegateCommand UpdateCommand { get; private set; }

        public DelegateCommand SelectCommand { get; private set; }

        public DelegateCommand ClearCommand { get; private set; }

        public DelegateCommand DeleteCommand { get; private set; }

        public DelegateCommand ViewMessageCommand { get; private set; }

        public DelegateCommand GrabInformationCommand { get; private set; }

        public DelegateCommand RefreshCommand { get; private set; }

        public DelegateCommand TrackCommand { get; private set; }

        /// <summary>
        /// Query sets this to collapsed or visible. IsHiddenAddCommand and IsHiddenUpdateCommand
        /// below work the same way.
        /// </summary>
        public string IsHiddenDeleteCommand
        {
            set
            {
                _isHiddenDeleteCommand = value;
                this.RaisePropertyChanged("IsHiddenDeleteCommand");
            }
            get
            {
                return _isHiddenDeleteCommand;
            }
        }

        public string IsHiddenAddCommand
        {
            set
            {
                _isHiddenAddCommand = value;
                this.RaisePropertyChanged("IsHiddenAddCommand");
            }
            get
            {
                return _isHiddenAddCommand;
            }
        }

        public string IsHiddenUpdateCommand
        {
            set
            {
                _isHiddenUpdateCommand = value;
                this.RaisePropertyChanged("IsHiddenUpdateCommand");
            }
            get
            {
                return _isHiddenUpdateCommand;
            }
        }

        public DateTime? CompareDate
        {
            set
            {
                _compareDate = value;
                this.RaisePropertyChanged("CompareDate");
            }
            get
            {
                return _compareDate;
            }
        }

        public int? Id
        {
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
            get
            {
                return _id;
            }
        }

        public DataTable Data
        {
            get { return _data; }
            set { _data = value; RaisePropertyChanged("Data"); }
        }

        public DataRowView Row
        {
            set
            {
                _row = value;
                this.RaisePropertyChanged("Row");
            }
            get
            {
                return _row;
            }
        }

        public string WaybillNum
        {
            set
            {
                _waybillNum = value;
                this.RaisePropertyChanged("WaybillNum");
            }
            get
            {
                return _waybillNum;
            }
        }

        public string TransferNum
        {
            set
            {
                _transferNum = value;
                this.RaisePropertyChanged("TransferNum");
            }
            get
            {
                return _transferNum;
            }
        }

        /// <summary>
        /// The time of the newest tracking event, taken from the first row of Data. Query clears it
        /// on every run.
        /// </summary>
        public DateTime? Updatetime
        {
            set
            {
                _updateTime = value;
                this.RaisePropertyChanged("Updatetime");
            }
            get
            {
                return _updateTime;
            }
        }

        /// <summary>
        /// Whole calendar days since the newest event. Query keeps it at zero or above, and it is
        /// always zero for order statuses 50, 60 and 70.
        /// </summary>
        public int? Day
        {
            set
            {
                _day = value;
                this.RaisePropertyChanged("Day");
            }
            get
            {
                return _day;
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public int? OrderStatus
        {
            set
            {
                _orderStatus = value;
                this.RaisePropertyChanged("OrderStatus");
            }
            get
            {
                return _orderStatus;
            }
        }

        public int? Status
        {
            set
            {
                _status = value;
                this.RaisePropertyChanged("Status");
            }
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Raises a change notification on every set, even when the value is the same as before,
        /// like each property in this class.
        /// </summary>
        public string NetworkConfiguration
        {
            set
            {
                _networkConfiguration = value;
                this.RaisePropertyChanged("NetworkConfiguration");
            }
            get
            {
                return _networkConfiguration;
            }
        }

        public string Tracking
        {
            set
            {
                _tracking = value;
                this.RaisePropertyChanged("Tracking");
            }
            get
            {
                return _tracking;
            }
        }

        public string Source
        {
            set
            {
                _source = value;
                this.RaisePropertyChanged("Source");
            }
            get
            {
                return _source;
            }
        }

        public DateTime? OriginalTime
        {
            set
            {
                _originalTime = value;
                this.RaisePropertyChanged("OriginalTime");
            }
            get
            {
                return _originalTime;
            }
        }

        public string OriginalLocation
        {
            set
            {
                _originalLocation = value;
                this.RaisePropertyChanged("OriginalLocation");
            }
            get
            {
                return _originalLocation;
            }
        }

        public string LocalInfo
        {
            set
            {
                _localInfo = value;
                this.RaisePropertyChanged("LocalInfo");
            }
            get
            {
                return _localInfo;
            }
        }

        public string TrackingStatus
        {
            set
            {
                _trackingStatus = value;
                this.RaisePropertyChanged("TrackingStatus");
            }
            get
            {
                return _trackingStatus;
            }
        }

        public DateTime? Time
        {
            set
            {
                _time = value;
                this.RaisePropertyChanged("Time");
            }
            get
            {
                return _time;
            }
        }

        public string Location
        {
            set
            {
                _location = value;
                this.RaisePropertyChanged("Location");
            }
            get
            {
                return _location;
            }
        }

        public string Info
        {
            set
            {
                _info = value;
                this.RaisePropertyChanged("Info");
            }
            get
            {
                return _info;
            }
        }

        public string Memo
        {
            set
            {
                _memo = value;
                this.RaisePropertyChanged("Memo");
            }
            get
            {
                return _memo;
            }
        }

        public string Response
        {
            set
            {
                _response = value;
                this.RaisePropertyChanged("Response");
            }
            get
            {
                return _response;
            }
        }

        /// <summary>
        /// Each command wraps one method and has no can-execute check, so buttons are never
        /// disabled here. Their visibility is controlled through the IsHidden properties instead.
        /// </summary>
        public OrderTrackingViewModel()
        {
            this.QueryCommand = new DelegateCommand(Query);
            this.AddCommand = new DelegateCommand(Add);
            this.UpdateCommand = new DelegateCommand(update);
            this.SelectCommand = new DelegateCommand(Select);
            this.ClearCommand = new DelegateCommand(Clear);
            this.DeleteCommand = new DelegateCommand(Delete);
            this.ViewMessageCommand = new DelegateCommand(ViewMessage);
            this.GrabInformationCommand = new DelegateCommand(GrabInformation);
            this.RefreshCommand = new DelegateCommand(Refresh);
            this.TrackCommand = new DelegateCommand(Track);
        }

        // 运踪
        public void Track()
        {
            // Opens a modal picker. Its values are copied only when the dialog returns true, so
            // cancelling leaves the current form fields untouched.
            var view = new TrackSelectedWindow();
            var dialogResult = view.ShowDialog();
            if (dialogResult == true)
            {
                this.TrackingStatus = (view.DataContext as TrackSelectedViewModel).TrackingStatus;
                this.LocalInfo = (view.DataContext as TrackSelectedViewModel).LocalInfo;
                // The picker's StandardInfo goes into Info, the same field that Add and update
                // send as info.
                this.Info = (view.DataContext as TrackSelectedViewModel).StandardInfo;
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            try
            {
                // All three buttons start collapsed. Each becomes visible only if the stored
                // permission dictionary has entries and the matching permission check passes, so a
                // user with no permissions sees none of them.
                this.IsHiddenAddCommand = VisibilityModel.COLLAPSED;
                this.IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
                this.IsHiddenDeleteCommand = VisibilityModel.COLLAPSED;
                LoginSettingModel loginSettingModel = SerializeUtils.Get<LoginSettingModel>();
                Dictionary<string, bool> dictionary = loginSettingModel.Permission;
                if (dictionary != null && dictionary.Count > 0)
                {
                    // The permission is looked up by the text that Language.TryGet returns for the
                    // resource key, not by the key itself.
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddTracking")))
                    {
                        this.IsHiddenAddCommand = VisibilityModel.VISIBLE;
                    }
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateTracking")))
                    {
                        this.IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                    }
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.DeleteTracking")))
                    {
                        this.IsHiddenDeleteCommand = VisibilityModel.VISIBLE;
                    }
                }

                // A null Id becomes 0 so that the formatted SQL gets a number in place of an empty
                // string.
                if (!this.Id.HasValue)
                {
                    this.Id = 0;
                }
                string orderSql = string.Format(@"select
                                                    o.id as order_id,
                                                   o.waybill_num,
                                                   o.tracking_num,
                                                   o.status,
                                                    to_char(o.create_date,'yyyy-mm-dd hh24:mi') as create_date,
                                                   m.name express_name,
                                                  o.des,
                                                 c.name             client_name
                                                  from t_order o
                                              left join t_product_channel m
                                                on o.express_model_code = m.code
                                              left join t_client c
                                                on o.client_id = c.id

                                            where o.id ='{0}'
", this.Id);
                // Returns the single order row as a dictionary with upper-case column names. If no
                // order matches, the header fields keep their previous values.
                Dictionary<string, object> map = DataRequest.QueryDictionary(orderSql);
                if (map != null && map.Count > 0)
                {
                    // Null columns become empty strings so the text boxes show blank instead of
                    // failing on ToString.
                    this.WaybillNum = map["WAYBILL_NUM"] == null ? "" : map["WAYBILL_NUM"].ToString();
                    this.TransferNum = map["TRACKING_NUM"] == null ? "" : map["TRACKING_NUM"].ToString();
                    this.OrderStatus = Converter.Convert<int?>(map["STATUS"]);
                }
                // The events are ordered by time, newest first, so Rows[0] below is always the
                // latest event.
                string sql = string.Format(@" select
                                                   ti.id,
                                                   ti.order_id,
                                                   ti.source,
                                                   ti.time,
                                                   ti.location,
                                                   ti.info,
                                                   ti.local_info,
                                                   ti.standard_info,
                                                   ti.standard_location,
                                                   ti.status,
                                                   ti.memo,
                                                   ti.create_user,
                                                   ti.modify_user,
                                                   ti.create_date,
                                                   ti.modify_date
                                                   from t_tracking_item ti
                                                where ti.order_id = {0}
                                             order by ti.time desc", this.Id, this.Id);
                // The flag passed in adds a selection column that starts false. Delete later reads
                // that column as IsSelected.
                this.Data = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true);
                // Cleared first, so an order with no events left shows no update time or day count.
                this.Updatetime = null;
                this.Day = null;
                if (this.Data != null && this.Data.Rows.Count > 0)
                {
                    this.Updatetime = Converter.Convert<DateTime?>(this.Data.Rows[0]["TIME"]);
                    if (this.Updatetime.HasValue)
                    {
                        // Both dates are cut to the day before subtracting, so only whole calendar
                        // days count. For example, an event at 23:50 one day seen at 00:10 the
                        // next gives Day = 1, while an event earlier on the same day gives 0.
                        this.Day = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd")).Subtract(DateTime.Parse(this.Updatetime.Value.ToString("yyyy-MM-dd"))).Days;
                    }

                    // An event time in the future gives a negative difference, and a missing time
                    // leaves Day null. Both are set to 0 here.
                    if (!this.Day.HasValue || this.Day <= 0)
                    {
                        this.Day = 0;
                    }

                    // Orders in statuses 50, 60 or 70 always show 0 days, whatever the event times
                    // are.
                    if (this.OrderStatus == 50 || this.OrderStatus == 60 || this.OrderStatus == 70)
                    {
                        this.Day = 0;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in loading settings, the database or the conversions, is
                // shown as its message text. Fields set before the failure keep their new values.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 新加
        /// </summary>
        public void Add()
        {
            try
            {
                // The anonymous type's property names become the JSON keys, so renaming them
                // changes what the server receives.
                object data = new
                {
                    order_id = this.Id,
                    time = this.Time,
                    location = this.Location,
                    info = this.Info,
                    local_info = this.LocalInfo,
                    status = this.Status,
                    memo = this.Memo
                };
                // Status is the only required field. Without it, nothing is posted.
                if (!this.Status.HasValue)
                {
                    MessageBox.Show(Language.Get("Lang.Msg.packageMsg12"));
                    return;
                }
                string json = JsonConvert.SerializeObject(data);
                // The server's answer is checked only through its Status text. Any value other
                // than "success" shows the failure message together with the returned message.
                var result = DataRequest.Post<int?>("/tracking/add", json, 60000, true);
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.AddSuccess"));
                    // Query runs again after a successful add, so the grid, Updatetime and Day
                    // include the new event.
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.AddFailed") + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存编辑
        /// </summary>
        public void update()
        {
            try
            {
                // If Row is null this line throws, and the catch below shows the exception
                // message.
                if (Row["ID"] == null)
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.OrderId"));
                    return;
                }
                // The ID comes from the selected row, but every other value comes from the form.
                // Select should run first, or the event is overwritten with whatever the form
                // holds at that moment.
                object data = new
                {
                    id = long.Parse(Row["ID"].ToString()),
                    order_id = this.Id,
                    time = this.Time,
                    location = this.Location,
                    info = this.Info,
                    local_info = this.LocalInfo,
                    status = this.Status,
                    memo = this.Memo
                };

                string json = JsonConvert.SerializeObject(data);
                var result = DataRequest.Post<int?>("/tracking/update", json, 60000, true);
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                    Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 选择源单
        /// </summary>
        public void Select()
        {
            // With no row selected, nothing happens and the form keeps its values.
            if (this.Row == null)
            {

            }
            else
            {
                try
                {
                    // A time equal to default(DateTime) is not copied, so the form keeps its
                    // previous Time for such a row.
                    if (Converter.Convert<DateTime?>(this.Row["TIME"]) != new DateTime())
                    {
                        this.Time = Converter.Convert<DateTime?>(this.Row["TIME"]);
                    }

                    // Source is filled from the row, but it is not part of the data that Add or
                    // update send.
                    this.Source = this.Row["SOURCE"] == null ? "" : this.Row["SOURCE"].ToString();
                    this.LocalInfo = this.Row["LOCAL_INFO"] == null ? "" : this.Row["LOCAL_INFO"].ToString();
                    this.Location = this.Row["LOCATION"] == null ? "" : this.Row["LOCATION"].ToString();
                    this.Info = this.Row["INFO"] == null ? "" : this.Row["INFO"].ToString();
                    this.Memo = this.Row["MEMO"] == null ? "" : this.Row["MEMO"].ToString();
                    // Status is converted without a fallback, so a missing status leaves Status
                    // null. Add then refuses to post until a status is chosen.
                    this.Status = Converter.Convert<int?>(this.Row["STATUS"]);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Source, Time and Status are set to null, while the text fields are set to empty
            // strings.
            this.Source = null;
            this.LocalInfo = "";
            this.Time = null;
            this.Location = "";
            this.Info = "";
            this.Memo = "";
            this.Status = null;
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public void Delete()
        {
            try
            {
                // Collects the IDs of rows whose IsSelected column parses as true. If Data is
                // null, or a flag cannot be parsed, the outer catch shows the error.
                List<string> list = this.Data.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).Select(i => i["ID"].ToString()).ToList();
                if (list.Count > 0)
                {
                    // The delete request is sent only after the user confirms with OK. Cancel does
                    // nothing.
                    var answer = MessageBox.Show(Language.Get("Lang.ConfirmDeleteSelected", "Lang.OrderTrack"), Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.OK)
                    {
                        var list2 = new List<object>();
                        // Each ID becomes its own object. For example, selected IDs 5 and 9 are
                        // sent as [{"id":5},{"id":9}].
                        foreach (var item in list)
                        {
                            var dic = new Dictionary<string, long>();
                            dic.Add("id", long.Parse(item.ToString()));
                            list2.Add(dic);
                        }
                        try
                        {

                            string ids = JsonConvert.SerializeObject(list2);
                            var result = DataRequest.Post<int?>("/tracking/delete", ids, 60000, true);
                            if (result.Status == "success")
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                                Query();
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            // Returns after a failed post, so Query does not run and the grid
                            // still shows the rows that were selected.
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

        /// <summary>
        /// 查看报文
        /// </summary>
        public void ViewMessage()
        {
            try
            {
                DataTable dt = new DataTable();
                // The inner query sorts the successful log entries for this waybill newest first.
                // rownum=1 on the outer query then keeps only the newest one.
                string sql = string.Format(@"select * from (select * from t_tracking_log t
                                                 where t.result='Success' and t.waybill_num='{0}'
                                                  order by t.request_time desc) where rownum=1", (this.WaybillNum ?? "").Replace("'", "''"));
                dt = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, true);
                if (dt == null)
                {
                    return;
                }
                // At most one row comes back. If none comes back, Response keeps its earlier value
                // and the window still opens with that value.
                foreach (DataRow dr in dt.Rows)
                {
                    this.Response = dr["RESPONSE"] == null ? "" : dr["RESPONSE"].ToString();
                }

                // The text is handed to the window's view model before the window opens as a modal
                // dialog.
                var MessageWidow = new MessageWidow();
                (MessageWidow.DataContext as MessageViewModel).Response = this.Response;
                MessageWidow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 抓取信息
        /// </summary>
        public void GrabInformation()
        {
            try
            {

                var dic = new Dictionary<string, object>();
                // The waybill number is sent under the key "id", wrapped in a one-element array,
                // for example [{"id":"<waybill>"}].
                dic.Add("id", this.WaybillNum);
                var list = new List<object>();
                list.Add(dic);
                string ids = JsonConvert.SerializeObject(list);
                var result = DataRequest.Post<object>("/tracking/waybillNum", ids, 60000, true);
                // Query is not called after success, so new events appear only after Refresh or
                // another query.
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.RunSuccess"));
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.RunFailed") + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            this.Query();
        }

        /// <summary>
        /// Treats timeStamp as whole seconds since the Unix epoch. Appending seven zeros multiplies
        /// the value by 10,000,000, the number of ticks in a second. For example, "60" becomes
        /// 600000000 ticks, which is 60 seconds. That span is added to the epoch after it has been
        /// converted to local time.
        /// </summary>
        public static DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Text that is not numeric, or that overflows long once the zeros are added, throws
            // FormatException or OverflowException.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>
        /// 计算两个日期天数差  
        /// </summary>
        /// <param name="DateTime1">被减日期</param>
        /// <param name="DateTime2">减日期</param>
        /// <returns>天数差</returns>
        private string DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            string dateDiff = null;
            try
            {
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                // Duration makes the difference positive, so the order of the two arguments does
                // not matter. Days then drops any partial day; for example, two times 36 hours
                // apart give "1".
                TimeSpan ts = ts1.Subtract(ts2).Duration();
                dateDiff = ts.Days.ToString();
            }
            catch
            {

            }
            return dateDiff;
        }
    }

    /// <summary>
    /// Holds only string properties, so dates and IDs are kept as text and nothing is checked or
    /// converted here.
    /// </summary>
    class trackItem
    {
        public string city { get; set; }
        public string date { get; set; }
        public string status { get; set; }
        public string state_id { get; set; }
        public string note { get; set; }
        public string error { get; set; }
        public string error_id { get; set; }
        public string tk { get; set; }
        public string tk_iid { get; set; }
    }
}
