/*
 * Shows network latency as a scrolling heart-monitor trace. Once started, a one-second timer
 * resolves the configured host and sends one ICMP echo from the chosen adapter through a native
 * library. The result is a round trip time, or -1 for no reply, and each tick turns it into
 * running statistics, log lines and six new trace segments. Ticks run off the UI thread, so
 * control updates go through the Dispatcher. StartEKGRefresh must run before StopEKGRefresh,
 * because it fixes the log file names that the stop writes to. RemoveLine clears the trace and
 * counters for a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Net.NetworkInformation;
using System.Timers;
using System.IO;
using System.Net;

using System.Threading;

using RtUICtrlLib;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Dragon
{
    /// <summary>
    /// Interaction logic for EKGusrCtrl.xaml
    /// </summary>
    public partial class EKGusrCtrl : UserControl
    {
        /// <summary>
        /// Selects how addNewValue turns a value into a height: only Systolic uses banded heights
        /// from the chart range, while the other three all map the value linearly up from the
        /// canvas bottom.
        /// </summary>
        public enum EKGParam { Fibrillation = 0, Diastolic = 1, Systolic = 2, NORMAL = 3 };

        /// <summary>
        /// Native echo sender; the destination goes out as a wide string, and the tick reads the
        /// returned int as a round trip time, with -1 meaning no reply.
        /// </summary>
        [DllImport("RtBWCtrl.dll", EntryPoint = "SendIcmpPacket", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendIcmpPacket(int AdpIndex, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder destinationAddress, bool isIpv4);        

        Ping pingSender = new Ping();
        PingOptions pingOptions = new PingOptions();

        /// <summary>
        /// Ticks since start or the last RemoveLine, counting lost ones too; the loss rate divides
        /// by it and the first-reply check subtracts losses from it.
        /// </summary>
        private uint nPingCount = 0;
        /// <summary>
        /// Sum of all replied round trip times, divided by the number of replied ticks whenever the
        /// average is refreshed.
        /// </summary>
        private int nPingTotalValue = 0;
        private int nPingAvgValue = 0;
        private uint nBestPingValue = 0;
        private uint nWorstPingValue = 0;
        /// <summary>
        /// Cumulative losses for the run, while nPingLost goes back to zero each time the average
        /// is refreshed.
        /// </summary>
        private uint nTotalPingLost = 0;
        private ushort nPingLost = 0;

        private string[] strArrPingValue = new string[10];

        /// <summary>
        /// Replies below maxValue, written to the _normal.msg file on stop.
        /// </summary>
        private List<string> ErrLogMsg_Connect = new List<string>();
        /// <summary>
        /// Replies at or above maxValue and every lost request, written to the _warnning.msg file
        /// on stop.
        /// </summary>
        private List<string> ErrLogMsg_Disconnect = new List<string>();

        //EKG Property
        private Dictionary<string, ChartLine> _lines = new Dictionary<string, ChartLine>();
        /// <summary>
        /// Horizontal step in pixels that each new segment adds and ShiftLineLeft takes back; it
        /// also sets the left edge below which old segments are dropped.
        /// </summary>
        private int xoffset = 5;
        /// <summary>
        /// Baseline value for the flat part of the trace; a NORMAL segment with value 3 ends 75
        /// pixels above the canvas bottom, less its border.
        /// </summary>
        private int yoffset = 3;

        /// <summary>
        /// Set by InitErrLogMsg on each start and read by Write2ErrLogFile; an empty name makes the
        /// write skip that file.
        /// </summary>
        string ErrLogIndexFileName = "";
        string ErrLogIndexDesc = "";
        string ErrLogFile = "";
        string ErrLogFileWarning = "";

        /// <summary>
        /// AutoReset keeps it firing every second until stopped, and with no synchronizing object
        /// its Elapsed handler runs on a thread pool thread.
        /// </summary>
        private System.Timers.Timer timerRefreshEKG = new System.Timers.Timer(1000);     // per 1s call
        /// <summary>
        /// Held by the running tick; a tick that cannot take it is skipped.
        /// </summary>
        private object tickLock = new object();
        /// <summary>
        /// Held while a tick adds to the log lists and while StopEKGRefresh writes them.
        /// </summary>
        private object logLock = new object();

        /// <summary>
        /// Folder for all three log files; Write2ErrLogFile creates it when missing.
        /// </summary>
        private string _errMsgFolder = @"C:\Program Files (x86)\Daltazo\Dragon\ErrMsg";
        /// <summary>
        /// Adapter index passed unchanged to the native sender.
        /// </summary>
        private int _PingSourceAdapterIdx = 0;
        private string _PingServer = "www.google.com";

        public string ErrMsgFolder
        {
            get
            {
                return _errMsgFolder;
            }
            set
            {
                _errMsgFolder = value;
            }
        }

        public int PingSourceAdapterIdx
        {
            get
            {
                return _PingSourceAdapterIdx;
            }
            set
            {
                _PingSourceAdapterIdx = value;
            }
        }

        public string PingServer
        {
            get
            {
                return _PingServer;
            }
            set
            {
                _PingServer = value;
            }
        }

        public EKGusrCtrl()
        {
            InitializeComponent();

            UIPingLostRate.Text = "0";

            this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            BrushConverter bc = new BrushConverter();
            // Registers the only trace the tick draws on; addNewValue refuses values for any name
            // not added here.
            addNewLine("PING", 1, (Brush)bc.ConvertFrom("#559072"));

            // Assigning the property to itself runs its setter, which fills the five scale labels
            // from the initial threshold.
            maxValue = this.maxValue;

            timerRefreshEKG.AutoReset = true;
            timerRefreshEKG.Elapsed += new ElapsedEventHandler(timerRefreshEKG_Elapsed);            
        }

        public void StartEKGRefresh()
        {
            //Setting Heart Beat icmperate
            DoubleAnimation IconFlashingAnimation = new DoubleAnimation();
            IconFlashingAnimation.From = 1;
            IconFlashingAnimation.To = 0;
            IconFlashingAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));
            IconFlashingAnimation.AutoReverse = true;
            IconFlashingAnimation.RepeatBehavior = RepeatBehavior.Forever;
            // Opacity goes 1 to 0 and back in a 2 second cycle until StopEKGRefresh clears it with
            // null.
            IC_Heart.BeginAnimation(Button.OpacityProperty, IconFlashingAnimation);

            // File names are fixed here, once per start, from the current time, so each run writes
            // its own set of files.
            InitErrLogMsg();

            timerRefreshEKG.Start();      
        }

        public void StopEKGRefresh()
        {
            timerRefreshEKG.Stop();
            IC_Heart.BeginAnimation(Button.OpacityProperty, null);

            // Logs are written only here, so messages gather in memory for the whole run. A tick
            // still running after the timer stopped waits for the write before it adds a line.
            lock (logLock)
            {
                Write2ErrLogFile();
            }
        }

        private void InitComponent()
        {
            UIPingValue.Text = "";
        }

        private void timerRefreshEKG_Elapsed(Object source, EventArgs e)
        {
            // A tick that comes while the previous one still runs is skipped, so the counters and
            // logs are changed by one tick at a time.
            if (!Monitor.TryEnter(tickLock))
            {
                return;
            }

            // The count rises before the attempt, so lost and replied ticks both count and the
            // loss rate below never divides by zero.
            nPingCount++;

            // The trailing space in the format separates the stamp from the message text that
            // follows.
            string currentTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ");

            try
            {
                // Resolution failures surface as exceptions and are counted as lost by the catch
                // blocks below.
                IPAddress[] tempIPs = Dns.GetHostAddresses(_PingServer);
                IPAddress destIP = null;
                bool isIpv4 = false;
                foreach (IPAddress ip in tempIPs)
                {                    
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        destIP = ip;
                        isIpv4 = true;
                        break;
                    }
                }
                // With no IPv4 address the first IPv6 one is used; if there is none, First throws
                // and the tick counts as lost.
                if (!isIpv4)
                    destIP = tempIPs.First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6);

                // A result of -1 is taken as no reply; any other value is the round trip time.
                int reply = Send(_PingSourceAdapterIdx, destIP, isIpv4);                

                if (reply != -1)
                {
                    UInt32 RoundtripTime = Convert.ToUInt32(reply);
                    // The check for the first reply seeds best and worst from it even though both
                    // start at 0, also when earlier requests were lost.
                    if (nBestPingValue > RoundtripTime || nPingCount - nTotalPingLost == 1)
                    {
                        nBestPingValue = RoundtripTime;

                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            UIPingBestValue.Text = nBestPingValue.ToString();
                        }));
                    }

                    if (nWorstPingValue < RoundtripTime || nPingCount - nTotalPingLost == 1)
                    {
                        nWorstPingValue = RoundtripTime;

                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            UIPingWorstValue.Text = nWorstPingValue.ToString();
                        }));
                    }

                    lock (logLock)
                    {
                        // Slow replies share the warning list with losses: with maxValue 500, a
                        // reply of 480 becomes a normal line and one of 500 a warning.
                        if (reply >= maxValue)
                            ErrLogMsg_Disconnect.Add(currentTime + "round trip time is " + RoundtripTime.ToString());
                        else
                            ErrLogMsg_Connect.Add(currentTime + "round trip time is " + RoundtripTime.ToString());
                    }

                    nPingTotalValue += reply;
                    // Every tenth tick that gets a reply recomputes the average with integer
                    // division over replied ticks: a total of 400 after 10 ticks with 2 lost gives
                    // 400 / 8 = 50. A lost tenth tick skips the refresh.
                    if (nPingCount % 10 == 0)
                    {
                        nPingAvgValue = Convert.ToInt32(nPingTotalValue / (nPingCount - nTotalPingLost));
                        nPingLost = 0;

                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            UiAvgPingValue.Text = nPingAvgValue.ToString();
                        }));
                    }

                    // Each reply adds six segments, 30 pixels of trace: a spike sized by the
                    // reply, a dip at value 2.8, then four baseline steps.
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        //refresh EKG UI

                        UIPingValue.Text = reply.ToString();
                        UIPingQuantity.Text = nPingCount.ToString();

                        addNewValue("PING", reply, EKGusrCtrl.EKGParam.Systolic);
                        addNewValue("PING", 2.8, EKGusrCtrl.EKGParam.Diastolic);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                    }));
                }
                else
                {
                    // Losses raise both counters; the rate is the cumulative share in percent, so
                    // 1 lost out of 4 ticks shows 25, rounded to the nearest whole number by
                    // Convert.ToUInt32.
                    nPingLost++;
                    nTotalPingLost++;

                    float lostRatio = (float)nTotalPingLost / nPingCount;
                    uint nPingLostRatio = Convert.ToUInt32(lostRatio * 100);

                    lock (logLock)
                    {
                        ErrLogMsg_Disconnect.Add(currentTime + " Request Time Out. ");
                    }

                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        UIPingValue.Text = "N/A";
                        UIPingQuantity.Text = nPingCount.ToString();
                        UIPingLostRate.Text = nPingLostRatio.ToString();

                        // A lost request draws four low steps at 1.2 and then two baseline steps,
                        // so losses show as a flat dip with no spike.
                        addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                        addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                    }));
                }


            }
            
            catch (PingException)
            {
                // Ping errors are handled exactly like a -1 reply, with the same counters, log
                // line and flat trace.
                nPingLost++;
                nTotalPingLost++;

                float lostRatio = (float)nTotalPingLost / nPingCount;
                uint nPingLostRatio = Convert.ToUInt32(lostRatio * 100);

                lock (logLock)
                {
                    ErrLogMsg_Disconnect.Add(currentTime + " Request Time Out. ");
                }

                this.Dispatcher.Invoke(new Action(delegate()
                {
                    UIPingValue.Text = "N/A";
                    UIPingQuantity.Text = nPingCount.ToString();
                    UIPingLostRate.Text = nPingLostRatio.ToString();
                    //add EKG flat line
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                }));                            
            }
            catch (System.Exception)
            {
                // Any other failure is also treated as a lost request, including DNS errors, a
                // host with no usable address, or an exception from Send.
                nPingLost++;
                nTotalPingLost++;

                float lostRatio = (float)nTotalPingLost / nPingCount;
                uint nPingLostRatio = Convert.ToUInt32(lostRatio * 100);

                lock (logLock)
                {
                    ErrLogMsg_Disconnect.Add(currentTime + " Request Time Out. ");
                }

                this.Dispatcher.Invoke(new Action(delegate()
                {
                    UIPingValue.Text = "N/A";
                    UIPingQuantity.Text = nPingCount.ToString();
                    UIPingLostRate.Text = nPingLostRatio.ToString();
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", 1.2, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                    addNewValue("PING", yoffset, EKGusrCtrl.EKGParam.NORMAL);
                }));
            }
            finally
            {
                // Released in finally so that an exception cannot leave every later tick skipped.
                Monitor.Exit(tickLock);
            }
        }

        private void InitErrLogMsg()
        {
            // All three names share the folder and a second-precision time stamp.
            ErrLogIndexFileName = ErrMsgFolder + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".Dindex";
            ErrLogFile = ErrMsgFolder + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_normal.msg";
            ErrLogFileWarning = ErrMsgFolder + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_warnning.msg";

            // The index line lists the normal and warning file paths, separated by a comma.
            ErrLogIndexDesc = ErrLogFile + "," + ErrLogFileWarning;
        }

        private void Write2ErrLogFile()
        {
            // CreateDirectory does nothing when the folder exists and also creates any missing
            // parent folders.
            System.IO.Directory.CreateDirectory(ErrMsgFolder);  //if isn't existant, will be created.


            if (!String.IsNullOrEmpty(ErrLogIndexFileName))
            {
                // AppendText creates the file or appends to it, so a repeated stop adds another
                // index line to the same file.
                using (StreamWriter sw = File.AppendText(ErrLogIndexFileName))
                {
                    sw.WriteLine(ErrLogIndexDesc);
                    sw.Close();
                }
            }

            if (!String.IsNullOrEmpty(ErrLogFile))
            {
                using (StreamWriter sw = File.AppendText(ErrLogFile))
                {
                    // An empty normal list writes a note instead; otherwise the lines go out and
                    // the list is cleared, so a later write does not repeat them.
                    if (ErrLogMsg_Connect.Count == 0)
                    {
                        sw.WriteLine("All packet was drop in this testing");
                    }
                    else
                    {
                        foreach (string msg in ErrLogMsg_Connect)
                        {
                            sw.WriteLine(msg);
                        }
                        ErrLogMsg_Connect.Clear();
                    }
                                     
                    sw.Close();
                }
            }

            if (!String.IsNullOrEmpty(ErrLogFileWarning))
            {
                using (StreamWriter sw = File.AppendText(ErrLogFileWarning))
                {
                    // Same pattern for warnings: a note when nothing was lost or slow, otherwise
                    // every line, then the list is cleared.
                    if (ErrLogMsg_Disconnect.Count == 0)
                    {
                        sw.WriteLine("There is no drop packet and exceed threshold round trip in this testing.");
                    }
                    else
                    {
                        foreach (string msg in ErrLogMsg_Disconnect)
                        {
                            sw.WriteLine(msg);
                        }

                        ErrLogMsg_Disconnect.Clear();
                    }

                    sw.Close();
                }
            }
        }

        //EKG Sport
        public bool addNewLine(string name, double thickness, Brush brush, int ShowLineLength = 20)
        {
            // ChartLine is used here as an ordered list of segments that also carries a color and
            // a thickness.
            ChartLine tempLine = new ChartLine();

            tempLine.LineColor = brush;
            tempLine.Thickness = thickness;

            // Dictionary.Add throws ArgumentException for a name already added, so each name can
            // be registered only once.
            _lines.Add(name, tempLine);

            return true;
        }

        public bool addNewValue(string _name, double _value, EKGParam ekgParam)
        {
            // Returns false without drawing for an unknown name, a canvas whose inner height is
            // zero, or a chart range of zero.
            if (_lines.Count == 0 || !_lines.ContainsKey(_name))
            {
                return false;
            }

            var height = EKGCanvas.Height;
            var cheight = height - CenterBorder.BorderThickness.Bottom - CenterBorder.BorderThickness.Top;

            if (cheight == 0 || (_maxValue - _minValue) == 0)
            {
                return false;
            }

            // Ten bands for the Systolic spike. The cast applies to the range before the integer
            // division, so max 500 and min 0 give 50, while a range under 10 gives 0 and sends
            // every non-negative value to the top.
            int yscaleC = (int)(_maxValue - _minValue) / 10;
           
            Line tLine = new Line();

            tLine.X2 = xoffset - 3;
            tLine.Y2 = 175;

            //not drawn, init start point
            if (_lines[_name].Count == 0)
            {
                Line tLine2 = new Line();

                tLine2.X1 = tLine.X2;
                tLine2.Y1 = tLine.Y2;
                tLine2.X2 = tLine2.X1 + 6;
                tLine2.Y2 = tLine2.Y1;

                _lines[_name].Add(tLine2);
                EKGCanvas.Children.Add(tLine2);
            }

            //all of the drawed Line
            Line lastLine = _lines[_name][_lines[_name].Count - 1];

            //start point
            tLine.X1 = lastLine.X2 - 1;
            // Each segment starts one pixel left of the previous end and ends xoffset to the right
            // of it, so the trace advances 5 pixels per value.
            tLine.Y1 = lastLine.Y2;

            //end point
            tLine.X2 = lastLine.X2 + xoffset;

            //Y2 is the EKG pulse
            switch (ekgParam)
            {
                case EKGParam.Fibrillation:
                    // Linear height: the value times 25 pixels above the bottom, less the border,
                    // so 2.8 rises 70 pixels and 1.2 rises 30.
                    tLine.Y2 = EKGCanvas.ActualHeight - (_value * 25) - CenterBorder.BorderThickness.Bottom;
                    break;
                case EKGParam.Diastolic:
                    tLine.Y2 = EKGCanvas.ActualHeight - (_value * 25) - CenterBorder.BorderThickness.Bottom;
                    break;
                case EKGParam.NORMAL:
                    tLine.Y2 = EKGCanvas.ActualHeight - (_value * 25) - CenterBorder.BorderThickness.Bottom;
                    break;
                case EKGParam.Systolic:
                    // Banded height: with yscaleC 50, a reply of 120 falls below 150 and gets y
                    // 152, while values at or above ten bands reach y 0, the top.
                    if (_value < yscaleC)
                        tLine.Y2 = 170;
                    else if (_value < yscaleC * 2)
                        tLine.Y2 = 165;
                    else if (_value < yscaleC * 3)
                        tLine.Y2 = 152;
                    else if (_value < yscaleC * 4)
                        tLine.Y2 = 133;
                    else if (_value < yscaleC * 5)
                        tLine.Y2 = 114;
                    else if (_value < yscaleC * 6)
                        tLine.Y2 = 95;
                    else if (_value < yscaleC * 7)
                        tLine.Y2 = 76;
                    else if (_value < yscaleC * 8)
                        tLine.Y2 = 57;
                    else if (_value < yscaleC * 9)
                        tLine.Y2 = 38;
                    else if (_value < yscaleC * 10)
                        tLine.Y2 = 19;
                    else
                        tLine.Y2 = 0;
                    break;
            }

            // The new segment is listed before any shift, so ShiftLineLeft moves it too; it joins
            // the canvas only afterwards.
            _lines[_name].Add(tLine);

            // Once the trace end passes x 600, every new value shifts everything back by xoffset,
            // so the right end stays in place and the trace scrolls.
            if (lastLine.X2 > 600)
            {
                ShiftLineLeft(_name);
            }

            EKGCanvas.Children.Add(tLine);

            return true;
        }

        private void ShiftLineLeft(string _name)
        {
            // perLayer moves 10 pixels left on every shift.
            perLayer.Margin = new Thickness(perLayer.Margin.Left - 10, perLayer.Margin.Top, perLayer.Margin.Right, perLayer.Margin.Bottom);

            ChartLine currentLine = _lines[_name];

            //remove more than
            while (currentLine.Count >= 1)
            {
                // Segments are dropped from the front until one ends at or right of xoffset plus
                // the left border.
                if (currentLine[0].X2 >= xoffset + CenterBorder.BorderThickness.Left)
                {
                    break;
                }

                EKGCanvas.Children.Remove(currentLine[0]);
                currentLine.RemoveAt(0);
            }

            //move EKG chart
            for (int i = 0; i < _lines[_name].Count; i++)
            {
                // All remaining segments, the one just added included, move left by the same 5
                // pixels that addNewValue advanced.
                _lines[_name][i].X1 = _lines[_name][i].X1 - xoffset;
                _lines[_name][i].X2 = _lines[_name][i].X2 - xoffset;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that was never added.
        /// </summary>
        public void RemoveLine(string _name = "PING")
        {
            // The count is read first because each pass removes index 0.
            int count = _lines[_name].Count;

            for (int i = 0; i < count; i++)
            {
                EKGCanvas.Children.Remove(_lines[_name][0]);
                _lines[_name].RemoveAt(0);
            }

            // Counters return to zero, so the next reply reseeds best and worst through the
            // first-reply check; until then the best and worst fields keep their old values.
            nPingCount = 0;
            nPingTotalValue = 0;
            nPingAvgValue = 0;
            nPingLost = 0;
            nTotalPingLost = 0;

            this.Dispatcher.Invoke(new Action(delegate()
            {
                UIPingQuantity.Text = "";
                UiAvgPingValue.Text = "";
                UIPingBestValue.Text = "";
                UIPingWorstValue.Text = "";
                UIPingLostRate.Text = "";
            }));
        }

        /// <summary>
        /// Initial threshold; it sets the top of the chart range, and replies at or above it are
        /// logged as warnings.
        /// </summary>
        private double _maxValue = Constants.unPingThreshold;
        public double maxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;

                // Labels step down in fifths, so max 500 gives 500, 400, 300, 200 and 100.
                double dAvgValue = _maxValue / 5;

                this.Dispatcher.Invoke(new Action(delegate()
                {
                    MaxTag.Text = value.ToString();
                    SecTag.Text = (_maxValue - dAvgValue).ToString();
                    ThiTag.Text = (_maxValue - dAvgValue * 2).ToString();
                    FourTag.Text = (_maxValue - dAvgValue * 3).ToString();
                    FifTag.Text = (_maxValue - dAvgValue * 4).ToString();
                }));
            }
        }

        private double _minValue = 0;
        public double minValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                // Unlike maxValue, this setter touches MinTag directly, so it must be called on
                // the UI thread.
                _minValue = value;
                MinTag.Text = value.ToString();
            }
        }

        private int _chartFontSize = 12;
        public int ChartFontSize
        {
            get
            {
                return _chartFontSize;
            }
            set
            {
                // Only the max and min labels follow the size; the three middle labels keep their
                // own.
                _chartFontSize = value;
                MaxTag.FontSize = value;
                MinTag.FontSize = value;
            }
        }

        private Brush _chartTextColor = Brushes.Yellow;
        public Brush ChartTextColor
        {
            get
            {
                return _chartTextColor;
            }
            set
            {
                _chartTextColor = value;
                MaxTag.Foreground = value;
                MinTag.Foreground = value;
            }
        }

        /// <summary>
        /// Wraps the address text in a StringBuilder for the native call and returns its result
        /// unchanged; a null address throws ArgumentException, which the tick counts as a loss.
        /// </summary>
        public static int Send(int srcAdapterIdx, IPAddress destAddress, bool isIpv4)
        {
            if (destAddress == null)
            {
                throw new ArgumentException();
            }

            StringBuilder builder = new StringBuilder(destAddress.ToString());
            return SendIcmpPacket(srcAdapterIdx, builder, isIpv4);           
        }
    }
}
