/*
 * Small name/value item types for drop-down lists and fixed choices. Name is the displayed text
 * and Value the selected value. GoodType and SpecialProducts are built through their constructors
 * and accept a null value, while StringEntry can be built either way.
 */
namespace TELREBEX.Client.Models
{
    /// <summary>
    /// 下拉列表项: 整数值
    /// </summary>
    public class IntEntry
    {
        public int Value { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 下拉列表项: 字符串值
    /// </summary>
    public class StringEntry
    {
        /// <summary>
        /// Leaves Value and Name null, for use with an object initializer or binding.
        /// </summary>
        public StringEntry()
        {
        }

        public StringEntry(string value, string name)
        {
            this.Value = value;
            this.Name = name;
        }

        public string Value { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 下拉列表项: 配置键值
    /// </summary>
    public class KeyValueEntry
    {
        /// <summary>
        /// Key and Value are kept apart from Name, so the stored key and its value can both be
        /// recovered from the chosen item.
        /// </summary>
        public string Key { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 货物类型
    /// </summary>
    public class GoodType
    {
        public GoodType(string name, int? value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }
        public int? Value { get; set; }
    }

    /// <summary>
    /// 特殊产品
    /// </summary>
    public class SpecialProducts
    {
        public SpecialProducts(string name, int? value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }
        public int? Value { get; set; }
    }
}
