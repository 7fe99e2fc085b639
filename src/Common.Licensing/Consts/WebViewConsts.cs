/*
 * Supplies the web view window title, a pack URI for its icon, and fixed WPF sizes given as width
 * then height.
 */
using System.Windows;

namespace Common.Licensing.Consts {
    internal class WebViewConsts {
        internal const string Title = "Seldaza";
        internal const string IconFileUri = "pack://application:,,,/Seldaza;component/Resources/seldaza_icon.ico";

        internal static Size DefaultSize => new Size( 560, 415);
        internal static Size FeedbackSize => new Size(575, 568);
        internal static Size LoginSize => new Size(335, 530);
    }
}
