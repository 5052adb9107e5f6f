using TELREBEX.Client.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// The catalog of every permission the client checks. A permission's code is the suffix of
    /// its text key Lang.RolePermissionsSetting.&lt;Code&gt;, and its name is that key's text, the
    /// same text the view models pass to UserPermition.HasPermition.
    /// </summary>
    public static class PermissionListUtil
    {
        private const string KeyPrefix = "Lang.RolePermissionsSetting.";

        // Module key, area key, permission codes; modules are shown in the order they first appear.
        private static readonly (string Module, string Area, string[] Codes)[] Catalog =
        {
            ("Lang.system", "Lang.Role", new[] { "AddRole", "UpdateRole", "DeleteRole", "UpdateRolePer" }),
            ("Lang.system", "Lang.PermissionGroup.User", new[] { "UpdatePassword" }),
            ("Lang.system", "Lang.Organization", new[] { "AddOrganization", "UpdateOrganization", "DeleteOrganization" }),
            ("Lang.system", "Lang.Country", new[] { "AddCountry", "UpdateCountry", "DeleteCountry" }),
            ("Lang.system", "Lang.PermissionGroup.Warehouse", new[] { "AddWarehouse", "UpdateWarehouse" }),
            ("Lang.system", "Lang.TrackSetting", new[] { "AddTrackingConfig", "UpdateTrackingConfig", "DeleteTrackingConfig" }),
            ("Lang.system", "Lang.PermissionGroup.SystemSetting", new[] { "UpdateSystemSetting" }),
            ("Lang.PermissionGroup.Service", "Lang.OrderTrack", new[] { "AddTracking", "UpdateTracking", "DeleteTracking" }),
            ("Lang.PermissionGroup.Service", "Lang.PermissionGroup.Pickup", new[] { "AddPickup", "UpdatePickup" }),
            ("Lang.PermissionGroup.Service", "Lang.PermissionGroup.SupplierList", new[] { "AddSupplierList", "UpdateSupplierList" }),
            ("Lang.PermissionGroup.Customer", "Lang.PermissionGroup.CustomerData", new[] { "AddCustomer", "UpdateCustomer" }),
            ("Lang.PermissionGroup.Finance", "Lang.PermissionGroup.OrderFee", new[] { "AddFee" }),
        };

        /// <summary>
        /// Every permission grouped by module and area, each ticked when its code is among the
        /// comma-separated codes (a role's t_role.permission).
        /// </summary>
        public static ObservableCollection<Perm> GetAllpermissionDic2(string codes)
        {
            HashSet<string> held = new HashSet<string>((codes ?? "").Split(',').Select(c => c.Trim()).Where(c => c.Length > 0));
            ObservableCollection<Perm> modules = new ObservableCollection<Perm>();
            foreach (var module in Catalog.GroupBy(e => e.Module))
            {
                ObservableCollection<PermChildren> areas = new ObservableCollection<PermChildren>();
                foreach (var area in module)
                {
                    areas.Add(new PermChildren()
                    {
                        Name = Language.TryGet(area.Area),
                        PermissionListData = new ObservableCollection<Permission>(area.Codes.Select(code =>
                            new Permission(Language.TryGet(KeyPrefix + code), held.Contains(code)) { Code = code })),
                    });
                }
                modules.Add(new Perm() { Name = Language.TryGet(module.Key), ChildrenData = areas });
            }
            return modules;
        }
    }
}
