/*
 * Lists the user-defined programs held by SystemInfo's ListAllProcess, one "name  (location)" row
 * each. It also adds a program picked in a file dialog or removes the selected row. After either
 * change, ListNetworkProcess is given the program's name with true or false, the current mode is
 * re-applied, and the rows are rebuilt from the stored list. Because every change ends in a full
 * rebuild, each row's index keeps matching the stored list's order, which removal relies on.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Dragon
{
    /// <summary>
    /// The user-defined programs, which the user-defined mode of the main page favours. The list is
    /// saved at exit by SystemInfo.DragonClose.
    /// </summary>
    public partial class SP_UsrDefine : UserControl
    {
        private ListAllProcess listAllProcess;
        private ListNetworkProcess listNetworkProcess;

        public SP_UsrDefine(SystemInfo _systemInfo, ListNetworkProcess _listNetworkProcess)
        {
            InitializeComponent();

            listAllProcess = _systemInfo.GetListAllProcess();
            listNetworkProcess = _listNetworkProcess;
            UIUpdateUsrDefList();
        }

        /// <summary>
        /// The rows follow the order of GetUsrDefList, so a row's index is its index there.
        /// </summary>
        private void UIUpdateUsrDefList()
        {
            lbUsrDefine.Items.Clear();
            foreach (UsrDefList usrDef in listAllProcess.GetUsrDefList())
            {
                lbUsrDefine.Items.Add(usrDef.ProcessName + "  (" + usrDef.Location + ")");
            }
        }

        private void bnAddApp_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Programs (*.exe)|*.exe";
            if (dialog.ShowDialog() == true)
            {
                // SafeFileName is the bare file name, such as "game.exe", and is used as the
                // process name; FileName is the full path and is kept as the location.
                listAllProcess.AddInstProgram2UsrDefList(dialog.SafeFileName, dialog.FileName);
                listNetworkProcess.isUsrDefProcessExistNetworkList(dialog.SafeFileName, true);
                // The mode is re-applied only after the network list has been told about the name,
                // the same order as on removal.
                listNetworkProcess.UserSelectModeChanged();
                UIUpdateUsrDefList();
            }
        }

        private void bnRemoveApp_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the index is -1, which would be out of range for the list
            // lookup below.
            if (lbUsrDefine.SelectedIndex < 0)
            {
                return;
            }
            UsrDefList usrDef = listAllProcess.GetUsrDefList()[lbUsrDefine.SelectedIndex];
            listAllProcess.DelInstProgramInUsrDefList(usrDef.ProcessName, usrDef.Location);
            // Removal passes false where adding passed true, and the calls follow the same order
            // as in bnAddApp_Click.
            listNetworkProcess.isUsrDefProcessExistNetworkList(usrDef.ProcessName, false);
            listNetworkProcess.UserSelectModeChanged();
            UIUpdateUsrDefList();
        }
    }
}
