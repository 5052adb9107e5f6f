/*
 * Holds a destination's id, name, code, alias and two expression strings as bindable properties;
 * each setter stores the value and calls RaisePropertyChanged with the property name, and Id is
 * null until set.
 */
namespace TELREBEX.Client.Models
{
    public class Destination : Selectable
    {
        private int? _id;
        private string _name;
        private string _postcodeExpression;
        private string _phoneExpression;
        private string _code;
        private string _alias;

        public int? Id { get { return _id; } set { _id = value; RaisePropertyChanged("Id"); } }
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        /// <summary>
        /// Both expressions are kept as plain strings; nothing in this class parses, compiles or
        /// applies them.
        /// </summary>
        public string PostcodeExpression { get { return _postcodeExpression; } set { _postcodeExpression = value; RaisePropertyChanged("PostcodeExpression"); } }
        public string PhoneExpression { get { return _phoneExpression; } set { _phoneExpression = value; RaisePropertyChanged("PhoneExpression"); } }
        public string Code { get { return _code; } set { _code = value; RaisePropertyChanged("Code"); } }
        public string Alias { get { return _alias; } set { _alias = value; RaisePropertyChanged("Alias"); } }
    }
}
