/*
 * Defines a selectable permission with a name and code, and PermChildren, which groups a named set
 * of permissions in an ObservableCollection for binding; both call RaisePropertyChanged when a
 * property is replaced.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.ObjectModel;

namespace TELREBEX.Client.Models
{
    public class PermChildren : NotificationObject
    {
        private string _name;   //列表是权限 
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }

        /// <summary>
        /// This field is public, so writing it directly skips the notification; adding or removing
        /// items raises only the collection's own CollectionChanged, not PropertyChanged.
        /// </summary>
        public ObservableCollection<Permission> _PermissionListData;      //默认列表数据源   
        public ObservableCollection<Permission> PermissionListData { get { return _PermissionListData; } set { _PermissionListData = value; RaisePropertyChanged("PermissionListData"); } }

    }

    public class Permission : Selectable
    {
        private string _name;   //列表是权限 
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }

        public string _code;    //权限代码
        public string Code { get { return _code; } set { _code = value; RaisePropertyChanged("Code"); } }

        public Permission()
        {

        }

        public Permission(string name, bool? isSelected){
            this.Name = name;
            // A null isSelected becomes false.
            this.IsSelected = isSelected == null ? false : (bool)isSelected;
        }
    }
}
