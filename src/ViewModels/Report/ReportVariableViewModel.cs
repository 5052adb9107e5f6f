/*
 * Holds the fields of one report input variable for an edit dialog and checks the required ones
 * before closing it. The constructor immediately runs Query, which fills Dictionaries with the id
 * and name of every row in t_report_dictionary. Setting InputType decides which of InputEnum and
 * InputDictionary may keep a value, and the other is cleared. Save and Cancel only set the
 * window's DialogResult, and nothing here writes the variable anywhere.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Report;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Report
{
    public class ReportVariableViewModel : NotificationObject
    {
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        /// <summary>
        /// Lets the view reload the dictionary list after construction.
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }
        public ReportVariableViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
            QueryCommand = new DelegateCommand(Query);
            // Runs during construction, so the dictionary list is requested before any binding
            // reads Dictionaries; a failing query shows a message box from the constructor.
            Query();
        }
        #region 属性
        /// <summary>
        /// Nullable, so an unset id is null rather than 0.
        /// </summary>
        private int? _id;
        /// <summary>
        /// Id
        /// </summary>
        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        private string _name;
        /// <summary>
        /// 输入值展示名称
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

        private string _variable;
        /// <summary>
        /// 变量名
        /// </summary>
        public string Variable
        {
            get { return _variable; }
            set
            {
                _variable = value;
                RaisePropertyChanged("Variable");
            }
        }

        private string _inputType;
        /// <summary>
        /// 输入值类型
        /// </summary>
        public string InputType
        {
            get { return _inputType; }
            set
            {
                _inputType = value;
                RaisePropertyChanged("InputType");
                RaisePropertyChanged("IsDictionary");
                RaisePropertyChanged("IsEnum");
                // The notifications for IsDictionary and IsEnum are raised first; then a value
                // that no longer fits is dropped, e.g. changing "Enum" to "Dictionary" sets
                // InputEnum to null and keeps InputDictionary, while null or any other type clears
                // both.
                if (!IsEnum)
                {
                    InputEnum = null;
                }
                if (!IsDictionary)
                {
                    InputDictionary = null;
                }
            }
        }

        private DataTable _dictionaries;
        /// <summary>
        /// 字典数据源
        /// </summary>
        public DataTable Dictionaries
        {
            get { return _dictionaries; }
            set
            {
                _dictionaries = value;
                RaisePropertyChanged("Dictionaries");
            }
        }

        private string _defaultValue;
        /// <summary>
        /// 输入值默认值
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                _defaultValue = value;
                RaisePropertyChanged("DefaultValue");
            }
        }

        private string _inputDictionary;
        /// <summary>
        /// 数据库字典
        /// </summary>
        public string InputDictionary
        {
            get { return _inputDictionary; }
            set
            {
                _inputDictionary = value;
                RaisePropertyChanged("InputDictionary");
            }
        }
        private string _inputEnum;
        /// <summary>
        /// 枚举类型
        /// </summary>
        public string InputEnum
        {
            get { return _inputEnum; }
            set
            {
                _inputEnum = value;
                RaisePropertyChanged("InputEnum");
            }
        }
        private bool _isDisplay;
        /// <summary>
        /// 是否展示至界面
        /// </summary>
        public bool IsDisplay
        {
            get { return _isDisplay; }
            set
            {
                _isDisplay = value;
                RaisePropertyChanged("IsDisplay");
            }
        }

        private bool _isEditable;
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        private bool _isRequire;
        /// <summary>
        /// 是否可以为空
        /// </summary>
        public bool IsRequire
        {
            get { return _isRequire; }
            set
            {
                _isRequire = value;
                RaisePropertyChanged("IsRequire");
            }
        }


        private string _memo;
        /// <summary>
        ///备注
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

            
        public bool IsDictionary
        {
            get
            {
                // Exact, case-sensitive comparison, so "dictionary" gives false.
                return InputType != null && InputType.Equals("Dictionary");
            }
        }
        public bool IsEnum
        {
            get
            {
                return InputType != null && InputType.Equals("Enum");
            }
        }
        #endregion

        #region 方法
        public void Save(Window window)
        {
            // Checks run in the order Name, Variable, InputType; only the first empty one is
            // reported, and the dialog stays open.
            if (string.IsNullOrEmpty(Name))
            {
                MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                return;
            }
            if (string.IsNullOrEmpty(Variable))
            {
                MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.VariableName"));
                return;
            }
            if (string.IsNullOrEmpty(InputType))
            {
                MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.InputDataType"));
                return;
            }
            // Reached only with all three filled; DefaultValue, InputDictionary, InputEnum and
            // Memo are not checked, so a Dictionary type with no dictionary chosen still passes.
            window.DialogResult = true;
        }
        public void Cancel(Window window)
        {
            // Setting false closes the dialog and marks it cancelled.
            window.DialogResult = false;
        }
        public void Query()
        {
            try
            {
                // Only id and name are fetched; Dictionaries is replaced as a whole, so the setter
                // notifies bindings of the new table.
                string sql = @"select t.id,t.name from t_report_dictionary t";
                Dictionaries = DataRequest.Query(sql);
            }
            catch (Exception ex)
            {
                // On failure Dictionaries keeps its previous table, which is null on the first
                // call.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
