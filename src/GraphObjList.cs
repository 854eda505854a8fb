/*
 * A list of graphic objects that passes painting, moving and zooming on to each member and
 * computes union rectangles over their bounds or margin bounds, either over an index range or
 * filtered by position and kind. Add stamps the list's Parent onto each added object, so children
 * added this way point back to the object that owns the list. GetCompObj looks up the drawing of a
 * topology component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace UPTData
{
    public class GraphObjList : List<GraphObj>
    {
        /// <summary>
        /// Owner of the list; Add copies it onto each added object, so it must be set before
        /// children are added, as the GraphObj constructor does.
        /// </summary>
        private GraphObj _parent;

        public void Paint(Graphics g)
        {
            foreach (GraphObj obj in this)
                obj.Paint(g);
        }

        public void Move(float x, float y)
        {
            foreach (GraphObj obj in this)
                obj.Move(x, y);
        }

        public void Zoom(float factor)
        {
            foreach (GraphObj obj in this)
                obj.Zoom(factor);
        }

        public PointF GetLocation()
        {
            return GetBounds().Location;
        }

        public SizeF GetSize()
        {
            return GetBounds().Size;
        }

        /// <summary>
        /// Union of the margin bounds of items startIndex through endIndex inclusive. When
        /// ignoreSmConn is set it skips connections ending at a cliq whose parent component is a
        /// SensorModule, and it always skips component objects with a device named deviceToIgnore.
        /// If the range is empty or every item is skipped, the result is a zero rectangle at the
        /// origin.
        /// </summary>
        public RectangleF GetMarginBounds(int startIndex, int endIndex, bool ignoreSmConn, string deviceToIgnore)
        {
            PointF min = new PointF();
            PointF max = new PointF();
            // The first item that passes the filters seeds both corners, so a lone item at
            // (-20,-10) size 5x5 yields exactly (-20,-10,5,5) and is not stretched to the origin.
            bool firstRun = true;

            for (int i = startIndex; i <= endIndex; i++)
            {
                GraphObj obj = this[i];
                RectangleF margin = obj.GetMarginBounds();

                if (ignoreSmConn && obj is GraphConnectionObj && (obj as GraphConnectionObj).ObjEnd is GraphCliqObj &&
                    ((obj as GraphConnectionObj).ObjEnd as GraphCliqObj).Cliq.ParentComp is SensorModule) continue;
                // Only objects that have a device are compared by name, so objects without a
                // device are never skipped here.
                if (obj is GraphCompObj && (obj as GraphCompObj).Comp.Device != null && (obj as GraphCompObj).Comp.DeviceName == deviceToIgnore) continue;

                if (firstRun)
                {
                    min = margin.Location;
                    max = new PointF(margin.Right, margin.Bottom);
                    firstRun = false;
                    continue;
                }

                min.X = Math.Min(margin.Left, min.X);
                min.Y = Math.Min(margin.Top, min.Y);
                max.X = Math.Max(margin.Right, max.X);
                max.Y = Math.Max(margin.Bottom, max.Y);
            }

            return new RectangleF(min, new SizeF(max.X - min.X, max.Y - min.Y));
        }

        /// <summary>
        /// Union of the margin bounds of objects whose plain bounds overlap the band from left to
        /// right, inset by 10 units at each end. Connections count only when their Down flag equals
        /// down. With left 0 and right 100, an object spanning 5..15 counts because 15 &gt; 10 and
        /// 5 &lt; 90, while one spanning 0..10 is skipped.
        /// </summary>
        public RectangleF GetMarginBounds(float left, float right, bool down)
        {
            PointF min = new PointF();
            PointF max = new PointF();

            bool firstRun = true;

            foreach (GraphObj obj in this)
            {
                var margin = obj.GetMarginBounds();
                var bounds = obj.GetBounds();

                if (bounds.Right <= left + 10 || bounds.Left >= right - 10)
                    continue;

                if (obj is GraphConnectionObj)
                {
                    var conn = (obj as GraphConnectionObj);
                    if (conn.Down != down)
                        continue;
                }

                if (firstRun)
                {
                    min = margin.Location;
                    max = new PointF(margin.Right, margin.Bottom);
                    firstRun = false;
                    continue;
                }

                min.X = Math.Min(margin.Left, min.X);
                min.Y = Math.Min(margin.Top, min.Y);
                max.X = Math.Max(margin.Right, max.X);
                max.Y = Math.Max(margin.Bottom, max.Y);

            }

            return new RectangleF(min, new SizeF(max.X - min.X, max.Y - min.Y));
        }

        /// <summary>
        /// Whole list with no filtering; an empty list runs the loop from 0 to -1 and gives a zero
        /// rectangle.
        /// </summary>
        public RectangleF GetMarginBounds()
        {
            return GetMarginBounds(0, this.Count - 1, false, null);
        }

        /// <summary>
        /// Union of plain bounds, without margins or pen width, from startIndex to the end of the
        /// list; a startIndex at or past Count gives a zero rectangle.
        /// </summary>
        public RectangleF GetBounds(int startIndex)
        {
            PointF min = new PointF();
            PointF max = new PointF();

            bool firstRun = true;

            for (int i = startIndex; i < this.Count; i++)
            {
                var bounds = this[i].GetBounds();
                if (firstRun)
                {
                    min = bounds.Location;
                    max = new PointF(bounds.Right, bounds.Bottom);
                    firstRun = false;
                }
                else
                {
                    min.X = Math.Min(bounds.Left, min.X); 
                    min.Y = Math.Min(bounds.Top, min.Y);
                }

                // The first object seeds max as well as min, so bounds lying wholly at negative
                // coordinates are not stretched out to the origin.
                max.X = Math.Max(bounds.Right, max.X);
                max.Y = Math.Max(bounds.Bottom, max.Y);
                
            }

            return new RectangleF(min, new SizeF(max.X - min.X, max.Y - min.Y));
        }

        public RectangleF GetBounds()
        {
            return GetBounds(0);
        }

        public GraphObj Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Hides List.Add, so it runs only when called through a GraphObjList reference. Insert and
        /// calls through a List&lt;GraphObj&gt; reference leave Parent unset.
        /// </summary>
        public new void Add(GraphObj obj)
        {
            base.Add(obj);
            obj.Parent = Parent;
        }

        public GraphCompObj GetCompObj(Component comp)
        {
            // FindLast means the most recently added match wins; it returns null when no component
            // object matches.
            return this.FindLast((obj) => obj is GraphCompObj && obj.TopoObj is Component && obj.TopoObj.Equals(comp)) as GraphCompObj;
        }

    }
}
