/*
 * Code-behind for a WPF page where the user picks a network mode from eight mode buttons and views
 * a process list supplied by ListNetworkProcess. The current mode is kept in two places that the
 * code keeps in step: systemInfo.UsrSelModeType and the static BasicSetting.UserSelectGroup, and
 * UserModeSelected updates the buttons, watermark and the latter. Each mode button handler saves
 * group data for the outgoing mode, stores the new mode, notifies the process list, re-sorts it by
 * priority and rebinds it; most also set two feature flags on systemInfo. A 3-second
 * DispatcherTimer re-sorts and rebinds the list and picks up mode changes made elsewhere. It also
 * switches to auto mode when IsCFSupported is false while RowStorm or BT mode is stored; Close
 * stops the timer.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Dragon.Properties;

namespace Dragon {
    /// <summary>
    /// MainPage interaction logic
    /// </summary>
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Ticks every 3 seconds once StartUIRefresh runs. As a DispatcherTimer it raises Tick on
        /// the UI thread, so the handler can touch controls directly. Close is the only place that
        /// stops it.
        /// </summary>
        private DispatcherTimer TimerRefreshLVList = new DispatcherTimer ();
        /// <summary>
        /// Shared state that this page reads and writes: the stored mode (UsrSelModeType), the
        /// IsEnableCrossFire and IsEnableBtPerf flags, and the IsCFSupported check.
        /// </summary>
        private SystemInfo systemInfo;
        /// <summary>
        /// Supplies the list shown in lvListNetworkProcess and the sort, save and mode-change
        /// operations that every handler calls.
        /// </summary>
        private ListNetworkProcess listNetworkProcess;

        /// <summary>
        /// Both dependencies are used without null checks, so callers must pass non-null objects.
        /// The steps run in this order: set panel visibility, sync the buttons to the stored mode,
        /// notify the list, replay the stored mode through its click handler, bind the list, then
        /// start the timer.
        /// </summary>
        public MainPage ( ListNetworkProcess _listNetworkProcess, SystemInfo _systemInfo )
        {
            InitializeComponent ( );

            listNetworkProcess = _listNetworkProcess;
            systemInfo = _systemInfo;

            //非結盟
            if ( systemInfo.IsCFSupported() == true )
            {
                // The multi-adapter panel is visible only while IsCFSupported returns true; the
                // timer re-checks this on every tick.
                grMultiAdapFunc.Visibility = Visibility.Visible;
            }
            else    //結盟
            {                
                grMultiAdapFunc.Visibility = Visibility.Hidden;
            }

            // Selects the button and watermark for the stored mode and copies that mode into
            // BasicSetting.UserSelectGroup, which the switch below reads. A stored USR_SEL_SILENT,
            // for example, arrives there as USR_SEL_DEFINED.
            UserModeSelected(systemInfo.UsrSelModeType);
            listNetworkProcess.UserSelectModeChanged ( );

            // UserModeSelected has just selected the matching button, so each handler's IsSelected
            // guard lets its call act only when the chosen handler is for a different button.
            // Example: a stored USR_SEL_ROWSTORM with IsCFSupported false marks bnRrowStormMode.
            // bnAutoMode_Click then finds bnAutoMode unselected, saves the RowStorm group data and
            // switches to auto.
            switch(BasicSetting.UserSelectGroup)
            {
                case ModeType.USR_SEL_AUTO :
                    bnAutoMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    break;

                case ModeType.USR_SEL_GAME :
                    bnGameMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    break;               

                case ModeType.USR_SEL_STREAM :
                    bnStreamMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    break;

                case ModeType.USR_SEL_BROWSER:
                    bnBrowserMode_Click ( new object ( ), new RoutedEventArgs () );
                    break;

                case ModeType.USR_SEL_COMMERCIAL:
                    bnCommercialMode_Click ( new object ( ), new RoutedEventArgs () );
                    break;

                case ModeType.USR_SEL_ROWSTORM :
                    if ( systemInfo.IsCFSupported() == true )
                    {
                        bnRrowStormMode_Click ( new object ( ) , new RoutedEventArgs ( ) );
                    }
                    else
                    {
                        bnAutoMode_Click ( new object ( ) , new RoutedEventArgs ( ) );
                    }
                    break;

                case ModeType.USR_SEL_BT:
                    if ( systemInfo.IsCFSupported() == true )
                    {
                        bnBtMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    }
                    else
                    {
                        bnAutoMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    }
                    break;

                // These modes stay as UserModeSelected left them, with no handler replay and so no
                // save or re-sort.
                case ModeType.REMOTE_DEPLOY_TYPE:
                case ModeType.USR_SEL_DEFINED:
                case ModeType.UNKNOW_TYPE:
                    break;

                default :
                    // Any group value not listed above falls back to auto mode.
                    bnAutoMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                    break;
            }

            // The handlers above already rebind on their own, so this binding covers the cases
            // that replayed nothing or whose handler call was a no-op.
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

            // Called only here; a second call would add another Tick subscription and double the
            // refresh work.
            StartUIRefresh ();
        }

        ~MainPage()
        {
        }

        /// <summary>
        /// Stops the refresh so later ticks no longer touch the list or systemInfo; nothing in this
        /// page starts it again.
        /// </summary>
        public void Close ()
        {
            if ( TimerRefreshLVList != null )
            {
                TimerRefreshLVList.Stop();
            }
        }

        private void StartUIRefresh()
        {
            // 3000 ms between refreshes; the first tick comes one full interval after Start, not
            // immediately.
            TimerRefreshLVList.Interval = TimeSpan.FromMilliseconds ( 3000 );
            TimerRefreshLVList.Tick += TimerRefreshLVListTick;
            TimerRefreshLVList.Start ( );
        }

        /// <summary>
        /// Each tick re-sorts and rebinds the list. It re-syncs the buttons if systemInfo's mode
        /// was changed outside this page's handlers, then re-applies the IsCFSupported rules.
        /// </summary>
        private void TimerRefreshLVListTick ( object sender , EventArgs e )
        {
            listNetworkProcess.UIListSorting ( );
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

            //用戶模式有被更動
            if( systemInfo.UsrSelModeType != BasicSetting.UserSelectGroup )
            {
                // Updates only the buttons, watermark and BasicSetting. Unlike the click handlers,
                // it neither saves group data nor calls UserSelectModeChanged.
                UserModeSelected(systemInfo.UsrSelModeType);
            }

            //非結盟
            if ( systemInfo.IsCFSupported() == true )
            {
                grMultiAdapFunc.Visibility = Visibility.Visible;
            }
            else    //結盟
            {
                grMultiAdapFunc.Visibility = Visibility.Hidden;                
                // RowStorm and BT modes are kept only while IsCFSupported is true. If support is
                // gone while one of them is stored, the auto handler saves that mode's group data,
                // switches to auto and clears both flags.
                if( systemInfo.UsrSelModeType == ModeType.USR_SEL_ROWSTORM ||
                    systemInfo.UsrSelModeType == ModeType.USR_SEL_BT )
                {
                    bnAutoMode_Click ( new object ( ), new RoutedEventArgs ( ) );
                }
            }
        }
 
        /// <summary>
        /// Pattern shared by the mode handlers below. The guard on the button's own IsSelected
        /// makes a re-click on the current mode do nothing. UserModeSelected runs first to update
        /// the UI and BasicSetting. SaveGroupProcessInfo must run before UsrSelModeType is
        /// overwritten, because that is how it receives the outgoing mode. UserSelectModeChanged
        /// then sees the new mode.
        /// </summary>
        private void bnAutoMode_Click ( object sender , RoutedEventArgs e )
        {
            if ( bnAutoMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_AUTO );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_AUTO;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                // Auto, Game, Stream, Browser and Commercial all clear both flags.
                systemInfo.IsEnableCrossFire = false;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnGameMode_Click ( object sender , RoutedEventArgs e )
        {
            // Same sequence as bnAutoMode_Click, applied to USR_SEL_GAME.
            if ( bnGameMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_GAME );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_GAME;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                systemInfo.IsEnableCrossFire = false;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnStreamMode_Click ( object sender , RoutedEventArgs e )
        {
            // Same sequence as bnAutoMode_Click, applied to USR_SEL_STREAM.
            if ( bnStreamMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_STREAM );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_STREAM;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                systemInfo.IsEnableCrossFire = false;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnBrowserMode_Click ( object sender , RoutedEventArgs e )
        {
            // Same sequence as bnAutoMode_Click, applied to USR_SEL_BROWSER.
            if ( bnBrowserMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_BROWSER );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_BROWSER;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                systemInfo.IsEnableCrossFire = false;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnCommercialMode_Click ( object sender , RoutedEventArgs e )
        {
            // Same sequence as bnAutoMode_Click, applied to USR_SEL_COMMERCIAL.
            if ( bnCommercialMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_COMMERCIAL );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_COMMERCIAL;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                systemInfo.IsEnableCrossFire = false;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnUsrDefineMode_Click ( object sender , RoutedEventArgs e )
        {
            // User-defined mode is refused while its list is empty: the warning is shown and the
            // method returns before any state changes, so the current mode and its selection stay
            // as they were.
            if (systemInfo.IsUsrDefListEmpty ())
            {
                MessageBox.Show (Properties.Resources.strUsrDefWarning, Properties.Resources.strMsgBoxWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if ( bnUsrDefineMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_DEFINED );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_DEFINED;

                // This handler leaves IsEnableCrossFire and IsEnableBtPerf at whatever values the
                // previous mode set.
                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;
            }
        }

        /// <summary>
        /// The constructor calls this handler only when IsCFSupported is true; otherwise it uses
        /// the auto handler.
        /// </summary>
        private void bnRrowStormMode_Click ( object sender , RoutedEventArgs e )
        {
            if ( bnRrowStormMode.IsSelected == false )
            {
                UserModeSelected ( ModeType.USR_SEL_ROWSTORM );

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType );      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_ROWSTORM;

                listNetworkProcess.UserSelectModeChanged ( );
                listNetworkProcess.SortByPriority ( );                
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                // UserModeSelected raises IsEnableCrossFire only when IsCFSupported is true, but
                // this line sets it directly.
                systemInfo.IsEnableCrossFire = true;
                systemInfo.IsEnableBtPerf = false;
            }
        }

        private void bnBtMode_Click(object sender, RoutedEventArgs e)
        {
            if ( bnBtMode.IsSelected == false)
            {
                UserModeSelected ( ModeType.USR_SEL_BT);

                listNetworkProcess.SaveGroupProcessInfo ( systemInfo.UsrSelModeType);      //停止前，要先將操作存檔
                systemInfo.UsrSelModeType = ModeType.USR_SEL_BT;

                listNetworkProcess.UserSelectModeChanged();
                listNetworkProcess.SortByPriority();
                lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;

                systemInfo.IsEnableCrossFire = false;
                // The only handler that turns IsEnableBtPerf on. The RowStorm and BT handlers each
                // set one flag true and the other false.
                systemInfo.IsEnableBtPerf = true;
            }
        }

        private void bnSortGroup_Click ( object sender , RoutedEventArgs e )
        {
            // The sort buttons reorder UIListProcessList through listNetworkProcess and rebind the
            // view to it; the mode stays unchanged.
            listNetworkProcess.SortByGroup ( );
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;
        }

        private void bnSortAppName_Click ( object sender , RoutedEventArgs e )
        {
            listNetworkProcess.SortByName ( );
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;
        }

        private void bnSortPriority_Click ( object sender , RoutedEventArgs e )
        {
            listNetworkProcess.SortByPriority ( );
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;
        }
        private void bnSortBlock_Click ( object sender , RoutedEventArgs e )
        {
            listNetworkProcess.SortByBlock ( );
            lvListNetworkProcess.ItemsSource = listNetworkProcess.UIListProcessList;
        }

        private void bnSortLimit_Click ( object sender , RoutedEventArgs e )
        {

        }        

        /// <summary>
        /// Syncs the UI to a mode without touching systemInfo.UsrSelModeType. It resets the
        /// watermark to the auto image and clears all eight selections, then selects the matching
        /// button and writes BasicSetting.UserSelectGroup. UNKNOW_TYPE and USR_SEL_ADVANCED have no
        /// selection step, so they leave every button unselected; ADVANCED also leaves BasicSetting
        /// unchanged.
        /// </summary>
        private void UserModeSelected(ModeType _modeType)
        {
            // Default watermark, so cases without their own image (SILENT, DEFINED, UNKNOW_TYPE,
            // ADVANCED and unlisted values) show the auto image.
            imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_auto_bg.png" , UriKind.Relative )); ;
            bnAutoMode.IsSelected = false;
            bnGameMode.IsSelected = false;
            bnStreamMode.IsSelected = false;
            bnBrowserMode.IsSelected = false;
            bnCommercialMode.IsSelected = false;
            bnRrowStormMode.IsSelected = false;
            bnBtMode.IsSelected = false;
            bnUsrDefineMode.IsSelected = false;

            switch (_modeType)
            {
                case ModeType.USR_SEL_AUTO :
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_auto_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_AUTO;
                    bnAutoMode.IsSelected = true;
                    break;

                case ModeType.USR_SEL_GAME:
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_game_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_GAME;
                    bnGameMode.IsSelected = true;
                    break;                

                case ModeType.USR_SEL_STREAM :
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_stream_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_STREAM;
                    bnStreamMode.IsSelected = true;
                    break;

                case ModeType.USR_SEL_COMMERCIAL:
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_commercial_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_COMMERCIAL;
                    bnCommercialMode.IsSelected = true;
                    break;

                case ModeType.USR_SEL_BROWSER:
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_browser_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_BROWSER;
                    bnBrowserMode.IsSelected = true;
                    break;

                case ModeType.USR_SEL_ROWSTORM :
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_rrowstorm_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup    = ModeType.USR_SEL_ROWSTORM;
                    bnRrowStormMode.IsSelected      = true;
                    // The RowStorm flag is raised only where IsCFSupported is true, while BtPerf
                    // is always cleared.
                    if  ( systemInfo.IsCFSupported() == true )
                    {
                        systemInfo.IsEnableCrossFire = true;
                    }
                    systemInfo.IsEnableBtPerf = false;
                    break;
                case ModeType.USR_SEL_BT:
                    imgWaterMark.Source = new BitmapImage(new Uri(@"image/mode_icon_bt_bg.png", UriKind.Relative));
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_BT;
                    bnBtMode.IsSelected = true;
                    systemInfo.IsEnableCrossFire = false;
                    systemInfo.IsEnableBtPerf = true;
                    break;

                case ModeType.USR_SEL_SILENT                :
                // SILENT is shown and stored as the user-defined mode, so the constructor's switch
                // then treats it as USR_SEL_DEFINED.
                case ModeType.USR_SEL_DEFINED:
                    BasicSetting.UserSelectGroup = ModeType.USR_SEL_DEFINED;
                    bnUsrDefineMode.IsSelected = true;
                    break;

                case ModeType.UNKNOW_TYPE:
                    // No button ends up selected; the constructor's switch also lets this value
                    // pass without a replay.
                    BasicSetting.UserSelectGroup = ModeType.UNKNOW_TYPE;
                    break;

                case ModeType.REMOTE_DEPLOY_TYPE:
                    imgWaterMark.Source = new BitmapImage( new Uri ( @"image/mode_icon_remoteDeploy_bg.png" , UriKind.Relative )); ;
                    BasicSetting.UserSelectGroup    = ModeType.REMOTE_DEPLOY_TYPE;
                    // Remote deploy disables all eight mode buttons. No path in this page enables
                    // them again, so the mode cannot be switched from here after this.
                    bnAutoMode.IsEnabled            = false;
                    bnGameMode.IsEnabled            = false;
                    bnStreamMode.IsEnabled          = false;
                    bnBrowserMode.IsEnabled         = false;
                    bnCommercialMode.IsEnabled      = false;
                    bnRrowStormMode.IsEnabled       = false;
                    bnBtMode.IsEnabled              = false;                    
                    bnUsrDefineMode.IsEnabled       = false;
                    if ( systemInfo.IsCFSupported() == true )
                    {
                        systemInfo.IsEnableCrossFire = true;
                    }
                    break;

                case ModeType.USR_SEL_ADVANCED:
                    break;

                default:
                    // Unlisted modes mark the auto button but leave BasicSetting.UserSelectGroup
                    // and the flags unchanged.
                    bnAutoMode.IsSelected = true;
                    break;
            }

        }
    }
}
