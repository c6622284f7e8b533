/*
 * Describes chart labels and serializes groups of them. Text takes a position, rotation, size,
 * color and anchor and style enums, converting the enums to short codes once in its constructor;
 * TextGroup collects Text items and writes each one as a JSON-like object, joined by commas. The
 * serialized position, rotation and size are read from a ChartTransform that is built fresh on
 * each Transform read.
 */
using System.Collections.Generic;
using System.Linq;
using ChartModel = Assets.ms.Models.Chart.ChartModel;

namespace GarvoTix.libs.Charts
{
    public class Text
    {
        private string _text = string.Empty;
        private double _x;
        private double _y;
        private double _rotation;
        /// <summary>
        /// The default of 10 is always replaced, since the constructor assigns size.
        /// </summary>
        private double _size = 10;

        /// <summary>
        /// isYText and isGTitle are only stored and exposed; the serializer below does not read
        /// them.
        /// </summary>
        private bool _isYText = true;
        private bool _isGTitle;

        private string _textAnchor;
        private string _textStyle;

        // color
        private string _color = "FFFFFFFF";

        public Text(double x, double y, string text,
            double rotation, 
            textAnchor textAnchor, textStyle textType, 
            double size,
            string color = "FFFFFFFF",  
            bool isYText = true, 
            bool isGTitle = false)
        {
            // text, size and position
            _text = text;
            _size = size;
            _x = x;
            _y = y;
            _rotation = rotation;

            _isYText = isYText;

            _isGTitle = isGTitle;

            // anchors
            switch (textAnchor)
            {
                // Each anchor code pairs a vertical letter (l lower, m middle, u upper) with a
                // horizontal one (l left, c center, r right), so MiddleRight becomes "mr"; an enum
                // value outside these cases leaves _textAnchor null.
                case Charts.textAnchor.LowerCenter:
                    _textAnchor = "lc";
                    break;
                case Charts.textAnchor.LowerLeft:
                    _textAnchor = "ll";
                    break;
                case Charts.textAnchor.LowerRight:
                    _textAnchor = "lr";
                    break;
                case Charts.textAnchor.MiddleCenter:
                    _textAnchor = "mc";
                    break;
                case Charts.textAnchor.MiddleLeft:
                    _textAnchor = "ml";
                    break;
                case Charts.textAnchor.MiddleRight:
                    _textAnchor = "mr";
                    break;
                case Charts.textAnchor.UpperCenter:
                    _textAnchor = "uc";
                    break;
                case Charts.textAnchor.UpperLeft:
                    _textAnchor = "ul";
                    break;
                case Charts.textAnchor.UpperRight:
                    _textAnchor = "ur";
                    break;
            }

            // style of the text
            switch (textType)
            {
                // Style codes are n, i, b and bi; a value not listed leaves _textStyle null.
                case Charts.textStyle.Normal:
                    _textStyle = "n";
                    break;
                case Charts.textStyle.Italic:
                    _textStyle = "i";
                    break;
                case Charts.textStyle.Bold:
                    _textStyle = "b";
                    break;
                case Charts.textStyle.BoldItalic:
                    _textStyle = "bi";
                    break;
            }

            // color STRING description !!!
            _color = color;
        }

        public bool isYText {
            get { return _isYText;  }
        }

        public bool isGTitle
        {
            get { return _isGTitle;  }
        }

        // properties
        public string TextValue
        {
            get
            {
                return _text;
            }
        }

        public string TextAnchor
        {
            get
            {
                return _textAnchor;
            }
        }

        public string TextStyle
        {
            get
            {
                return _textStyle;
            }
        }

        public string TextColor
        {
            get
            {
                return _color;
            }
        }
        
        // chart Starting transform
        public ChartModel.ChartTransform Transform
        {
            get
            {
                // A new ChartTransform and Point are created on every read, so changing the
                // returned object does not alter this Text.
                return new ChartModel.ChartTransform(new Point(_x, _y), _rotation, _size);
            }
        }
    }


    // A GROUP FOR TEXTS
    public class TextGroup
    {
        /// <summary>
        /// Texts returns this same list, so items added through it are serialized just like those
        /// added through Add.
        /// </summary>
        private List<Text> list = new List<Text>();

        public TextGroup()
        {
        }

        public List<Text> Texts
        {
            get
            {
                return list;
            }
        }

        public void Add(Text t)
        {
            list.Add(t);
        }

        public void Clear()
        {
            list.Clear();
        }


        /// <summary>
        /// Emits one object per Text: a label "Max" with MiddleRight anchor, Bold style and the
        /// default color gives an object with "name":"Max", "s":"b", "a":"mr" and
        /// "rgba":"FFFFFFFF". Here x, y, r and pt come from the Transform. Entries are comma-joined
        /// with no surrounding brackets, and an empty group yields an empty string.
        /// </summary>
        public string toJSONText()
        {
            string result = string.Empty;

            // Any exception is swallowed, and whatever was built before it is returned.
            try
            {
                // to double values corectly
                System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                // The thread's culture is replaced by a clone with '.' as decimal separator, so
                // 0.5 is not written as "0,5"; the change stays on the thread after this method
                // returns.
                customCulture.NumberFormat.NumberDecimalSeparator = ".";
                System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

                foreach (var t in list)
                {
                    var tf = t.Transform;

                    // by one
                    result +=
                        "\t{ \"name\":\"" + t.TextValue + "\",\"x\":\"" + tf.Position.x + "\",\"y\":\"" + tf.Position.y + "\",\"r\":\"" + tf.Rotation + "\",\"s\":\"" + t.TextStyle + "\",\"a\":\"" + t.TextAnchor + "\",\"pt\":\"" + tf.FontSize + "\",\"rgba\":\"" + t.TextColor + "\" }";

                    // if not the last one
                    if (t != list.Last())
                    {
                        // Text does not override equality, so this compares references with the
                        // last item, leaving no trailing comma.
                        result += ",";
                    }
                }
            }
            catch
            {
            }

            return result;
        }

    }

}
