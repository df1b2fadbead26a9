/*
 * Lets the user bind six priority rows, RBPriority1 to RBPriority6, to up to four adapter slots,
 * with the bindings read and written through native calls. Setting AdapterCount resets
 * RButtonAdapterBinding to UNDEFINED and passes it to the native side, then reads it back as the
 * slot-to-adapter map. It then recolours slots by adapter type, enables linked slots and disables
 * other mapped ones on every row, and packs the linked slots into AdapterIsLink.
 * InitCFPriSelection spreads those linked slots over the rows as defaults, and
 * GetPriorityAdapterBinding then shows the native bindings translated back to slots. Applying
 * clears the native mapping and writes each row's adapter again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;

namespace Dragon
{
    /// <summary>
    /// Interaction logic for CFPriSetting.xaml
    /// </summary>
    public partial class CFPriSetting : UserControl
    {
        /// <summary>
        /// Priority levels numbered 0 to 7, with UNDEFINE as 8; the rows below address native
        /// priorities by plain integers 0 to 5.
        /// </summary>
        public enum ENUMPRIORITY
        {
            LOWESTPRIORITY = 0,
            FIRSTPRIORITY = 1,
            SECONDPRIORITY = 2,
            THIRDPRIORITY = 3,
            FOURTHPRIORITY = 4,
            FIFTHPRIORITY = 5,
            SIXTHPRIORITY = 6,
            SEVENTHPRIORITY = 7,
            UNDEFINE = 8
        };

        /// <summary>
        /// Number of adapter slots. It sizes both arrays, bounds the slot loops and matches the
        /// four imgNic/lineNic pairs that the image code switches over.
        /// </summary>
        const int MAXADAPTER = 4;
        /// <summary>
        /// Marks a slot in RButtonAdapterBinding that has no adapter, and a row value that
        /// SetCRPriorityBindAdapter must not send.
        /// </summary>
        const int UNDEFINED = 0xFF;

        /// <summary>
        /// Number of linked slots found by the last AdapterCount set. It is also the next free
        /// index in AdapterIsLink, and InitCFPriSelection switches on it.
        /// </summary>
        private int _nLinkCount;
        SystemInfo systemInfo;
        /// <summary>
        /// Holds the slots of linked adapters, packed from index 0 in slot order; entries at
        /// _nLinkCount and beyond stay UNDEFINE after a set. Example: slots 0 and 2 linked gives
        /// (RBSelection)0, (RBSelection)2, UNDEFINE, UNDEFINE.
        /// </summary>
        RtUICtrlLib.RtRadioButton.RBSelection[] AdapterIsLink = new RtUICtrlLib.RtRadioButton.RBSelection[MAXADAPTER] ;

        // Get the count of network adapters
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetNetAdapterCount(ref Int32 _nCount);
        /// <summary>
        /// Reports through isLink whether adapter AdpIndex has a link. The setter reads isLink only
        /// when the one-byte return is true, and treats a false return like an unlinked adapter.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_GetSpeciAdapIsLink(int AdpIndex, ref bool isLink);
        /// <summary>
        /// Reports the type code of adapter AdpIndex through adapterType; ChangeWifiImage acts on
        /// it only when the call returns true.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_GetSpeciAdapType(int AdpIndex, ref int adapterType);
        /// <summary>
        /// Binds native priority index nPriorityIdx to native adapter index nAdapterIdx.
        /// SetCRPriorityBindAdapter calls it once for each row that resolves to an adapter.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetCRPriorityBindAdapter(int nPriorityIdx, int nAdapterIdx);
        /// <summary>
        /// Returns the native adapter index bound to priority index nPriorityIdx;
        /// GetPriorityAdapterBinding turns it back into a slot with ReverseAdapter2RButton.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int API_GetCRPriorityBindAdapter(int nPriorityIdx);
        /// <summary>
        /// Receives the slot array and its length nMaxSize. The setter calls it right after filling
        /// the array with UNDEFINED, then reads entry i as the native adapter index of slot i.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_DllMapping2EnableAdapter(int nMaxSize, Int32[] MappingArray);
        /// <summary>
        /// Slot-to-adapter map: entry i is the native adapter index shown in slot i, or UNDEFINED.
        /// Rows store slots, so reading a binding goes through ReverseAdapter2RButton and writing
        /// one indexes this array.
        /// </summary>
        int[] RButtonAdapterBinding = new int[MAXADAPTER];
        /// <summary>
        /// Comes from RtBWCtrl.dll rather than RtBWCtrlMid.dll like the other imports; the apply
        /// handler calls it before writing the new bindings.
        /// </summary>
        [DllImport("RtBWCtrl.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllClearCRPriorityMapping();

        /// <summary>
        /// Starts at UNDEFINED and keeps that value when the native count is 0, because
        /// InitCFPriSetting then never calls the setter; its second switch falls to the default
        /// branch in that case.
        /// </summary>
        private RtUICtrlLib.RtRadioButton.RBQuantity _nAdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.UNDEFINED;
        /// <summary>
        /// Setting this rebuilds all slot state from the native side, so AdapterIsLink, _nLinkCount
        /// and RButtonAdapterBinding always reflect the last set.
        /// </summary>
        public RtUICtrlLib.RtRadioButton.RBQuantity AdapterCount
        {
            get
            {
                return _nAdapterCount;
            }

            set
            {
                _nAdapterCount = value;
                // Cleared first so that linked slots from an earlier set cannot survive past the
                // new _nLinkCount.
                for (int i = 0; i < AdapterIsLink.Length; i++)
                {
                    AdapterIsLink[i] = RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE;
                }

                for (int i = 0; i < MAXADAPTER; i++)
                {
                    RButtonAdapterBinding[i] = UNDEFINED;
                }

                // From here on the array is read as the slot-to-adapter map; any entry still
                // UNDEFINED is a slot with no adapter, and the loop below skips it.
                API_DllMapping2EnableAdapter(MAXADAPTER, RButtonAdapterBinding);
                // The rows learn the slot count before any EnableSelection call is made for a
                // slot.
                RBPriority6.rtRBQuantity = _nAdapterCount;
                RBPriority5.rtRBQuantity = _nAdapterCount;
                RBPriority4.rtRBQuantity = _nAdapterCount;
                RBPriority3.rtRBQuantity = _nAdapterCount;
                RBPriority2.rtRBQuantity = _nAdapterCount;
                RBPriority1.rtRBQuantity = _nAdapterCount;

                _nLinkCount = 0;
                // Walks slot numbers from 0 up to the adapter count taken as an int. Example:
                // three slots mapped to {5, UNDEFINED, 7}, with slot 0 linked and slot 2 not. Slot
                // 0 goes into AdapterIsLink[0] and is enabled on every row, slot 1 is left
                // untouched, and slot 2 is disabled. _nLinkCount ends at 1, so the control is then
                // disabled.
                for (int i = 0; i < (int)_nAdapterCount; i++)
                {
                    int nAdpIndex = RButtonAdapterBinding[i];
                    if (nAdpIndex != UNDEFINED)
                    {

                        // Recolouring depends only on the adapter type, so a mapped slot gets it
                        // whether or not it is linked.
                        ChangeWifiImage(nAdpIndex, i);

                        bool nIsLink = false;
                        if (API_GetSpeciAdapIsLink(nAdpIndex, ref nIsLink))
                        {
                            if (nIsLink)
                            {
                                // _nLinkCount doubles as the write position, which packs linked
                                // slots to the front of AdapterIsLink in slot order.
                                AdapterIsLink[_nLinkCount] = (RtUICtrlLib.RtRadioButton.RBSelection)i;
                                _nLinkCount++;
                                // A linked slot becomes selectable on all six rows, so any
                                // priority may bind to it.
                                RBPriority6.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                                RBPriority5.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                                RBPriority4.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                                RBPriority3.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                                RBPriority2.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                                RBPriority1.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, true);
                            }
                            else
                            {
                                // A mapped but unlinked slot is made unselectable on every row.
                                RBPriority6.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                                RBPriority5.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                                RBPriority4.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                                RBPriority3.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                                RBPriority2.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                                RBPriority1.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            }                            
                        }
                        else
                        {
                            // A failed link query is handled the same as an unlinked adapter.
                            RBPriority6.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            RBPriority5.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            RBPriority4.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            RBPriority3.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            RBPriority2.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                            RBPriority1.EnableSelection((RtUICtrlLib.RtRadioButton.RBSelection)i, false);
                        }
                    }
                }

                // With fewer than two linked adapters the whole control is disabled, apply button
                // included. Zero adapters never reach this check, since the setter does not run;
                // InitCFPriSetting disables the control for them.
                if (_nLinkCount < 2)
                {
                    //disable
                    this.IsEnabled = false;
                    MessageBox.Show("There is no two or more than two network was linked, so disable this feature");
                }
            }
        }
        /// <summary>
        /// nAdpIndex picks the adapter to query, and nSelection is the slot whose image and line get
        /// recoloured. Only adapter type 1 changes anything. Other types, or a failed query, leave
        /// the image and line unchanged.
        /// </summary>
        private void ChangeWifiImage(int nAdpIndex, int nSelection)
        {
            int nAdapterType = 0;
            if (API_GetSpeciAdapType(nAdpIndex, ref nAdapterType))
            {
                if (nAdapterType == 1)
                {
                    BrushConverter BrushConvert = new BrushConverter();

                    // The slot number is cast to RBSelection, as the setter does, and chooses
                    // which imgNic/lineNic pair gets the wifi image and the #FFB840D6 stroke; a
                    // value matching none of ONE to FOUR changes nothing.
                    switch ((RtUICtrlLib.RtRadioButton.RBSelection)nSelection)
                    {
                        case RtUICtrlLib.RtRadioButton.RBSelection.ONE:
                            {
                                imgNic1.Source = new BitmapImage(new Uri("image/SP_CF_wifi_1.png", UriKind.Relative));
                                lineNic1.Stroke = (Brush)BrushConvert.ConvertFrom("#FFB840D6");
                                break;
                            }
                        case RtUICtrlLib.RtRadioButton.RBSelection.TWO:
                            {
                                imgNic2.Source = new BitmapImage(new Uri("image/SP_CF_wifi_1.png", UriKind.Relative));
                                lineNic2.Stroke = (Brush)BrushConvert.ConvertFrom("#FFB840D6");
                                break;
                            }
                        case RtUICtrlLib.RtRadioButton.RBSelection.THREE:
                            {
                                imgNic3.Source = new BitmapImage(new Uri("image/SP_CF_wifi_1.png", UriKind.Relative));
                                lineNic3.Stroke = (Brush)BrushConvert.ConvertFrom("#FFB840D6");
                                break;
                            }
                        case RtUICtrlLib.RtRadioButton.RBSelection.FOUR:
                            {
                                imgNic4.Source = new BitmapImage(new Uri("image/SP_CF_wifi_1.png", UriKind.Relative));
                                lineNic4.Stroke = (Brush)BrushConvert.ConvertFrom("#FFB840D6");
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }

            }

        }

        /// <summary>
        /// Gives every row a default slot by spreading the linked slots from AdapterIsLink over the
        /// rows, with higher-numbered rows taking the earlier linked slots. It needs AdapterIsLink
        /// and _nLinkCount from InitCFPriSetting, and GetPriorityAdapterBinding later replaces
        /// every row's value.
        /// </summary>
        private void InitCFPriSelection()
        {
            RtUICtrlLib.RtRadioButton.RBSelection eFirstLink = AdapterIsLink[0];
            RtUICtrlLib.RtRadioButton.RBSelection eSecondLink = AdapterIsLink[1];
            RtUICtrlLib.RtRadioButton.RBSelection eThirdLink = AdapterIsLink[2];
            RtUICtrlLib.RtRadioButton.RBSelection eFourthLink = AdapterIsLink[3];

            // _nLinkCount is cast to RBQuantity and compared with TWO, THREE and FOUR; any other
            // value takes the default split.
            switch ((RtUICtrlLib.RtRadioButton.RBQuantity)_nLinkCount)
            {
                // Two links: rows 6 to 4 take the first linked slot and rows 3 to 1 take the
                // second.
                case RtUICtrlLib.RtRadioButton.RBQuantity.TWO:
                    {
                        RBPriority6.rtRBSelection = eFirstLink;
                        RBPriority5.rtRBSelection = eFirstLink;
                        RBPriority4.rtRBSelection = eFirstLink;
                        RBPriority3.rtRBSelection = eSecondLink;
                        RBPriority2.rtRBSelection = eSecondLink;
                        RBPriority1.rtRBSelection = eSecondLink;
                        break;
                    }
                // Three links, two rows each: rows 6 and 5 take the first slot, rows 4 and 3 the
                // second, and rows 2 and 1 the third.
                case RtUICtrlLib.RtRadioButton.RBQuantity.THREE:
                    {
                        RBPriority6.rtRBSelection = eFirstLink;
                        RBPriority5.rtRBSelection = eFirstLink;
                        RBPriority4.rtRBSelection = eSecondLink;
                        RBPriority3.rtRBSelection = eSecondLink;
                        RBPriority2.rtRBSelection = eThirdLink;
                        RBPriority1.rtRBSelection = eThirdLink;
                        break;
                    }
                // Four links: rows 6 and 5 get the first and second slots alone, rows 4 and 3
                // share the third, and rows 2 and 1 share the fourth.
                case RtUICtrlLib.RtRadioButton.RBQuantity.FOUR:
                    {
                        RBPriority6.rtRBSelection = eFirstLink;
                        RBPriority5.rtRBSelection = eSecondLink;
                        RBPriority4.rtRBSelection = eThirdLink;
                        RBPriority3.rtRBSelection = eThirdLink;
                        RBPriority2.rtRBSelection = eFourthLink;
                        RBPriority1.rtRBSelection = eFourthLink;
                        break;
                    }
                // Uses the same split as two links. With fewer links, the later AdapterIsLink
                // entries are whatever the setter left, which is UNDEFINE when it ran, so some
                // rows can get UNDEFINE here.
                default:
                    {
                        RBPriority6.rtRBSelection = eFirstLink;
                        RBPriority5.rtRBSelection = eFirstLink;
                        RBPriority4.rtRBSelection = eFirstLink;
                        RBPriority3.rtRBSelection = eSecondLink;
                        RBPriority2.rtRBSelection = eSecondLink;
                        RBPriority1.rtRBSelection = eSecondLink;
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the adapter count from the native side, sets AdapterCount from it, and then paints
        /// the slots beyond that count as having no adapter. The slot state, _nLinkCount and the
        /// control's enabled state all come out of this call.
        /// </summary>
        private void InitCFPriSetting()
        {
            //init nAdapterCount
            Int32 nCount = 0;
            // nCount starts at 0, so if the call writes nothing the zero branch below disables the
            // control.
            API_GetNetAdapterCount(ref nCount);
            // Counts above MAXADAPTER are clamped to FOUR. Zero skips the AdapterCount setter
            // entirely and disables the control here.
            switch (nCount)
            {
                case 0:
                    {
                        // With no adapter at all the control is disabled, as with fewer than two
                        // linked adapters.
                        this.IsEnabled = false;
                        MessageBox.Show("There is no two or more than two network was linked, so disable this feature");
                        break;
                    }
                case 1:
                    {
                        AdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.ONE;
                        break;
                    }
                case 2:
                    {
                        AdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.TWO;
                        break;
                    }
                case 3:
                    {
                        AdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.THREE;
                        break;
                    }
                case 4:
                    {
                        AdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.FOUR;
                        break;
                    }
                // Negative counts also land here and are treated as FOUR.
                default:
                    {
                        AdapterCount = RtUICtrlLib.RtRadioButton.RBQuantity.FOUR;
                        break;
                    }
            }

            BrushConverter nicDisConnectedcolor = new BrushConverter();

            // Slots at or past the adapter count get the no-adapter image and the #4C4C4C stroke,
            // and slots below it keep their current image or the type-1 look from ChangeWifiImage.
            // Example: two adapters greys imgNic3 and imgNic4.
            switch (_nAdapterCount)
            {
                case (RtUICtrlLib.RtRadioButton.RBQuantity.ONE):
                    {
                        imgNic2.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        imgNic3.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        imgNic4.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        lineNic2.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        lineNic3.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        lineNic4.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C"); break;
                    }
                case (RtUICtrlLib.RtRadioButton.RBQuantity.TWO):
                    {
                        imgNic3.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        imgNic4.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        lineNic3.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        lineNic4.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        break;
                    }
                case (RtUICtrlLib.RtRadioButton.RBQuantity.THREE):
                    {
                        imgNic4.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        lineNic4.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        break;
                    }
                case (RtUICtrlLib.RtRadioButton.RBQuantity.FOUR):
                    {
                        break;
                    }
                // Reached when the count was 0 and _nAdapterCount is still UNDEFINED: imgNic2 to
                // imgNic4 are greyed, and imgNic1 keeps its current image.
                default:
                    {
                        imgNic2.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        imgNic3.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        imgNic4.Source = new BitmapImage(new Uri("image/SP_CF_nic_none.png", UriKind.Relative));
                        lineNic2.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        lineNic3.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        lineNic4.Stroke = (Brush)nicDisConnectedcolor.ConvertFrom("#4C4C4C");
                        break;
                    }
            }
        }

        /// <summary>
        /// Loads the bindings held on the native side and shows them, overwriting the defaults from
        /// InitCFPriSelection; a row whose adapter matches no slot becomes UNDEFINE.
        /// </summary>
        private void GetPriorityAdapterBinding()
        {
            // Row-to-priority-index map: RBPriority1 reads index 0, and RBPriority2 to RBPriority6
            // read indices 5 down to 1. SetCRPriorityBindAdapter writes with the same map, so a
            // change to one must be made in the other.
            RBPriority1.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(0));
            RBPriority2.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(5));
            RBPriority3.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(4));
            RBPriority4.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(3));
            RBPriority5.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(2));
            RBPriority6.rtRBSelection = ReverseAdapter2RButton(API_GetCRPriorityBindAdapter(1));
        }

        /// <summary>
        /// Inverts RButtonAdapterBinding: returns the slot whose entry equals nAdapter, or UNDEFINE
        /// when no slot within the adapter count holds it. Example: map {7, 5} with two adapters
        /// and nAdapter 5 gives (RBSelection)1.
        /// </summary>
        private RtUICtrlLib.RtRadioButton.RBSelection ReverseAdapter2RButton(int nAdapter)
        {
            RtUICtrlLib.RtRadioButton.RBSelection nRButton = RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE;
            
            // The MAXADAPTER bound keeps i inside the array, whatever number _nAdapterCount casts
            // to.
            for (int i=0; i<(int)_nAdapterCount && i<MAXADAPTER; i++)
            {
                if (RButtonAdapterBinding[i] == nAdapter)
                {
                    // There is no break, so if two slots hold the same adapter, the higher slot is
                    // returned.
                    nRButton = (RtUICtrlLib.RtRadioButton.RBSelection)i;
                }
            }

            return nRButton;
        }
        
        /// <summary>
        /// Builds the control from the native state.
        /// </summary>
        public CFPriSetting(SystemInfo _systemInfo)
        {
            // Runs first because the setter and the init methods write to the named elements.
            this.InitializeComponent();
            this.systemInfo = _systemInfo;
            // The order matters: InitCFPriSetting fills the map and the link list,
            // InitCFPriSelection reads the link list, and GetPriorityAdapterBinding reads the map
            // and then replaces the row selections.
            InitCFPriSetting();
            InitCFPriSelection();
            GetPriorityAdapterBinding();
        }
        
        /// <summary>
        /// Writes each row's adapter using the same row-to-index map as GetPriorityAdapterBinding.
        /// A row with no slot selected, or whose slot has no mapped adapter, is not sent.
        /// </summary>
        private void SetCRPriorityBindAdapter()
        {
            int nRButtonValue = UNDEFINED;
            
            // Each row's slot indexes RButtonAdapterBinding to find the native adapter, and
            // UNDEFINE rows and unmapped slots both yield UNDEFINED. Example: RBPriority6 on
            // (RBSelection)1 with map {7, 5} sends API_SetCRPriorityBindAdapter(1, 5).
            nRButtonValue = (RBPriority6.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority6.rtRBSelection];
            if (nRButtonValue!=UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(1, nRButtonValue);
            }
            
            nRButtonValue = (RBPriority5.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority5.rtRBSelection];
            if (nRButtonValue != UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(2, nRButtonValue);
            }

            nRButtonValue = (RBPriority4.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority4.rtRBSelection];
            if (nRButtonValue != UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(3, nRButtonValue);
            }
            
            nRButtonValue = (RBPriority3.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority3.rtRBSelection];
            if (nRButtonValue != UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(4, nRButtonValue);
            }
            
            nRButtonValue = (RBPriority2.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority2.rtRBSelection];
            if (nRButtonValue != UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(5, nRButtonValue);
            }
            
            // RBPriority1 is written to priority index 0, matching what GetPriorityAdapterBinding
            // reads.
            nRButtonValue = (RBPriority1.rtRBSelection == RtUICtrlLib.RtRadioButton.RBSelection.UNDEFINE) ? UNDEFINED : RButtonAdapterBinding[(int)RBPriority1.rtRBSelection];
            if (nRButtonValue != UNDEFINED)
            {
                API_SetCRPriorityBindAdapter(0, nRButtonValue);
            }
        }

        
        /// <summary>
        /// Apply button handler: the native mapping is wiped first, then every row that resolves to
        /// an adapter is written back. Rows that are not sent stay unbound after the clear, and
        /// running the two calls in the other order would erase the new bindings.
        /// </summary>
        private void bnApplyCF_Click(object sender, RoutedEventArgs e)
        {
            DllClearCRPriorityMapping();
            SetCRPriorityBindAdapter();
        }
        
    }
}
