/*
 * View model for a dialog that creates or edits one pickup record. Query decides from the user's
 * permissions whether the save button is shown, then loads the row for Id into the bindable
 * properties through a SQL lookup joined to the client table. Client opens a client picker and
 * copies the chosen id and name into the model. Update checks the fields in a fixed order,
 * converts the pickup date to milliseconds since the Unix epoch, and posts everything as JSON to
 * one add-or-update endpoint. On a success status it closes the window with DialogResult true, and
 * any exception is shown in a message box instead of being thrown. Id has to be set before Query
 * runs, because both the permission branch and the loaded row depend on it.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TELREBEX.Client.ViewModels.service
{
    /// <summary>
    /// Every public property raises change notification through the inherited RaisePropertyChanged,
    /// so a view bound to it refreshes when Query, Client or ClickDate assigns it.
    /// </summary>
    class PickUpUpdateWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Accepts only one or more ASCII digits, so the text of a negative count such as "-3"
        /// fails while "0" and "12" pass.
        /// </summary>
        private static System.Text.RegularExpressions.Regex RGX = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
        /// <summary>
        /// 是否显示
        /// </summary>
        private string _isHiddenUpdateCommand;

        /// <summary>
        /// 查询
        ///</summary>
        public DelegateCommand QueryCommand { get; private set; }
        /// <summary>
        /// 关闭
        ///</summary>
        public DelegateCommand<Window> CloseCommand { get; private set; }
        /// <summary>
        /// 选择客户
        ///</summary>
        public DelegateCommand ClientCommand { get; private set; }
        /// <summary>
        /// 修改
        ///</summary>
        public DelegateCommand<Window> UpdateCommand { get; private set; }
        /// <summary>
        /// 取件日期
        ///</summary>
        public DelegateCommand ClickDateCommand { get; private set; }

        /// <summary>
        /// The name passed to RaisePropertyChanged must match the property name exactly, since
        /// listeners look it up by string, and every property below follows the same pattern.
        /// </summary>
        public string IsHiddenUpdateCommand
        {
            get
            {
                return _isHiddenUpdateCommand;
            }
            set
            {
                _isHiddenUpdateCommand = value;
                RaisePropertyChanged("IsHiddenUpdateCommand");
            }
        }

        /// <summary>
        /// These private auto-properties act as backing stores and raise no notification
        /// themselves, so code should assign the public properties to keep the view in sync.
        /// </summary>
        private long? _id { get; set; }
        private DateTime? _pickupDate { get; set; }
        private int? _clientId { get; set; }
        private string _clientName { get; set; }
        private int? _pieces { get; set; }
        private decimal? _weight { get; set; }
        private decimal? _volume { get; set; }
        private string _province { get; set; }
        private string _city { get; set; }
        private string _address { get; set; }
        private string _contact { get; set; }
        private string _phone { get; set; }
        private string _pickupName { get; set; }
        private string _pickupPhone { get; set; }
        private string _licensePlate { get; set; }
        private string _createUser { get; set; }
        private DateTime? _createDate { get; set; }
        private string _modifyUser { get; set; }
        private DateTime? _modifyDate { get; set; }
        private int? _status { get; set; }
        private string _memo { get; set; }

        public long? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }
        public DateTime? PickupDate
        {
            get { return _pickupDate; }
            set
            {
                _pickupDate = value;
                RaisePropertyChanged("PickupDate");
            }
        }
        public int? ClientId
        {
            get { return _clientId; }
            set
            {
                _clientId = value;
                RaisePropertyChanged("ClientId");
            }
        }
        public string ClientName
        {
            get { return _clientName; }
            set
            {
                _clientName = value;
                RaisePropertyChanged("ClientName");
            }
        }
        public int? Pieces
        {
            get { return _pieces; }
            set
            {
                _pieces = value;
                RaisePropertyChanged("Pieces");
            }
        }
        public decimal? Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                RaisePropertyChanged("Weight");
            }
        }
        public decimal? Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                RaisePropertyChanged("Volume");
            }
        }
        public string Province
        {
            get { return _province; }
            set
            {
                _province = value;
                RaisePropertyChanged("Province");
            }
        }
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged("City");
            }
        }
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged("Address");
            }
        }
        public string Contact
        {
            get { return _contact; }
            set
            {
                _contact = value;
                RaisePropertyChanged("Contact");
            }
        }
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged("Phone");
            }
        }
        public string PickupName
        {
            get { return _pickupName; }
            set
            {
                _pickupName = value;
                RaisePropertyChanged("PickupName");
            }
        }
        public string PickupPhone
        {
            get { return _pickupPhone; }
            set
            {
                _pickupPhone = value;
                RaisePropertyChanged("PickupPhone");
            }
        }
        public string LicensePlate
        {
            get { return _licensePlate; }
            set
            {
                _licensePlate = value;
                RaisePropertyChanged("LicensePlate");
            }
        }
        public string CreateUser
        {
            get { return _createUser; }
            set
            {
                _createUser = value;
                RaisePropertyChanged("CreateUser");
            }
        }
        public DateTime? CreateDate
        {
            get { return _createDate; }
            set
            {
                _createDate = value;
                RaisePropertyChanged("CreateDate");
            }
        }
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                _modifyUser = value;
                RaisePropertyChanged("ModifyUser");
            }
        }
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                _modifyDate = value;
                RaisePropertyChanged("ModifyDate");
            }
        }
        public int? Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }
        public string Memo
        {
            get { return _memo; }
            set
            {
                _memo = value;
                RaisePropertyChanged("Memo");
            }
        }
        /// <summary>
        /// Accepts digits with an optional single fractional part: "12.50" matches, while "-1" and
        /// ".5" do not, which rejects negative weights and volumes.
        /// </summary>
        private System.Text.RegularExpressions.Regex NUMREGEX = new System.Text.RegularExpressions.Regex("^\\d+(\\.\\d+)?$");
        /// <summary>
        /// 构造函数
        /// </summary>
        public PickUpUpdateWindowViewModel()
        {
            // The commands are created without a can-execute predicate, so each stays enabled.
            // Whether saving is offered is controlled only by IsHiddenUpdateCommand.
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            ClientCommand = new DelegateCommand(Client);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
            ClickDateCommand = new DelegateCommand(ClickDate);
        }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        public void CloseWindown(Window win)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog closes it, and false
            // tells the caller nothing was saved.
            win.DialogResult = false;
        }
        /// <summary>
        /// 点击时间框后的图标修改时间为当前时间
        /// </summary>
        private void ClickDate()
        {
            // The value includes the current time of day, not just the date, and that time is
            // carried into the milliseconds Update sends.
            PickupDate = DateTime.Now;
        }
        public void Client()
        {
            try
            {
                Views.WIN.ClientSelectWindow win = new Views.WIN.ClientSelectWindow();
                // ShowDialog returns true only if the picker set DialogResult to true. Cancelling
                // or closing it returns false or null, and the current client is kept.
                bool? dialogResult = win.ShowDialog();
                if (dialogResult == true)
                {
                    ClientId = Converter.Convert<int?>(win.ClientId);
                    ClientName = win.ClientName;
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
                // The button starts hidden, so it stays hidden if permissions are null, if the
                // permission check fails, or if an exception is thrown before it is made visible.
                IsHiddenUpdateCommand = VisibilityModel.COLLAPSED;
                LoginSettingModel loginModel = SerializeUtils.Get<LoginSettingModel>();
                Dictionary<string, bool> permissions = loginModel.Permission;
                if (permissions == null)
                {
                    return;
                }
                else
                {
                    // A null Id means a new record. The add permission alone decides visibility,
                    // and the method returns before any SQL runs, leaving the fields as they were.
                    if (Id == null)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddPickup")))
                        {
                            IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                        }
                        return;
                    }

                    // Only a positive Id checks the update permission. An Id of zero or less skips
                    // both checks, keeps the button hidden, and still runs the lookup below.
                    if (Id > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdatePickup")))
                        {
                            IsHiddenUpdateCommand = VisibilityModel.VISIBLE;
                        }
                    }
                }
                // Id is a long? and is formatted straight into the where clause, so the query
                // selects at most that one pickup. The left join keeps the pickup even when it has
                // no matching client, and client_name then comes back empty.
                string sqlStr = string.Format(@"select p.id,
                                               p.pickup_date,
                                               p.pieces,
                                               p.weight,
                                               p.volume,
                                               p.province,
                                               p.city,
                                               p.address,
                                               p.contact,
                                               p.phone,
                                               p.pickup_name,
                                               p.pickup_phone,
                                               p.license_plate,
                                               p.status,
                                               p.memo,
                                               p.client_id,
                                               c.name as client_name
                                          from t_pickup p
                                          left join t_client c on c.id = p.client_id
                                          where 1 = 1 and p.id={0} ", Id);
                // The row is read by upper-case column keys. A key that is not in the dictionary
                // throws KeyNotFoundException, which the catch below turns into a message box and
                // which leaves the fields loaded before it in place.
                Dictionary<string, object> row = DataRequest.QueryDictionary(sqlStr);
                PickupDate = Converter.Convert<DateTime?>(row["PICKUP_DATE"]);
                ClientId = Converter.Convert<int?>(row["CLIENT_ID"]);
                ClientName = Converter.Convert<string>(row["CLIENT_NAME"]);
                Pieces = Converter.Convert<int?>(row["PIECES"]);
                Weight = Converter.Convert<decimal?>(row["WEIGHT"]);
                Volume = Converter.Convert<decimal?>(row["VOLUME"]);
                Province = Converter.Convert<string>(row["PROVINCE"]);
                City = Converter.Convert<string>(row["CITY"]);
                Address = Converter.Convert<string>(row["ADDRESS"]);
                Contact = Converter.Convert<string>(row["CONTACT"]);
                Phone = Converter.Convert<string>(row["PHONE"]);
                PickupName = Converter.Convert<string>(row["PICKUP_NAME"]);
                PickupPhone = Converter.Convert<string>(row["PICKUP_PHONE"]);
                LicensePlate = Converter.Convert<string>(row["LICENSE_PLATE"]);
                // Create and modify audit fields are not selected, so CreateUser, CreateDate,
                // ModifyUser and ModifyDate keep whatever values they had before Query.
                Status = Converter.Convert<int?>(row["STATUS"]);
                Memo = Converter.Convert<string>(row["MEMO"]);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// 添加或修改取件
        /// </summary>
        public void Update(Window win)
        {
            try
            {
                // The checks run in this order and stop at the first failure, each showing the
                // save-failed text plus its own message. The save-failed prefix appears even when
                // editing an existing record.
                if (ClientId == null)
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg9"));
                    return;
                }
                // Pieces is required and must print as plain digits. For example, 5 passes, while
                // null or -2 stops the save.
                if (Pieces == null || !RGX.IsMatch(Pieces.ToString()))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg1"));
                    return;
                }
                // Weight and Volume may be left null, but a value that is given must match
                // NUMREGEX after ToString.
                if (Weight != null && !NUMREGEX.IsMatch(Weight.ToString()))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg2"));
                    return;
                }
                if (Volume != null && !NUMREGEX.IsMatch(Volume.ToString()))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg3"));
                    return;
                }
                // IsNullOrEmpty lets a value made only of spaces through, so only null or empty
                // text is rejected here.
                if (string.IsNullOrEmpty(Contact))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg4"));
                    return;
                }
                if (string.IsNullOrEmpty(Phone))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg5"));
                    return;
                }
                if (string.IsNullOrEmpty(City))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg6"));
                    return;
                }
                if (string.IsNullOrEmpty(Address))
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg7"));
                    return;
                }
                if (PickupDate == null)
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + Language.Get("Lang.Msg.pickUpMsg8"));
                    return;
                }
                // The old TimeZone API treats this unspecified 1970-01-01 value as UTC and returns
                // it in local time, so the epoch and PickupDate are compared on the same local
                // clock.
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                // Ticks are 100 ns units, so dividing the difference by TicksPerMillisecond gives
                // milliseconds. For example, at UTC+8, dt is 1970-01-01 08:00 and a pickup at
                // 08:00:01 local gives 1000.
                long pickupDateMillis = (PickupDate.Value.Ticks - dt.Ticks) / TimeSpan.TicksPerMillisecond;
                // The anonymous type's member names become the JSON keys. PickupDate is sent as
                // epoch milliseconds rather than a date, and the audit fields are left out of the
                // payload.
                var form = new
                {
                    Id,
                    PickupDate = pickupDateMillis,
                    ClientId,
                    Pieces,
                    Weight,
                    Volume,
                    Province,
                    City,
                    Address,
                    Contact,
                    Phone,
                    PickupName,
                    PickupPhone,
                    LicensePlate,
                    Status,
                    Memo
                };
                // Json.NET writes null members as JSON null by default, so a new record is sent
                // with "Id":null.
                string stringdata = JsonConvert.SerializeObject(form);
                // Adding and updating go to the same path. The response is read as Result<int?>,
                // and only its Status and Message are used below.
                Result<int?> result = DataRequest.Post<int?>("/pickup/addOrUpdate", stringdata, 60000,true);
                // A positive Id is treated as an edit and picks the update messages. A null, zero
                // or negative Id is reported with the save messages.
                if (Id != null && Id > 0)
                {
                    // Only the exact lower-case string "success" counts as success. Any other
                    // status keeps the window open and shows the server's message.
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        // Setting DialogResult to true closes the dialog and reports the save to
                        // whoever opened it.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed") + " " + result.Message);
                    }
                }
                else
                {
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from validation, serialization or the request end up here, and the
                // window stays open so the user can retry.
                MessageBox.Show(e.Message);
            }
        }
    }
}
