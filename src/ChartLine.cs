using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Dragon
{
    /// <summary>
    /// The segments of one EKGusrCtrl chart line. Each segment added takes the line's colour and
    /// thickness, since the control never sets a stroke itself.
    /// </summary>
    public class ChartLine
    {
        private List<Line> segments = new List<Line>();

        public Brush LineColor { get; set; }

        public double Thickness { get; set; }

        public int Count
        {
            get
            {
                return segments.Count;
            }
        }

        public Line this[int index]
        {
            get
            {
                return segments[index];
            }
        }

        public void Add(Line _line)
        {
            _line.Stroke = LineColor;
            _line.StrokeThickness = Thickness;
            segments.Add(_line);
        }

        public void RemoveAt(int index)
        {
            segments.RemoveAt(index);
        }
    }
}
