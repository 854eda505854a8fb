/*
 * Turns a string into outline shapes in an inherited fill path, so the text is drawn like any
 * other graph object. DrawLeft puts the text's top-left corner past both margins, and DrawMidd
 * centres the text on the point's X. Both calls append to the same path, so calling again adds
 * more text and does not replace it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UPTData
{
	public class GraphTextObj : GraphObj
	{
		#region Attrributes ------------------------------------------------------
		private Font _font;
		private string _text;

		private Padding _margin;
        #endregion ---------------------------------------------------------------

        #region Constructor ------------------------------------------------------
		public GraphTextObj(string text, Font font, Color color, Padding margin)
		{
            _margin = margin;
            _font = font;
			_text = text;
			// The normal and selected pens are one instance, so selecting the object does not
			// change the text's stroke colour.
			_penNorm = _penSel = new Pen(color);
		}
        #endregion ---------------------------------------------------------------

		#region Properties: public -----------------------------------------------
        public override Padding Margin
        {
            get 
            {
                return _margin;
            }
        }
		#endregion ---------------------------------------------------------------

        #region Properties: public -----------------------------------------------
        /// <summary>
        /// Property Visible(Empty).
        /// 
        /// </summary>
        public override bool Visible
        {
            // The object is visible only when it and its parent, if there is one, are both
            // visible; when this object is hidden, it stays hidden whatever the parent says.
            get { if ((base.Visible == true) && (Parent != null)) return Parent.Visible; return base.Visible; }
            set { base.Visible = value; }
        }
        #endregion ---------------------------------------------------------------
		
		#region Methods: public --------------------------------------------------
		/// <summary>
		/// Для DrawLeft - т.е. Y - середина, X- левый край
		/// </summary>
		/// <param name="location"></param>
		public void DrawLeft(PointF location)
		{
            // With GenericDefault the point is the layout's top-left corner; for example, (10,20)
            // with Left 2 and Top 3 becomes (12,23).
            location += new SizeF(Margin.Left, Margin.Top);
			_pathFill.AddString(_text, _font.FontFamily, (int) _font.Style, _font.Size, location, StringFormat.GenericDefault);
		}

		/// <summary>
		/// Метод DrawMidd(). Y - верх текст  
		/// </summary>
		/// <param name="location"></param>
		public void DrawMidd(PointF location)
		{
            using (StringFormat format = new StringFormat(StringFormatFlags.NoClip))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Near;
                // Only the top margin is used, because X is the horizontal centre of the text.
                location.Y += _margin.Top;
                _pathFill.AddString(_text, _font.FontFamily, (int)_font.Style, _font.Size, location, format);
            }
		}
		#endregion ---------------------------------------------------------------

	    
	}
}
