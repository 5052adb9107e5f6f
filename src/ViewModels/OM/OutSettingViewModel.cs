/*
 * Edits the list of bag rules for order input as a DataTable and writes it back to the stored
 * OrderInputPreSettingModel, together with the voice read-out flag. LoadCommand copies the stored
 * table into Data, and AddLineCommand and DeleteLineCommand change Data's rows. SaveCommand turns
 * each row's Prefix and CharacterSize into an anchored regex in BagRule and a localized text in
 * Description, then saves. The commands read or write the IsSelected, Prefix, CharacterSize, Name,
 * BagRule and Description columns of whatever table Data holds. The constructor's table has no
 * columns, so Load must supply a table with them before rows are added or saved.
 */
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace TELREBEX.Client.ViewModels.OM
{
    public class OutSettingViewModel : NotificationObject
    {
        public DelegateCommand DeleteLineCommand { get; private set; }

        public DelegateCommand AddLineCommand { get; private set; }

        public DelegateCommand<Window> SaveCommand { get; private set; }

        public DelegateCommand<Window> CloseCommand { get; private set; }

        public DelegateCommand LoadCommand { get; private set; }

        /// <summary>
        /// Setting Row copies that row's Description column into Description; a null row leaves
        /// Description as it was.
        /// </summary>
        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                if (_row != null)
                {
                    this.Description = Converter.Convert<string>(_row["Description"]);
                }
                RaisePropertyChanged("Row");
                RaisePropertyChanged("Editable");
            }
        }

        private DataTable _data;
        /// <summary>
        /// 数据集
        /// </summary>
        public DataTable Data
        {
            get { return _data; }
            set { _data = value;
                this.RaisePropertyChanged("Data");
            }
        }
        private string _description;
        /// <summary>
        /// 描叙
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private string _prefix;
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value;
                this.RaisePropertyChanged("Prefix");
            }
        }

        private string _characterSize;
        public string CharacterSize
        {
            get { return _characterSize; }
            set { _characterSize = value;
                this.RaisePropertyChanged("CharacterSize");
            }
        }
        public bool _isselected;
        public bool IsSelected
        {
            get { return _isselected; }
            set
            {
                _isselected = value; RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Defaults to "Visible"; while it is "Collapsed", saving leaves the stored IsReadOutVoice
        /// unchanged.
        /// </summary>
        private string _visiIn = "Visible";

        public string VisiIn
        {
            get { return _visiIn; }
            set
            {
                _visiIn = value; RaisePropertyChanged("VisiIn");
            }
        }

        /// <summary>
        /// 袋子数量
        /// </summary>
        private string _bagNumber;
        public string BagNumber
        {
            get { return _bagNumber; }
            set
            {
                _bagNumber = value;
                RaisePropertyChanged("BagNumber");
            }
        }

        /// <summary>
        /// 袋子规则
        /// </summary>
        private string _bagRule;
        public string BagRule
        {
            get
            {

                return _bagRule;
            }
            set
            {
                _bagRule = value;
                RaisePropertyChanged("BagRule");
            }
        }
        /// <summary>
        /// 语言播报是否选中
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
        public OutSettingViewModel()
        {
            LoadCommand = new DelegateCommand(Load);
            SaveCommand = new DelegateCommand<Window>(Add);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
            AddLineCommand = new DelegateCommand(AddLine);
            DeleteLineCommand = new DelegateCommand(DeleteLine);


            // An empty table with no columns until Load replaces it.
            this.Data = new DataTable();


        }


        #region 方法

        public void DeleteLine()
        {

            // Rows are gathered first and removed afterwards, because removing from Rows inside
            // the foreach would invalidate the enumerator.
            List<DataRow> deleteRows = new List<DataRow>();
            foreach (System.Data.DataRow item in this.Data.Rows)
            {
                // Convert.ToBoolean needs the IsSelected value to be convertible to bool; AddLine
                // gives new rows false.
                if (Convert.ToBoolean(item["IsSelected"]))
                {
                    deleteRows.Add(item);
                }
            }

            foreach (DataRow row in deleteRows)
            {
                this.Data.Rows.Remove(row);
            }
        }

        public void AddLine()
        {
            DataRow row = this.Data.NewRow();
            // New rows start unselected so DeleteLine can convert their IsSelected value.
            row["IsSelected"] = false;
            this.Data.Rows.Add(row);
            // ToTable builds a new DataTable from the default view, so the Data setter raises its
            // change and bindings refresh with the added row.
            this.Data = this.Data.DefaultView.ToTable();
        }

        public void Load()
        {

            try
            {
                var orderInput = SerializeUtils.Get<OrderInputPreSettingModel>();
                this.IsChecked = orderInput.IsReadOutVoice;
                // A copy is edited so the stored table is not touched until Add; if the stored
                // table is null, a fresh model's BagRuleData is used instead.
                this.Data = orderInput.BagRuleData?.Copy() ?? new OrderInputPreSettingModel().BagRuleData;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Add(Window win)
        {
            try
            {
                var model = SerializeUtils.Get<OrderInputPreSettingModel>();
                // The stored table is emptied first; if Data has no rows it is not replaced below,
                // so saving an empty list leaves it cleared.
                model.BagRuleData?.Clear();

                foreach (DataRow row in this.Data.Rows)
                {
                    string prefix = string.Empty;
                    string prefixDescription = string.Empty;
                    // The prefix text is inserted into the pattern as written, and the description
                    // gets the localized prefix sentence.
                    if (row["Prefix"].ToString().Length>0)
                    {
                        prefix = row["Prefix"].ToString();
                        prefixDescription = string.Format(Language.Get("Lang.Alert.Letterlength"), row["Prefix"].ToString());
                    }
                    if (row["CharacterSize"].ToString().Length > 0)
                    {
                        // Example: Prefix "AB" and CharacterSize "5" give "AB\w{5}", then
                        // "^AB\w{5}$" below; with only CharacterSize "8" the result is "^\w{8}$".
                        prefix = prefix + @"\w{" + row["CharacterSize"].ToString() + "}";
                        prefixDescription += string.Format(Language.Get("Lang.Alert.DigitalLength"), row["CharacterSize"].ToString());
                    }
                    // The anchors make the pattern match the whole code; with both columns empty
                    // it is "^$", which matches only an empty string.
                    prefix = "^" + prefix + "$";

                    prefixDescription += string.Format(Language.Get("Lang.Alert.Space"), row["Name"].ToString());

                    row["BagRule"] = prefix;
                    row["Description"] = prefixDescription;
                }
                // Data?. yields null when Data is null, and null > 0 is false, so the model is
                // then left with its cleared table.
                if (this.Data?.Rows.Count > 0)
                {
                    model.BagRuleData = this.Data;
                }
                if (VisiIn!="Collapsed")
                {
                    model.IsReadOutVoice = IsChecked;
                }
                
                // Save is given no model, so only the edits made on the instance returned by Get
                // can reach it.
                SerializeUtils.Save<OrderInputPreSettingModel>();
                Toast.Show(Language.Get("Lang.SaveSuccess"));
                // Setting DialogResult closes the dialog; on any exception above, the message is
                // shown and the window stays open.
                win.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closes without saving; the stored settings change only through Add.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.Close();
        }

        #endregion
    }
}
