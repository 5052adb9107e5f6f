namespace TELREBEX.Client.Models
{
    /// <summary>
    /// 绑定到 Visibility 的字符串值
    /// </summary>
    public static class VisibilityModel
    {
        public const string VISIBLE = "Visible";
        public const string COLLAPSED = "Collapsed";
    }
}
