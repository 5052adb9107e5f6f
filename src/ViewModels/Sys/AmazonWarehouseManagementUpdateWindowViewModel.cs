/*
 * Backs a dialog that creates or edits one Amazon warehouse record and lets the user pick its
 * country from a searchable list. The caller sets Id and then runs QueryCommand. With no Id, Query
 * loads nothing and only the add button can become visible. Otherwise the update button can become
 * visible and the row is read from T_AMAZON_WAREHOUSE into the bound properties. SaveCommand and
 * UpdateCommand both run Update, which checks the required fields, posts the properties as JSON to
 * the add or update endpoint chosen by Id, and on success sets the dialog's result to true.
 * SelectDesCommand narrows DataDes from the full country list kept in SaveDataDes.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using TELREBEX.Client.Data;
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    /// <summary>
    /// Every property setter raises PropertyChanged with its own name so bound controls refresh.
    /// Query writes the properties from the database and Update reads them back out.
    /// </summary>
    class AmazonWarehouseManagementUpdateWindowViewModel : NotificationObject
    {
        public DelegateCommand QueryCommand { get; private set; }

        /// <summary>
        /// UpdateCommand and SaveCommand both run Update, so the two buttons behave the same. The
        /// Window passed in is the one whose DialogResult is set on success.
        /// </summary>
        public DelegateCommand<Window> UpdateCommand { get; private set; }

        public DelegateCommand<Window> SaveCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

        public DelegateCommand SelectDesCommand { get; private set; }

        /// <summary>
        /// 主键
        /// </summary>
        private long? _id;
        /// <summary>
        /// Null or 0 means a new record. In that case Query loads nothing and Update posts to the
        /// add endpoint; any other value selects the row to load and the update endpoint.
        /// </summary>
        public long? Id
        {
            get { return this._id; }
            set
            {
                this._id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// status状态 1 启用    0  禁用                        
        /// </summary>
        private int? _status;
        public int? Status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// 亚马逊仓库代码
        /// </summary>
        private string _code;
        public string Code
        {
            get { return this._code; }
            set
            {
                this._code = value;
                this.RaisePropertyChanged("Code");
            }
        }
        /// <summary>
        /// 亚马逊仓库名称
        /// </summary>
        private string _name;
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// 国家
        /// </summary>
        private string _country;
        public string Country
        {
            get { return this._country; }
            set
            {
                this._country = value;
                this.RaisePropertyChanged("Country");
            }
        }
        /// <summary>
        /// 市
        /// </summary>
        private string _city;
        public string City
        {
            get { return this._city; }
            set
            {
                this._city = value;
                this.RaisePropertyChanged("City");
            }
        }
        /// <summary>
        /// 地址
        /// </summary>
        private string _address;
        public string Address
        {
            get { return this._address; }
            set
            {
                this._address = value;
                this.RaisePropertyChanged("Address");
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        private string _zipCode;
        public string ZipCode
        {
            get { return this._zipCode; }
            set
            {
                this._zipCode = value;
                this.RaisePropertyChanged("ZipCode");
            }
        }
        /// <summary>
        /// 省
        /// </summary>
        private string _state;
        public string State
        {
            get { return this._state; }
            set
            {
                this._state = value;
                this.RaisePropertyChanged("State");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _memo;
        public string Memo
        {
            get { return this._memo; }
            set
            {
                this._memo = value;
                this.RaisePropertyChanged("Memo");
            }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        private string _contactPerson;
        public string ContactPerson
        {
            get { return this._contactPerson; }
            set
            {
                this._contactPerson = value;
                this.RaisePropertyChanged("ContactPerson");
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        private string _contactPhone;
        public string ContactPhone
        {
            get { return this._contactPhone; }
            set
            {
                this._contactPhone = value;
                this.RaisePropertyChanged("ContactPhone");
            }
        }
        /// <summary>
        /// 创建人                  
        /// </summary>
        private string _createUser;
        /// <summary>
        /// CreateUser, ModifyUser, CreateDate and ModifyDate are filled by Query for display only;
        /// Update does not send them.
        /// </summary>
        public string CreateUser
        {
            get { return this._createUser; }
            set
            {
                this._createUser = value;
                this.RaisePropertyChanged("CreateUser");
            }
        }
        /// <summary>
        /// 更新人                  
        /// </summary>
        private string _modifyUser;
        public string ModifyUser
        {
            get { return this._modifyUser; }
            set
            {
                this._modifyUser = value;
                this.RaisePropertyChanged("ModifyUser");
            }
        }
        /// <summary>
        /// 创建时间                
        /// </summary>
        private DateTime? _createDate;
        public DateTime? CreateDate
        {
            get { return this._createDate; }
            set
            {
                this._createDate = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        /// <summary>
        /// 更新时间                
        /// </summary>
        private DateTime? _modifyDate;
        public DateTime? ModifyDate
        {
            get { return this._modifyDate; }
            set
            {
                this._modifyDate = value;
                this.RaisePropertyChanged("ModifyDate");
            }
        }

        private string _isShowBtn1;
        /// <summary>
        /// Holds a VisibilityModel string rather than a bool. Query sets it to VISIBLE only for a
        /// new record when the user has the add-warehouse permission.
        /// </summary>
        public string IsShowBtn1
        {
            get { return this._isShowBtn1; }
            set
            {
                this._isShowBtn1 = value;
                this.RaisePropertyChanged("IsShowBtn1");
            }
        }

        private string _isShowBtn2;
        /// <summary>
        /// Query makes this VISIBLE only for an existing record when the user has the
        /// update-warehouse permission.
        /// </summary>
        public string IsShowBtn2
        {
            get { return this._isShowBtn2; }
            set
            {
                this._isShowBtn2 = value;
                this.RaisePropertyChanged("IsShowBtn2");
            }
        }

        private string _des;
        /// <summary>
        /// Search text typed into the country box; SelectDes reads it to choose and apply a filter.
        /// </summary>
        public string Des
        {
            get { return _des; }
            set
            {
                _des = value;
                this.RaisePropertyChanged("Des");
            }
        }

        private List<Country> _dataDes = null;
        /// <summary>
        /// The list the dropdown shows. SelectDes replaces it with filtered results taken from
        /// SaveDataDes.
        /// </summary>
        public List<Country> DataDes
        {
            get { return _dataDes; }
            set
            {
                _dataDes = value;
                this.RaisePropertyChanged("DataDes");
            }
        }

        private bool _isDropDownOpen = false;
        /// <summary>
        /// SelectDes sets this to true after each successful filter so the dropdown opens on the
        /// matches.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return _isDropDownOpen; }
            set
            {
                _isDropDownOpen = value;
                this.RaisePropertyChanged("IsDropDownOpen");
            }
        }

        private List<Country> _saveDataDes = null;
        /// <summary>
        /// Unfiltered country list. SelectDes filters from it and assigns it back to DataDes when
        /// Des is blank, so replacing it with a filtered list would lose entries for later
        /// searches.
        /// </summary>
        public List<Country> SaveDataDes
        {
            get { return _saveDataDes; }
            set
            {
                _saveDataDes = value;
                this.RaisePropertyChanged("SaveDataDes");
            }
        }

        /// <summary>
        /// DataDes and SaveDataDes are each filled by their own DynamicDataProvider call. The full
        /// list stays in SaveDataDes while DataDes is reassigned by filtering.
        /// </summary>
        public AmazonWarehouseManagementUpdateWindowViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            UpdateCommand = new DelegateCommand<Window>(Update);
            SaveCommand = new DelegateCommand<Window>(Update);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
            SelectDesCommand = new DelegateCommand(SelectDes);
            DataDes = new DynamicDataProvider().Country;
            this.SaveDataDes = new DynamicDataProvider().Country;
        }
        /// <summary>
        /// Picks a filter from the characters of Des, applies it to SaveDataDes and opens the
        /// dropdown. Any exception is shown in a message box, and in that case the dropdown is not
        /// opened.
        /// </summary>
        private void SelectDes()
        {
            try
            {
                // Blank or whitespace-only input restores the full list.
                if (string.IsNullOrWhiteSpace(this.Des))
                {
                    this.DataDes = SaveDataDes;
                }
                else
                {
                    char[] chr = Des.ToCharArray();
                    // Each character reassigns DataDes, so only the last character decides which
                    // filter stays. For "美国" the last character is in the CJK range and Cname is
                    // matched. For "us" it is not, so Code or Ename must contain "US". For "a美"
                    // the Cname filter runs with "a美".
                    for (int i = 0; i < chr.Length; i++)
                    {
                        // 0x4E00 to 0x9FBB is the range treated here as Chinese ideographs.
                        if (chr[i] >= 0x4E00 && chr[i] <= 0x9FBB)
                        {
                            // Matches the Chinese name against Des as typed, without trimming or
                            // changing case.
                            this.DataDes = SaveDataDes.Where(p => p.Cname.Contains(this.Des)).ToList();
                        }
                        else
                        {
                            // Entries whose Code is null or empty are dropped. Des is upper-cased
                            // and trimmed, so input " de " is matched as "DE" against Code and
                            // Ename.
                            this.DataDes = SaveDataDes.Where(p => (!string.IsNullOrEmpty(p.Code) && (p.Code.Contains(this.Des.ToUpper().Trim()) || p.Ename.Contains(this.Des.ToUpper().Trim())))).ToList();
                        }
                    }
                }
                this.IsDropDownOpen = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closes without setting DialogResult, so the caller does not see a successful save.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.Close();
        }

        /// <summary>
        /// Stops at the first missing required field, checked in the order Code, Name, Country, and
        /// shows a localized message without sending anything.
        /// </summary>
        private void Update(Window win)
        {
            try
            {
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

                // The record is wrapped in a one-element list, so the JSON body is an array
                // holding a single object.
                List<object> list = new List<object>();
                // These property names become the JSON keys sent to the server. The audit fields
                // (creator, modifier and their dates) are left out.
                var data = new {
                    id = this.Id,
                    code = this.Code,
                    name = this.Name,
                    country = this.Country,
                    state = this.State,
                    city = this.City,
                    zipCode = this.ZipCode,
                    contactPerson = this.ContactPerson,
                    contactPhone = this.ContactPhone,
                    address = this.Address,
                    status = this.Status,
                    memo = this.Memo
                };
                list.Add(data);
                string json = JsonConvert.SerializeObject(list);

                Result<int?> result = null;
                // Null and 0 both count as a new record, matching the check in Query.
                if (this.Id == null || this.Id == 0)
                {
                    // Only a Status of exactly "success" counts as saved. Any other value shows
                    // the server's Message appended to the failure text, and the window stays
                    // open.
                    result = DataRequest.Post<int?>("/amazonWarehouse/add", json, 60000, true);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                        // Setting DialogResult closes a window opened with ShowDialog and reports
                        // success to the caller.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
                    }
                }
                else
                {
                    // Sends the same body as the add path; the existing id inside it identifies
                    // the row.
                    result = DataRequest.Post<int?>("/amazonWarehouse/update", json, 60000, true);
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
                // Errors from validation lookups, serialization or the request are shown here
                // instead of leaving the command.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 根据主键，查询亚马逊仓库信息
        /// </summary>
        public void Query()
        {
            // Both buttons are collapsed first. A user without the permission, or with an empty
            // permission dictionary, therefore sees neither button.
            try
            {
                IsShowBtn1 = VisibilityModel.COLLAPSED;
                IsShowBtn2 = VisibilityModel.COLLAPSED;
                var loginSetting = SerializeUtils.Get<TELREBEX.Client.Models.LoginSettingModel>();
                var dic = loginSetting.Permission;
                // A new record has nothing to load, so the method returns once the add button has
                // been decided.
                if (!this.Id.HasValue || this.Id == 0)
                {
                    if (dic != null && dic.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddWarehouse")))
                        {
                            IsShowBtn1 = VisibilityModel.VISIBLE;
                        }
                    }
                    return;
                }
                else
                {
                    if (dic != null && dic.Count > 0)////判断重新修改按钮是否显示
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateWarehouse")))
                        {
                            IsShowBtn2 = VisibilityModel.VISIBLE;
                        }
                    }
                }

                // The ? is a positional parameter filled from Id by the next call, not text joined
                // into the statement.
                string sql = @"SELECT W.ID,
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
                                               FROM T_AMAZON_WAREHOUSE W WHERE 1=1 AND W.ID = ?";
                Dictionary<String, Object> dict = DataRequest.QueryDictionary(sql, new object[] { this.Id }, true);

                // A null or empty result leaves every property as it was before the query.
                if (dict != null && dict.Count > 0)
                {
                    // String columns that come back null become empty strings, while Id, Status
                    // and the two dates stay null.
                    this.Id = Converter.Convert<long?>(dict["ID"] == null ? null : dict["ID"]);
                    this.Code = Converter.Convert<string>(dict["CODE"] == null ? "" : dict["CODE"]);
                    this.Name = Converter.Convert<string>(dict["NAME"] == null ? "" : dict["NAME"]);
                    this.Country = Converter.Convert<string>(dict["COUNTRY"] == null ? "" : dict["COUNTRY"]);
                    this.State = Converter.Convert<string>(dict["STATE"] == null ? "" : dict["STATE"]);
                    this.City = Converter.Convert<string>(dict["CITY"] == null ? "" : dict["CITY"]);
                    this.Address = Converter.Convert<string>(dict["ADDRESS"] == null ? "" : dict["ADDRESS"]);
                    this.ZipCode = Converter.Convert<string>(dict["ZIP_CODE"] == null ? "" : dict["ZIP_CODE"]);
                    this.ContactPerson = Converter.Convert<string>(dict["CONTACT_PERSON"] == null ? "" : dict["CONTACT_PERSON"]);
                    this.ContactPhone = Converter.Convert<string>(dict["CONTACT_PHONE"] == null ? "" : dict["CONTACT_PHONE"]);
                    this.Memo = Converter.Convert<string>(dict["MEMO"] == null ? "" : dict["MEMO"]);
                    this.Status = Converter.Convert<int?>(dict["STATUS"] == null ? null : dict["STATUS"]);
                    this.CreateUser = Converter.Convert<string>(dict["CREATE_USER"] == null ? "" : dict["CREATE_USER"]);
                    this.ModifyUser = Converter.Convert<string>(dict["MODIFY_USER"] == null ? "" : dict["MODIFY_USER"]);
                    this.CreateDate = Converter.Convert<DateTime?>(dict["CREATE_DATE"] == null ? null : dict["CREATE_DATE"]);
                    this.ModifyDate = Converter.Convert<DateTime?>(dict["MODIFY_DATE"] == null ? null : dict["MODIFY_DATE"]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
