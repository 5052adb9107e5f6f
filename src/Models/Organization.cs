/*
 * Holds one organization record as bindable properties: name, alias, type, address, contact,
 * phone, status, memo and create and modify audit fields. Each setter assigns its private field
 * and calls RaisePropertyChanged with the property name; there is no constructor or validation, so
 * every value starts null.
 */
using System;

namespace TELREBEX.Client.Models
{
    public class Organization : Selectable
    {
        private int? _id;
        private string _name;
        private string _alias;
        /// <summary>
        /// Type and Status are short?, unlike the int? codes on Customer, so assigning from an int
        /// needs an explicit cast, and values above 32767 do not fit.
        /// </summary>
        private short? _type;
        private string _address;
        private string _contact;
        private string _phone;
        private string _createUser;
        /// <summary>
        /// The audit dates and users are not set here; callers fill them in when creating or
        /// changing an organization.
        /// </summary>
        private DateTime? _createDate;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private short? _status;
        private string _memo;

        public int? Id { get { return _id; } set { _id = value; RaisePropertyChanged("Id"); } }
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        public string Alias { get { return _alias; } set { _alias = value; RaisePropertyChanged("Alias"); } }
        public short? Type { get { return _type; } set { _type = value; RaisePropertyChanged("Type"); } }
        public string Address { get { return _address; } set { _address = value; RaisePropertyChanged("Address"); } }
        public string Contact { get { return _contact; } set { _contact = value; RaisePropertyChanged("Contact"); } }
        public string Phone { get { return _phone; } set { _phone = value; RaisePropertyChanged("Phone"); } }
        public string CreateUser { get { return _createUser; } set { _createUser = value; RaisePropertyChanged("CreateUser"); } }
        public DateTime? CreateDate { get { return _createDate; } set { _createDate = value; RaisePropertyChanged("CreateDate"); } }
        public string ModifyUser { get { return _modifyUser; } set { _modifyUser = value; RaisePropertyChanged("ModifyUser"); } }
        public DateTime? ModifyDate { get { return _modifyDate; } set { _modifyDate = value; RaisePropertyChanged("ModifyDate"); } }
        public short? Status { get { return _status; } set { _status = value; RaisePropertyChanged("Status"); } }
        public string Memo { get { return _memo; } set { _memo = value; RaisePropertyChanged("Memo"); } }
    }
}
