/*
 * Answers whether the signed-in user holds the named permission by looking it up in the saved
 * login settings; a null map, a null name or a missing key all mean no.
 */
using System.Collections.Generic;
using TELREBEX.Client.Models;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// 当前登录用户的权限
    /// </summary>
    public static class UserPermition
    {
        public static bool HasPermition(string name)
        {
            Dictionary<string, bool> permission = SerializeUtils.Get<LoginSettingModel>().Permission;
            bool has;
            return permission != null && name != null && permission.TryGetValue(name, out has) && has;
        }
    }
}
