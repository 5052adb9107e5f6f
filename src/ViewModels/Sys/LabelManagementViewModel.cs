/*
 * Maintains label templates. Query loads id, name, type, file length and config from t_label into
 * a DataTable, and SelectionChange copies the selected row into editable properties. Add, Save and
 * Delete change rows, with Save and Delete sending JSON posts to the label add, update and delete
 * endpoints. The selected row arrives through Row, which nothing in this class assigns, so
 * SelectionChange depends on it being set from outside first. Template bytes travel as base64:
 * SelectFile reads them into LocalTemplateFile, Save encodes them, and Download decodes the stored
 * text fetched by id. Every successful save or delete ends with a fresh Query.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class LabelManagementViewModel : NotificationObject
    {


        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }

        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand SelectFileCommand { get; private set; }
        public DelegateCommand DownloadCommand { get; private set; }
        public DelegateCommand SelectionChangeCommand { get; private set; }

        private DataTable _data;

        public DataTable Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        private DataRowView _row;

        /// <summary>
        /// Grid row whose values SelectionChange copies into the detail properties; Delete uses its
        /// underlying DataRow to drop a row that was never saved.
        /// </summary>
        public DataRowView Row
        {
            get { return _row; }
            set { _row = value; RaisePropertyChanged("Row"); }
        }

        private int? _selectedIndex;
        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; RaisePropertyChanged("SelectedIndex"); }
        }

        private int? _id;
        /// <summary>
        /// Null marks a row not yet stored on the server, so Save posts to add instead of update
        /// and Delete removes the row locally instead of asking the server.
        /// </summary>
        public int? Id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("Id"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private string _template;

        /// <summary>
        /// Display text for the template: "--" when no file is stored, a size such as "5KB" from
        /// FileSize, or the full path once SelectFile picks a file.
        /// </summary>
        public string Template
        {
            get { return _template; }
            set { _template = value; RaisePropertyChanged("Template"); }
        }

        
        private byte[] _localTemplateFile;

        /// <summary>
        /// Holds the bytes picked by SelectFile until Save sends them; SelectionChange resets it to
        /// null, so switching rows discards a picked file.
        /// </summary>
        public byte[] LocalTemplateFile
        {
            get { return _localTemplateFile; }
            set { _localTemplateFile = value; RaisePropertyChanged("LocalTemplateFile"); }
        }

        private int? _templateFileLength;

        public int? TemplateFileLength
        {
            get { return _templateFileLength; }
            set { _templateFileLength = value; RaisePropertyChanged("TemplateFileLength"); }
        }

        private string _templateConfig;

        public string TemplateConfig
        {
            get { return _templateConfig; }
             set { _templateConfig = value; RaisePropertyChanged("TemplateConfig"); }
        }

        private string _type;

        public string Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("Type"); }
        }

        public LabelManagementViewModel() 
        {
            // Each command wraps a method with no can-execute check, so every command stays
            // enabled whatever the current state.
            this.AddCommand = new DelegateCommand(this.Add);
            this.DeleteCommand = new DelegateCommand(this.Delete);
            this.QueryCommand = new DelegateCommand(this.Query);
            this.SaveCommand = new DelegateCommand(this.Save);
            this.SelectFileCommand = new DelegateCommand(this.SelectFile);
            this.DownloadCommand = new DelegateCommand(this.Download);
            this.SelectionChangeCommand = new DelegateCommand(this.SelectionChange);
        }

        public void Query()
        {
            try
            {
                // The list query never fetches the stored file: template_file is blanked and only
                // its length is read, so rows carry no file bytes and a download reads the file
                // separately by id.
                string sql = $@"select t.id,t.name,t.type,'' as template_file,length(t.template_file) 
                                as template_file_length,t.template_config from t_label t";

                this.Data = DataRequest.Query(sql);
                // SelectionChange reads Row rather than SelectedIndex, so the detail fields
                // reflect whatever Row holds when it runs.
                this.SelectedIndex = 0;
                this.SelectionChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Add()
        {
            // Needs Data already loaded by Query. The new row has no ID, so once selected
            // SelectionChange yields a null Id and Save takes the add path; until then the row
            // exists only in the local table.
            DataRow newRow = this.Data.NewRow();
            newRow["NAME"] = Language.Get("Lang.NewItem");
            this.Data.Rows.InsertAt(newRow, 0);
            this.SelectedIndex = 0;
        }

        public void Delete()
        {
            // A row with no Id was never saved, so dropping it from the table is enough and no
            // confirmation or request is made.
            if (!this.Id.HasValue)
            {
                if (this.Row != null)
                {
                    this.Data.Rows.Remove(this.Row.Row);
                }
            }
            else
            {
                MessageBoxResult result = MessageBox.Show(Language.Get("Lang.ConfirmDelete", "Lang.SurfaceLabelTemplate"), Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.OK)
                {
                    var param = new { id = this.Id };
                    string json = JsonConvert.SerializeObject(param);
                    // Any Status other than "success" counts as failure, and the server's Message
                    // is appended to the shown text.
                    var deleteResult = DataRequest.Post<int?>("/label/delete", json);
                    if (deleteResult.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                        this.Query();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.DeleteFailed") + ' ' + deleteResult.Message);
                    }
                }
            }
        }

        public void Save()
        {
            // Adds require a template file while updates do not; on update, templateFile is null
            // unless a file was picked since the last selection change.
            if (!Id.HasValue)
            {
                var param = new
                {
                    name = this.Name,
                    type = this.Type,
                    templateFile = LocalTemplateFile == null ? null : Convert.ToBase64String(this.LocalTemplateFile),
                    templateConfig = this.TemplateConfig,
                    orderbyClause = ""
                };

                if (string.IsNullOrEmpty(param.name))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrEmpty(param.type))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.SurfaceLabelType"));
                    return;
                }
                // Checks the encoded text, so a missing LocalTemplateFile stops the add before
                // anything is posted.
                if (string.IsNullOrEmpty(param.templateFile))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.SurfaceLabelTemplate"));
                    return;
                }

                string json = JsonConvert.SerializeObject(param);
                var result = DataRequest.Post<int?>("/label/add", json);
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    this.Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + ' ' + result.Message);
                }
            }
            else
            {
                // Carries the Id so the server updates the existing row; no file check is made
                // here.
                var param = new
                {
                    id = this.Id,
                    name = this.Name,
                    type = this.Type,
                    templateFile = LocalTemplateFile == null ? null : Convert.ToBase64String(this.LocalTemplateFile),
                    templateConfig = this.TemplateConfig,
                    orderbyClause = ""
                };

                if (string.IsNullOrEmpty(param.name))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrEmpty(param.type))
                {
                    MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.SurfaceLabelType"));
                    return;
                }

                string json = JsonConvert.SerializeObject(param);
                var result = DataRequest.Post<int?>("/label/update", json);
                if (result.Status == "success")
                {
                    MessageBox.Show(Language.Get("Lang.SaveSuccess"));
                    this.Query();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + ' ' + result.Message);
                }
            }
        }

        public void SelectionChange()
        {
            this.LocalTemplateFile = null;
            if (this.Row != null)
            {
                this.Id = this.Row["ID"].Convert<int?>();
                this.Name = this.Row["NAME"].Convert<string>();
                this.Type = this.Row["TYPE"].Convert<string>(); ;
                // A row without a stored file has no length, so Template shows "--" and Download
                // does nothing.
                this.TemplateFileLength = this.Row["TEMPLATE_FILE_LENGTH"].Convert<int?>();
                this.TemplateConfig = this.Row["TEMPLATE_CONFIG"].Convert<string>();               
                // A length of zero is treated the same as no stored file.
                if (TemplateFileLength == null || TemplateFileLength == 0)
                    this.Template = "--";
                else
                    this.Template = FileSize(TemplateFileLength.Value);
            }
            else
            {
                this.Id = null;
                this.Name = "";
                this.Type = "";
                this.TemplateFileLength = null;
                this.TemplateConfig = "";
                this.Template = "";
            }
        }

        /// <summary>
        /// Divides by 1024 until below 1024, counting steps to pick the unit, then rounds with
        /// Math.Round's default midpoint-to-even rule: 5000 gives 4.88, shown as "5KB", and 1536
        /// gives 1.5, shown as "2KB". Callers pass an int, so the index stays at most 3 (GB).
        /// </summary>
        private string FileSize(double size)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB", "PB" };
            double mod = 1024.0;
            int i = 0;
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            return Math.Round(size) + units[i];
        }

        public void Download()
        {
            // A null length compares as false, so rows without a stored file do nothing.
            if (TemplateFileLength > 0)
            {
                try
                {
                    // List rows carry no file bytes, so the stored file is fetched here by Id.
                    string fileString = DataRequest.QueryOne<string>("select t.template_file from t_label t where t.id = ?", new object[] { this.Id });

                    // The stored value is base64 text; text that is not valid base64 throws and
                    // ends in the message box below.
                    byte[] file = Convert.FromBase64String(fileString);
                    if (file.Length > 0)
                    {
                        var saveFileDialog = new SaveFileDialog();
                        saveFileDialog.FileName = this.Name;
                        // ORDER_PACKAGE templates are offered as PDF; every other type defaults to
                        // an xlsx filter and extension.
                        if ("ORDER_PACKAGE".Equals(this.Type))
                        {
                            saveFileDialog.Filter = "pdf files|*.pdf|all files|*.*";
                            saveFileDialog.DefaultExt = ".pdf";
                        }
                        else
                        {
                            saveFileDialog.Filter = "Execl files|*.xlsx|all files|*.*";
                            saveFileDialog.DefaultExt = ".xlsx";
                        }
                        if (saveFileDialog.ShowDialog() == true)
                        {
                            FileInfo fileInfo = new FileInfo(saveFileDialog.FileName);
                            // OpenWrite does not truncate, so an existing longer file would keep
                            // its old trailing bytes; deleting it first leaves exactly the
                            // downloaded content.
                            if (fileInfo.Exists)
                            {
                                fileInfo.Delete();
                            }
                            Stream fileWrite = fileInfo.OpenWrite();
                            fileWrite.Write(file, 0, file.Length);
                            fileWrite.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        public void SelectFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Accepts only PDF and Excel extensions, matching the two formats Download offers.
            dialog.Filter = "pdf or execl files|*.pdf;*.xls;*.xlsx";
            if (dialog.ShowDialog() == true)
            {
                if (File.Exists(dialog.FileName))
                {
                    // Template now shows the picked path in place of the stored size, and the
                    // whole file is read into memory for Save to encode.
                    this.Template = dialog.FileName;
                    this.LocalTemplateFile = File.ReadAllBytes(dialog.FileName);
                }
            }
        }
    }
}
