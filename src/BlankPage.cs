using System.Windows.Controls;

namespace Dragon
{
    /// <summary>
    /// The empty page MainWindow shows while no network adapter is present.
    /// </summary>
    public class BlankPage : UserControl
    {
    }
}
