using System.Windows;

namespace Galrero.RemoteCoreSDK.Viewer.WPF.Demo
{
    public partial class InputDirectoryName : Window
    {
        public delegate void OnChildTextInputHandler(string Parameters);
        public event OnChildTextInputHandler OnChildTextInputEvent;

        public InputDirectoryName()
        {
            this.InitializeComponent();
        }

        // OK hands the typed name on; fileWindow's handler makes the folder and closes this dialog.
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnChildTextInputEvent != null)
            {
                OnChildTextInputEvent(this.nameTextBox.Text);
            }
        }
    }
}
