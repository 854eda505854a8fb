/*
 * A tree of graphic objects that draws a topology. Each node holds a frame path stroked with a pen
 * and a fill path filled with that pen's brush, plus a child list that is painted, moved and
 * zoomed after the node itself; selection switches to a separate pen that is dashed. Container
 * nodes size a rectangular frame from their children's margin bounds plus padding.
 * GraphTopoObj.Draw stacks a title label and one bus drawing per bus, and GraphBusObj.Draw stacks
 * slave drawings and wires the first slave's control-unit link ports to the later slaves' uplinks.
 * Each layout builds its children first, shifts them into place, inserts the label, and only then
 * draws the frame, so the frame fits the finished contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using UPTData.Properties;

namespace UPTData
{
    /// <summary>
    /// Base node of the drawing tree. Both pens start with Color.Empty at the default width of 1,
    /// and subclasses set their colors and widths. Dispose frees the pens and paths but not the
    /// child objects.
    /// </summary>
    [DebuggerDisplay("{this.GetType()}")]
    public class GraphObj : IDisposable
    {
        /// <summary>
        /// The frame path is stroked and used for hit-testing, and the fill path is filled. Move
        /// and Zoom transform both paths in place, so the geometry accumulates every change rather
        /// than being rebuilt.
        /// </summary>
        protected GraphicsPath _pathFrame = new GraphicsPath();
        protected GraphicsPath _pathFill = new GraphicsPath();

        protected Pen _penNorm;
        protected Pen _penSel;
        protected UPTPrintMode _printMode;

        private bool _visible = true;
        private bool _selected;
        private UPTX.TopoObject _topoObj;
        private GraphObjList _objs;
        private GraphObj _parent;

        /// <summary>
        /// The child list's Parent is set to this object, so children added through the list's Add
        /// point back here.
        /// </summary>
        public GraphObj()
        {
            _objs = new GraphObjList();
            _objs.Parent = this;
            _penNorm = new Pen(Color.Empty);
            _penSel = new Pen(Color.Empty);
            _penSel.DashStyle = DashStyle.Dash;
            _penNorm.LineJoin = _penSel.LineJoin = LineJoin.Round;
        }

        public GraphObj(UPTX.TopoObject obj, UPTPrintMode printmode)
            : this()
        {
            _topoObj = obj;
            _printMode = printmode;
        }

        public virtual bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public UPTX.TopoObject TopoObj
        {
            get { return _topoObj; }
            set { _topoObj = value; }
        }

        public GraphObjList GraphObjects
        {
            get { return _objs; }
            set { _objs = value; }
        }

        public GraphObj Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public virtual Padding Margin
        {
            get { return new Padding(0); }
        }

        public virtual float LineWidth
        {
            get { return 0; }
        }

        /// <summary>
        /// The hit test uses only the interior of the frame path, not the fill path, the stroke
        /// width or the children.
        /// </summary>
        public virtual bool Contains(PointF pt)
        {
            return _pathFrame.IsVisible(pt);
        }

        public PointF GetLocation()
        {
            return GetBounds().Location;
        }

        /// <summary>
        /// Union of whichever paths contain points, excluding children. An object with no points
        /// returns Empty, which GraphObjList unions still include as a zero rectangle at the
        /// origin.
        /// </summary>
        public virtual RectangleF GetBounds()
        {
            if (_pathFill.PointCount != 0 && _pathFrame.PointCount != 0)
                return RectangleF.Union(_pathFrame.GetBounds(), _pathFill.GetBounds());
            if (_pathFill.PointCount != 0)
                return _pathFill.GetBounds();
            if (_pathFrame.PointCount != 0)
                return _pathFrame.GetBounds();
         
            return RectangleF.Empty;
        }

        /// <summary>
        /// Grows the bounds by the margin plus half the pen width on each side, because the stroke
        /// extends half its width outside the path, e.g. width 2 and margin 5 widen a 100 box to 112.
        /// </summary>
        public virtual RectangleF GetMarginBounds()
        {
            RectangleF bounds = GetBounds();
            Padding margin = Margin;

            // Margin is beside the object; therefore we must consider also half line witdh
            float lineWidth = _penNorm.Width / 2;

            bounds.X -= margin.Left + lineWidth;
            bounds.Y -= margin.Top + lineWidth;
            bounds.Width += margin.Left + margin.Right + 2 * lineWidth;
            bounds.Height += margin.Top + margin.Bottom + 2 * lineWidth;

            return bounds;
        }

        public virtual void Paint(Graphics g)
        {
            // Smoothing is set on the shared Graphics before Visible is checked, so it stays in
            // effect for the children and for any later drawing.
            g.SmoothingMode = SmoothingMode.HighQuality;

            if (Visible)
            {
                // Hidden objects skip their own paths but still paint their children.
                g.DrawPath(_selected ? _penSel : _penNorm, _pathFrame);
                // The fill uses the active pen's brush, so the fill matches the stroke color, and
                // the brush is disposed after use.
                using (Brush brush = (_selected ? _penSel : _penNorm).Brush)
                    g.FillPath(brush, _pathFill);
            }

            _objs.Paint(g);
        }

        /// <summary>
        /// The same translation is applied to both paths and then to every child, so the whole
        /// subtree moves together.
        /// </summary>
        public virtual void Move(float dx, float dy)
        {
            using (Matrix move = new Matrix())
            {
                move.Translate(dx, dy);
                _pathFrame.Transform(move);
                _pathFill.Transform(move);
            }
          
            _objs.Move(dx, dy);
        }

        /// <summary>
        /// Scaling is about the origin, not the object's center, so positions scale too: (10,20)
        /// zoomed by 2 becomes (20,40). Both pen widths scale so strokes stay proportional, while
        /// Margin and Padding return fixed values and do not scale.
        /// </summary>
        public virtual void Zoom(float factor)
        {
            using (Matrix zoom = new Matrix())
            {
                zoom.Scale(factor, factor);
                _pathFrame.Transform(zoom);
                _pathFill.Transform(zoom);

                _penNorm.Width *= factor;
                _penSel.Width *= factor;
            }

            _objs.Zoom(factor);
        }

        public void Select()
        {
            Selected = true;
        }

        public void Deselect()
        {
            Selected = false;
        }

        /// <summary>
        /// Depth-first pre-order: each child is followed immediately by its descendants, and the
        /// object itself is not included.
        /// </summary>
        public List<GraphObj> GetAllGraphObjects()
        {
            List<GraphObj> ret = new List<GraphObj>();

            foreach (GraphObj obj in GraphObjects)
            {
                ret.Add(obj);
                ret.AddRange(obj.GetAllGraphObjects());
            }

            return ret;
        }

        /// <summary>
        /// Recolors every LED object at any depth below this object, but not this object itself.
        /// </summary>
        public void SetLedColor(Color color)
        {
            foreach (GraphObj obj in GetAllGraphObjects())
            {
                if (obj is GraphLedObj)
                {
                    (obj as GraphLedObj).Color = color;
                }
            }
        }

        /// <summary>
        /// Children in GraphObjects are not disposed here.
        /// </summary>
        public void Dispose()
        {
            _penNorm.Dispose();
            _penSel.Dispose();
            _pathFill.Dispose();
            _pathFrame.Dispose();
        }
    }

    /// <summary>
    /// Base for frame-only containers: the normal pen is dashed, and the frame is derived from the
    /// children.
    /// </summary>
    public class GraphContainerObj : GraphObj, ISelectableGrapObject
    {
        public GraphContainerObj(TopoElement obj, UPTPrintMode printmode) : base(obj, printmode)
        {
            _penNorm.DashStyle = DashStyle.Dash;
        }

        /// <summary>
        /// Gap between the frame and the children's margin bounds, 10 on each side by default.
        /// </summary>
        public virtual Padding Padding
        {
            get { return new Padding(10); }
        }

        /// <summary>
        /// The frame starts at location and takes only the size of the children's margin bounds
        /// plus padding, so the children must already sit at location plus padding. Children
        /// measuring 200x80 with padding 10 give a 220x100 frame.
        /// </summary>
        protected void drawContainer(PointF location)
        {
            RectangleF bounds = GraphObjects.GetMarginBounds();

            SizeF desiredSize = bounds.Size;

            desiredSize.Width += Padding.Left + Padding.Right;
            desiredSize.Height += Padding.Top + Padding.Bottom;
            _pathFrame.Reset();
            _pathFrame.AddRectangle(new RectangleF(location, desiredSize));
        }
    }

    /// <summary>
    /// Root drawing of a Topo: a title label above a vertical stack of buses inside a dashed frame,
    /// with a running zoom factor.
    /// </summary>
    public class GraphTopoObj : GraphContainerObj
    {
        public GraphTopoObj(Topo topo, UPTPrintMode printmode)
            : base(topo, printmode)
        {
            Visible = true;

            _penNorm.Color = GraphSettings.Default.ColorTopo;
            _penNorm.Width = GraphSettings.Default.LineWidthTopo;
            _penSel.Color = GraphSettings.Default.ColorTopoSelect;
            _penSel.Width = GraphSettings.Default.SelLineFactorTopo * _penNorm.Width;
        }

        public Topo Topo
        {
            get { return TopoObj as Topo; }
        }

        public UPTPrintMode PrintMode
        {
            get { return _printMode; }
            set { _printMode = value; }
        }

        /// <summary>
        /// Rebuilds everything from scratch: resets the pens (undoing any zoom-scaled widths), the
        /// zoom factor, the children and the shared legend counter, then lays out again.
        /// </summary>
        public void Draw(PointF location)
        {
            _penNorm.Color = GraphSettings.Default.ColorTopo;
            _penNorm.Width = GraphSettings.Default.LineWidthTopo;
            _penSel.Color = GraphSettings.Default.ColorTopoSelect;
            _penSel.Width = GraphSettings.Default.SelLineFactorTopo * _penNorm.Width;

            _zoomfactor = 1;
            GraphObjects.Clear();
            GraphCompObj.LedgendCount = 1;

            // GraphTopoObj keeps the base Margin of 0, so this shift leaves location unchanged.
            location += new SizeF(Margin.Left, Margin.Top);

            PointF cur = location + new SizeF(Padding.Left, Padding.Top);

            GraphTextObj labelobj = new GraphTextObj(TopoObj.ObjectText, new Font("Arial", 15.000f, FontStyle.Bold), GraphSettings.Default.ColorTopoText, new Padding(4));

            labelobj.DrawLeft(cur);

            // The cursor moves down by the label's height including its padding of 4.
            cur.Y += labelobj.GetMarginBounds().Height;

            // Target top-left corner for the block of buses, just below the label.
            PointF resetLocationX = cur;

            foreach (Bus bus in Topo.Busses)
            {
                GraphBusObj busobj = new GraphBusObj(bus, _printMode);
                busobj.Draw(cur);
                GraphObjects.Add(busobj);

                // Each bus starts below the previous one's margin bounds, so the buses stack with
                // their margins between them.
                cur.Y += busobj.GetMarginBounds().Height;
            }

            // The stacked children may not start exactly at the target because of margins and
            // stroke widths, so the whole group is shifted until its margin-bounds corner lands on
            // resetLocationX.
            RectangleF bounds = GraphObjects.GetMarginBounds();
            GraphObjects.Move(resetLocationX.X - bounds.X, resetLocationX.Y - bounds.Y);
            // The label is inserted after the shift so that it is not moved. Because it goes in
            // through Insert, its Parent is not set.
            GraphObjects.Insert(0, labelobj);

            drawContainer(location);
        }

        /// <summary>
        /// Product of all zoom factors since the last Draw: Zoom(2) followed by Zoom(0.5) gives 1.
        /// </summary>
        private float _zoomfactor = 1.0f;

        public override void Zoom(float factor)
        {
            _zoomfactor = factor * _zoomfactor;

            base.Zoom(factor);
        }

        public float ZoomFactor { get { return _zoomfactor; } }
    }

    /// <summary>
    /// Drawing of a Bus: a label above a vertical stack of slaves, plus connection wires from the
    /// first slave's control unit to each later slave.
    /// </summary>
    public class GraphBusObj : GraphContainerObj
    {
        public GraphBusObj(Bus bus, UPTPrintMode printmode)
            : base(bus, printmode)
        {
            _penNorm.Color = GraphSettings.Default.ColorBus;
            _penNorm.Width = GraphSettings.Default.LineWidthBus;
            _penSel.Color = GraphSettings.Default.ColorBusSelect;
            _penSel.Width = GraphSettings.Default.SelLineFactorBus * _penNorm.Width;
        }

        public Bus Bus
        {
            get { return TopoObj as Bus; }
        }

        /// <summary>
        /// Padding of 5 inside the frame and Margin of 5 outside it; Draw offsets its own location
        /// by the margin.
        /// </summary>
        public override Padding Padding
        {
            get { return new Padding(5); }
        }

        public override Padding Margin
        {
            get { return new Padding(5); }
        }

        public void Draw(PointF location)
        {
            location += new SizeF(Margin.Left, Margin.Top);

            PointF cur = location + new SizeF(Padding.Left, Padding.Top);

            // The first slave acts as the hub, and every later slave contributes its uplink cliq
            // to connectionLinks.
            GraphSlaveObj firstObj = null;

            GraphTextObj labelobj = new GraphTextObj(TopoObj.ObjectText, new Font("Arial", 15.000f, FontStyle.Bold), GraphSettings.Default.ColorBusText, new Padding(4));

            labelobj.DrawLeft(cur);

            cur.Y += labelobj.GetMarginBounds().Height;

            PointF resetLocationX = cur;

            List<GraphCliqObj> connectionLinks = new List<GraphCliqObj>();

            foreach (Slave slave in Bus.Slaves)
            {
                GraphSlaveObj slaveobj = new GraphSlaveObj(slave, _printMode);
                slaveobj.Draw(cur);

                cur.Y += slaveobj.GetMarginBounds().Height;

                GraphObjects.Add(slaveobj);
                if (firstObj == null)
                {
                    firstObj = slaveobj;
                }
                else
                {
                    // A null uplink still occupies its slot, which keeps the pairing in slave
                    // order; connectNX then draws nothing for that slot.
                    connectionLinks.Add(slaveobj.GetUplinkCliqObj());
                }
            }

            if (firstObj != null)
            {
                // Every control-unit component of the first slave is scanned, and i_uplink
                // restarts at 0 for each one.
                foreach (GraphObj firstcu in firstObj.GraphObjects)
                {
                    if (firstcu is GraphCompObj && firstcu.TopoObj is ControlUnit)
                    {
                        int i_uplink = 0;
                        foreach (GraphObj obj in firstcu.GraphObjects)
                        {
                            // CuLink cliqs, taken in child order, pair with connectionLinks in
                            // slave order, so the n-th port goes to the (n+1)-th slave. Ports or
                            // slaves beyond the shorter list stay unconnected.
                            if (obj is GraphCliqObj && (obj.TopoObj as Cliq).Comp is CuLink)
                            {
                                if (connectionLinks.Count > i_uplink)
                                {
                                    connectNX(obj as GraphCliqObj, connectionLinks[i_uplink++]);
                                }
                            }
                        }
                    }
                }
            }

            // The slave block is shifted to sit under the label, in the same way as in
            // GraphTopoObj.Draw.
            RectangleF bounds = GraphObjects.GetMarginBounds();

            GraphObjects.Move(resetLocationX.X - bounds.X, resetLocationX.Y - bounds.Y);
            GraphObjects.Insert(0, labelobj);

            drawContainer(location);
        }

        /// <summary>
        /// Routes a wire from the start cliq's center left to a vertical lane beside the slave's
        /// margin bounds, down or up to the end cliq's height, then across to the end cliq's
        /// center, with a connector at each end. It expects the start cliq's parent to be a
        /// GraphCompObj that itself has a parent.
        /// </summary>
        private void connectNX(GraphCliqObj objStart, GraphCliqObj objEnd)
        {
            if (objStart != null && objStart.Parent != null && objEnd != null)
            {
                GraphConnectionObj conn = new GraphConnectionObj(objStart, objEnd);

                GraphCompObj parentComp = objStart.Parent as GraphCompObj;

                // The port number is the cliq's 1-based index among its component's children, so
                // later ports route to lanes further left and parallel wires stay apart.
                int portNr = parentComp.GraphObjects.IndexOf(objStart) + 1;

                RectangleF compBounds = parentComp.Parent.GetMarginBounds();

                RectangleF startBounds = objStart.GetBounds();
                RectangleF endBounds = objEnd.GetBounds();

                PointF start = startBounds.Location;
                PointF end = endBounds.Location;

                // Lane offset is portNr*Margin.Right + (portNr-1)*(Margin.Left + LineWidth),
                // truncated to an int. With margins of 5 and a line width of 2, port 1 gives 5 and
                // port 2 gives 10 + 7 = 17.
                int corner = (int)((portNr * conn.Margin.Right) + ((portNr - 1) * (conn.Margin.Left + conn.LineWidth)));

                start += new SizeF(startBounds.Width / 2, startBounds.Height / 2);
                end += new SizeF(endBounds.Width / 2, endBounds.Height / 2);

                conn.DrawConnector(start);
                // The assignment inside the argument list runs after the first argument has been
                // read, so each DrawWire continues from where the previous segment ended.
                conn.DrawWire(start, start = new PointF(compBounds.Left - corner, start.Y));
                conn.DrawWire(start, start = new PointF(start.X, end.Y));
                conn.DrawWire(start, end);
                conn.DrawConnector(end);

                // Added through GraphObjList.Add, so the connection's Parent becomes this bus.
                GraphObjects.Add(conn);
            }
        }
    }
}
