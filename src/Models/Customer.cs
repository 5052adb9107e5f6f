/*
 * Holds one customer record as a flat set of bindable properties: login fields, contacts, the
 * customer's own address, a separate sender address, credit terms, invoice and tax details, legal
 * and bank data, and create and modify audit fields. Every property follows one pattern: the
 * getter returns a private field, and the setter assigns it and calls RaisePropertyChanged with
 * the property's name. There is no constructor, validation or cross-property logic, so every field
 * starts null and each property changes independently of the rest.
 */
using System;

namespace TELREBEX.Client.Models
{
    public class Customer : Selectable
    {
        /// <summary>
        /// Numeric and date fields are nullable, so not set (null) stays distinct from 0 or the
        /// minimum date; code reading them must handle null before using the value.
        /// </summary>
        private int? _id;
        private string _account;
        /// <summary>
        /// Password and Key are ordinary strings, held and notified like any other field; nothing
        /// here hashes, masks or clears them.
        /// </summary>
        private string _password;
        private string _key;
        private string _name;
        private string _mobilePhone;
        private string _email;
        private string _managerName;
        private string _serviceUserName;
        private string _pickupUserName;
        /// <summary>
        /// Source is an int? code, while Type, SettlementMode and SettlerName are strings; this
        /// class defines no allowed values for any of them.
        /// </summary>
        private int? _source;
        private string _type;
        private string _settlementMode;
        private string _settlerName;
        private string _country;
        private string _province;
        private string _city;
        private string _address;
        private string _postcode;
        private string _qq;
        private string _wechat;
        private string _msn;
        private string _skype;
        private string _telephone;
        private string _fax;
        /// <summary>
        /// The Sender fields mirror the customer's own name, country, province, city, address and
        /// postcode, plus SMS and phone; setting one group never copies into or clears the other.
        /// </summary>
        private string _senderName;
        private string _senderCountry;
        private string _senderProvince;
        private string _senderCity;
        private string _senderAddress;
        private string _senderPostcode;
        private string _senderSms;
        private string _senderPhone;
        private string _feature;
        /// <summary>
        /// CreditStatus, Paydays, InvoicePrint and InvoiceType are int? codes whose values are not
        /// defined here; CreditLimit is decimal?, so money stays exact in base 10: 0.1m + 0.2m
        /// equals 0.3m, which double would not give.
        /// </summary>
        private int? _creditStatus;
        private decimal? _creditLimit;
        private int? _paydays;
        private int? _invoicePrint;
        private int? _invoiceType;
        private string _invoiceTitle;
        private string _taxpayerNum;
        private string _taxpayerName;
        private string _taxpayerPhone;
        private string _businessLicense;
        private string _legalPerson;
        private string _legaoPersonId;
        private string _ceoName;
        private string _bankName;
        private string _bankAccount;
        /// <summary>
        /// This class does not fill in the audit fields; whoever creates or edits a customer must
        /// set CreateUser and CreateDate, or ModifyUser and ModifyDate.
        /// </summary>
        private string _createUser;
        private DateTime? _createDate;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private int? _status;
        private string _memo;

        /// <summary>
        /// Setters do not compare the old and new values, so assigning the same Id again still
        /// raises a notification.
        /// </summary>
        public int? Id { get { return _id; } set { _id = value; RaisePropertyChanged("Id"); } }
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly; with a
        /// typo, the notification names a property that listeners keyed on this name never see.
        /// </summary>
        public string Account { get { return _account; } set { _account = value; RaisePropertyChanged("Account"); } }
        public string Password { get { return _password; } set { _password = value; RaisePropertyChanged("Password"); } }
        public string Key { get { return _key; } set { _key = value; RaisePropertyChanged("Key"); } }
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        public string MobilePhone { get { return _mobilePhone; } set { _mobilePhone = value; RaisePropertyChanged("MobilePhone"); } }
        /// <summary>
        /// Email, MobilePhone, Postcode and the other contact strings accept any text, including
        /// null and empty, with no format check.
        /// </summary>
        public string Email { get { return _email; } set { _email = value; RaisePropertyChanged("Email"); } }
        public string ManagerName { get { return _managerName; } set { _managerName = value; RaisePropertyChanged("ManagerName"); } }
        public string ServiceUserName { get { return _serviceUserName; } set { _serviceUserName = value; RaisePropertyChanged("ServiceUserName"); } }
        public string PickupUserName { get { return _pickupUserName; } set { _pickupUserName = value; RaisePropertyChanged("PickupUserName"); } }
        public int? Source { get { return _source; } set { _source = value; RaisePropertyChanged("Source"); } }
        public string Type { get { return _type; } set { _type = value; RaisePropertyChanged("Type"); } }
        public string SettlementMode { get { return _settlementMode; } set { _settlementMode = value; RaisePropertyChanged("SettlementMode"); } }
        public string SettlerName { get { return _settlerName; } set { _settlerName = value; RaisePropertyChanged("SettlerName"); } }
        /// <summary>
        /// Country, Province and City are separate strings with no link between them; changing
        /// Country leaves Province and City as they were.
        /// </summary>
        public string Country { get { return _country; } set { _country = value; RaisePropertyChanged("Country"); } }
        public string Province { get { return _province; } set { _province = value; RaisePropertyChanged("Province"); } }
        public string City { get { return _city; } set { _city = value; RaisePropertyChanged("City"); } }
        public string Address { get { return _address; } set { _address = value; RaisePropertyChanged("Address"); } }
        public string Postcode { get { return _postcode; } set { _postcode = value; RaisePropertyChanged("Postcode"); } }
        public string Qq { get { return _qq; } set { _qq = value; RaisePropertyChanged("Qq"); } }
        public string Wechat { get { return _wechat; } set { _wechat = value; RaisePropertyChanged("Wechat"); } }
        public string Msn { get { return _msn; } set { _msn = value; RaisePropertyChanged("Msn"); } }
        public string Skype { get { return _skype; } set { _skype = value; RaisePropertyChanged("Skype"); } }
        public string Telephone { get { return _telephone; } set { _telephone = value; RaisePropertyChanged("Telephone"); } }
        public string Fax { get { return _fax; } set { _fax = value; RaisePropertyChanged("Fax"); } }
        public string SenderName { get { return _senderName; } set { _senderName = value; RaisePropertyChanged("SenderName"); } }
        public string SenderCountry { get { return _senderCountry; } set { _senderCountry = value; RaisePropertyChanged("SenderCountry"); } }
        public string SenderProvince { get { return _senderProvince; } set { _senderProvince = value; RaisePropertyChanged("SenderProvince"); } }
        public string SenderCity { get { return _senderCity; } set { _senderCity = value; RaisePropertyChanged("SenderCity"); } }
        public string SenderAddress { get { return _senderAddress; } set { _senderAddress = value; RaisePropertyChanged("SenderAddress"); } }
        public string SenderPostcode { get { return _senderPostcode; } set { _senderPostcode = value; RaisePropertyChanged("SenderPostcode"); } }
        public string SenderSms { get { return _senderSms; } set { _senderSms = value; RaisePropertyChanged("SenderSms"); } }
        public string SenderPhone { get { return _senderPhone; } set { _senderPhone = value; RaisePropertyChanged("SenderPhone"); } }
        public string Feature { get { return _feature; } set { _feature = value; RaisePropertyChanged("Feature"); } }
        public int? CreditStatus { get { return _creditStatus; } set { _creditStatus = value; RaisePropertyChanged("CreditStatus"); } }
        public decimal? CreditLimit { get { return _creditLimit; } set { _creditLimit = value; RaisePropertyChanged("CreditLimit"); } }
        public int? Paydays { get { return _paydays; } set { _paydays = value; RaisePropertyChanged("Paydays"); } }
        public int? InvoicePrint { get { return _invoicePrint; } set { _invoicePrint = value; RaisePropertyChanged("InvoicePrint"); } }
        public int? InvoiceType { get { return _invoiceType; } set { _invoiceType = value; RaisePropertyChanged("InvoiceType"); } }
        public string InvoiceTitle { get { return _invoiceTitle; } set { _invoiceTitle = value; RaisePropertyChanged("InvoiceTitle"); } }
        public string TaxpayerNum { get { return _taxpayerNum; } set { _taxpayerNum = value; RaisePropertyChanged("TaxpayerNum"); } }
        public string TaxpayerName { get { return _taxpayerName; } set { _taxpayerName = value; RaisePropertyChanged("TaxpayerName"); } }
        public string TaxpayerPhone { get { return _taxpayerPhone; } set { _taxpayerPhone = value; RaisePropertyChanged("TaxpayerPhone"); } }
        public string BusinessLicense { get { return _businessLicense; } set { _businessLicense = value; RaisePropertyChanged("BusinessLicense"); } }
        public string LegalPerson { get { return _legalPerson; } set { _legalPerson = value; RaisePropertyChanged("LegalPerson"); } }
        /// <summary>
        /// LegaoPersonId keeps this spelling in both the property and the notification string, so
        /// bindings must use that exact name.
        /// </summary>
        public string LegaoPersonId { get { return _legaoPersonId; } set { _legaoPersonId = value; RaisePropertyChanged("LegaoPersonId"); } }
        public string CeoName { get { return _ceoName; } set { _ceoName = value; RaisePropertyChanged("CeoName"); } }
        public string BankName { get { return _bankName; } set { _bankName = value; RaisePropertyChanged("BankName"); } }
        public string BankAccount { get { return _bankAccount; } set { _bankAccount = value; RaisePropertyChanged("BankAccount"); } }
        public string CreateUser { get { return _createUser; } set { _createUser = value; RaisePropertyChanged("CreateUser"); } }
        /// <summary>
        /// DateTime? values are stored as given, with whatever Kind the caller supplied; no
        /// time-zone conversion happens here.
        /// </summary>
        public DateTime? CreateDate { get { return _createDate; } set { _createDate = value; RaisePropertyChanged("CreateDate"); } }
        public string ModifyUser { get { return _modifyUser; } set { _modifyUser = value; RaisePropertyChanged("ModifyUser"); } }
        public DateTime? ModifyDate { get { return _modifyDate; } set { _modifyDate = value; RaisePropertyChanged("ModifyDate"); } }
        /// <summary>
        /// Status is int? here, while Organization and Price use short? for their field of the same
        /// name, so values moving between them need a cast.
        /// </summary>
        public int? Status { get { return _status; } set { _status = value; RaisePropertyChanged("Status"); } }
        public string Memo { get { return _memo; } set { _memo = value; RaisePropertyChanged("Memo"); } }
    }
}
