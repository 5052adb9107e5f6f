/*
 * Nothing is loaded until QueryCommand runs, because the constructor only wires the commands.
 * OkCommand needs a selected Row; it copies that row's underlying DataRow out and closes the modal
 * window, and the three text properties then read that DataRow.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Data;
using System.Windows;

namespace TELREBEX.Client.ViewModels
{
    /// <summary>
    /// Picker of one tracking step (t_tracking_config). OK hands the chosen row back in DataRow
    /// (columns TRACKING_STATUS, NAME, ALIAS), read also as TrackingStatus, StandardInfo (the name)
    /// and LocalInfo (the alias), then closes the window with DialogResult true.
    /// </summary>
    public class TrackSelectedViewModel : NotificationObject
    {
        public TrackSelectedViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            OkCommand = new DelegateCommand<Window>(Ok);
        }

        #region 命令
        public DelegateCommand QueryCommand { private set; get; }
        public DelegateCommand<Window> OkCommand { private set; get; }
        #endregion

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return this._dataTable; }
            set
            {
                this._dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }

        private DataRowView _row;
        public DataRowView Row
        {
            get { return this._row; }
            set
            {
                this._row = value;
                this.RaisePropertyChanged("Row");
            }
        }

        private DataRow _dataRow;
        public DataRow DataRow
        {
            get { return this._dataRow; }
            set
            {
                this._dataRow = value;
                this.RaisePropertyChanged("DataRow");
            }
        }

        /// <summary>
        /// These three raise no change notice of their own; only setting DataRow raises one, under
        /// the name DataRow.
        /// </summary>
        public string TrackingStatus
        {
            // Before OK, DataRow is null, so ?[] skips the indexer and Convert receives null
            // instead of throwing.
            get { return Converter.Convert<string>(DataRow?["TRACKING_STATUS"]); }
        }

        public string LocalInfo
        {
            get { return Converter.Convert<string>(DataRow?["ALIAS"]); }
        }

        public string StandardInfo
        {
            get { return Converter.Convert<string>(DataRow?["NAME"]); }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            try
            {
                // track_status is aliased to the TRACKING_STATUS column that the callers read.
                string sql = @"select t.id, t.code, t.name, t.alias, t.track_status as tracking_status
                                 from t_tracking_config t
                                order by t.id";
                // Replacing the table raises DataTable; a failed query leaves the old table and
                // shows the error.
                DataTable = DataRequest.Query(sql);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void Ok(Window window)
        {
            // Without a selection, the window stays open and DataRow keeps its earlier value.
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseSelectedOne"));
                return;
            }
            // Row is a DataRowView wrapper, and .Row gives the underlying DataRow that callers
            // read.
            DataRow = Row.Row;
            // Setting DialogResult to true closes the dialog and makes ShowDialog return true to
            // the caller.
            window.DialogResult = true;
        }
    }
}
