/*
 * A label control holds an integer NumberType in a WPF dependency property, so it can be bound and
 * styled. Each mouse-up moves the value one step, and 6 wraps back to 0.
 */
using System.Windows;
using System.Windows.Input;

namespace TELREBEX.Client.Ext
{
    /// <summary>
    /// NumberLabel.xaml 的交互逻辑
    /// </summary>
    public partial class NumberLabel
    {
        /// <summary>
        /// The default value is 0, which is the first state of the cycle.
        /// </summary>
        public static readonly DependencyProperty NumberTypeProperty =
            DependencyProperty.Register(nameof(NumberType), typeof(int),
                typeof(NumberLabel), new PropertyMetadata(0));

        public NumberLabel()
        {
            InitializeComponent();
        }

        public int NumberType
        {
            get => (int) GetValue(NumberTypeProperty);
            set => SetValue(NumberTypeProperty, value);
        }

        /// <summary>
        /// Values outside 0 to 6 match no branch, so a click leaves them unchanged. For example, 6
        /// becomes 0, but 7 stays 7. Both parameters default to null, so the method can be called
        /// without event arguments.
        /// </summary>
        private void Label_MouseUp(object sender = null, MouseButtonEventArgs e = null)
        {
            if (NumberType == 0)
            {
                NumberType = 1;
            }
            else if (NumberType == 1)
            {
                NumberType = 2;
            }
            else if (NumberType == 2)
            {
                NumberType = 3;
            }
            else if (NumberType == 3)
            {
                NumberType = 4;
            }
            else if (NumberType == 4)
            {
                NumberType = 5;
            }
            else if (NumberType == 5)
            {
                NumberType = 6;
            }
            else if (NumberType == 6)
            {
                NumberType = 0;
            }
        }
    }
}
