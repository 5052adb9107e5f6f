/*
 * Holds one price entry as bindable properties: an id, a name, three nullable decimal amounts, a
 * status, a memo and create and modify audit fields. Each setter stores its field and calls
 * RaisePropertyChanged with the property name; nothing here combines or validates the amounts, so
 * any decimal, negatives included, or null is accepted.
 */
using System;

namespace TELREBEX.Client.Models
{
    public class Price : Selectable
    {
        private int? _id;
        private string _name;
        /// <summary>
        /// decimal? keeps an unset fee (null) distinct from a zero fee; code that sums fees must
        /// decide how to treat null, since null + 5m yields null in C#.
        /// </summary>
        private decimal? _customsFee;
        private decimal? _fuelFee;         //燃油附加费
        private decimal? _discount;    //税金
        private string _createUser;
        /// <summary>
        /// Audit fields are not stamped automatically; callers set the users and dates themselves.
        /// </summary>
        private DateTime? _createDate;
        private string _modifyUser;
        private DateTime? _modifyDate;
        /// <summary>
        /// Status is short?, so it holds null or a value from -32768 to 32767; its codes are not
        /// defined here.
        /// </summary>
        private short? _status;
        private string _memo;

        /// <summary>
        /// 价格Id
        /// </summary>
        public int? Id { get { return _id; } set { _id = value; RaisePropertyChanged("Id"); } }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        /// <summary>
        /// 关税
        /// </summary>
        public decimal? CustomsFee { get { return _customsFee; } set { _customsFee = value; RaisePropertyChanged("CustomsFee"); } }
        /// <summary>
        /// 燃油附加费
        /// </summary>
        public decimal? FuelFee { get { return _fuelFee; } set { _fuelFee = value; RaisePropertyChanged("FuelFee"); } }
        /// <summary>
        /// 税金
        /// </summary>
        public decimal? Discount { get { return _discount; } set { _discount = value; RaisePropertyChanged("Discount"); } }
        /// <summary>
        /// 创建用户
        /// </summary>
        public string CreateUser { get { return _createUser; } set { _createUser = value; RaisePropertyChanged("CreateUser"); } }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get { return _createDate; } set { _createDate = value; RaisePropertyChanged("CreateDate"); } }
        /// <summary>
        /// 修改用户
        /// </summary>
        public string ModifyUser { get { return _modifyUser; } set { _modifyUser = value; RaisePropertyChanged("ModifyUser"); } }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get { return _modifyDate; } set { _modifyDate = value; RaisePropertyChanged("ModifyDate"); } }
        /// <summary>
        /// 状态
        /// </summary>
        public short? Status { get { return _status; } set { _status = value; RaisePropertyChanged("Status"); } }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get { return _memo; } set { _memo = value; RaisePropertyChanged("Memo"); } }



    }
}
