/*
 * Holds a currency's name and nullable decimal exchange rate; each setter stores the value and
 * calls RaisePropertyChanged with the property name, with no validation or conversion.
 */
namespace TELREBEX.Client.Models
{
    public class Currency : Selectable
    {
        private string _name;
        private decimal? _exchangeRate;

        /// <summary>
        /// 币制名称
        /// </summary>
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        /// <summary>
        /// 兑换比率
        /// </summary>
        public decimal? ExchangeRate { get { return _exchangeRate; } set { _exchangeRate = value; RaisePropertyChanged("ExchangeRate"); } }
    }
}
