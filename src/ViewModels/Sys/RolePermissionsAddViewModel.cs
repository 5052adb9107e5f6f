/*
 * Backs the dialog that adds or edits a single role. QueryCommand must run after the caller has
 * set Id, because a null Id selects add mode and a non-null Id selects update mode. Query checks
 * the matching permission to decide whether the save button is visible, then loads that role's
 * t_role row into Data. SaveCommand reads ID, NAME, DESCRIPTION and STATUS back out of Data,
 * checks the name, and posts JSON to either the add or the update endpoint. On success it sets the
 * window's DialogResult to true, so the caller's ShowDialog returns true.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
   public class RolePermissionsAddViewModel: NotificationObject
    {
        /// <summary>
        /// Holds a VisibilityModel string (COLLAPSED or VISIBLE) that controls the save button.
        /// </summary>
        private string _isHiddenSaveCommand;
        /// <summary>
        /// Null means the dialog was opened to add a role; Query replaces null with 0 before it
        /// queries.
        /// </summary>
        private int? _id;
        /// <summary>
        /// Add reads this with the upper-case keys ID, NAME, DESCRIPTION and STATUS, so the query
        /// result must come back with those keys.
        /// </summary>
        private Dictionary<string, object> _data = new Dictionary<string, object>();
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        public string IsHiddenSaveCommand
        {
            get { return _isHiddenSaveCommand; }
            set
            {
                _isHiddenSaveCommand = value;
                this.RaisePropertyChanged("IsHiddenSaveCommand");
            }
        }

        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public Dictionary<string, object> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        public RolePermissionsAddViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand<Window>(Add);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);
        }

        public void Query()
        {
            try
            {
                // Starts hidden, and becomes visible only when the stored permission list is
                // non-empty and includes the permission for the current mode.
                IsHiddenSaveCommand = Models.VisibilityModel.COLLAPSED;
                var model = Utils.SerializeUtils.Get<Models.LoginSettingModel>();
                var permission = model.Permission;
                // Id is still null only when the caller chose add mode; any value set by the
                // caller means update mode.
                if (Id==null)
                {
                    if (permission != null && permission.Count > 0)
                    {
                        if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.AddRole")))
                        {
                            IsHiddenSaveCommand = Models.VisibilityModel.VISIBLE;
                        }
                    }

                    // The query below then gets 0 as its parameter, and Add treats an ID of 0 (or
                    // any ID ≤ 0) as add mode.
                    Id = 0;


                }
                else
                {
                    if (permission != null && permission.Count > 0)
                    {
                        if (Utils.UserPermition.HasPermition(Utils.Language.TryGet("Lang.RolePermissionsSetting.UpdateRole")))
                        {
                            IsHiddenSaveCommand = Models.VisibilityModel.VISIBLE;

                        };
                    }

                }
                var sql = @"
                                select
	                                t.id,
	                                t.name,
	                                t.description,
	                                t.permission,
	                                t.status
                                from
	                                t_role t where t.id=?";
                // Id is bound to the ? placeholder, and replacing Data raises a change
                // notification so the bound fields refresh.
                Data = Utils.DataRequest.QueryDictionary(sql, new object[] { Id }, true);

            }
            catch (Exception ex)
            {
                // After showing the message the exception is rethrown, so it also reaches whoever
                // ran QueryCommand.
                MessageBox.Show(ex.Message);
                throw;
            }

        }

        public void Add(Window win)
        {
            // If nothing has been loaded there is nothing to save.
            if (Data == null)
            {
                return;
            }
            try
            {
                var id = Utils.Converter.Convert<int?>(Data["ID"]);
                var add = new
                {
                    id = Utils.Converter.Convert<int?>(Data["ID"]),
                    name = Utils.Converter.Convert<string>(Data["NAME"]),
                    description = Utils.Converter.Convert<string>(Data["DESCRIPTION"]),
                    status = Utils.Converter.Convert<int?>(Data["STATUS"])
                };

                // A blank or whitespace-only name stops the save before any request is sent.
                if (string.IsNullOrWhiteSpace(add.name))
                {
                    MessageBox.Show(Utils.Language.Get("Lang.Validate.Required", "Lang.RoleName"));
                    return;
                }

                // For example, an ID of 0 (set by Query in add mode) or null posts to /role/add,
                // while an ID of 7 posts to /role/update.
                if (id == null || id <= 0)
                {
                    // Serializes the anonymous object with the lower-case property names id, name,
                    // description and status.
                    string json = JsonConvert.SerializeObject(add);
                    var result = Utils.DataRequest.Post<int?>("/role/add", json);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Utils.Language.Get("Lang.AddSuccess"));
                        // Setting DialogResult closes a window opened with ShowDialog and makes
                        // that call return true, which the list screen uses to reload.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Utils.Language.Get("Lang.AddFailed"));
                    }
                }
                else
                {

                    if (add.id == null )
                    {
                        MessageBox.Show(Utils.Language.Get("Lang.Validate.Required", "Lang.RoleId"));
                        return;
                    }



                    string json = JsonConvert.SerializeObject(add);
                    var result = Utils.DataRequest.Post<int?>("/role/update", json);
                    if (result.Status == "success")
                    {
                        MessageBox.Show(Utils.Language.Get("Lang.UpdateSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Utils.Language.Get("Lang.UpdateFailed"));
                    }

                }

            }
            catch (Exception ex)
            {
                // Errors here only show a message; unlike Query, nothing is rethrown.
                MessageBox.Show(ex.Message);
            }
        }

        public void CloseWindown(Window win)
        {
            // Closes without setting DialogResult, so ShowDialog returns false and the caller does
            // not reload.
            win.Close();
        }
    }
}
