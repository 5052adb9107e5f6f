/*
 * View model for a dialog that either creates or edits one organization record. Query must run
 * after Id is set, since it reads Id both to pick which permission decides whether the save button
 * shows and to pick the row it loads into Data. Save reads the values back out of Data by the keys
 * ID, NAME, TYPE and so on, and checks the required fields. It then posts JSON to the add endpoint
 * when the ID is missing or not positive, and to the update endpoint otherwise. On success it sets
 * the window's DialogResult so whoever opened the dialog can react.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys
{
    public class OrganizationAddViewModel: NotificationObject
    {
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }
        /// <summary>
        /// Holds a VisibilityModel value: Query sets it to COLLAPSED first and to VISIBLE only when
        /// the user may save.
        /// </summary>
        private string _isHiddenSaveCommand;
        public string IsHiddenSaveCommand
        {
            get=>_isHiddenSaveCommand;
            set
            {
                _isHiddenSaveCommand = value;
                RaisePropertyChanged("IsHiddenSaveCommand");
            }
        }
        /// <summary>
        /// A null Id means a new record. Query replaces null with 0, and Save treats an ID that is
        /// null or at most 0 as an insert.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Column values of the loaded organization, keyed by column name. Save reads every field
        /// from here. Assigning a new dictionary raises change notification, but editing its
        /// entries in place does not.
        /// </summary>
        private Dictionary<string, object> _data = new Dictionary<string, object>();
        public Dictionary<string, object> Data
        {
            get => _data;
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }


        public OrganizationAddViewModel() 
        {
            QueryCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand<Window>(Save);
            CloseCommand = new DelegateCommand<Window>(CloseWindown);

            
        }

        /// <summary>
        /// The save button starts collapsed. It becomes visible only when the permission dictionary
        /// is non-empty and HasPermition accepts the value Language.TryGet returns for the add key
        /// (new record) or the update key (existing record).
        /// </summary>
        public void Query()
        {
            try
            {
                IsHiddenSaveCommand = VisibilityModel.COLLAPSED;
                //权限
                LoginSettingModel loginSetting = SerializeUtils.Get<LoginSettingModel>();
                Dictionary<string, bool> Permissions = loginSetting.Permission;

                if (!Id.HasValue)
                {
                    if (Permissions != null && Permissions.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.AddOrganization")))
                        {
                            IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                        }
                    }
                    // For a new record the select still runs, with key 0. Save later sees an ID of
                    // 0 or null in Data and takes the add path.
                    Id = 0;
                }
                else
                {
                    if (Permissions != null && Permissions.Count > 0)
                    {
                        if (UserPermition.HasPermition(Language.TryGet("Lang.RolePermissionsSetting.UpdateOrganization")))
                        {
                            IsHiddenSaveCommand = VisibilityModel.VISIBLE;
                        }
                    }
                }

                var sql = $@"
                            select
                                o.id,
	                            o.name,
	                            o.alias,
	                            o.type,
	                            o.address,
	                            o.contact,
                                o.status,
                                o.memo,
	                            o.phone
                            from
	                            t_organization o where o.id = ?";
                // The ? placeholder is filled from the object array, so Id is not written into the
                // SQL text.
                Data  = DataRequest.QueryDictionary(sql, new object[] { Id }, true);
            }
            catch (Exception ex)
            {
                // A failure in the permission lookup or the query shows its message and leaves
                // Data as it was.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Returns at once when Data is null. Both branches build an anonymous object whose
        /// property names become the JSON field names. Each branch stops with a message at the
        /// first empty required field.
        /// </summary>
        public void Save(Window win)
        {
            if (Data == null)
            {
                return;
            }
            try
            {
                var id = Converter.Convert<int?>(Data["ID"]);
                
                if (!id.HasValue || id <= 0)
                {
                    // The insert payload carries no id or status, and only name and type are
                    // required.
                    var model = new
                    {
                        name = Converter.Convert<string>(Data["NAME"]),
                        alias = Converter.Convert<string>(Data["ALIAS"]),
                        type = Converter.Convert<string>(Data["TYPE"]),
                        address = Converter.Convert<string>(Data["ADDRESS"]),
                        contact = Converter.Convert<string>(Data["CONTACT"]),
                        phone = Converter.Convert<string>(Data["PHONE"]),
                        memo = Converter.Convert<string>(Data["MEMO"]),
                    };

                    if (string.IsNullOrWhiteSpace(model.name))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(model.type))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Types"));
                        return;
                    }

                    var formDataJson = JsonConvert.SerializeObject(model);
                    var result = DataRequest.Post<int?>("/organization/add", formDataJson, 60000, true);

                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.AddSuccess"));
                        // Setting DialogResult on a window opened with ShowDialog closes it and
                        // makes ShowDialog return true. On failure the window stays open so the
                        // user can retry.
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.AddFailed"));
                    }
                }
                else
                {
                    // The update payload adds id and status, and status is also required here.
                    var model = new
                    {
                        id = id,
                        name = Converter.Convert<string>(Data["NAME"]),
                        alias = Converter.Convert<string>(Data["ALIAS"]),
                        type = Converter.Convert<string>(Data["TYPE"]),
                        address = Converter.Convert<string>(Data["ADDRESS"]),
                        contact = Converter.Convert<string>(Data["CONTACT"]),
                        phone = Converter.Convert<string>(Data["PHONE"]),
                        status = Converter.Convert<string>(Data["STATUS"]),
                        memo = Converter.Convert<string>(Data["MEMO"]),
                    };

                    if (string.IsNullOrWhiteSpace(model.name))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Name"));
                        return ;
                    }
                    if (string.IsNullOrWhiteSpace(model.type))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.Types"));
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(model.status))
                    {
                        MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.State"));
                        return;
                    }

                    var formDataJson = JsonConvert.SerializeObject(model);
                    var result = DataRequest.Post<int?>("/organization/update", formDataJson, 60000, true);

                    if (result.Status == "success")
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateSuccess"));
                        win.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.UpdateFailed"));
                    }
                }

            }
            catch (Exception ex)
            {
                // A key missing from Data throws KeyNotFoundException and ends up here, as does a
                // failed post. The window stays open in both cases.
                MessageBox.Show(ex.Message);
            }

        }
       
        /// <summary>
        /// Closes without setting DialogResult, so ShowDialog returns false and the caller does not
        /// reload.
        /// </summary>
        public void CloseWindown(Window win)
        {
            win.Close();
        }
    }
}
