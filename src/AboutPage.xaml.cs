using System.Windows.Controls;

namespace Dragon
{
    /// <summary>
    /// The program's name with its version and the version of its database.
    /// </summary>
    public partial class AboutPage : UserControl
    {
        public AboutPage()
        {
            InitializeComponent();

            txtVersion.Text = Properties.Resources.strVersion + " " + BasicSetting.ProductVersion;
            txtDBVersion.Text = Properties.Resources.strDBVersion + " " + BasicSetting.DBVersion;
        }
    }
}
