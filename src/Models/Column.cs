/*
 * Describes one grid column's display settings: binding path, header, position, width, two
 * selection flags and a three-state collapsed flag. Path, the selection flags, ActualWidth and
 * IsCollapsed call RaisePropertyChanged with their own name when set, while Header and
 * DisplayIndex are plain auto-properties that notify nothing. CompareTo sorts columns into display
 * order by DisplayIndex.
 */
using System;

namespace TELREBEX.Client.Models
{
    [Serializable]
    public class Column : Selectable, IComparable
    {
        private string _path;
        private double _actualWidth;
        private bool _isSelected1 = false;
        private bool _isSelected2 = false;
        /// <summary>
        /// Nullable to allow a third, undetermined state; it starts false, not null.
        /// </summary>
        private bool? _isCollapsed = false;

        /// <summary>
        /// 绑定路径
        /// </summary>
        public string Path { get { return _path; } set { _path = value; RaisePropertyChanged("Path"); } }
        /// <summary>
        /// 列头
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// 列序号
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// 排序功能IComparable 接口的实现内容
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (this == null && obj == null)
            {
                return 0;
            }
            //注意下面 DisplayIndex 与  (obj as Column).DisplayIndex 比较结果 的 -1 与  1。
            else if (DisplayIndex < (obj as Column).DisplayIndex)
            {
                // Orders ascending by DisplayIndex, with obj taken as a Column: a column at 2
                // compared with one at 5 returns -1, so Sort puts it first.
                return -1;
            }
            else if (DisplayIndex > (obj as Column).DisplayIndex)
            {
                return 1;
            }
            else
            {
                // Equal indexes give 0, and List.Sort is not stable, so columns that share an
                // index may end up in either order.
                return 0;
            }
        }

        /// <summary>
        /// 选择1
        /// </summary>
        public bool IsSelected1
        {
            get { return _isSelected1; }
            // Raises the notification even when the new value equals the old one.
            set { _isSelected1 = value; this.RaisePropertyChanged("IsSelected1"); }
        }

        /// <summary>
        /// 选择2
        /// </summary>
        public bool IsSelected2
        {
            get { return _isSelected2; }
            set { _isSelected2 = value; this.RaisePropertyChanged("IsSelected2"); }
        }
        /// <summary>
        /// 实际宽度
        /// </summary>
        public double ActualWidth { get { return _actualWidth; } set { _actualWidth = value; this.RaisePropertyChanged("ActualWidth"); } }
        /// <summary>
        /// 是否折叠
        /// </summary>
        public bool? IsCollapsed { get { return _isCollapsed; } set { _isCollapsed = value; this.RaisePropertyChanged("IsCollapsed"); } }

        public Column() { }
        public Column(string header, int? displayIndex, bool? isSelected1, bool? isSelected2, double? actualWidth)
        {
            this.Header = header;
            this.DisplayIndex = displayIndex ?? 0;
            // Fields are set directly, so construction raises no notifications, and null arguments
            // fall back to defaults: ("Qty", null, true, null, 80) gives DisplayIndex 0,
            // IsSelected1 true, IsSelected2 false and ActualWidth 80.
            this._isSelected1 = isSelected1 ?? false;
            this._isSelected2 = isSelected2 ?? false;
            this._actualWidth = actualWidth ?? 0;
            this._isCollapsed = false;
        }
        public Column(string header, int? displayIndex, bool? isSelected1, bool? isSelected2, double? actualWidth, bool? isCollapsed)
        {
            this.Header = header;
            this.DisplayIndex = displayIndex ?? 0;
            this._isSelected1 = isSelected1 ?? false;
            this._isSelected2 = isSelected2 ?? false;
            this._actualWidth = actualWidth ?? 0;
            this._isCollapsed = isCollapsed ?? false;
        }
    }
}
