/*
 * Backs a window that creates or edits one warehouse record. A caller sets Id and then runs
 * QueryCommand. With Id null or 0 the window is in add mode and only the save button may be shown.
 * Otherwise the record is read by an SQL query into the bound properties, and the overwrite button
 * may be shown. SaveCommand and UpdateCommand both run Update, which checks required fields,
 * serializes the editable fields to JSON and posts them to the add or update endpoint, again
 * chosen by Id. Country lookup keeps the full list in SaveDataDes and narrows DataDes from it on
 * each search of Des.
 */
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    /// <summary>
    /// Derives from NotificationObject so each setter can raise change notification for the bound
    /// view; every setter raises it unconditionally, even when the new value equals the old one.
    /// </summary>
    class WarehouseManagementUpdateWindowViewModel : NotificationObject
    {
        #region 绑定命令
        /// <summary>
        /// Must run after Id is set, because Query reads Id to choose between add mode and loading
        /// an existing record.
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }
        /// <summary>
        /// The Window argument is the one that receives DialogResult when the post succeeds.
        /// </summary>
        public DelegateCommand<Window> UpdateCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        //搜索
        public DelegateCommand SelectDesCommand { get; private set; }
        #endregion

        #region 成员变量
        /// <summary>
        /// Null or 0 means a new warehouse; both Query and Update branch on this same test.
        /// </summary>
        private long? _id;
        private string _code;
        private string _name;
        private string _country;
        private string _city;
        private string _address;
        private string _zipCode;
        private string _state;
        private string _memo;
        private int? _status;
        private string _contactPerson;
        private string _contactPhone;
        private string _createUser;
        private string _modifyUser;
        private DateTime? _createDate;
        private DateTime? _modifyDate;
        /// <summary>
        /// Hold VisibilityModel constants rather than booleans, and are assigned only in Query.
        /// </summary>
        private string _isShowBtn1;
        private string _isShowBtn2;
        private string _des;
        /// <summary>
        /// Shown subset of countries; _saveDataDes holds the full list that every search filters,
        /// so a blank search can restore it.
        /// </summary>
        private List<Country> _dataDes;
        private bool _isDropDownOpen;
        private List<Country> _saveDataDes;
        #endregion

        #region 属性
        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactPerson
        {
            get { return _contactPerson; }
            set
            {
                _contactPerson = value;
                RaisePropertyChanged("ContactPerson");
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                RaisePropertyChanged("ContactPhone");
            }
        }
        /// <summary>
        /// id
        /// </summary>
        public long? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int? Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// 编号
        /// </summary>
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged("Code");
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// 国家
        /// </summary>
        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                RaisePropertyChanged("Country");
            }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged("City");
            }
        }
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged("Address");
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                RaisePropertyChanged("ZipCode");
            }
        }
        /// <summary>
        /// 州/省
        /// </summary>
        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                RaisePropertyChanged("State");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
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
        /// 创建用户
        /// </summary>
        public string CreateUser
        {
            get { return _createUser; }
            set
            {
                _createUser = value;
                RaisePropertyChanged("CreateUser");
            }
        }
        /// <summary>
        /// 修改用户
        /// </summary>
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                _modifyUser = value;
                RaisePropertyChanged("ModifyUser");
            }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate
        {
            get { return _createDate; }
            set
            {
                _createDate = value;
                RaisePropertyChanged("CreateDate");
            }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                _modifyDate = value;
                RaisePropertyChanged("ModifyDate");
            }
        }


        /// <summary>
        /// 保存按钮是否显示
        /// </summary>
        public string IsShowBtn1
        {
            get { return _isShowBtn1; }
            set
            {
                _isShowBtn1 = value;
                RaisePropertyChanged("IsShowBtn1");
            }
        }
        /// <summary>
        /// 覆盖按钮是否显示
        /// </summary>
        public string IsShowBtn2
        {
            get { return _isShowBtn2; }
            set
            {
                _isShowBtn2 = value;
                RaisePropertyChanged("IsShowBtn2");
            }
        }
        /// <summary>
        /// 搜索条件
        /// </summary>
        public string Des
        {
            get { return _des; }
            // Setting the text does not search by itself; filtering happens only when
            // SelectDesCommand runs.
            set { _des = value; RaisePropertyChanged("Des"); }
        }
        /// <summary>
        /// 搜索结果集
        /// </summary>
        public List<Country> DataDes
        {
            get { return _dataDes; }
            // After a blank search this refers to the same list instance as SaveDataDes.
            set { _dataDes = value; RaisePropertyChanged("DataDes"); }
        }
        /// <summary>
        /// Set to true after every search that completes without an exception; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return _isDropDownOpen;
            }
            set
            {
                _isDropDownOpen = value;
                RaisePropertyChanged("IsDropDownOpen");
            }
        }

        /// <summary>
        /// 所有国家
        /// </summary>
        public List<Country> SaveDataDes
        {
            // Source list for all searches; SelectDes only reads it and replaces DataDes with
            // filtered results.
            get { return _saveDataDes; }
            set { _saveDataDes = value; RaisePropertyChanged("SaveDataDes"); }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public WarehouseManagementUpdateWindowViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            // Save and Update share one handler, which decides between add and update from Id.
            SaveCommand = new DelegateCommand<Window>(Update);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);

            SelectDesCommand = new DelegateCommand(SelectDes);
            // Each property gets its list from a separate DynamicDataProvider instance.
            DataDes = new DynamicDataProvider().Country;
            SaveDataDes = new DynamicDataProvider().Country;
        }

        /// <summary>
        /// 国家搜索
        /// </summary>
        private void SelectDes()
        {
            try
            {
                // Blank or whitespace-only text restores the full country list.
                if (string.IsNullOrWhiteSpace(Des))
                {
                    DataDes = SaveDataDes;
                }
                else
                {
                    char[] desList = Des.ToCharArray();
                    for (int j = 0; j < desList.Length; j++)
                    {
                        //判断是否为汉字
                        if (desList[j] >= 0x4e00 && desList[j] <= 0x9fbb)
                        {
                            // Chinese input is matched as a substring of Cname using the original,
                            // untrimmed text.
                            DataDes = SaveDataDes.Where(p => p.Cname.Contains(Des)).ToList();
                        }
                        else
                        {
                            // Other input is trimmed and upper-cased, then matched
                            // case-sensitively as a substring of Code or Ename; entries with a
                            // null or empty Code are dropped. For example, " cn" becomes "CN".
                            DataDes = SaveDataDes.Where(P => !string.IsNullOrEmpty(P.Code) && (P.Code.Contains(Des.ToUpper().Trim()) || P.Ename.Contains(Des.ToUpper().Trim()))).ToList();
                        }
                    }
                }
                // The drop-down opens even when the filter matched nothing, showing an empty list.
                IsDropDownOpen = true;
            }
            catch (Exception ex)
            {
                // Any exception is shown as a message, and DataDes keeps whatever value was last
                // assigned.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="win"></param>
        public void CloseWindown(Window win)
        {
            // No DialogResult is set here, so a window shown with ShowDialog reports false to its
            // caller when closed this way.
            win.Close();
        }


        /// <summary>
        /// 更新按钮操作
        /// </summary>
        private void Update(Window win)
        {
            try
            {
                // Code, Name and Country are checked in that order; only the first missing one is
                // reported, and nothing is sent.
                if (string.IsNullOrEmpty(Code))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", Language.Get("Lang.Code")));
                    return;
                }
                if (string.IsNullOrEmpty(Name))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", Language.Get("Lang.Name")));
                    return;
                }
                if (string.IsNullOrEmpty(Country))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", Language.Get("Lang.Country")));
                    return;
                }

                // The single record is wrapped in a list, so the body is a JSON array with one
                // object, e.g. [{"Id":null,"Code":...}]. CreateUser, ModifyUser and the two dates
                // are never sent.
                List<object> list = new List<object>();
                var data = new { Id, Code, Name, Country, State, City, ZipCode, ContactPerson, ContactPhone, Address, Status, Memo };
                list.Add(data);
                string json = JsonConvert.SerializeObject(list);
                Result<int?> result = null;
                // Same test as in Query: null or 0 posts to the add endpoint, and any other Id
                // posts to the update endpoint.
                if (Id == null || Id == 0)
                {
                    result = DataRequest.Post<int?>("/warehouse/add", json, 60000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        // Setting DialogResult closes a window shown with ShowDialog and makes
                        // that call return true; on failure the window stays open so the user can
                        // correct the input.
                        win.DialogResult = true;
                    }
                    else
                    {
                        // The server's message is appended directly after the localized text, with
                        // no separator.
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    }
                }
                else
                {
                    result = DataRequest.Post<int?>("/warehouse/update", json, 60000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed") + result.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches network, serialization and DialogResult errors alike and shows only the
                // exception message.
                MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// 查询数据库，把数据赋予界面原型
        /// </summary>
        public void Query()
        {
            try
            {
                // Both buttons are collapsed first, so a button becomes visible only when the
                // matching permission check below succeeds.
                IsShowBtn1 = VisibilityModel.COLLAPSED;
                IsShowBtn2 = VisibilityModel.COLLAPSED;
                //获取登录信息
                LoginSettingModel loginSettings = SerializeUtils.Get<LoginSettingModel>();
                //登录用户权限
                Dictionary<string, bool> permission = loginSettings.Permission;

                // Add mode returns before any query, so the fields keep whatever values the caller
                // set.
                if (Id == null || Id == 0)
                {
                    // A null or empty permission dictionary leaves the button collapsed; the check
                    // itself is made through UserPermition.HasPermition with the localized
                    // permission name.
                    if (permission != null && permission.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddWarehouse")))
                        {
                            IsShowBtn1 = VisibilityModel.VISIBLE;
                        }
                    }
                    return;
                }
                if (permission != null && permission.Count > 0)
                {
                    if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateWarehouse")))
                    {
                        IsShowBtn2 = VisibilityModel.VISIBLE;
                    }
                }

                // Id is a nullable long, so it is formatted into the WHERE clause as plain digits.
                string sql = string.Format(
                             @"SELECT W.ID,
                                                    W.CODE,
                                                    W.NAME,
                                                    W.COUNTRY,
                                                    W.STATE,
                                                    W.CITY,
                                                    W.ADDRESS,
                                                    W.ZIP_CODE,
                                                    W.CONTACT_PERSON,
                                                    W.CONTACT_PHONE,
                                                    W.STATUS,
                                                    W.CREATE_USER,
                                                    W.CREATE_DATE,
                                                    W.MODIFY_USER,
                                                    W.MODIFY_DATE,
                                                    W.MEMO
                                               FROM T_WAREHOUSE W WHERE 1=1 AND W.ID = {0}", Id);

                Dictionary<String, Object> dic = DataRequest.QueryDictionary(sql);
                // A null or empty result leaves every bound property unchanged.
                if (dic != null && dic.Count > 0)
                {
                    // Each column is read by direct indexing, so a missing key throws
                    // KeyNotFoundException and is caught below. Null string columns become "", and
                    // null numeric or date columns stay null.
                    Id = Converter.Convert<long?>(dic["ID"] == null ? null : dic["ID"]);
                    Code = Converter.Convert<string>(dic["CODE"] == null ? "" : dic["CODE"]);
                    Name = Converter.Convert<string>(dic["NAME"] == null ? "" : dic["NAME"]);
                    Country = Converter.Convert<string>(dic["COUNTRY"] == null ? "" : dic["COUNTRY"]);
                    State = Converter.Convert<string>(dic["STATE"] == null ? "" : dic["STATE"]);
                    City = Converter.Convert<string>(dic["CITY"] == null ? "" : dic["CITY"]);
                    Address = Converter.Convert<string>(dic["ADDRESS"] == null ? "" : dic["ADDRESS"]);
                    ZipCode = Converter.Convert<string>(dic["ZIP_CODE"] == null ? "" : dic["ZIP_CODE"]);
                    ContactPerson = Converter.Convert<string>(dic["CONTACT_PERSON"] == null ? "" : dic["CONTACT_PERSON"]);
                    ContactPhone = Converter.Convert<string>(dic["CONTACT_PHONE"] == null ? "" : dic["CONTACT_PHONE"]);
                    Memo = Converter.Convert<string>(dic["MEMO"] == null ? "" : dic["MEMO"]);
                    Status = Converter.Convert<int?>(dic["STATUS"] == null ? null : dic["STATUS"]);
                    CreateUser = Converter.Convert<string>(dic["CREATE_USER"] == null ? "" : dic["CREATE_USER"]);
                    ModifyUser = Converter.Convert<string>(dic["MODIFY_USER"] == null ? "" : dic["MODIFY_USER"]);
                    CreateDate = Converter.Convert<DateTime?>(dic["CREATE_DATE"] == null ? null : dic["CREATE_DATE"]);
                    ModifyDate = Converter.Convert<DateTime?>(dic["MODIFY_DATE"] == null ? null : dic["MODIFY_DATE"]);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null login setting, is shown as a message box, and the
                // buttons stay collapsed if it happened before the permission checks.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
