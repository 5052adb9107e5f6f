// Stand-in for AvalonEdit's TextDocument, which no registry here serves: a text holder that a TextBox can bind.
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument : INotifyPropertyChanged
    {
        private string text = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Text"));
            }
        }
    }
}
