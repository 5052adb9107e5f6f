/*
 * Loads one customer record into a string-keyed dictionary for an edit dialog, decides from the
 * logged-in user's permissions whether the save button is shown, and posts the edited record back
 * as JSON. Query reads the row for Id with a parameterised SQL statement, replaces Data as a
 * whole, and derives Status, IsCheck and AutoPay from its STATUS, INVOICE_PRINT and AUTO_PAY
 * columns. Save reads those three properties and the dictionary back, sending an add request when
 * Id is null or 0 and an update request otherwise. Id must be set before Query runs, because both
 * the visibility rules and the SQL parameter depend on it. Query must run before Save, because
 * Save indexes Data by column name. Save and Cancel end the dialog by setting DialogResult on the
 * window passed to them.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Customer
{
    /// <summary>
    /// Derives from Prism's NotificationObject; each setter below raises PropertyChanged with its
    /// own property name on every assignment, even when the new value equals the old one.
    /// </summary>
    public class CustomerDataManagementInputViewModel : NotificationObject
    {
        /// <summary>
        /// Holds one of the VisibilityModel string constants rather than a bool. Query resets it to
        /// COLLAPSED at the start of every call and raises it to VISIBLE only when a permission
        /// check passes.
        /// </summary>
        private string _isHiddenSaveCommand;

        /// <summary>
        /// Mirrors the INVOICE_PRINT column as a bool. Query maps 1 to true and every other value
        /// to false, and Save writes it back as 1 or 0.
        /// </summary>
        private bool _isCheck;

        /// <summary>
        /// Mirrors the AUTO_PAY value produced by the query's payment subquery; Save sends it back
        /// as 1 or 0.
        /// </summary>
        private bool _autoPay;

        /// <summary>
        /// Null marks a new customer. Query turns null into 0 after its permission check, and Save
        /// treats both null and 0 as an add.
        /// </summary>
        private int? _id;
        /// <summary>
        /// Taken from the STATUS column, or set to 2 by Query when that column is null; Save sends
        /// it back as STATUS.
        /// </summary>
        private int _status;

        /// <summary>
        /// Starts empty so bindings have a dictionary before Query runs. If Save runs on this empty
        /// dictionary, Data["NAME"] throws KeyNotFoundException, and Save's catch shows that
        /// message.
        /// </summary>
        private Dictionary<string, object> _data = new Dictionary<string, object>();
        int reruenValue;
        public DelegateCommand QueryCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Takes the dialog window as its command parameter so that Save can close it through
        /// DialogResult.
        /// </summary>
        public DelegateCommand<Window> SaveCommand
        {
            get;
            private set;
        }

        public DelegateCommand<Window> CancelCommand
        {
            get;
            private set;
        }
        public DelegateCommand GetKeyCommand
        {
            get;
            private set;
        }

        public string IsHiddenSaveCommand
        {
            get { return _isHiddenSaveCommand; }
            set
            {
                _isHiddenSaveCommand = value;
                RaisePropertyChanged("IsHiddenSaveCommand");
            }
        }

        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                _isCheck = value;
                RaisePropertyChanged("IsCheck");
            }
        }

        public bool AutoPay
        {
            get { return _autoPay; }
            set
            {
                _autoPay = value;
                RaisePropertyChanged("AutoPay");
            }
        }

        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }
        public int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// Only assigning a new dictionary raises a notification. Changing an entry through the
        /// indexer raises none, so bindings on individual keys refresh only when Query replaces the
        /// whole dictionary.
        /// </summary>
        public Dictionary<string, object> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        public int ReruenValue
        {
            get { return reruenValue; }
            set { reruenValue = value; RaisePropertyChanged("ReruenValue"); }
        }

        /// <summary>
        /// MethodDesc: 构造函数
        /// </summary>
        public CustomerDataManagementInputViewModel()
        {
            // Only wires the commands to their methods; no data is loaded until Query runs.
            QueryCommand = new DelegateCommand(this.Query);
            SaveCommand = new DelegateCommand<Window>(this.Save);
            CancelCommand = new DelegateCommand<Window>(this.Cancel); 
        }

        /// <summary>
        /// MethodDesc: 取得客户资料
        /// </summary>
        public void Query()
        {
            try
            {
                // Collapsing the button first means the null-permission return below, and any
                // exception thrown before a permission check passes, leave the save button hidden.
                IsHiddenSaveCommand = VisibilityModel.COLLAPSED;
                LoginSettingModel loginModel = SerializeUtils.Get<LoginSettingModel>();
                Dictionary<string, bool> permition = loginModel.Permission;


                // A null permission map ends Query before the SQL runs, so Data, Status and both
                // flags keep their previous values.
                if (permition == null)
                {
                    return;
                }
                // A positive Id means an existing customer; the button appears only if
                // HasPermition accepts the string that Language.TryGet returns for the
                // update-customer key.
                if (Id > 0)
                {
                    // An empty permission map keeps the button collapsed without calling
                    // HasPermition.
                    if (permition != null && permition.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateCustomer")))
                        {
                            IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                        }
                    }
                }
                // A null Id means a new customer, which requires the add-customer right. An Id
                // that is already 0, as after an earlier Query call, matches neither this branch
                // nor the one above, so the button stays collapsed.
                if (!Id.HasValue)
                {
                    if (permition != null && permition.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddCustomer")))
                        {
                            IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                        }
                    }
                    // Setting 0 gives the SQL a non-null parameter, and it keeps Save on the add
                    // path.
                    Id = 0;
                }

                // The single ? placeholder is bound positionally to Id. The two correlated
                // subqueries use Oracle's wm_concat to fold all of the customer's t_client_payment
                // rows into one comma-joined value each, so AUTO_PAY and PAY_ACCOUNT arrive as
                // single columns. The aliases here are the keys that Save later reads from Data,
                // so renaming a column means changing Save as well.
                string sql = @" select c.ID,
                                c.NAME,
                                c.MOBILE_PHONE,
                                c.EMAIL,
                                c.MANAGER_NAME,
                                c.SERVICE_USER_NAME,
                                c.PICKUP_USER_NAME,
                                c.SOURCE,
                                c.TYPE,
                                c.SETTLEMENT_MODE,
                                c.SETTLER_NAME,
                                c.COUNTRY,
                                c.PROVINCE,
                                c.CITY,
                                c.ADDRESS,
                                c.POSTCODE,
                                c.QQ,
                                c.WECHAT,
                                c.MSN,
                                c.SKYPE,
                                c.TELEPHONE,
                                c.FAX,
                                c.SENDER_NAME,
                                c.SENDER_COUNTRY,
                                c.SENDER_PROVINCE,
                                c.SENDER_CITY,
                                c.SENDER_ADDRESS,
                                c.SENDER_POSTCODE,
                                c.SENDER_SMS,
                                c.SENDER_PHONE,
                                FEATURE,
                                c.CREDIT_STATUS,
                                c.CREDIT_LIMIT,
                                c.PAYDAYS,
                                c.INVOICE_PRINT,
                                c.INVOICE_TYPE,
                                c.INVOICE_TITLE,
                                c.TAXPAYER_NUM,
                                c.TAXPAYER_NAME,
                                c.TAXPAYER_PHONE,
                                c.BUSINESS_LICENSE,
                                c.LEGAL_PERSON,
                                c.LEGAO_PERSON_ID,
                                c.CEO_NAME,
                                c.BANK_NAME,
                                c.BANK_ACCOUNT,
                                c.CREATE_USER,
                                c.CREATE_DATE,
                                c.MODIFY_USER,
                                c.MODIFY_DATE,
                                c.STATUS,
                                c.MEMO,
                                c.AUTH_ID,
                                (SELECT wm_concat(p.auto_pay)
                                   FROM t_client_payment p
                                  where p.client_id = c.id) AUTO_PAY,
                                (SELECT wm_concat(p.pay_account)
                                   FROM t_client_payment p
                                  where p.client_id = c.id) PAY_ACCOUNT
                           FROM T_CLIENT c
                          WHERE ID= ? ";

                // Replaces Data as a whole, which raises a single Data notification. With Id 0
                // from the new-customer branch, the lookup runs with ID = 0.
                Data = DataRequest.QueryDictionary(sql, new object[] { Id }, true);
                // Reading through the dictionary indexer means a result without a STATUS key
                // throws KeyNotFoundException, which the catch below shows as a message.
                if (Data["STATUS"] != null)
                {
                    Status = Utils.Converter.Convert<int>(Data["STATUS"]);
                }
                else
                {
                    Status = 2;
                }

                // Only 1 sets IsCheck to true. A 0, a null or any other converted value sets it to
                // false, so every completed Query resets the flag.
                switch (Converter.Convert<int?>(Data["INVOICE_PRINT"]))
                {
                    case 1:
                        IsCheck = true;
                        break;
                    case 0:
                        IsCheck = false;
                        break;

                    default:
                        IsCheck = false;
                        break;
                }

                // Only 1 or 0 change AutoPay; null or any other value leaves it as it was, so a
                // value from an earlier Query can carry over. The value comes from the wm_concat
                // subquery, so a customer with several payment rows gives one joined string rather
                // than a single digit.
                switch (Converter.Convert<int?>(Data["AUTO_PAY"]))
                {
                    case 1:
                        AutoPay = true;
                        break;
                    case 0:
                        AutoPay = false;
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any failure, whether in the settings, the permission check, the query or a
                // missing key, is shown as the raw exception message. Query then returns normally
                // and the dialog stays open.
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// MethodDesc: 保存客户资料
        /// </summary>
        public void Save(Window win)
        {
            // Flattens the two flags to the 1/0 integers that the request expects. The else
            // branches assign false again, which leaves the value unchanged but raises
            // PropertyChanged once more. This runs outside the try blocks.
            int isCheck=0;
            if (IsCheck)
            {
                isCheck = 1;
            }
            else
            {
                IsCheck = false;
                isCheck = 0;
            }

            int autoPay = 0;
            if (AutoPay)
            {
                autoPay = 1;
            }
            else
            {
                AutoPay = false;
                autoPay = 0;
            }

            // Null and 0 both take the add path; a new-customer dialog arrives here with 0 because
            // Query replaced the null. Any other Id, including a negative one, is sent as an
            // update.
            if (Id == null || Id == 0)
            {
                try
                {
                    // NAME is the only field checked here. A null NAME shows the required-field
                    // message and returns without closing the window, while an empty string passes
                    // this test.
                    if (Data["NAME"] == null)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.ClientName"));
                        return;
                    }

                    // The property names of this anonymous object become the JSON keys, and no ID
                    // is sent for an add. String fields turn null into "". Numeric fields go
                    // through Converter to nullable types, so a missing value is sent as JSON
                    // null. SOURCE is passed through as the raw object. STATUS comes from the
                    // Status property, not from Data, so the value Query derived, including the
                    // fallback 2, is what gets sent.
                    object clientModel = new
                    {
                        NAME = Data["NAME"] == null ? "" : Data["NAME"].ToString(),
                        MOBILE_PHONE = Data["MOBILE_PHONE"] == null ? "" : Data["MOBILE_PHONE"].ToString(),
                        EMAIL = Data["EMAIL"] == null ? "" : Data["EMAIL"].ToString(),
                        MANAGER_NAME = Data["MANAGER_NAME"] == null ? "" : Data["MANAGER_NAME"].ToString(),
                        SERVICE_USER_NAME = Data["SERVICE_USER_NAME"] == null ? "" : Data["SERVICE_USER_NAME"].ToString(),
                        PICKUP_USER_NAME = Data["PICKUP_USER_NAME"] == null ? "" : Data["PICKUP_USER_NAME"].ToString(),
                        SOURCE = Data["SOURCE"],
                        TYPE = Data["TYPE"] == null ? "" : Data["TYPE"].ToString(),
                        SETTLEMENT_MODE = Data["SETTLEMENT_MODE"] == null ? "" : Data["SETTLEMENT_MODE"].ToString(),
                        SETTLER_NAME = Data["SETTLER_NAME"] == null ? "" : Data["SETTLER_NAME"].ToString(),
                        COUNTRY = Data["COUNTRY"] == null ? "" : Data["COUNTRY"].ToString(),
                        PROVINCE = Data["PROVINCE"] == null ? "" : Data["PROVINCE"].ToString(),
                        CITY = Data["CITY"] == null ? "" : Data["CITY"].ToString(),
                        ADDRESS = Data["ADDRESS"] == null ? "" : Data["ADDRESS"].ToString(),
                        POSTCODE = Data["POSTCODE"] == null ? "" : Data["POSTCODE"].ToString(),
                        QQ = Data["QQ"] == null ? "" : Data["QQ"].ToString(),
                        WECHAT = Data["WECHAT"] == null ? "" : Data["WECHAT"].ToString(),
                        MSN = Data["MSN"] == null ? "" : Data["MSN"].ToString(),
                        SKYPE = Data["SKYPE"] == null ? "" : Data["SKYPE"].ToString(),
                        TELEPHONE = Data["TELEPHONE"] == null ? "" : Data["TELEPHONE"].ToString(),
                        FAX = Data["FAX"] == null ? "" : Data["FAX"].ToString(),
                        SENDER_NAME = Data["SENDER_NAME"] == null ? "" : Data["SENDER_NAME"].ToString(),
                        SENDER_COUNTRY = Data["SENDER_COUNTRY"] == null ? "" : Data["SENDER_COUNTRY"].ToString(),
                        SENDER_PROVINCE = Data["SENDER_PROVINCE"] == null ? "" : Data["SENDER_PROVINCE"].ToString(),
                        SENDER_CITY = Data["SENDER_CITY"] == null ? "" : Data["SENDER_CITY"].ToString(),
                        SENDER_ADDRESS = Data["SENDER_ADDRESS"] == null ? "" : Data["SENDER_ADDRESS"].ToString(),
                        SENDER_POSTCODE = Data["SENDER_POSTCODE"] == null ? "" : Data["SENDER_POSTCODE"].ToString(),
                        SENDER_SMS = Data["SENDER_SMS"] == null ? "" : Data["SENDER_SMS"].ToString(),
                        SENDER_PHONE = Data["SENDER_PHONE"] == null ? "" : Data["SENDER_PHONE"].ToString(),
                        FEATURE = Data["FEATURE"] == null ? "" : Data["FEATURE"].ToString(),
                        CREDIT_STATUS = Converter.Convert<int?>(Data["CREDIT_STATUS"]),
                        CREDIT_LIMIT = Converter.Convert<decimal?>(Data["CREDIT_LIMIT"] == null ? null : Data["CREDIT_LIMIT"]),
                        PAYDAYS = Converter.Convert<int?>(Data["PAYDAYS"]),
                        INVOICE_PRINT = isCheck,
                        AUTO_PAY = autoPay,
                        INVOICE_TYPE = Converter.Convert<int?>(Data["INVOICE_TYPE"]),
                        INVOICE_TITLE = Data["INVOICE_TITLE"] == null ? "" : Data["INVOICE_TITLE"].ToString(),
                        TAXPAYER_NUM = Data["TAXPAYER_NUM"] == null ? "" : Data["TAXPAYER_NUM"].ToString(),
                        TAXPAYER_NAME = Data["TAXPAYER_NAME"] == null ? "" : Data["TAXPAYER_NAME"].ToString(),
                        TAXPAYER_PHONE = Data["TAXPAYER_PHONE"] == null ? "" : Data["TAXPAYER_PHONE"].ToString(),
                        BUSINESS_LICENSE = Data["BUSINESS_LICENSE"] == null ? "" : Data["BUSINESS_LICENSE"].ToString(),
                        LEGAL_PERSON = Data["LEGAL_PERSON"] == null ? "" : Data["LEGAL_PERSON"].ToString(),
                        LEGAO_PERSON_ID = Data["LEGAO_PERSON_ID"] == null ? "" : Data["LEGAO_PERSON_ID"].ToString(),
                        CEO_NAME = Data["CEO_NAME"] == null ? "" : Data["CEO_NAME"].ToString(),
                        BANK_NAME = Data["BANK_NAME"] == null ? "" : Data["BANK_NAME"].ToString(),
                        BANK_ACCOUNT = Data["BANK_ACCOUNT"] == null ? "" : Data["BANK_ACCOUNT"].ToString(),
                        MEMO = Data["MEMO"] == null ? "" : Data["MEMO"].ToString(),
                        STATUS = Status
                    };

                    // Json.NET writes the anonymous object's properties in declaration order and
                    // writes null members as JSON null.
                    string json = JsonConvert.SerializeObject(clientModel);
                    // 6 * 10000 evaluates to 60000 and is passed with the JSON to the add
                    // endpoint.
                    Result<int?> result = DataRequest.Post<int?>("/client/add", json, 6 * 10000, true);
                    // Only the exact, case-sensitive string "success" counts. Anything else shows
                    // the add-failed message and leaves the dialog open for another attempt.
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.AddSuccess"));
                        // Setting DialogResult closes a window that was opened with ShowDialog and
                        // makes ShowDialog return true. On a window that was not shown as a
                        // dialog, WPF throws InvalidOperationException, which the catch below
                        // would display.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.AddFailed"));
                    }
                }
                catch (Exception ex)
                {
                    // This also catches KeyNotFoundException from the Data indexers when Query
                    // never filled the dictionary.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // The update path repeats the add request but identifies the record by Id.
                try
                {
                    if (Data["NAME"] == null)
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.ClientName"));
                        return;
                    }
                    // This differs from the add payload in two ways. ID = Id is included, and
                    // SOURCE is normalised so that null or "" is sent as null and any other value
                    // as its ToString text.
                    object clientModel = new
                    {
                        ID = Id,
                        NAME = Data["NAME"] == null ? "" : Data["NAME"].ToString(),
                        MOBILE_PHONE = Data["MOBILE_PHONE"] == null ? "" : Data["MOBILE_PHONE"].ToString(),
                        EMAIL = Data["EMAIL"] == null ? "" : Data["EMAIL"].ToString(),
                        MANAGER_NAME = Data["MANAGER_NAME"] == null ? "" : Data["MANAGER_NAME"].ToString(),
                        SERVICE_USER_NAME = Data["SERVICE_USER_NAME"] == null ? "" : Data["SERVICE_USER_NAME"].ToString(),
                        PICKUP_USER_NAME = Data["PICKUP_USER_NAME"] == null ? "" : Data["PICKUP_USER_NAME"].ToString(),
                        SOURCE = Data["SOURCE"]==null||Data["SOURCE"].ToString()==""? null: Data["SOURCE"].ToString(),
                        TYPE = Data["TYPE"] == null ? "" : Data["TYPE"].ToString(),
                        SETTLEMENT_MODE = Data["SETTLEMENT_MODE"] == null ? "" : Data["SETTLEMENT_MODE"].ToString(),
                        SETTLER_NAME = Data["SETTLER_NAME"] == null ? "" : Data["SETTLER_NAME"].ToString(),
                        COUNTRY = Data["COUNTRY"] == null ? "" : Data["COUNTRY"].ToString(),
                        PROVINCE = Data["PROVINCE"] == null ? "" : Data["PROVINCE"].ToString(),
                        CITY = Data["CITY"] == null ? "" : Data["CITY"].ToString(),
                        ADDRESS = Data["ADDRESS"] == null ? "" : Data["ADDRESS"].ToString(),
                        POSTCODE = Data["POSTCODE"] == null ? "" : Data["POSTCODE"].ToString(),
                        QQ = Data["QQ"] == null ? "" : Data["QQ"].ToString(),
                        WECHAT = Data["WECHAT"] == null ? "" : Data["WECHAT"].ToString(),
                        MSN = Data["MSN"] == null ? "" : Data["MSN"].ToString(),
                        SKYPE = Data["SKYPE"] == null ? "" : Data["SKYPE"].ToString(),
                        TELEPHONE = Data["TELEPHONE"] == null ? "" : Data["TELEPHONE"].ToString(),
                        FAX = Data["FAX"] == null ? "" : Data["FAX"].ToString(),
                        SENDER_NAME = Data["SENDER_NAME"] == null ? "" : Data["SENDER_NAME"].ToString(),
                        SENDER_COUNTRY = Data["SENDER_COUNTRY"] == null ? "" : Data["SENDER_COUNTRY"].ToString(),
                        SENDER_PROVINCE = Data["SENDER_PROVINCE"] == null ? "" : Data["SENDER_PROVINCE"].ToString(),
                        SENDER_CITY = Data["SENDER_CITY"] == null ? "" : Data["SENDER_CITY"].ToString(),
                        SENDER_ADDRESS = Data["SENDER_ADDRESS"] == null ? "" : Data["SENDER_ADDRESS"].ToString(),
                        SENDER_POSTCODE = Data["SENDER_POSTCODE"] == null ? "" : Data["SENDER_POSTCODE"].ToString(),
                        SENDER_SMS = Data["SENDER_SMS"] == null ? "" : Data["SENDER_SMS"].ToString(),
                        SENDER_PHONE = Data["SENDER_PHONE"] == null ? "" : Data["SENDER_PHONE"].ToString(),
                        FEATURE = Data["FEATURE"] == null ? "" : Data["FEATURE"].ToString(),
                        CREDIT_STATUS = Converter.Convert<int?>(Data["CREDIT_STATUS"]),
                        CREDIT_LIMIT = Converter.Convert<decimal?>(Data["CREDIT_LIMIT"]),
                        PAYDAYS = Converter.Convert<int?>(Data["PAYDAYS"]),
                        INVOICE_PRINT = isCheck,
                        AUTO_PAY = autoPay,
                        INVOICE_TYPE = Converter.Convert<int?>(Data["INVOICE_TYPE"]),
                        INVOICE_TITLE = Data["INVOICE_TITLE"] == null ? "" : Data["INVOICE_TITLE"].ToString(),
                        TAXPAYER_NUM = Data["TAXPAYER_NUM"] == null ? "" : Data["TAXPAYER_NUM"].ToString(),
                        TAXPAYER_NAME = Data["TAXPAYER_NAME"] == null ? "" : Data["TAXPAYER_NAME"].ToString(),
                        TAXPAYER_PHONE = Data["TAXPAYER_PHONE"] == null ? "" : Data["TAXPAYER_PHONE"].ToString(),
                        BUSINESS_LICENSE = Data["BUSINESS_LICENSE"] == null ? "" : Data["BUSINESS_LICENSE"].ToString(),
                        LEGAL_PERSON = Data["LEGAL_PERSON"] == null ? "" : Data["LEGAL_PERSON"].ToString(),
                        LEGAO_PERSON_ID = Data["LEGAO_PERSON_ID"] == null ? "" : Data["LEGAO_PERSON_ID"].ToString(),
                        CEO_NAME = Data["CEO_NAME"] == null ? "" : Data["CEO_NAME"].ToString(),
                        BANK_NAME = Data["BANK_NAME"] == null ? "" : Data["BANK_NAME"].ToString(),
                        BANK_ACCOUNT = Data["BANK_ACCOUNT"] == null ? "" : Data["BANK_ACCOUNT"].ToString(),
                        MEMO = Data["MEMO"] == null ? "" : Data["MEMO"].ToString(),
                        STATUS = Status
                    };

                    string json = JsonConvert.SerializeObject(clientModel);
                    // Uses the same 60000 argument and the same "success" rule as the add request,
                    // but posts to the update endpoint.
                    Result<int?> result = DataRequest.Post<int?>("/client/update", json, 6 * 10000, true);
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.UpdateSuccess"));
                        // On success, ShowDialog returns true, as on the add path.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed"));
                    }
                }
                catch (Exception ex)
                {
                    // Failures, including missing keys, a failed request or a DialogResult error,
                    // are shown as the raw message and leave the window open.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// MethodDesc:取消
        /// </summary>
        public void Cancel(Window win)
        {
            // Setting false closes the dialog without any request and makes ShowDialog return
            // false; edits made in Data stay in this view model.
            win.DialogResult = false;
        }
    }
}
