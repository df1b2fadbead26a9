// Stand-in for the RtUICtrlLib WPF control library (not served by any registry): only the
// controls and members that Dragon's pages use, drawn with plain WPF controls.
using System.Windows;
using System.Windows.Controls;

namespace RtUICtrlLib
{
    /// <summary>
    /// A tab or option button that stays selected: a selected button is shown in bold.
    /// </summary>
    public class ImgSelectTxtBtn : Button
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(ImgSelectTxtBtn),
            new PropertyMetadata(false, (d, e) => ((Control)d).FontWeight = (bool)e.NewValue ? FontWeights.Bold : FontWeights.Normal));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }

    /// <summary>
    /// The mode buttons of the main page; they select the same way as ImgSelectTxtBtn.
    /// </summary>
    public class ImgSelectTxtBtnTypeA : ImgSelectTxtBtn
    {
    }

    public class ImageTextButton : Button
    {
    }

    public enum PageTransitionType
    {
        SlideAndFade
    }

    /// <summary>
    /// Shows one page at a time; the transition type is kept but every change is immediate.
    /// </summary>
    public class PageTransition : ContentControl
    {
        public PageTransitionType TransitionType { get; set; }

        public void ShowPage(UserControl newPage)
        {
            Content = newPage;
        }

        public void UnloadPage()
        {
            Content = null;
        }
    }

    /// <summary>
    /// A row of radio options: rtRBQuantity says how many, rtRBSelection which one is checked.
    /// </summary>
    public class RtRadioButton : UserControl
    {
        public enum RBSelection { ONE = 0, TWO, THREE, FOUR, UNDEFINE = 0xFF }

        public enum RBQuantity { ONE = 1, TWO, THREE, FOUR, UNDEFINED = 0xFF }

        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
        private RBQuantity quantity = RBQuantity.UNDEFINED;

        public RtRadioButton()
        {
            Content = panel;
        }

        public RBQuantity rtRBQuantity
        {
            get { return quantity; }
            set
            {
                quantity = value;
                panel.Children.Clear();
                for (int i = 0; value != RBQuantity.UNDEFINED && i < (int)value; i++)
                {
                    panel.Children.Add(new RadioButton());
                }
            }
        }

        public RBSelection rtRBSelection
        {
            get
            {
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    if (((RadioButton)panel.Children[i]).IsChecked == true)
                    {
                        return (RBSelection)i;
                    }
                }
                return RBSelection.UNDEFINE;
            }
            set
            {
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    ((RadioButton)panel.Children[i]).IsChecked = (i == (int)value);
                }
            }
        }

        public void EnableSelection(RBSelection selection, bool isEnabled)
        {
            if ((int)selection < panel.Children.Count)
            {
                panel.Children[(int)selection].IsEnabled = isEnabled;
            }
        }
    }
}
