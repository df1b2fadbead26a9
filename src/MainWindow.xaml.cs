/*
 * Hosts the main window of a tray-resident network traffic monitor, plus a small image button
 * control. Construction stops if another process with the same name runs, moves the working
 * directory to a per-user folder, copies any missing .dat files there from the executable's
 * folder, initializes the native runtime, then builds the tray icon and pages. A one-second timer
 * watches systemInfo.AdapterCount and switches the UI between the three tabs and a disabled blank
 * page. Closing normally becomes minimize-to-tray; the blClose flag, set by OnExit, the duplicate
 * check or a window message, lets a real close through.
 */
namespace Dragon
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using System.IO;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Forms;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Drawing;
    using System.Diagnostics;
    using System.Deployment.Application;
    using System.Windows.Interop;
    using System.Resources;
    using MessageBox = System.Windows.MessageBox;
    using ContextMenu = System.Windows.Forms.ContextMenu;
    using MenuItem = System.Windows.Forms.MenuItem;
    using Button = System.Windows.Controls.Button;

    public partial class MainWindow : Window
    {
        [DllImport("msvcrt.dll")]
        public static extern int puts(string c);
        [DllImport("msvcrt.dll")]
        public static extern int _flushall();
        [DllImport("user32.dll")]
        private static extern int GetWindowText(int hWnd, StringBuilder text, int count);

        /// <summary>
        /// Returns a status code that InitEnvironment stores in hres and compares against RtHRESULT
        /// values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("RtBWCtrlMid.dll", EntryPoint = "API_InitRuntimeEnv", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern uint API_InitRuntimeEnv();
        [System.Runtime.InteropServices.DllImport("RtBWCtrlMid.dll", EntryPoint = "API_SaveRules", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void API_SaveRules();
        /// <summary>
        /// Marshalled as a one-byte bool. Read at startup and again in OnExit to decide whether the
        /// user's group selection is swapped out and then restored.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("RtBWCtrl.dll", EntryPoint = "IsRemoteDeployEnabled", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsRemoteDeployEnabled();

        /// <summary>
        /// Tray icon shared with ListNetworkProcess through InitUIEnvironment. OnExit hides it and
        /// sets it to null.
        /// </summary>
        private NotifyIcon notifyIcon;
        private ContextMenu contextMenu;
        private MenuItem menuItemExit;
        private MenuItem menuItemShow;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Result of API_InitRuntimeEnv. Only the driver and adapter error codes produce a message;
        /// any other value lets startup continue silently.
        /// </summary>
        private uint hres;
        /// <summary>
        /// When false, DataWindow_Closing cancels the close and minimizes to the tray instead. It
        /// must be set to true before Close() for the window to actually close.
        /// </summary>
        private bool blClose;
        private ListNetworkProcess listNetworkProcess;
        private SystemInfo systemInfo;
        private InfoPage infoPage;
        private SettingPage settingPage;
        private MainPage mainPage;
        private BlankPage blankPage;

        private DispatcherTimer AppMainTimer = new DispatcherTimer();

        /// <summary>
        /// Starts as ERR_TYPE so the first UserSelectTAB call always differs from curPage and shows
        /// its page.
        /// </summary>
        private UITAB curPage = UITAB.ERR_TYPE;

	/// <summary>
	/// Holds the user's group selection while remote deploy forces REMOTE_DEPLOY_TYPE, so OnExit
	/// can restore it before saving.
	/// </summary>
	private ModeType modeBackup = ModeType.UNKNOW_TYPE;

        public MainWindow()
        {
            InitializeComponent();

            // Returns before the timer and tray icon are created. Setting blClose first lets this
            // Close() pass the Closing handler instead of being turned into a minimize.
            if (IsDragonExecute())
            {
                MessageBox.Show(Properties.Resources.strIsRunning);
                blClose = true;
                Close();
                return;
            }

            // Must run before InitEnvironment, because every .dat existence check there uses a
            // relative path against the current directory.
            SetCurrentDirectory();

            InitEnvironment();

            systemInfo = new SystemInfo();

            InitNotifyIcon();

            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(MainWindow_PreviewKeyDown);

            // Pages are built only when an adapter is present. Otherwise the window opens on the
            // blank page, and the timer builds the pages later if an adapter appears.
            if (systemInfo.AdapterCount > 0)
            {
                InitUIEnvironment();
                UserSelectTAB(UITAB.MAIN);
            }
            else
            {
                UserSelectTAB(UITAB.DISABLE);
            }

            AppMainTimer.Tick += new EventHandler(AppMainTimerElapsed);
            AppMainTimer.Interval = TimeSpan.FromMilliseconds(1000);
            AppMainTimer.Start();
        }

        /// <summary>
        /// Polls once per second on the UI thread. For example, if AdapterCount goes from 0 to 1
        /// while curPage is DISABLE, the pages are built, ENABLE re-enables the buttons without
        /// touching curPage, and MAIN then sees curPage != MAIN and shows mainPage. ENABLE must
        /// come first because the MAIN case never changes IsEnabled.
        /// </summary>
        private void AppMainTimerElapsed(object sender, EventArgs e)
        {
            if (systemInfo.AdapterCount > 0)
            {
                if (curPage == UITAB.DISABLE)
                {
                    InitUIEnvironment();
                    UserSelectTAB(UITAB.ENABLE);
                    UserSelectTAB(UITAB.MAIN);
                }
            }
            else
            {
                // The curPage check keeps a fresh BlankPage from being created on every tick while
                // no adapter is present.
                if (curPage != UITAB.DISABLE)
                {
                    UserSelectTAB(UITAB.DISABLE);
                }
            } 
        }

        private void MainWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking these keys handled stops Tab and the arrow keys from moving keyboard focus
            // between controls.
            if ((e.Key == Key.Tab) || (e.Key == Key.Up) || (e.Key == Key.Down)
                || (e.Key == Key.Left) || (e.Key == Key.Right))
            {
                e.Handled = true;
            }

            // Escape performs a full exit with saving, not the minimize used by the close button.
            if (e.Key == Key.Escape)
            {
                OnExit();
            }
        }

        /// <summary>
        /// Order matters: rules, process groups and the process file are saved before settings are
        /// stored, and the remote-deploy override is undone before BasicSettingStore so
        /// REMOTE_DEPLOY_TYPE is not written as the user's choice. Minimizing first hides the
        /// window through OnStateChanged while the saving runs.
        /// </summary>
        private void OnExit()
        {
            this.WindowState = WindowState.Minimized;

            API_SaveRules();
            notifyIcon.Visible = false;

            notifyIcon = null;

            if (listNetworkProcess != null)
            {
                listNetworkProcess.SaveGroupProcessInfo(systemInfo.UsrSelModeType);
                listNetworkProcess.Save2File();
                listNetworkProcess.Close();
            }

	    // Restores the group that InitEnvironment backed up before forcing remote deploy mode.
	    if (IsRemoteDeployEnabled())
            {
                BasicSetting.UserSelectGroup = modeBackup;
            }

            BasicSetting.BasicSettingStore();

	    systemInfo.DragonClose();

            // Without this flag, the Close below would be cancelled and turned into a minimize by
            // DataWindow_Closing.
            blClose = true;
            this.Close();
        }

        private void menuItemExit_Click(object Sender, EventArgs e)
        {
            OnExit();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            (PresentationSource.FromVisual(this) as HwndSource).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)   
        { 
            // 16 is WM_CLOSE. Only a close carrying this particular lParam value is allowed to
            // really close the window; any other WM_CLOSE still goes to the minimize path.
            if ((msg == 16) && ((int)lParam == 39612))  
            {
                blClose = true;
            }

	    // 17 is WM_QUERYENDSESSION, sent when the session is ending, so state is saved through
	    // OnExit before the process is terminated.
	    if (msg == 17)  
            {
                OnExit();
            }

            // handled is never set, so every message also reaches WPF's normal processing after
            // this hook.
            return System.IntPtr.Zero;     
        }  

        private void DataWindow_Closing(object sender, CancelEventArgs e)
        {
            if (blClose)
            {
                e.Cancel = false;

                // With a zero-length animation, the Completed handler runs once the animation
                // finishes and calls Close again while blClose is still true.
                FadeOut(this, delegate(object sender2, EventArgs e2)
                {
                    this.Close();
                });
            }
            else
            {
                this.WindowState = WindowState.Minimized;
                e.Cancel = true;
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // Hiding on minimize removes the window from the taskbar. The tray icon's Show item or
            // a double-click brings it back by calling Show and setting Normal.
            if (this.WindowState == WindowState.Minimized)
            {
                this.Hide();
            }

            base.OnStateChanged(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Lets the user drag the borderless window by pressing anywhere that does not handle
            // the mouse itself.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private bool InitNotifyIcon()
        {
            // The container owns the NotifyIcon, so disposing components also disposes the icon.
            this.components = new System.ComponentModel.Container();

            this.contextMenu = new ContextMenu();
            this.menuItemExit = new MenuItem();
            this.menuItemShow = new MenuItem();
            this.notifyIcon = new NotifyIcon(this.components);

            //the ContextMenu for NotifyIcon
            contextMenu.MenuItems.AddRange(new MenuItem[] { menuItemShow });   
            contextMenu.MenuItems.AddRange(new MenuItem[] { menuItemExit });

            //the menuItem of the ContextMenu
            menuItemExit.Index = 1;
            menuItemExit.Text = "Exit";   
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);

            menuItemShow.Index = 0;
            menuItemShow.Text = "Show";
            // Show reuses the double-click handler, so both restore the window the same way.
            this.menuItemShow.Click += new System.EventHandler(this.notifyIcon_DoubleClick);

            //set the text when cursor hover 
            notifyIcon.BalloonTipText =  Dragon.Properties.Resources.str_AppName + " is working well";
            notifyIcon.Text = Dragon.Properties.Resources.str_AppName + " is monitoring your network traffic now!";


            // The .ico resource is converted to a GDI bitmap because NotifyIcon needs a
            // System.Drawing.Icon, which is made here from the bitmap's HICON.
            BitmapImage bi = new BitmapImage(new Uri("pack://application:,,,/image/ico_game-mode.ico"));
            Bitmap img = BitmapImage2Bitmap(bi);
            img.MakeTransparent();

            notifyIcon.ContextMenu = contextMenu;
            notifyIcon.Icon = System.Drawing.Icon.FromHandle(img.GetHicon());
            notifyIcon.Visible = true;
            notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);

            // The balloon is shown for 2000 ms when the icon is created. The method always returns
            // true.
            notifyIcon.ShowBalloonTip(2000,Dragon.Properties.Resources.str_AppName,
                                      Dragon.Properties.Resources.str_AppName + " is monitoring your network traffic now",
                                      System.Windows.Forms.ToolTipIcon.Info);

            return true;
        }

        private void UserSelectTAB(UITAB _uiTab)
        {
	    // Saves the process group data for the current mode whenever the main tab is selected
	    // before switching, including when MAIN is chosen again.
	    if (bnMain.IsSelected == true)
	    {
		listNetworkProcess.SaveGroupProcessInfo(systemInfo.UsrSelModeType);
	    }

            switch (_uiTab)
            {
                case UITAB.MAIN:
                    bnMain.IsSelected = true;
                    bnInfo.IsSelected = false;
                    bnSetting.IsSelected = false;

                    // Calling ShowPage only when the page changes avoids replaying the page
                    // transition for the page already on screen.
                    if (curPage != UITAB.MAIN)
                    {
                        pageTransitionControl.ShowPage(mainPage);
                    }

                    curPage = UITAB.MAIN;

                break;

                case UITAB.INFO:
                    bnMain.IsSelected = false;
                    bnInfo.IsSelected = true;
                    bnSetting.IsSelected = false;

                    if (curPage != UITAB.INFO)
                    {
                        pageTransitionControl.ShowPage(infoPage);
                    }

                    curPage = UITAB.INFO;
                break;

                case UITAB.SETTING:
                    bnMain.IsSelected = false;
                    bnInfo.IsSelected = false;
                    bnSetting.IsSelected = true;

                    if (curPage != UITAB.SETTING)
                    {
                        pageTransitionControl.ShowPage(settingPage);
                    }

                    curPage = UITAB.SETTING;

                break;

                case UITAB.DISABLE:
                    bnMain.IsEnabled = false;
                    bnInfo.IsEnabled = false;
                    bnSetting.IsEnabled = false;

                    if (curPage != UITAB.DISABLE)
                    {
                        // A new BlankPage is created each time the UI enters the disabled state.
                        blankPage = new BlankPage();
                        pageTransitionControl.ShowPage(blankPage);
                    }

                    curPage = UITAB.DISABLE;
                break;

                // Only re-enables the buttons. curPage and the selection are left as they are, so
                // a following MAIN call still performs the page transition.
                case UITAB.ENABLE:
                    bnMain.IsEnabled = true;
                    bnInfo.IsEnabled = true;
                    bnSetting.IsEnabled = true;
     
                break;

                // ERR_TYPE or any unlisted value only marks the main button selected. It shows no
                // page and leaves curPage unchanged.
                default:
                    bnMain.IsSelected = true;
                    bnInfo.IsSelected = false;
                    bnSetting.IsSelected = false;
                break;
            }
        }

        private void SetCurrentDirectory()
        {
            // The folder lives under the per-user local application data path and is created on
            // first run.
            string localDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\AlsaLor 2.5Gbps LAN";
            
            if (!Directory.Exists(localDir))
            {
                // Create the directory it does not exist.
                Directory.CreateDirectory(localDir);
            }

            Directory.SetCurrentDirectory(localDir);
        }

        private bool IsDragonExecute()
        {
            bool _return = false;
            // The list includes this process, so a length of 2 or more means another copy with the
            // same process name is already running.
            Process[] myProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            if (1 < myProcesses.Length)
            {
                _return = true;
            }

            return _return;
        }

        private bool InitEnvironment()
        {
            bool bSuccess = true;

            #region check whether .dat file is in target directory
            // Each .dat file is copied from the executable's folder only when it is missing from
            // the working directory, so user-modified copies are kept. Only IOException is caught;
            // other exceptions from File.Copy propagate.
            if (!File.Exists("info.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\info.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\info.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    bSuccess = false;
                    MessageBox.Show(e.Message);
                }
            }

            // Settings are parsed only if info.dat already existed or was copied without an
            // IOException.
            if (bSuccess)
            {
                BasicSetting.BasicSettingParsing();
            }
            #endregion

            #region check whether the other .dat files are in target directory
            // Failures for these files only show a message; startup continues and the method still
            // returns true.
            if (!File.Exists("WRecData.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\WRecData.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\WRecData.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("Dragon.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Dragon.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\Dragon.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("Internet.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Internet.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\Internet.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("Entertainment.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Entertainment.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\Entertainment.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("Commercial.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Commercial.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\Commercial.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("except.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\except.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\except.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            if (!File.Exists("BtPerf.dat"))
            {
                string sourcePath;
                string targetPath;

                sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\BtPerf.dat";

                targetPath = Directory.GetCurrentDirectory() + @"\BtPerf.dat";

                try
                {
                    File.Copy(sourcePath, targetPath, true);
                }
                catch (IOException e)
                {
                    MessageBox.Show(e.Message);
                }
            }        
            #endregion

            // The native runtime is initialized after the data files are in place in the working
            // directory.
            hres = API_InitRuntimeEnv();

	    // The user's group choice is backed up and replaced by REMOTE_DEPLOY_TYPE while remote
	    // deploy is enabled; OnExit puts it back.
	    if (IsRemoteDeployEnabled())
            {
                modeBackup = BasicSetting.UserSelectGroup;
                BasicSetting.UserSelectGroup = ModeType.REMOTE_DEPLOY_TYPE;
            }

            switch (hres)
            {
                case RtHRESULT.RT_DRIVER_ERR:
                {
                    MessageBox.Show(Dragon.Properties.Resources.strDriverErr);
                    break;
                }

                case RtHRESULT.RT_ADAPTER_ERR:
                {
                    MessageBox.Show(Dragon.Properties.Resources.strAdapterErr);
                    break;
                }

            }

            return true;
        }

        /// <summary>
        /// Creates each object only if it does not exist yet, so the timer can call this
        /// repeatedly. listNetworkProcess is built first because mainPage and settingPage take it,
        /// and all pages share the same systemInfo.
        /// </summary>
        private void InitUIEnvironment()
        {
            if (listNetworkProcess == null)
            {
                listNetworkProcess = new ListNetworkProcess(systemInfo, notifyIcon);
            }

            if (mainPage == null)
            {
                mainPage = new MainPage(listNetworkProcess, systemInfo);
            }

            if (infoPage == null)
            {
                infoPage = new InfoPage(systemInfo);
            }
            if (settingPage == null)
            {
                settingPage = new SettingPage(systemInfo, listNetworkProcess);
            }
        }

 
        /// <summary>
        /// The close button only minimizes, which OnStateChanged turns into hiding to the tray.
        /// </summary>
        private void bnClose_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

         private void notifyIcon_DoubleClick(object Sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.
            this.Show();

            // Set the WindowState to normal if the form is minimized.
            this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// The WPF image is encoded to BMP in memory and read back as a GDI bitmap. It is then
        /// copied into a second Bitmap because a Bitmap created from a stream needs that stream
        /// kept open, and this one is disposed when the using block ends.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream()) 
            { 
                BitmapEncoder enc = new BmpBitmapEncoder(); 
                enc.Frames.Add(BitmapFrame.Create(bitmapImage)); 
                enc.Save(outStream); 
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream); 

                return new System.Drawing.Bitmap(bitmap); 
            } 
        }

        private void bnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Clicking an already selected tab does nothing, so the main-tab save in UserSelectTAB
            // does not run again.
            if (!bnInfo.IsSelected)
            {
                UserSelectTAB(UITAB.INFO);
            }
        }

        private void bnSetting_Click(object sender, RoutedEventArgs e)
        {
            if (!bnSetting.IsSelected)
            {
                UserSelectTAB(UITAB.SETTING);
            }
        }

        private void bnMain_Click(object sender, RoutedEventArgs e)
        {
            if (!bnMain.IsSelected)
            {
                UserSelectTAB(UITAB.MAIN);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null element. The animation runs from 0.0 to 100.0 on
        /// Opacity with zero duration, and the optional handler is attached to Completed before the
        /// animation starts.
        /// </summary>
        public static void FadeOut(FrameworkElement frameworkElement, EventHandler completedEventHander)
        {
            if (frameworkElement == null) 
            { 
                throw new ArgumentNullException("frameworkElement");
            }

            DoubleAnimation doubleAnimation = new DoubleAnimation();

            doubleAnimation.From = 0.0;
            doubleAnimation.To = 100.0;
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0));

            // Hook up completed event.
            if (completedEventHander != null)
            {
                doubleAnimation.Completed += completedEventHander;
            }

            // Begin animation.
            frameworkElement.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
        }

        /// <summary>
        /// ENABLE and DISABLE are states rather than pages; ERR_TYPE marks that no page has been
        /// shown yet.
        /// </summary>
        private enum UITAB
        {
            MAIN            = 1,
            INFO            = 2,
            SETTING         = 3,
            ENABLE          = 4,
            DISABLE         = 5,
            ERR_TYPE        = 255
        }
    }

    public class ImageButton : Button
    {
        /// <summary>
        /// Registers Source as a dependency property so it can be set in XAML, styled or bound. The
        /// CLR property below only wraps GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageButton));

        public ImageSource Source
        {
            get
            {
                // The as-cast returns null when the property is unset or holds a value that is not
                // an ImageSource.
                return GetValue(SourceProperty) as ImageSource;
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }
    }
}
