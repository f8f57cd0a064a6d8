/*
 * Stand-in of the host application's shared WPF library: its buttons, the window view model base
 * and the PasswordBox secure string, with only the members the plug-in calls.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Reporting;

namespace Alvovio.Diag.Ui.Net3
{
    public class Button : System.Windows.Controls.Button
    {
    }

    public class SecondaryButton : System.Windows.Controls.Button
    {
    }

    public delegate void ViewModelEventHandler(object sender, object eventArgs);

    public interface IWindowViewModel
    {
        bool? ShowDialog();
    }

    public interface IWindowVMResult
    {
        FinalResultType FinalResult { get; }
    }

    /// <summary>
    /// Creates the view with itself as its DataContext and raises Loaded when the view loads.
    /// </summary>
    public abstract class WindowViewModel<TView> : INotifyPropertyChanged where TView : Window, new()
    {
        protected WindowViewModel()
        {
            View = new TView();
            View.DataContext = this;
            View.Loaded += (sender, e) => Loaded?.Invoke(this, e);
        }

        public TView View { get; private set; }

        public event ViewModelEventHandler Loaded;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool? ShowDialog()
        {
            return View.ShowDialog();
        }
    }
}

namespace Alvovio.Diag.Framework.WinApi
{
    /// <summary>
    /// Wraps the PasswordBox's SecurePassword.
    /// </summary>
    public class SdSecureString : SdSecureStringBase
    {
        public SdSecureString(PasswordBox passwordBox) : base(passwordBox.SecurePassword)
        {
        }
    }
}
