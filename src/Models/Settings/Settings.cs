/*
 * Serializable local settings for speech, the scanner end key, the printer and outbound order
 * input; BinaryFormatter can write each of them whole.
 */
using System;
using System.Data;

namespace TELREBEX.Client.Models.Settings
{
    /// <summary>
    /// 语音设置
    /// </summary>
    [Serializable]
    public class SpeechSettingModel
    {
        public int Speed { get; set; }
        public string Voice { get; set; }
    }

    /// <summary>
    /// 扫描枪结束键
    /// </summary>
    [Serializable]
    public class ScanKeyCode
    {
        public string KeyCode { get; set; }
    }

    /// <summary>
    /// 打印机与纸张
    /// </summary>
    [Serializable]
    public class PrinterSetting
    {
        public string PrinterName { get; set; }
        public string PaperName { get; set; }
    }

    /// <summary>
    /// 出库设置: 袋标规则与语音播报
    /// </summary>
    [Serializable]
    public class OrderInputPreSettingModel
    {
        public bool IsReadOutVoice { get; set; }

        /// <summary>
        /// 袋标规则: 未保存过时为空表
        /// </summary>
        public DataTable BagRuleData { get; set; } = NewBagRuleData();

        private static DataTable NewBagRuleData()
        {
            DataTable table = new DataTable("BagRule");
            // IsSelected is typed bool for a checkbox column; the other five columns take the
            // DataColumn default type, string.
            table.Columns.Add("IsSelected", typeof(bool));
            foreach (string column in new[] { "Name", "Prefix", "CharacterSize", "BagRule", "Description" })
            {
                table.Columns.Add(column);
            }
            return table;
        }
    }
}
