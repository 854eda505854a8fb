/*
 * Builds the vector shapes for a topology diagram and paints them: component boxes, the cliq
 * sockets stacked inside them, connection wires, status LEDs, AX/DO data markers and text bars. A
 * GraphCompObj's Draw lays its children out from top to bottom, starting at a location. Each child
 * goes into GraphObjects, and a running y cursor moves down past it. The frame path is then sized
 * from the children's combined margin bounds. Paint only fills the paths that Draw built, so Draw
 * has to run first. GraphConnectionObj joins two graph objects, registers itself on both ends, and
 * picks its pen from the kinds of connections found between the two components.
 */
namespace UPTData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using UPTDeviceList;
    using UPTX;

    /// <summary>
    /// Grafikobjekt für Komponente
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{this.GetType()} CompName={Comp.Name}")]
    public class GraphCompObj : GraphObj, ISelectableGrapObject
    {
        public static uint LedgendCount = 1;

        /// <summary>
        /// Read by Paint; when true, the box is filled with ColorCompDOMark, and this overrides
        /// both the normal and the selected background.
        /// </summary>
        private bool _doMark;

        /// <summary>
        /// Every side starts at 2. The constructor raises Top for some component kinds and sets
        /// Left or Right to 0 for neighbours inside one device. Draw offsets its origin by this
        /// margin.
        /// </summary>
        private System.Windows.Forms.Padding _margin = new System.Windows.Forms.Padding(2);

        /// <summary>
        /// Filled only by the GraphConnectionObj constructor, which adds the same connection to
        /// both the start component and the end component.
        /// </summary>
        private List<GraphConnectionObj> _connections = new List<GraphConnectionObj>();

        /// <summary>
        /// Takes its pens from the settings and then tunes the margin. For one of the listed device
        /// kinds with three internal components, the middle one (index 1) gets Left 0 and Right 0.
        /// The first keeps Left 2 and the last keeps Right 2, so adjacent boxes touch and only the
        /// outer edges keep a gap.
        /// </summary>
        public GraphCompObj(Component si, UPTPrintMode printmode)
            : base(si, printmode)
        {
            this._penNorm.Color = Properties.GraphSettings.Default.ColorCompFrame;
            this._penSel.Color = Properties.GraphSettings.Default.ColorCompFrameSelect;
            this._penNorm.Width = Properties.GraphSettings.Default.LineWidthComp;
            // The selection pen scales with the normal width. For example, a factor of 2 and a
            // width of 1.5 give a 3-unit selection stroke.
            this._penSel.Width = Properties.GraphSettings.Default.SelLineFactorComp * this._penNorm.Width;
            // Motor, encoder and HLA valve/actuator components get a top margin of 10 and option
            // components get 5. All others keep 2.
            if (si is MotorComp || si is EncoderComp || si is HLAValveComp || si is HLAActComp)
            {
                this._margin.Top = 10;
            }
            else if (si is IOptionComp)
            {
                this._margin.Top = 5;
            }

            // For those four kinds the neighbour check below uses the parent component, so their
            // left and right margins follow the parent's place in the device. The base object was
            // already built with the original component.
            if (si is MotorComp || si is EncoderComp || si is HLAValveComp || si is HLAActComp)
            {
                si = si.ParentComp;
            }

            // With no component or no device, Left and Right stay at 2.
            if (si != null && si.Device != null)
            {
                Device device = si.Device;
                ComponentList comps = device.GetInternalComps();
                int index = comps.IndexOf(si);
                if (device is DMM || device is CombiDevice || device is HLA || device is CUWithMMDevice || device is TM54F || device is S120M)
                {
                    // Any component that is not the last drops its right gap, and any that is not
                    // the first drops its left gap.
                    if (index < comps.Count - 1)
                    {
                        this._margin.Right = 0;
                    }

                    if (index > 0)
                    {
                        this._margin.Left = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Null when the topology object is not a Component.
        /// </summary>
        public Component Comp => this.TopoObj as Component;

        public bool DOMark { get => this._doMark; set => this._doMark = value; }

        public override System.Windows.Forms.Padding Margin => this._margin;

        public override float LineWidth => this._penNorm.Width;

        public List<GraphConnectionObj> Connections { get => this._connections; set => this._connections = value; }

        /// <summary>
        /// Keeps the children whose topology object is a Cliq and casts them. A child with a Cliq
        /// that is not a GraphCliqObj would turn into a null entry.
        /// </summary>
        public List<GraphCliqObj> GraphCliqObjs => this.GraphObjects.FindAll((GraphObj obj) => obj.TopoObj is Cliq).ConvertAll((GraphObj x) => x as GraphCliqObj);

        /// <summary>
        /// Draw Object to ...
        /// </summary>
        /// <param name="location">Position, von der aus die Komponente angelegt wird </param>
        /// <param name="ignoreMarginLeft"></param>
        /// <param name="ignoreMarginTop"></param>
        public virtual void Draw(PointF location, bool ignoreMarginLeft, bool ignoreMarginTop)
        {
            // location remains the frame's top-left corner. ptNew is the cursor that moves down as
            // each child is placed. The flags let a caller drop the left or top margin for boxes
            // that must sit flush.
            location += new SizeF(ignoreMarginLeft ? 0 : this.Margin.Left, ignoreMarginTop ? 0 : this.Margin.Top);
            PointF ptNew = location;
            // Stays Color.Empty unless a DO type below sets it, and that Empty value becomes the
            // name bar's background.
            Color color = Color.Empty;

            // Zeichnen der Teilobjekte in Abhaengigkeit des Desriptors der durchzuführenden Aktion
            if (this.Comp is IDOVarComp)
            {
                // Plain DOSubComp instances get no colour, but a DOSubComp that is also an
                // IAnalogHFComp is still coloured.
                if (!(this.Comp is DOSubComp) || this.Comp is IAnalogHFComp)
                {
                    // Every case assigns a settings colour, so the loop normally stops after the
                    // first valid DO type. For example, types [MEASHW, PROFIBUS] give
                    // ColorCompTextBackServo. The loop continues only if that setting is
                    // Color.Empty.
                    foreach (DOTYPE type in (this.Comp as IDOVarComp).ValideDOTypes)
                    {
                        switch (type)
                        {
                            case DOTYPE.ANALOGOUT:
                            case DOTYPE.DIGITALOUT:
                            case DOTYPE.DOUSER:
                                color = Properties.GraphSettings.Default.ColorCompTextBackCU;
                                break;
                            case DOTYPE.PROFIBUS:
                            case DOTYPE.VALVECTRL:
                            case DOTYPE.DOEMIF:
                            case DOTYPE.DOEMIF_FLOAT:
                                color = Properties.GraphSettings.Default.ColorCompTextBackLM;
                                break;
                            case DOTYPE.MEASHW:
                                color = Properties.GraphSettings.Default.ColorCompTextBackServo;
                                break;
                            case DOTYPE.PWMHFOUT:
                                color = Properties.GraphSettings.Default.ColorCompTextBackServoHLA;
                                break;
                            default:
                                color = Properties.GraphSettings.Default.ColorCompTextBackRest;
                                break;
                        }
                        if (color != Color.Empty)
                            break;
                    }
                }
            }

            // Zeichne Hintergrund für Text
            GraphTextObjWithBackground goName =
                new GraphTextObjWithBackground(this.TopoObj.ObjectText, new Font("Arial", 10, FontStyle.Bold),
                    Properties.GraphSettings.Default.ColorCompText, color);

            if (!string.IsNullOrEmpty(this.Comp.ObjectText))
            {
                // The bar is inset by the frame pen width on the left and top, and is two pen
                // widths narrower, so it sits inside the frame stroke. The cursor then moves by
                // the bar's margin height minus 1, which overlaps the next row by one unit.
                goName.Draw(new RectangleF(new PointF(ptNew.X + this._penNorm.Width, ptNew.Y + this._penNorm.Width), new SizeF(Properties.GraphSettings.Default.WidthComp - (this._penNorm.Width * 2), 10)));
                this.GraphObjects.Add(goName);
                ptNew.Y += goName.GetMarginBounds().Height - 1;
            }

            #region #Cliqs
            // Moves the cursor to the horizontal centre. The cliqs, LED and legend below are all
            // centred on this x.
            ptNew.X += Properties.GraphSettings.Default.WidthComp / 2;

            // Builds one column of slots for each device kind. The component's own cliqs take
            // their slots and Cliq(1000) entries fill the rest, so neighbouring components in one
            // device line up their sockets row by row. A device kind with no branch here leaves
            // the list empty, and no cliqs are drawn.
            CliqList cliqs = new CliqList();
            if (this.Comp.Device != null)
            {
                var device = this.Comp.Device;
                if (device is CombiDevice)
                {
                    var combi = device as CombiDevice;
                    // Combi devices use six rows for each component. The LM puts its own cliq 0
                    // first, followed by five hidden entries.
                    int cliqCount = 6;
                    if (this.Comp.Equals(combi.LM))
                    {
                        cliqs.Add(this.Comp.Cliqs[0]);
                        for (int i = 1; i < cliqCount; i++)
                            cliqs.Add(new Cliq(1000));
                    }
                    else
                        for (int i = 0; i < combi.MMs.Length; i++)
                        {
                            int pos = 0;
                            if (this.Comp.Equals(combi.MMs[i]))
                            {
                                for (; pos < i + 1; pos++)
                                    cliqs.Add(new Cliq(1000));
                                cliqs.Add(this.Comp.Cliqs[2]);

                                // For the last module, Cliqs[1] is appended directly. With three
                                // MMs (i=2) that is three hidden, Cliqs[2], one extra hidden,
                                // Cliqs[1], which makes six. With two MMs (i=1) it is two hidden,
                                // Cliqs[2], Cliqs[1], which makes four.
                                if (i == combi.MMs.Length - 1)
                                {
                                    if (i == 2)
                                        cliqs.Add(new Cliq(1000));
                                    cliqs.Add(this.Comp.Cliqs[1]);
                                    break;
                                }

                                // Skips the slot just filled by Cliqs[2] so that the padding loop
                                // counts up to six.
                                pos++;
                                for (; pos < cliqCount; pos++)
                                    cliqs.Add(new Cliq(1000));
                                break;
                            }
                        }
                }
                else if (device is DMM)
                {
                    // Both modules get four rows, interleaved: MM1 holds own 0, hidden, own 2,
                    // hidden, and MM2 holds hidden, own 1, hidden, own 2. Any other component of
                    // the device gets no cliqs.
                    DMM dmm = device as DMM;
                    if (this.Comp.Equals(dmm.MM1))
                    {
                        cliqs.Add(this.Comp.Cliqs[0]);
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[2]);
                        cliqs.Add(new Cliq(1000));
                    }
                    else if (this.Comp.Equals(dmm.MM2))
                    {
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[1]);
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[2]);
                    }
                }
                else if (device is HLA)
                {
                    // Uses the same interleaved four-row layout as the DMM branch.
                    HLA hla = device as HLA;
                    if (this.Comp.Equals(hla.MM1))
                    {
                        cliqs.Add(this.Comp.Cliqs[0]);
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[2]);
                        cliqs.Add(new Cliq(1000));
                    }
                    else if (this.Comp.Equals(hla.MM2))
                    {
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[1]);
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(this.Comp.Cliqs[2]);
                    }
                }
                else if ((device is SMI || device is DQE))
                {
                    // Uses the component's own list directly. The null check below guards this
                    // assignment and the one in the SingleCompDevice branch.
                    cliqs = this.Comp.Cliqs;
                }
                else if (device is TM54F)
                {
                    // TM1 shows its first two cliqs. The other component gets two hidden rows, so
                    // both boxes have the same height.
                    if (this.Comp.Equals((device as TM54F).TM1))
                    {
                        cliqs.Add(this.Comp.Cliqs[0]);
                        cliqs.Add(this.Comp.Cliqs[1]);
                    }
                    else
                    {
                        cliqs.Add(new Cliq(1000));
                        cliqs.Add(new Cliq(1000));
                    }
                }
                else if (device is CU305)
                {
                    // Only the CU shows a real cliq here; the MM and SM each get one hidden row.
                    if (this.Comp.Equals((device as CU305).CU))
                        cliqs.Add(this.Comp.Cliqs[0]);
                    else if (this.Comp.Equals((device as CU305).MM))
                        cliqs.Add(new Cliq(1000));
                    else if (this.Comp.Equals((device as CU305).SM))
                        cliqs.Add(new Cliq(1000));
                }
                else if (device is CU310)
                {
                    // Here it is the MM that shows its cliq 0, while the CU and SM each get one
                    // hidden row.
                    if (this.Comp.Equals((device as CU310).CU))
                        cliqs.Add(new Cliq(1000));
                    else if (this.Comp.Equals((device as CU310).MM))
                        cliqs.Add(this.Comp.Cliqs[0]);
                    else if (this.Comp.Equals((device as CU310).SM))
                        cliqs.Add(new Cliq(1000));
                }
                else if (device is S120M && this.Comp is MotorModule)
                {
                    cliqs.Add(this.Comp.Cliqs[0]);
                    cliqs.Add(this.Comp.Cliqs[1]);
                }
                else if (device is SingleCompDevice)
                {
                    // A sine filter module gets as many hidden rows as its parent has cliqs, so
                    // its box matches the parent's height.
                    if (this.Comp is SineFilterModule)
                    {
                        for (int i = 0; i < this.Comp.ParentComp.CliqCount; i++)
                            cliqs.Add(new Cliq(1000));
                    }
                    else
                    {
                        cliqs = this.Comp.Cliqs;
                    }
                }

                // The list is walked from its end, so the last entry appears at the top and entry
                // 0 ends up lowest in the column.
                if (cliqs != null)
                {
                    // Cliqs von unten nach oben zeichnen
                    for (int i = cliqs.Count - 1; i >= 0; i--)
                    {
                        // Hidden entries are still drawn and added, so they take up their full row
                        // height. Setting Visible to false only stops their fill and label from
                        // being painted.
                        GraphCliqObj goCliq = new GraphCliqObj(cliqs[i], this._printMode);
                        goCliq.Draw(ptNew);
                        if (cliqs[i].Index == 1000)
                            goCliq.Visible = false;
                        this.GraphObjects.Add(goCliq);
                        // The margin bounds of a cliq include its label (see
                        // GraphCliqObj.GetMarginBounds), so the cursor also clears the text.
                        ptNew.Y += goCliq.GetMarginBounds().Height;
                    }
                }
            }
            #endregion // Cliqs

            #region #DA/DO
            // Data markers appear only in NORMAL print mode for NC topologies. Two half-width
            // markers share one row: AX sits at the left edge and DO starts at the centre. For
            // example, WidthComp 80 and line width 2 give 38-wide markers at x+2 and x+40.
            if (this._printMode == UPTPrintMode.NORMAL && this.Comp.ParentTopo != null && this.Comp.ParentTopo.Mode == TOPOMODE.NC)
            {
                // Only an ADMCtrlEntry is passed on. In any other case the AX marker gets null,
                // which gives it Empty pens.
                GraphAxDataMarkObj goAxDataMark = new GraphAxDataMarkObj(this.Comp is IADMComp && (this.Comp as IADMComp).ADMEntry is ADMCtrlEntry ? (this.Comp as IADMComp).ADMEntry : null, new SizeF(Properties.GraphSettings.Default.WidthComp / 2 - Properties.GraphSettings.Default.LineWidthComp, 10));
                goAxDataMark.Draw(new PointF(location.X + Properties.GraphSettings.Default.LineWidthComp, ptNew.Y));
                this.GraphObjects.Add(goAxDataMark);
                // Components that are not DOComp get a DO marker with a null variable, so its pens
                // and text are Empty.
                GraphDODataMarkObj goDODataMark = new GraphDODataMarkObj(this.Comp is DOComp ? (this.Comp as DOComp).DOVar : null, new SizeF(Properties.GraphSettings.Default.WidthComp / 2 - Properties.GraphSettings.Default.LineWidthComp, 10));
                goDODataMark.Draw(new PointF(location.X + Properties.GraphSettings.Default.WidthComp / 2, ptNew.Y));
                this.GraphObjects.Add(goDODataMark);

                if (goAxDataMark != null || goDODataMark != null)
                    ptNew.Y += goDODataMark != null ? goDODataMark.GetBounds().Height : goAxDataMark.GetBounds().Height;
            }
            #endregion // DA/DO

            #region #LED
            // The LED is shown only in NORMAL mode and is skipped for DOSubComp, except for sine
            // filter modules, which always get it.
            if (this._printMode == UPTPrintMode.NORMAL && (!(this.Comp is DOSubComp) || this.Comp is SineFilterModule))
            {
                GraphLedObj goLedNr = new GraphLedObj(this.Comp);
                // DrawMid moves the point 3 units left, so the 6-wide square is centred on the
                // cursor.
                goLedNr.DrawMid(ptNew);	// Nr Led in die Mitte der Komponente
                this.GraphObjects.Add(goLedNr);

                ptNew.Y += goLedNr.GetMarginBounds().Height;
            }
            #endregion // LED

            #region #Schriftfeld
            GraphTextObj goLegend = null;
            // This is a bit test, so any print mode that includes the LEGEND bits enters here.
            // ARCLEGEND shows the formatted component number and other modes show the wiring order
            // index; for example, index 7 becomes "(7)".
            if ((this._printMode & UPTPrintMode.LEGEND) != 0)
            {
                string legendText = $"({(this._printMode == UPTPrintMode.ARCLEGEND ? UPRes.StringsUPT.PrintCompNrIndexFormat(this.Comp.CompNr) : this.Comp.WiringOrderIndex.ToString())})";
                if (!string.IsNullOrEmpty(legendText))
                {
                    // In ARCLEGEND mode, hub modules show both of their numbers joined by a slash
                    // inside one formatted index.
                    if (this.Comp is HubModule && this._printMode == UPTPrintMode.ARCLEGEND)
                    {
                        legendText = $"({UPRes.StringsUPT.PrintCompNrIndexFormat(this.Comp.CompNr + "/" + (this.Comp as HubModule).CompNr2)})";
                    }

                    goLegend = new GraphTextObj(legendText,
                        new Font("Arial", 7, FontStyle.Regular), Properties.GraphSettings.Default.ColorLegend, new System.Windows.Forms.Padding(2));
                    // DrawMidd centres the legend on the cursor's x, which is the box's centre
                    // line.
                    goLegend.DrawMidd(ptNew);
                    this.GraphObjects.Add(goLegend);
                    ptNew.Y += goLegend.GetMarginBounds().Height;
                }
            }
            #endregion // Schriftfeld

            // Zeichne Rahmen

            RectangleF rectBox = new RectangleF(location, new SizeF(Properties.GraphSettings.Default.WidthComp, this.GraphObjects.GetMarginBounds().Height));

            // Keeps DO sub-components at least square. For example, width 80 with 50 units of
            // content gives an 80-high frame.
            if (this.Comp is DOSubComp && rectBox.Height < rectBox.Width)
            {
                rectBox.Height = rectBox.Width;
            }



            if (this.Comp != null)
            {
                // These four kinds are drawn as ellipses with the name centred vertically. The
                // shift is Top minus name top plus half the spare height. With a frame at 0 and 80
                // high and a name at 2 and 14 high, the name moves 31, to top 33, which centres it
                // at 40.
                if (this.Comp is MotorComp || this.Comp is EncoderComp || this.Comp is HLAValveComp || this.Comp is HLAActComp)
                {
                    this._pathFrame.AddEllipse(rectBox);
                    goName.Move(0, rectBox.Top - goName.GetBounds().Top + (rectBox.Height - goName.GetBounds().Height) / 2);
                    if (goLegend != null)
                        goLegend.Move(0, rectBox.Bottom - goLegend.GetMarginBounds().Bottom);
                }
                else
                {
                    this._pathFrame.AddRectangle(rectBox);
                    if (goLegend != null)
                        goLegend.Move(0, rectBox.Bottom - goLegend.GetMarginBounds().Bottom);
                }
            }

            // Zeichne *, falls modifiziert (und nicht drucken)
            if (this.Comp.Modified && this._printMode == UPTPrintMode.NORMAL)
            {
                GraphTextObj goMod = new GraphTextObj("*", new Font("Arial", 12, FontStyle.Bold),
                    Properties.GraphSettings.Default.ColorCompText, new System.Windows.Forms.Padding(0));
                PointF pt = rectBox.Location;

                if (this.Comp is MotorComp || this.Comp is EncoderComp || this.Comp is HLAValveComp || this.Comp is HLAActComp)
                {
                    pt.X += rectBox.Width / 2;
                    goMod.DrawMidd(pt);
                }
                else
                {
                    pt.Y += goName.GetMarginBounds().Height;
                    pt.X += 1;
                    goMod.DrawLeft(pt);
                }

                this.GraphObjects.Add(goMod);
            }
        }

        /// <summary>
        /// Zeichnen
        /// </summary>
        /// <param name="g">Graphikhandle </param>
        public override void Paint(Graphics g)
        {
            // Fills the frame path built by Draw. A DO mark overrides the selection colour, and
            // errors add a hatch of the error colour over that fill.
            if (this.Visible)
            {
                // Innenfarbe
                Color colorInner = this.Selected ? Properties.GraphSettings.Default.ColorCompBackSelect : Properties.GraphSettings.Default.ColorCompBack;

                if (this.DOMark)
                {
                    colorInner = Properties.GraphSettings.Default.ColorCompDOMark;
                }

                // hat Fehler?
                if (this.Comp.HasErrors())
                {
                    using (Brush brush = new HatchBrush(HatchStyle.LightUpwardDiagonal, Properties.GraphSettings.Default.ColorCompError, colorInner))
                        g.FillPath(brush, this._pathFrame);
                }
                else
                {
                    using (Brush brush = new SolidBrush(colorInner))
                        g.FillPath(brush, this._pathFrame);
                }
            }

            // Runs after the fill, so anything the base draws lands on top of the background. It
            // runs even when the object is hidden.
            base.Paint(g);

            // Hinweissymbol fuer Komponenten/Invertereinheit im Offline-Zustand
            if ((this.Comp is ICompStateComp && (this.Comp as ICompStateComp).CompState == COMPSTATE.NOTEXIST) ||
                 this.Comp is IDOStateComp && (this.Comp as IDOStateComp).DOState == DOSTATE.NOTEXIST)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(180, Color.White)))
                    g.FillPath(brush, this._pathFrame);
            }
            else if ((this.Comp is ICompStateComp && (this.Comp as ICompStateComp).CompState == COMPSTATE.MISSING) ||
                     this.Comp is IDOStateComp && (this.Comp as IDOStateComp).DOState == DOSTATE.MISSING)
            {
                using (Brush brush = new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.LightGray, Color.FromArgb(180, Color.White)))
                    g.FillPath(brush, this._pathFrame);
            }
        }

        /// <summary>
        /// Returns the first child whose cliq is marked as uplink, or null if there is none or the
        /// match is not a GraphCliqObj.
        /// </summary>
        public GraphCliqObj GetUplinkCliqObj()
        {
            return this.GraphObjects.Find((GraphObj obj) =>
                                                     {
                                                         return (obj.TopoObj is Cliq && (obj.TopoObj as Cliq).Uplink);
                                                     }) as GraphCliqObj;
        }


    }

    /// <summary>
    /// Cliq - Grafikobjekt
    /// </summary>
    public class GraphCliqObj : GraphObj, ISelectableGrapObject
    {

        private SizeF _size;

        private GraphConnectionObj _connection;

        public GraphCliqObj(Cliq cliq, UPTPrintMode printmode)
            : base(cliq, printmode)
        {
            this._penNorm.Color = Properties.GraphSettings.Default.ColorCliqFrame;
            this._penNorm.Width = Properties.GraphSettings.Default.LineWidthCliq;
            this._penSel.Color = Properties.GraphSettings.Default.ColorCliqFrameSelect;
            this._penSel.Width = Properties.GraphSettings.Default.SelLineFactorCliq * this._penNorm.Width;

            // Cliqs of a CuLink get pens twice as thick, both normal and selected.
            if (cliq.Comp is CuLink)
            {
                this._penNorm.Width *= 2;
                this._penSel.Width *= 2;
            }

            this._size = Properties.GraphSettings.Default.SizeCliq;

            // LineWidthCliq is added on both sides, so this only tests Width < WidthComp. A
            // narrower cliq is widened to WidthComp minus both line widths; for example, 80, 2 and
            // 1 give 77.
            if (this._size.Width + Properties.GraphSettings.Default.LineWidthCliq < Properties.GraphSettings.Default.WidthComp + Properties.GraphSettings.Default.LineWidthCliq)
            {
                this._size.Width = Properties.GraphSettings.Default.WidthComp - Properties.GraphSettings.Default.LineWidthComp - Properties.GraphSettings.Default.LineWidthCliq;
            }
        }

        public Cliq Cliq => this.TopoObj as Cliq;

        public GraphConnectionObj Connection { get => this._connection; set => this._connection = value; }

        public override System.Windows.Forms.Padding Margin => Properties.GraphSettings.Default.MarginCliq;

        /// <summary>
        /// zeichnet das Cliq-Objekt
        /// </summary>
        /// <param name="location">Position, von der aus die Komponente angelegt wird </param>
        public void Draw(PointF location)
        {
            // location is the top centre. The rectangle is moved down by the top margin and left
            // by half of SizeCliq.Width so that it is centred on the component's centre line.
            location.Y += this.Margin.Top;
            PointF ptUpperLeftCorner = location;
            ptUpperLeftCorner.X -= Properties.GraphSettings.Default.SizeCliq.Width / 2;

            RectangleF rectBox = new RectangleF(ptUpperLeftCorner, Properties.GraphSettings.Default.SizeCliq);

            this._pathFrame.AddRectangle(rectBox);
            // The label is centred just below the rectangle's bottom edge, so it adds height under
            // the socket.
            location.Y = this._pathFrame.GetBounds().Bottom;
            // Zeichne Beschriftung
            if (!string.IsNullOrEmpty(this.TopoObj.ObjectText))
            {
                GraphTextObj goName = new GraphTextObj(this.TopoObj.ObjectText, new Font("Arial", 8, FontStyle.Regular),
                                                       Properties.GraphSettings.Default.ColorCliqText, new System.Windows.Forms.Padding(1));
                goName.DrawMidd(location);
                this.GraphObjects.Add(goName);
            }
        }

        public override void Paint(Graphics g)
        {
            if (this.Visible)
            {
                // The background, the base drawing and the overlay are all skipped when the object
                // is hidden, which is how hidden cliq rows stay blank.
                using (Brush brush = new SolidBrush(this.Selected ? Properties.GraphSettings.Default.ColorCliqBackSelect : Properties.GraphSettings.Default.ColorCliqBack))
                    g.FillPath(brush, this._pathFrame);

                base.Paint(g);

                // An inactive CuLink is washed out with white at alpha 180, drawn over the base
                // drawing.
                if (this.Cliq.Comp is CuLink && (this.Cliq.Comp as IDOStateComp).DOState != DOSTATE.ACTIVE)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(180, Color.White)))
                        g.FillPath(brush, this._pathFrame);
                }
            }
        }

        public override RectangleF GetMarginBounds()
        {
            // Includes the label, so the component's cursor moves past the text as well as the
            // rectangle.
            return RectangleF.Union(base.GetMarginBounds(), this.GraphObjects.GetMarginBounds());
        }
    }

    /// <summary>
    /// Verbindung eines Cliq mit einer Komponente
    /// </summary>
    public class GraphConnectionObj : GraphObj, ISelectableGrapObject
    {
        private GraphObj _objStart;

        private GraphObj _objEnd;

        public bool Down = false;

        private System.Windows.Forms.Padding _margin = Properties.GraphSettings.Default.MarginConn;

        /// <summary>
        /// A component end is classified in order: power, analog, mechanical, option slot, analog
        /// HLA. The first match wins, and with no match the base pen is kept. The start is cast to
        /// the same kind as the end, so callers pass either two components or two cliqs.
        /// </summary>
        public GraphConnectionObj(GraphObj objStart, GraphObj objEnd)
        {
            if (objEnd is GraphCompObj)
            {
                Component end = (objEnd as GraphCompObj).Comp;
                Component start = (objStart as GraphCompObj).Comp;
                // Power applies when one side is an IPowerComp and the other has a non-CliQ
                // PowerConn, or when the end is an IPowerHLAComp and the start has a PowerHLAConn.
                if ((end is IPowerComp && start.GetNonCliQConnections().Exists((Connection c) => c is PowerConn)) ||
                    (end.GetNonCliQConnections().Exists((Connection c) => c is PowerConn) && start is IPowerComp)
                    || (end is IPowerHLAComp && start.GetNonCliQConnections().Exists((Connection c) => c is PowerHLAConn)))
                {
                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnPower;
                    this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnPower;
                }
                else if ((end is IAnalogComp && start.GetNonCliQConnections().Exists((Connection c) => c is AnalogConn))
                         || (start is IAnalogComp && end.GetNonCliQConnections().Exists((Connection c) => c is AnalogConn))
                         || (end is IAnalogHLAComp && start.GetNonCliQConnections().Exists((Connection c) => c is AnalogHLAConn)))
                {

                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnAnalog;
                    this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnAnalog;
                }
                else if ((end is IPowerComp && start is IAnalogComp) || (end is IAnalogComp && start is IPowerComp)
                         || ((end is IPowerHLAComp && start is IAnalogComp) || (end is IAnalogComp && start is IPowerHLAComp)))
                {
                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnMech;
                    this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnMech;
                }
                else if ((end is IOptionComp && start is MainControlUnitWithOptionSlot) || (end is SineFilterModule && start is DampingModule))
                {
                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnOptionSlot;
                    this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnOptionSlot;
                }
                else if ((end is IAnalogHLAComp && start.GetNonCliQConnections().Exists((Connection c) => c is AnalogHLAConn)) ||
                         (end.GetNonCliQConnections().Exists((Connection c) => c is AnalogHLAConn) && start is IAnalogHLAComp))
                {
                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnPower;
                    this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnPower;
                }
                (objStart as GraphCompObj).Connections.Add(this);
                (objEnd as GraphCompObj).Connections.Add(this);
            }
            else if (objEnd is GraphCliqObj)
            {
                // Cliqs of a SensorModule are drawn in dark green; all other cliqs use the cliq
                // connection colour.
                if ((objEnd as GraphCliqObj).Cliq.ParentComp is SensorModule)
                    this._penNorm.Color = Color.DarkGreen;
                else
                    this._penNorm.Color = Properties.GraphSettings.Default.ColorConnCliq;
                this._penNorm.Width = Properties.GraphSettings.Default.LineWidthConnCliq;

                (objStart as GraphCliqObj).Connection = (objEnd as GraphCliqObj).Connection = this;
            }
            // Set after the branches so that the selection width scales with the final normal
            // width.
            this._penSel.Color = Properties.GraphSettings.Default.ColorConnSelect;
            this._penSel.Width = Properties.GraphSettings.Default.SelLineFactorConn * this._penNorm.Width;
            this._objStart = objStart;
            this._objEnd = objEnd;

        }

        public GraphObj ObjStart { get => this._objStart; set => this._objStart = value; }

        public GraphObj ObjEnd { get => this._objEnd; set => this._objEnd = value; }

        public override System.Windows.Forms.Padding Margin => this._margin;

        public override float LineWidth => this._penNorm.Width;

        /// <summary>
        /// Successive calls append to the same open figure of the frame path, so a gap between one
        /// end and the next start is joined by a segment.
        /// </summary>
        public void DrawWire(PointF start, PointF end)
        {
            this._pathFrame.AddLine(start, end);
        }

        public void DrawConnector(PointF p)
        {
            // A 4x4 square centred on p, added to the fill path.
            RectangleF rectEnd = new RectangleF(p.X - 2, p.Y - 2, 4, 4);
            this._pathFill.AddRectangle(rectEnd);
        }

        public override bool Contains(PointF pt)
        {
            // The hit band is twice the normal pen width; for example, width 1.5 gives a 3-unit
            // band around the wire. A point inside any connector square also counts as a hit.
            using (Pen pen = new Pen(Color.Empty, _penNorm.Width * 2))
                return _pathFrame.IsOutlineVisible(pt, pen) || _pathFill.IsVisible(pt);
        }
    }

    /// <summary>
    /// LED-Objekt für die Stellungsanzeige in Offline-Schaltbild
    /// </summary>
    public class GraphLedObj : GraphObj
    {
        /// <summary>
        /// Read at paint time, so blink changes take effect without redrawing the layout.
        /// </summary>
        Component _comp;

        /// <summary>
        /// Set from outside. Paint fills with this colour, and the lime green pens are not used by
        /// this Paint.
        /// </summary>
        private Color _color;

        private System.Windows.Forms.Padding _margin;

        public GraphLedObj(Component comp)
        {
            this._penNorm.Color = Color.LimeGreen;
            this._penNorm.Width = 1;
            this._penSel.Color = Color.LimeGreen;
            this._penSel.Width = 1;
            this._comp = comp;
            this._margin = new System.Windows.Forms.Padding(5);
        }

        public Color Color { get => this._color; set => this._color = value; }

        public override System.Windows.Forms.Padding Margin => this._margin;

        /// <summary>
        /// zeichnet das LED-Objekt
        /// </summary>
        /// <param name="location">Position, von der aus die Komponente angelegt wird </param>
        public void DrawMid(PointF location)
        {
            // Adds the 5-unit top margin and moves 3 units left, so the 6x6 square hangs centred
            // under the cursor.
            location.Y += this._margin.Top;
            location.X -= 3;
            this._pathFill.AddRectangle(new RectangleF(location.X, location.Y, 6, 6));
        }

        /// <summary>
        /// Zeichnen
        /// </summary>
        /// <param name="g">Graphikhandle </param>
        public override void Paint(Graphics g)
        {
            if (this.Visible)
            {
                // Nothing is painted unless the component blinks, so a non-blinking LED is
                // invisible.
                if (this._comp.Blink)
                {
                    using (Brush brush = new SolidBrush(Color))
                        g.FillPath(brush, this._pathFill);
                }
            }
        }
    }

    /// <summary>
    /// Grafikobjekt für DO-Daten
    /// </summary>
    public class GraphDODataMarkObj : GraphObj, IDataContainerGraphObject
    {

        private SizeF _size;

        public GraphDODataMarkObj(TopoDOVar var, SizeF size)
            : base(var, UPTPrintMode.NORMAL)
        {
            // A null variable gives Empty pens, so both the fill and the "DO" text stay invisible.
            if (var == null)
            {
                this._penNorm.Color = this._penSel.Color = Color.Empty;
            }
            else
            {
                // Yellow means the variable holds data and light grey means it does not. The black
                // selection pen also supplies the text colour in Draw.
                this._penNorm.Color = var.HasData ? Color.Yellow : Color.LightGray;
                this._penSel.Color = Color.Black;
            }
            this._penNorm.Width = 1;

            this._size = size;
        }

        /// <summary>
        /// zeichnet das DODataMark-Objekt
        /// </summary>
        /// <param name="location">Position, von der aus die Komponente angelegt wird </param>
        public void Draw(PointF location)
        {
            location.Y += this.Margin.Top;
            // The rectangle and the left-aligned label share the same top-left point.
            RectangleF rectBox = new RectangleF(location, this._size);
            this._pathFill.AddRectangle(rectBox);
            GraphTextObj goName = new GraphTextObj("DO", new Font("Arial", 8, FontStyle.Regular), this._penSel.Color, new System.Windows.Forms.Padding(0));
            goName.DrawLeft(location);
            this.GraphObjects.Add(goName);
        }

        public override RectangleF GetMarginBounds()
        {
            return RectangleF.Union(base.GetMarginBounds(), this.GraphObjects.GetMarginBounds());
        }

        public override bool Contains(PointF pt)
        {
            // Hit testing uses only the filled rectangle, not the label.
            return _pathFill.IsVisible(pt);
        }
    }

    /// <summary>
    /// Grafikobjekt für DA-Daten
    /// </summary>
    public class GraphAxDataMarkObj : GraphObj, IDataContainerGraphObject
    {

        private SizeF _size;

        public GraphAxDataMarkObj(ADMBaseEntry ent, SizeF size)
            : base(ent, UPTPrintMode.NORMAL)
        {
            // A null entry also fails this type test, so AxData is read only for ADMCtrlEntry.
            if (!(ent is ADMCtrlEntry))
            {
                this._penNorm.Color = this._penSel.Color = Color.Empty;
            }
            else
            {
                // Orange means the axis data holds data and light grey means it does not.
                this._penNorm.Color = ent.AxData.HasData ? Color.Orange : Color.LightGray;
                this._penSel.Color = Color.Black;
            }
            this._penNorm.Width = 1;

            this._size = size;
        }

        /// <summary>
        /// zeichnet das AxDataMark-Objekt
        /// </summary>
        /// <param name="location">Position, von der aus die Komponente angelegt wird </param>
        public void Draw(PointF location)
        {
            location.Y += this.Margin.Top;
            PointF ptUpperLeftCorner = location;

            RectangleF rectBox = new RectangleF(ptUpperLeftCorner, this._size);
            this._pathFill.AddRectangle(rectBox);

            // The text colour comes from the selection pen, so it is black with an entry and Empty
            // without one.
            GraphTextObj goName = new GraphTextObj("AX", new Font("Arial", 8, FontStyle.Regular), this._penSel.Color, new System.Windows.Forms.Padding(0));

            goName.DrawLeft(location);

            this.GraphObjects.Add(goName);
        }

        public override RectangleF GetMarginBounds()
        {
            return RectangleF.Union(base.GetMarginBounds(), this.GraphObjects.GetMarginBounds());
        }

        public override bool Contains(PointF pt)
        {
            return _pathFill.IsVisible(pt);
        }
    }

    public class GraphTextObjWithBackground : GraphObj
    {
        private Font _font;

        private Color _foreColor;

        private string _text;

        public GraphTextObjWithBackground(string text, Font font, Color foreColor, Color backColor)
        {
            // Both pens take the background colour; the caller passes Color.Empty when no DO type
            // chose one.
            this._penNorm.Color = this._penSel.Color = backColor;
            this._penNorm.Width = 1;
            this._font = font;
            this._text = text;
            this._foreColor = foreColor;
        }

        public void Draw(RectangleF rect)
        {
            // Moves the rectangle down by the top margin, fills it, and centres the text
            // horizontally at its top edge.
            rect.Y += this.Margin.Top;
            this._pathFill.AddRectangle(rect);
            GraphTextObj goTxt = new GraphTextObj(this._text, this._font, this._foreColor, new System.Windows.Forms.Padding(0));
            goTxt.DrawMidd(new PointF(rect.Left + rect.Width / 2, rect.Top));
            this.GraphObjects.Add(goTxt);
        }

        public override RectangleF GetMarginBounds()
        {
            // Includes the text, so the component's cursor clears whichever of the bar and the
            // text is taller.
            return RectangleF.Union(base.GetMarginBounds(), this.GraphObjects.GetMarginBounds());
        }
    }
}
