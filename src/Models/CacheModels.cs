/*
 * Plain classes holding rows of cached lookup data, the auto-add track rules and a permission
 * group. Only Perm raises change notifications, through Prism's NotificationObject, so bound views
 * refresh when its values are replaced.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.ViewModel;

namespace TELREBEX.Client.Models
{
    public class User
    {
        public string Id { get; set; }
        public string Account { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 产品渠道
    /// </summary>
    public class ProductModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int? Type { get; set; }
    }

    public class Country
    {
        public long? Id { get; set; }
        public string Code { get; set; }
        public string Cname { get; set; }
        public string Ename { get; set; }
    }

    public class ServiceProvider
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// For a provider this comes from cooperation_status, which DataCache.LoadServiceProvider
        /// aliases to status.
        /// </summary>
        public short? Status { get; set; }
        public string Memo { get; set; }
    }

    /// <summary>
    /// 订单操作自动添加的轨迹
    /// </summary>
    public class OrderAutoTrack
    {
        public string Action { get; set; }
        /// <summary>
        /// DataCache.LoadOrderAutoTrack fills this from the JSON field "status", not "autoAdd"; it
        /// is null when that field is absent or empty.
        /// </summary>
        public bool? AutoAdd { get; set; }
        public string TrackingAlias { get; set; }
        public string TrackingName { get; set; }
        public int? TrackingStatus { get; set; }
    }

    /// <summary>
    /// 权限分组
    /// </summary>
    public class Perm : NotificationObject
    {
        private string _name;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }

        private ObservableCollection<PermChildren> _childrenData;
        /// <summary>
        /// This notifies only when the whole collection is replaced; ObservableCollection itself
        /// reports items added to or removed from it.
        /// </summary>
        public ObservableCollection<PermChildren> ChildrenData { get { return _childrenData; } set { _childrenData = value; RaisePropertyChanged("ChildrenData"); } }
    }

    /// <summary>
    /// t_config 的一个键值对
    /// </summary>
    public class db<TKey, TValue>
    {
        public db(TKey key, TValue value)
        {
            this.key = key;
            this.value = value;
        }

        public TKey key { get; set; }
        public TValue value { get; set; }
    }
}
