/*
 * Lays out a slave's components as graphics and joins them with cable (cliq) connections and
 * component-to-component connections inside one container. Draw places the title text, then starts
 * the recursive drawComp at the slave's Cu. drawComp expands devices into their parts through
 * drawCompAndConnectUp, which adds each graphic to the shared GraphObjects list and links it to
 * its parent through connectCliq or connectComp. Draw then pairs components that share a DO
 * variable, adds connectComp links between them, shifts the drawing into place and fits the
 * container. Positions are read back from GraphObjects as it grows, so the order in which things
 * are added shapes the layout.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace UPTData
{
    /// <summary>
    /// baut Grafik-Objekt zur Darstellung der Slave-Projektierung auf, Connections und Comps
    /// </summary>
    public class GraphSlaveObj : GraphContainerObj
    {
        #region Fields

        /// <summary>
        /// Bounds of the most recently drawn ControlUnit graphic; drawCompAndConnectUp uses its
        /// height to align later components. Until a ControlUnit is drawn it is an empty rectangle
        /// with height 0.
        /// </summary>
        private RectangleF _rectCU;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The selection pen width is the normal width times SelLineFactorSlave; for example, a
        /// width of 1.5 with a factor of 2 gives a 3-unit selection line.
        /// </summary>
        public GraphSlaveObj(Slave slave, UPTPrintMode printmode)
            : base(slave, printmode)
        {
            _penNorm.Color = Properties.GraphSettings.Default.ColorSlave;
            _penNorm.Width = Properties.GraphSettings.Default.LineWidthSlave;
            _penSel.Color = Properties.GraphSettings.Default.ColorSlaveSelect;
            _penSel.Width = Properties.GraphSettings.Default.SelLineFactorSlave * _penNorm.Width;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Typed view of the wrapped topology object; it yields null if TopoObj is not a Slave.
        /// </summary>
        public Slave Slave
        {
            get { return TopoObj as Slave; }
        }

        /// <summary>
        /// Each read returns a new 5-unit padding. Draw applies it after Margin, so with location
        /// (0,0) the first content starts at (10,10).
        /// </summary>
        public override Padding Padding
        {
            get { return new Padding(5, 5, 5, 5); }
        }


        public override Padding Margin
        {
            get { return new Padding(5, 5, 5, 5); }
        }

        #endregion Properties

        #region Methods

        #region Public

        /// <summary>
        /// Lays out the whole slave from a top-left location. The title goes first and the
        /// component tree below it. The DO-variable links are then collected by the leftmost edge
        /// of each pair and drawn from the rightmost key back to the left. Finally, the collected
        /// graphics are shifted under the title, and the title is added only after that shift so it
        /// stays where it was drawn.
        /// </summary>
        public void Draw(PointF location)
        {

            // location keeps only the margin offset; this is the point drawContainer later
            // receives, while pStart also includes the padding.
            location += new SizeF(this.Margin.Left, this.Margin.Top);

            PointF pStart = location + new SizeF(this.Padding.Left, this.Padding.Top);

            // add Text
            GraphTextObj grGrObj = new GraphTextObj(base.TopoObj.ObjectText,
                                                    new Font("Arial", 15.0F, FontStyle.Bold),
                                                    Properties.GraphSettings.Default.ColorSlaveText,
                                                    new Padding(5, 5, 5, 5));
            // grGrObj is drawn here but added to GraphObjects only at the end, after the Move.
            grGrObj.DrawLeft(pStart);
            // Einrückung Y des ersten Elements
            pStart.Y += grGrObj.GetMarginBounds().Height;

            // add Components
            drawComp(pStart, this.Slave.Cu, null);

            //# Connections between Comps

            List<GraphCompObj> alComps = new List<GraphCompObj>();
            // Groups component pairs by the smaller Left of their two bounds. SortedList keeps the
            // keys ascending, and pairs whose left edges coincide share one list.
            SortedList<float, List<GraphCompObj[]>> alConCmpsSorted = new SortedList<float, List<GraphCompObj[]>>();

            var comps = Slave.GetComps().FindAll(c => c is IDOVarComp);

            foreach (Component comp1 in comps)
            {

                GraphCompObj cmpObjEnd = GraphObjects.GetCompObj(comp1);
                // doVar is used to look up the partner among the slave's components tied to the
                // same DO variable.
                TopoDOVar doVar = (comp1 as IDOVarComp).DOVar;

                // These are the types a partner may have, chosen from comp1's type and device. Any
                // comp1 not matched by the branches below leaves the list empty, so Find returns
                // no partner.
                List<Type> startTypes = new List<Type>();

                if (comp1 is EncoderComp && (comp1.Device is MotEnc))
                {
                    startTypes.Add(typeof(SensorModule));
                }
                else if (comp1 is EncoderComp && !(comp1.Device is SMI))
                {
                    startTypes.Add(typeof(MotorComp));
                    startTypes.Add(typeof(HLAActComp));
                }
                else if (comp1 is MotorComp && (comp1.Device is SMI || comp1.Device is S120M))
                {
                    startTypes.Add(typeof(MotorModule));
                }
                else if (comp1 is HLAActComp)
                {
                    startTypes.Add(typeof(EncoderComp));
                }

                // The match compares exact runtime types via GetType, so subclasses of the listed
                // types do not qualify. Sensor modules whose SmNr is not 1 are excluded, and the
                // first remaining match wins.
                Component comp2 = Slave.GetIDOComps(doVar).Find(c => startTypes.Contains(c.GetType())
                                                                  && !(c is SensorModule && (c as SensorModule).SmNr != 1));

                GraphCompObj cmpObjStart = GraphObjects.GetCompObj(comp2);

                // A partner on the same device as comp1 is not linked here; drawComp already wires
                // parts inside one device.
                if (cmpObjEnd != null && cmpObjStart != null
                    && !(comp2.Device != null && comp2.Device.Equals(comp1.Device)))
                {

                    // When both ends are DOSubComps, the pair is dropped if the encoder among them
                    // (comp2 checked first) belongs to a sensor module whose SmNr is not 1.
                    if ((comp2 is DOSubComp) && (comp1 is DOSubComp))
                    {
                        EncoderComp enc = comp2 as EncoderComp ?? comp1 as EncoderComp;
                        SensorModule sm = enc != null ? enc.ParentComp as SensorModule : null;
                        if (sm != null && sm.SmNr != 1)
                        {
                            continue; // Leerlauf und Leerlaufsoll werden nicht verbunden
                        }
                    }

                    // comp2 is checked first, with comp1 as the fallback. If that motor parent
                    // already has a Mot, or the sensor module found already has an Enc, no link is
                    // added; drawComp connects those below their parent.
                    var mm = comp2 as IMotorParentComp ?? comp1 as IMotorParentComp;
                    if (mm == null || mm.Mot == null)
                    {
                        var sm = comp2 as SensorModule ?? comp1 as SensorModule;
                        if (sm == null || sm.Enc == null)
                        {

                            // Each graph component joins at most one DO link. Once either end is
                            // in alComps, later pairs touching it are ignored, so the first pair
                            // in GetComps order wins.
                            if (!alComps.Contains(cmpObjStart) && !alComps.Contains(cmpObjEnd))
                            {
                                // Example: a start Left of 120 and an end Left of 40 give key 40.
                                float key = cmpObjStart.GetBounds().Left < cmpObjEnd.GetBounds().Left ?
                                            cmpObjStart.GetBounds().Left : cmpObjEnd.GetBounds().Left;
                                if (!alConCmpsSorted.ContainsKey(key))
                                {
                                    alConCmpsSorted.Add(key, new List<GraphCompObj[]>());
                                }
                                // A pair already stored under this key, in either order, is not
                                // added twice.
                                if (!alConCmpsSorted[key].Exists(a => Array.Exists(a, c => c.Equals(cmpObjStart))
                                                                      && Array.Exists(a, c => c.Equals(cmpObjEnd))))
                                    alConCmpsSorted[key].Add(new GraphCompObj[] { cmpObjStart, cmpObjEnd });
                                alComps.Add(cmpObjStart);
                                alComps.Add(cmpObjEnd);
                            }
                        }
                    }
                }
            }
            // Walks the keys from largest to smallest, so links whose leftmost end lies further
            // right are drawn first.
            for (int index = alConCmpsSorted.Values.Count - 1; index >= 0; index--)
            {
                foreach (GraphCompObj[] objs in alConCmpsSorted.Values[index])
                {
                    GraphCompObj start = objs[0];
                    GraphCompObj end = objs[1];
                    // The ends are swapped when needed, so the start passed to connectComp never
                    // lies to the right of the end.
                    if (start.GetMarginBounds().Left > end.GetMarginBounds().Left)
                    {
                        connectComp(end, start);
                    }
                    else
                    {
                        connectComp(start, end);
                    }
                }
            }

            // Shifts all graph objects collected so far by the offset between pStart and the
            // top-left of GraphObjects.GetMarginBounds(). Example: bounds starting at (8,40) with
            // pStart at (10,35) move everything by (2,-5).
            RectangleF PadMaxBounds = GraphObjects.GetMarginBounds();
            GraphObjects.Move(pStart.X - PadMaxBounds.X, pStart.Y - PadMaxBounds.Y);

            // fit container
            GraphObjects.Add(grGrObj);
            drawContainer(location);

        }

        /// <summary>
        /// Returns the uplink cliq of the first ControlUnit component graphic in GraphObjects, or
        /// null when there is none. It finds something only after Draw has filled GraphObjects.
        /// </summary>
        public GraphCliqObj GetUplinkCliqObj()
        {

            foreach (GraphObj obj in this.GraphObjects)
            {
                if (obj is GraphCompObj && obj.TopoObj is ControlUnit)
                {
                    return (obj as GraphCompObj).GetUplinkCliqObj();
                }
            }
            return null;
        }



        /// <summary>
        /// Recursively lays out si and everything hanging off it. A component on a known device
        /// type is expanded into the device's parts, each drawn and connected to conCliqObj or to
        /// its parent part, while the ports to follow are gathered in cliqObjs. The ports are then
        /// read from last to first. Each connected component is drawn by a recursive call to the
        /// right of everything drawn so far, on the row of location.Y, with the port as its
        /// connection origin.
        /// </summary>
        private void drawComp(PointF location, CompDevBase si, GraphObj conCliqObj)
        {
            List<GraphCliqObj> cliqObjs = new List<GraphCliqObj>();
            // insIdx is the spacing count passed to getDistConns for every subtree after the
            // first; the first uses the number of ports plus one instead.
            int insIdx = 6;
            bool first = true;

            // falls CU mit MMs
            if (si is Component && (si as Component).Device != null)
            {
                // When si is a component on a device, the whole device is drawn here, and si is
                // then replaced by the device unless it is a SingleCompDevice.
                Device di = (si as Component).Device;

                if (di is CombiDevice)
                {
                    CombiDevice cd = di as CombiDevice;
                    // Ports are taken at descending indices across the parts. With two motor
                    // modules: LM gives index 5, MM0 index 4, MM1 index 3, then the last module
                    // also gives index 2, so the list is MM1[2], MM1[3], MM0[4], LM[5]. With three
                    // modules, the last one gives index 2, skips 1 and then gives 0, so the list
                    // is MM2[0], MM2[2], MM1[3], MM0[4], LM[5].
                    int cliqIdx = 5;
                    // draw LineModule
                    GraphCompObj gotLM = drawCompAndConnectUp(location, cd.LM, conCliqObj);
                    // Motor-module ports are inserted at the front, so the line module's port ends
                    // up last and is followed first by the loop below.
                    cliqObjs.Add(gotLM.GraphCliqObjs[cliqIdx--]);
                    RectangleF MarBounds = gotLM.GetMarginBounds();
                    location = new PointF(MarBounds.Right, location.Y);

                    // draw MoMods
                    for (int jj = 0; jj < cd.MMs.Length; jj++)
                    {
                        // Each motor module starts at the right margin edge of the previous part,
                        // on the same row, and its motor is drawn below it and connected to it.
                        GraphCompObj gotMM = drawCompAndConnectUp(location, cd.MMs[jj], conCliqObj);
                        RectangleF Bounds = gotMM.GetBounds();
                        PointF dP = new PointF(Bounds.Left, gotMM.GetMarginBounds().Bottom);
                        drawComp(dP, cd.MMs[jj].Mot, gotMM);

                        RectangleF MarBounds2 = gotMM.GetMarginBounds();
                        location = new PointF(MarBounds2.Right, location.Y);

                        cliqObjs.Insert(0, gotMM.GraphCliqObjs[cliqIdx--]);
                        if (jj == cd.MMs.Length - 1)
                        {
                            if (jj == 2)
                            {
                                cliqIdx--;
                            }
                            cliqObjs.Insert(0, gotMM.GraphCliqObjs[cliqIdx--]);
                        }
                    }
                    // draw Sensoring
                    GraphCompObj gotSM = drawCompAndConnectUp(location, cd.SM, conCliqObj);
                    // The sensor module comes last on the row, with its encoder under it; it adds
                    // no ports.
                    RectangleF MarBounds3 = gotSM.GetBounds();
                    PointF dP1 = new PointF(MarBounds3.Left, gotSM.GetMarginBounds().Bottom);
                    drawCompAndConnectUp(dP1, cd.SM.Enc, gotSM);
                }
                else if (di is DMM)
                {
                    DMM dm = di as DMM;

                    /* Ventile&Erfassung */
                    GraphCompObj gotModMo1 = drawCompAndConnectUp(location, dm.MM1, conCliqObj);
                    RectangleF gotMo1B = gotModMo1.GetBounds();
                    PointF dP1 = new PointF(gotMo1B.Left, gotModMo1.GetMarginBounds().Bottom);
                    drawComp(dP1, dm.MM1.Mot, gotModMo1);

                    RectangleF gotModMo1B = gotModMo1.GetBounds();
                    GraphCompObj gotModMo2 = drawCompAndConnectUp(new PointF(gotModMo1B.Right, location.Y), dm.MM2, conCliqObj);
                    RectangleF gotMo2B = gotModMo1.GetBounds();
                    PointF dP2 = new PointF(gotMo2B.Right, gotModMo2.GetMarginBounds().Bottom);
                    drawComp(dP2, dm.MM2.Mot, gotModMo2);
                    // Ports alternate between the two modules, and the loop below reads them from
                    // the end, so index 3 of gotModMo1 is followed first.
                    cliqObjs.Add(gotModMo2.GraphCliqObjs[0]);
                    cliqObjs.Add(gotModMo1.GraphCliqObjs[1]);
                    cliqObjs.Add(gotModMo2.GraphCliqObjs[2]);
                    cliqObjs.Add(gotModMo1.GraphCliqObjs[3]);

                }
                else if (di is HLA)
                {
                    HLA hla = di as HLA;

                    /* Ventile&Erfassung */
                    GraphCompObj gotModMo1 = drawCompAndConnectUp(location, hla.MM1, conCliqObj);

                    RectangleF gotMo1B = gotModMo1.GetBounds();
                    PointF dP1 = new PointF(gotMo1B.Left, gotModMo1.GetMarginBounds().Bottom);
                    // drawCompAndConnectUp returns null for a null component, so a module without
                    // a valve also skips the actuator.
                    GraphObj gotValve1 = drawCompAndConnectUp(dP1, hla.MM1.Valve, gotModMo1);
                    if (gotValve1 != null)
                    {
                        RectangleF gotValve1B = gotValve1.GetBounds();
                        PointF dP3 = new PointF(gotValve1B.Left, gotValve1.GetMarginBounds().Bottom);
                        drawCompAndConnectUp(dP3, hla.MM1.Valve.Actuator, gotValve1);
                    }

                    RectangleF gotModMo1B = gotModMo1.GetBounds();
                    GraphCompObj gotModMo2 = drawCompAndConnectUp(new PointF(gotModMo1B.Right, location.Y), hla.MM2, conCliqObj);

                    RectangleF gotMo2B = gotModMo1.GetBounds();
                    PointF dP2 = new PointF(gotMo2B.Right, gotModMo2.GetMarginBounds().Bottom);
                    GraphObj gotValve2 = drawCompAndConnectUp(dP2, hla.MM2.Valve, gotModMo2);
                    if (gotValve2 != null)
                    {
                        RectangleF gotValve2B = gotValve2.GetBounds();
                        PointF dP3 = new PointF(gotValve2B.Left, gotValve2.GetMarginBounds().Bottom);
                        drawCompAndConnectUp(dP3, hla.MM2.Valve.Actuator, gotValve2);
                    }

                    // Same alternating port order as the DMM branch.
                    cliqObjs.Add(gotModMo2.GraphCliqObjs[0]);
                    cliqObjs.Add(gotModMo1.GraphCliqObjs[1]);
                    cliqObjs.Add(gotModMo2.GraphCliqObjs[2]);
                    cliqObjs.Add(gotModMo1.GraphCliqObjs[3]);

                    /* Weggeber */
                    RectangleF gotValve2B2 = gotModMo2.GetBounds();
                    // The two sensor modules follow to the right of the second module, each with
                    // its encoder underneath; they add no ports.
                    GraphCompObj gotSM1 = drawCompAndConnectUp(new PointF(gotValve2B2.Right, location.Y), hla.SM1, conCliqObj);
                    RectangleF gotSM2B = gotSM1.GetBounds();
                    PointF dP4 = new PointF(gotSM2B.Left, gotSM1.GetMarginBounds().Bottom);
                    drawCompAndConnectUp(dP4, hla.SM1.Enc, gotSM1);

                    RectangleF gotSM1B = gotSM1.GetBounds();
                    GraphCompObj gotSM2 = drawCompAndConnectUp(new PointF(gotSM1B.Right, location.Y), hla.SM2, conCliqObj);
                    RectangleF gotSM2B2 = gotSM2.GetBounds();
                    PointF dP5 = new PointF(gotSM2B2.Left, gotSM2.GetMarginBounds().Bottom);
                    drawCompAndConnectUp(dP5, hla.SM2.Enc, gotSM2);
                }
                else if (di is SMI)
                {

                    SMI smi = di as SMI;

                    /* Weggeber */
                    GraphCompObj gotSM = drawCompAndConnectUp(location, smi.SM, conCliqObj);
                    // Sensor module, encoder and motor are stacked on each other's bounds, each
                    // connected to the one above. cliqObjs stays empty, so nothing further is
                    // drawn from this device.
                    RectangleF gotSMB = gotSM.GetBounds();
                    PointF dP1 = new PointF(gotSMB.Left, gotSM.GetBounds().Bottom);
                    GraphCompObj gotEnc = drawCompAndConnectUp(dP1, smi.Enc, gotSM);

                    /* Strommessung */
                    RectangleF gotEncB = gotEnc.GetBounds();
                    PointF dP2 = new PointF(gotEncB.Left, gotEnc.GetBounds().Bottom);
                    drawCompAndConnectUp(dP2, smi.Mot, gotEnc);
                }
                else if (di is DQE)
                {

                    DQE dqe = di as DQE;

                    /* Weggeber */
                    GraphCompObj gotSM = drawCompAndConnectUp(location, dqe.SM, conCliqObj);
                    RectangleF gotSMB = gotSM.GetBounds();
                    PointF dP1 = new PointF(gotSMB.Left, gotSM.GetBounds().Bottom);
                    // Encoder under the sensor module; no ports are added.
                    drawCompAndConnectUp(dP1, dqe.Enc, gotSM);
                }
                else if (di is MotEnc)
                {

                    MotEnc me = di as MotEnc;

                    // Motor first, then the encoder under it, linked motor to encoder; no ports
                    // are added.
                    GraphCompObj gotEcMF = drawCompAndConnectUp(location, me.Mot, conCliqObj);
                    RectangleF gotMFB = gotEcMF.GetBounds();
                    PointF dP1 = new PointF(gotMFB.Left, gotEcMF.GetBounds().Bottom);

                    drawCompAndConnectUp(dP1, me.Enc, gotEcMF);
                }
                else if (di is CUWithMMDevice)
                {
                    CUWithMMDevice cmm = di as CUWithMMDevice;

                    // gotMM is joined to gotCU by a component link rather than a cable, and the
                    // sensor module is joined to gotMM. Only port 0 of gotCU is followed further.
                    GraphCompObj gotCU = drawCompAndConnectUp(location, cmm.CU, conCliqObj);
                    RectangleF gotCUB = gotCU.GetBounds();
                    PointF dP1 = new PointF(gotCUB.Right, location.Y);

                    GraphCompObj gotMM = drawCompAndConnectUp(dP1, cmm.MM, gotCU);
                    RectangleF gotMMB = gotMM.GetBounds();
                    PointF dP2 = new PointF(gotMMB.Left, gotMM.GetMarginBounds().Bottom);

                    drawComp(dP2, cmm.MM.Mot, gotMM);

                    RectangleF gotMM1B2 = gotMM.GetBounds();
                    GraphCompObj gotSM1 = drawCompAndConnectUp(new PointF(gotMM1B2.Right, location.Y), cmm.SM, gotMM);
                    RectangleF gotSM2B = gotSM1.GetBounds();
                    PointF dP5 = new PointF(gotSM2B.Left, gotSM1.GetMarginBounds().Bottom);
                    drawCompAndConnectUp(dP5, cmm.SM.Enc, gotSM1);

                    cliqObjs.Add(gotCU.GraphCliqObjs[0]);

                }
                else if (di is TM54F)
                {
                    // draw TerminalModules
                    TM54F tm = di as TM54F;

                    // TM2 is placed right of TM1 and also linked to conCliqObj; only ports 0 and 1
                    // of TM1 are followed.
                    GraphCompObj gotTM1 = drawCompAndConnectUp(location, tm.TM1, conCliqObj);
                    RectangleF gotModMoF = gotTM1.GetBounds();

                    drawCompAndConnectUp(new PointF(gotModMoF.Right, location.Y), tm.TM2, conCliqObj);

                    cliqObjs.Add(gotTM1.GraphCliqObjs[0]);
                    cliqObjs.Add(gotTM1.GraphCliqObjs[1]);

                }
                else if (di is S120M)
                {
                    // draw S120 (MM, SM, Mot)
                    S120M s120 = di as S120M;

                    // The sensor module sits right of the motor module, the encoder hangs under
                    // the sensor module, and the motor hangs under the encoder; ports 0 and 1 of
                    // the motor module are followed.
                    GraphCompObj gotMM = drawCompAndConnectUp(location, s120.MM, conCliqObj);
                    RectangleF gotModMoF = gotMM.GetBounds();

                    GraphCompObj gotSM = drawCompAndConnectUp(new PointF(gotModMoF.Right, location.Y), s120.SM, conCliqObj);

                    RectangleF gotSMB = gotSM.GetBounds();
                    PointF dP1 = new PointF(gotSMB.Left, gotSM.GetBounds().Bottom);
                    GraphCompObj gotDevSM = drawCompAndConnectUp(dP1, s120.Enc, gotSM);

                    RectangleF gotSMB1 = gotDevSM.GetBounds();
                    PointF dP2 = new PointF(gotSMB1.Left, gotDevSM.GetBounds().Bottom);
                    drawCompAndConnectUp(dP2, s120.Mot, gotDevSM);

                    cliqObjs.Add(gotMM.GraphCliqObjs[0]);
                    cliqObjs.Add(gotMM.GraphCliqObjs[1]);

                }
                else if (di is SingleCompDevice)
                {

                    GraphCompObj gotComp = drawCompAndConnectUp(location, si as Component, conCliqObj);
                    // The first non-cliq connection that has a component and is not a MechConn
                    // decides what is drawn under or beside this component.
                    Connection conn = (si as Component).GetNonCliQConnections().Find(c => c.Comp != null && !(c is MechConn));
                    Component subcomp = conn != null ? conn.Comp : null;
                    if (subcomp != null)
                    {
                        if (si is DampingModule)
                        {
                            // A DampingModule gets its SineFilter to the right, three connection
                            // spacings past its margin, with the filter's motor under it;
                            // connectComp joins this pair side to side.
                            GraphCompObj gotSubComp = drawCompAndConnectUp(new PointF(gotComp.GetMarginBounds().Right + getDistConns(3), location.Y), (si as DampingModule).SineFilter, gotComp);
                            if (gotSubComp != null)
                            {
                                RectangleF gotSubCompMF = gotSubComp.GetBounds();
                                PointF dP21 = new PointF(gotSubCompMF.Left, gotSubComp.GetMarginBounds().Bottom);
                                drawComp(dP21, (si as DampingModule).SineFilter.Mot, gotSubComp);
                            }
                        }
                        else
                        {
                            RectangleF gotCompB = gotComp.GetBounds();
                            PointF dP1 = new PointF(gotCompB.Left, gotComp.GetMarginBounds().Bottom);
                            drawComp(dP1, subcomp, gotComp);
                        }
                    }
                    // The single component's own ports replace the list.
                    cliqObjs = gotComp.GraphCliqObjs;
                }

                // From here on si stands for the device, so the pass logic below checks the device
                // type.
                if (!(di is SingleCompDevice))
                {
                    si = di;
                }

            }

            // falls andere
            bool addLengthForDrive = false;

            // addLengthForDrive is set when a port of the module, or of any module of a
            // MultiMMDevice, leads to a SensorModule, or, for a LineModule, leads to a
            // VoltageSensingModule.
            if (si is MotorModule)
            {
                addLengthForDrive = (si as MotorModule).Cliqs.Exists(c => c.Comp is SensorModule);
            }
            if (si is LineModule)
            {
                addLengthForDrive = (si as LineModule).Cliqs.Exists(c => c.Comp is VoltageSensingModule);
            }
            else if (si is MultiMMDevice)
            {
                addLengthForDrive = Array.Exists((si as MultiMMDevice).MMs, mm => mm.Cliqs.Exists(c => c.Comp is SensorModule));
            }


            // With addLengthForDrive set, two passes run: pass 0 draws only the sensor-module or
            // voltage-sensing ports and pass 1 draws the rest, so those components are placed next
            // to the device. Otherwise a single pass draws every port.
            int sumDrive = addLengthForDrive ? 2 : 1;
            for (int pass = 0; pass < sumDrive; pass++)
            {
                // Because ports are read from the end, the order in which the branches above built
                // cliqObjs sets the left-to-right order of the subtrees.
                for (int ii = cliqObjs.Count - 1; ii >= 0; ii--)
                {
                    if (cliqObjs[ii] != null)
                    {
                        GraphCliqObj cliqObj = cliqObjs[ii];
                        Cliq cliq = cliqObj.Cliq;
                        // Empty ports and CuLink ports draw nothing and leave first unchanged.
                        if (cliq.Comp != null && !(cliq.Comp is CuLink))
                        {
                            if (addLengthForDrive)
                            {
                                if (pass == 0)
                                {
                                    if ((si is MotorModule || si is MultiMMDevice) && !(cliq.Comp is SensorModule))
                                    {
                                        continue;
                                    }
                                    else if (si is LineModule && !(cliq.Comp is VoltageSensingModule))
                                    {
                                        continue;
                                    }
                                }
                                else if (pass == 1)
                                {
                                    if (((si is MotorModule || si is MultiMMDevice) && cliq.Comp is SensorModule) ||
                                        (si is LineModule && cliq.Comp is VoltageSensingModule))
                                    {
                                        continue;
                                    }
                                }
                            }

                            // Example: with three ports, the first subtree is spaced by 4
                            // connection spacings and later ones by 6 each.
                            float dist = first ? getDistConns(cliqObjs.Count + 1) : getDistConns(insIdx);

                            // New subtrees start right of everything already in GraphObjects,
                            // including the previous subtree.
                            RectangleF bounds = GraphObjects.GetMarginBounds();
                            drawComp(new PointF(bounds.Right + dist, location.Y), cliq.Comp, cliqObj);

                            first = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the width reserved per wire (left margin, right margin and cliq line width)
        /// times n. Example: margins of 3 and 3 with a line width of 2 and n = 4 give 32.
        /// </summary>
        private float getDistConns(int n)
        {
            return ( Properties.GraphSettings.Default.MarginConn.Right + 
                Properties.GraphSettings.Default.MarginConn.Left + Properties.GraphSettings.Default.LineWidthConnCliq ) * n;
        }

        /// <summary>
        /// Draws one component at pstart, adds it to GraphObjects and links it to conObj. A null
        /// component draws nothing and returns null; a null conObj adds no link.
        /// </summary>
        private GraphCompObj drawCompAndConnectUp(PointF pstart, Component si, GraphObj conObj)
        {

            GraphCompObj graDevObj = null;
            if (si != null)
            {
                graDevObj = new GraphCompObj(si, _printMode);

                bool paintCliq = (si is MotorComp) || (si is EncoderComp) || (si is IOptionComp) || (si is HLAValveComp) || (si is HLAActComp);
                // addLengthCliq is passed to GraphCompObj.Draw. It is set for motors and encoders
                // on the three device types listed, and for encoders on MotEnc devices.
                bool addLengthCliq = (((si is MotorComp) || (si is EncoderComp)) && (si.Device is SMI || si.Device is DQE || si.Device is S120M)) ||
                                     (si is EncoderComp && (si.Device is MotEnc));

                graDevObj.Draw(pstart, paintCliq, addLengthCliq);
                // The ControlUnit's bounds are remembered so that later components can be aligned
                // to its height.
                if (si is ControlUnit)
                {
                    _rectCU = graDevObj.GetBounds();
                }

                // Components that implement none of these interfaces are moved down by _rectCU's
                // height minus their own. Example: a height of 80 against a 50-high box moves it
                // down 30.
                if (!(si is IPowerComp) && !(si is IAnalogComp) && !(si is IPowerHLAComp) && !(si is IAnalogHLAComp) && !(si is IOptionComp))
                {
                    RectangleF gotGraObj = graDevObj.GetBounds();
                    graDevObj.Move(0.0f, _rectCU.Height - gotGraObj.Height);
                }

                // The graphic is added before it is connected, because connectCliq searches
                // between the two ends by their positions in GraphObjects.
                GraphObjects.Add(graDevObj);

                // und verbinden - ist ConObj ein Object oder eine CliqConn?
                if (conObj is GraphCliqObj)
                {
                    // A cable link needs the new component's uplink port; if there is none, no
                    // link is drawn.
                    GraphCliqObj gotCliqObjEnd = graDevObj.GetUplinkCliqObj();
                    if (gotCliqObjEnd != null)
                    {
                        connectCliq(conObj as GraphCliqObj, gotCliqObjEnd);
                    }
                }
                else if (conObj is GraphCompObj)
                {
                    connectComp(conObj as GraphCompObj, graDevObj);
                }
            }

            return graDevObj;
        }

        /// <summary>
        /// Routes a cable from the centre of one port to the centre of another in straight
        /// segments: right from the start, optionally up over components lying between the two,
        /// across to just left of the end component, vertically to the end port's height, then into
        /// the port, with a connector at both ends. The connection object is added to GraphObjects
        /// even when a parent is not a GraphCompObj and nothing was drawn.
        /// </summary>
        private void connectCliq(GraphCliqObj objStart, GraphCliqObj objEnd)
        {
            GraphConnectionObj graCliqConnection = new GraphConnectionObj(objStart, objEnd);

            RectangleF rectStart = objStart.GetBounds();
            RectangleF rectEnd = objEnd.GetBounds();

            if (objStart != null && objEnd != null)
            {

                GraphCompObj devObjStart = objStart.Parent as GraphCompObj;
                GraphCompObj devObjEnd = objEnd.Parent as GraphCompObj;

                if (devObjStart != null && devObjEnd != null)
                {

                    float marginEnd = 0f;
                    float marginStart = 0f;

                    RectangleF MarCompStart = devObjStart.GetMarginBounds();
                    RectangleF MarCompEnd = devObjEnd.GetMarginBounds();

                    // Mittelpunkte holen
                    PointF pStart = rectStart.Location;
                    PointF pEnd = rectEnd.Location;
                    pStart += new SizeF(rectStart.Width / 2, rectStart.Height / 2);
                    pEnd += new SizeF(rectEnd.Width / 2, rectEnd.Height / 2);

                    // Anfänge und Enden verlängern für MultiMM oder CUWithMM
                    if (devObjEnd.Comp.Device is MultiMMBaseDevice)
                    {
                        // For an end on a MultiMMBaseDevice, marginEnd widens the gap by sumMM - 1
                        // box widths. Example: a CombiDevice part with Index 1 gives sumMM 2, so
                        // marginEnd is one width plus MarginComp.Left; Index 1 on another device
                        // type gives 0.
                        ushort idx = devObjEnd.Comp.Index;
                        int add;
                        if (devObjEnd.Comp.Device is CombiDevice)
                        {
                            add = 1;
                        }
                        else
                        {
                            add = 0;
                        }
                        int sumMM = idx + add;
                        marginEnd = devObjEnd.GetBounds().Width * (sumMM - 1) + ((sumMM > 1) ? Properties.GraphSettings.Default.MarginComp.Left : 0);
                    }

                    if (devObjStart.Comp.Device is MultiMMBaseDevice || devObjStart.Comp.Device is CUWithMMDevice)
                    {
                        Device dev = devObjStart.Comp.Device;
                        // The start is pushed right in the same way. Example: three internal
                        // comps, Index 1, not a CombiDevice: idxcmp is 1, so marginStart is two
                        // widths plus MarginComp.Right; idxcmp 3 gives 0.
                        int sumMM = dev.GetInternalComps().Count;
                        ushort idx = devObjStart.Comp.Index;
                        int add;
                        if (dev is CombiDevice)
                        {
                            add = 1;
                        }
                        else
                        {
                            add = 0;
                        }
                        int idxcmp = idx + add;
                        marginStart = devObjStart.GetBounds().Width * (sumMM - idxcmp) + ((idxcmp < sumMM) ? Properties.GraphSettings.Default.MarginComp.Right : 0);
                    }

                    // Component im X-Bereich suchen, um Verbindung passend zu zeichnen
                    GraphCompObj compObjTrans = null;
                    bool cuFound = true;

                    // Scans the objects added between the two ends for component graphics lying
                    // wholly inside the widened horizontal gap. compObjTrans keeps the first one
                    // found. The scan stops at the first ICliqComp that is not a SensorModule,
                    // which also clears cuFound.
                    for (int k = (GraphObjects.IndexOf(devObjStart) + 1); k < GraphObjects.IndexOf(devObjEnd); k++)
                    {
                        GraphCompObj gco = GraphObjects[k] as GraphCompObj;
                        if (gco != null)
                        {
                            if (gco.GetBounds().Left > (MarCompStart.Right + marginStart))
                            {
                                if (gco.GetBounds().Right < (MarCompEnd.Left - marginEnd))
                                {
                                    if (compObjTrans == null)
                                    {
                                        compObjTrans = gco;
                                    }
                                    if (gco.Comp is ICliqComp && !(gco.Comp is SensorModule))
                                    {
                                        cuFound = false;
                                    }
                                    if (compObjTrans != null)
                                    {
                                        if (!cuFound)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Draw connector (Stecker)
                    graCliqConnection.DrawConnector(pStart);

                    if (compObjTrans != null)
                    {

                        // Each port of the start gets its own vertical lane: cnt is the port's
                        // position plus one. Example: Margin.Left 4, Margin.Right 4, LineWidth 2
                        // and cnt 3 give 12 + 2 * 10 = 32.
                        int cnt = devObjStart.GraphCliqObjs.IndexOf(objStart) + 1;
                        int dist = (int)(cnt * graCliqConnection.Margin.Left + (cnt - 1) * (graCliqConnection.Margin.Right + graCliqConnection.LineWidth));
                        // In these DrawWire calls the first argument is evaluated before the
                        // assignment inside the second, so each segment runs from the old pStart
                        // to the new one, and pStart ends at the segment's end.
                        graCliqConnection.DrawWire(pStart, pStart = new PointF(MarCompStart.Right + marginStart + dist, pStart.Y));

                        RectangleF BoundsTran = GraphObjects.GetMarginBounds(GraphObjects.IndexOf(compObjTrans), GraphObjects.IndexOf(devObjEnd) - 1, false, devObjEnd.Comp.DeviceName);
                        RectangleF BoundsTranMotMod = GraphObjects.GetMarginBounds(GraphObjects.IndexOf(compObjTrans), GraphObjects.IndexOf(devObjEnd) - 1, true, devObjEnd.Comp.DeviceName);

                        // The wire is lifted only when the components in between reach above it,
                        // and then to Margin.Bottom above their top. The variant with the true
                        // flag is used for MotorModuleBase or LineModule starts when no blocking
                        // cliq component was found.
                        if (BoundsTran.Top < pStart.Y)
                        {

                            RectangleF VerB = (devObjStart.Comp is MotorModuleBase || devObjStart.Comp is LineModule) && cuFound ? BoundsTranMotMod : BoundsTran;
                            if (pStart.Y > VerB.Top - graCliqConnection.Margin.Bottom)
                            {
                                graCliqConnection.DrawWire(pStart, pStart = new PointF(pStart.X, VerB.Top - graCliqConnection.Margin.Bottom));
                            }
                        }
                    }
                    // The wire runs across to Margin.Right plus marginEnd left of the end
                    // component, then vertically to the end port's height, then into its centre.
                    graCliqConnection.DrawWire(pStart, pStart = new PointF(MarCompEnd.Left - graCliqConnection.Margin.Right - marginEnd, pStart.Y));
                    graCliqConnection.DrawWire(pStart, pStart = new PointF(pStart.X, pEnd.Y));
                    graCliqConnection.DrawWire(pStart, pEnd);
                    graCliqConnection.DrawConnector(pEnd);
                }
            }

            // In Liste aufnehmen
            GraphObjects.Add(graCliqConnection);

        }

        /// <summary>
        /// Links two component graphics at their box edges. Boxes that touch bottom-to-top or
        /// right-to-left get neither a wire nor a connection object. A DampingModule with a
        /// SineFilterModule is joined side to side. Other pairs leave from the start's bottom
        /// centre: they enter the end from above when both centres share an X, and otherwise run
        /// down below the components between them, across, and up into the end's bottom centre.
        /// </summary>
        private void connectComp(GraphCompObj objStart, GraphCompObj objEnd)
        {
            GraphConnectionObj graCompConnection = new GraphConnectionObj(objStart, objEnd);

            RectangleF rectStart = objStart.GetBounds();
            RectangleF rectEnd = objEnd.GetBounds();

            // Mittelpunkte holen
            PointF pStart = rectStart.Location;
            PointF pEnd = rectEnd.Location;

            if (objStart != null && objEnd != null)
            {
                if (rectStart.Bottom == rectEnd.Top || rectStart.Right == rectEnd.Left)
                {
                    return;
                }
                else if (objStart.Comp is DampingModule && objEnd.Comp is SineFilterModule)
                {
                    // Both points sit at 0.9 of their box height (for example 36 for a 40-high
                    // box), half a line width outside the facing sides.
                    pStart += new SizeF(rectStart.Width + 0.5f * objStart.LineWidth, 0.9f * rectStart.Height);
                    pEnd += new SizeF(-0.5f * objEnd.LineWidth, 0.9f * rectEnd.Height);
                }
                else
                {
                    pStart += new SizeF(rectStart.Width / 2, rectStart.Height + 0.5f * objStart.LineWidth);
                    pEnd += new SizeF(rectEnd.Width / 2, rectEnd.Height + 0.5f * objEnd.LineWidth);
                    if (pStart.X == pEnd.X)
                    {
                        // With equal X, the end point moves to the end box's top, so a single
                        // vertical segment is drawn.
                        pEnd.Y = rectEnd.Top - 0.5f * objStart.LineWidth;
                    }
                    else
                    {
                        // The wire drops to the bottom of the margin bounds across the X range
                        // between the two centres, plus half a line width and Margin.Top, so it
                        // passes under whatever lies there.
                        RectangleF BoundsTran = GraphObjects.GetMarginBounds(pStart.X, pEnd.X, true);
                        graCompConnection.Down = true;
                        graCompConnection.DrawWire(pStart, pStart = new PointF(pStart.X, BoundsTran.Bottom + graCompConnection.LineWidth / 2 + graCompConnection.Margin.Top));
                        graCompConnection.DrawWire(pStart, pStart = new PointF(pEnd.X, pStart.Y));
                    }
                }
                graCompConnection.DrawWire(pStart, pEnd);
                // The connection is added only on the paths that drew a wire, unlike connectCliq,
                // which adds its object in every case.
                GraphObjects.Add(graCompConnection);
            }
        }

        #endregion Public

        #endregion Methods


    }
}
