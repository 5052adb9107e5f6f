/*
 * Login state for one user; [Serializable] lets BinaryFormatter, as used in SerializeUtils, write
 * the whole object, permission dictionary included.
 */
using System;
using System.Collections.Generic;

namespace TELREBEX.Client.Models
{
    /// <summary>
    /// 登录信息: 账号, 密码(MD5), 用户Id, 权限(权限名称 → 是否拥有)
    /// </summary>
    [Serializable]
    public class LoginSettingModel
    {
        public string Account { get; set; }
        public string Password { get; set; }
        public int? Id { get; set; }
        public Dictionary<string, bool> Permission { get; set; }
        public bool IsAutoLogin { get; set; }
        public bool IsRememberPassword { get; set; }
    }
}
