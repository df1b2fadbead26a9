/*
 * Hosts a page-transition control that switches between traffic views. The constructor and the
 * immediate button show a BwUsagePage, while the upload and download buttons show UpTop5Page and
 * DnTop5Page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RtUICtrlLib;

namespace Dragon
{
    /// <summary>
    /// TrafficUsagePage.xaml 
    /// </summary>
    public partial class TrafficUsagePage : UserControl
    {
        public TrafficUsagePage()
        {
            InitializeComponent();

            // The transition type is parsed from its name, case-insensitively, before every
            // switch. Each switch builds a new page instance, so a page is never reused after
            // leaving it.
            pageTransitionCtrl.TransitionType = (PageTransitionType)Enum.Parse
                        (typeof(PageTransitionType), "SlideAndFade", true);
            BwUsagePage BWPage = new BwUsagePage();
            pageTransitionCtrl.ShowPage(BWPage);
        }

        private void bnTrafficUpload_Click(object sender, RoutedEventArgs e)
        {
            pageTransitionCtrl.TransitionType = (PageTransitionType)Enum.Parse
                        (typeof(PageTransitionType), "SlideAndFade", true);
            UpTop5Page upPage = new UpTop5Page();
            pageTransitionCtrl.ShowPage(upPage);
        }

        private void bnTrafficDownload_Click(object sender, RoutedEventArgs e)
        {
            pageTransitionCtrl.TransitionType = (PageTransitionType)Enum.Parse
                        (typeof(PageTransitionType), "SlideAndFade", true);
            DnTop5Page dnPage = new DnTop5Page();
            pageTransitionCtrl.ShowPage(dnPage);
        }

        private void bnImmediate_Click(object sender, RoutedEventArgs e)
        {
            pageTransitionCtrl.TransitionType = (PageTransitionType)Enum.Parse
                        (typeof(PageTransitionType), "SlideAndFade", true);
            BwUsagePage BWPage = new BwUsagePage();
            pageTransitionCtrl.ShowPage(BWPage);
        }


    }

}
