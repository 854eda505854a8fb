/*
 * Tests how a topology becomes drawable graph objects. A two-station project is written from
 * inline XML into a temporary folder and opened, its single topology is passed to a test, and
 * afterwards the project is disposed and the folder deleted. The first test draws the graph and
 * checks the layout, the links inside each station frame, the bus link, hit testing, selection,
 * zooming, moving and the painted background colours. The second test draws the same topology in
 * normal and legend print modes and checks that the same objects appear with different marks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace UPTData.Tests
{
    public class GraphTests
    {
        // Two stations on one bus in NC mode, written by hand with only the used ports: a control
        // unit with a line module, a motor module (motor, sensor module with encoder) and a CU link
        // to the second station, whose NX feeds a motor module with its motor.
        private const string ProjectXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<wirings version=""4.8.0.0""><wiring name=""Line1"" mode=""NC""><dp><bus subsystem=""3"">
<slave address=""3""><control_unit_ncu compnr=""1"" name=""CU_1"">
 <cliq index=""0""><line_module compnr=""2"" name=""LM_2""/></cliq>
 <cliq index=""1""><motor_module compnr=""3"" name=""MM_3""><motor compnr=""4"" name=""MOT_4""/>
  <cliq index=""1""><sensor_module compnr=""5"" name=""SMC_5""><encoder compnr=""6"" name=""ENC_6""/></sensor_module></cliq></motor_module></cliq>
 <cliq index=""3""><cu_link compnr=""199"" name=""LINK_199""/></cliq></control_unit_ncu></slave>
<slave address=""4""><control_unit_nx compnr=""7"" name=""NX_7"">
 <cliq index=""1""><motor_module compnr=""8"" name=""MM_8""><motor compnr=""9"" name=""MOT_9""/></motor_module></cliq></control_unit_nx></slave>
</bus></dp></wiring></wirings>";

        /// <summary>
        /// Runs one test against the topology of the inline project; Single() fails the test if the
        /// project opens with any other number of topologies.
        /// </summary>
        private static void withTopo(Action<Topo> test)
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            // Starts as null so the finally block can tell whether Open got far enough to return a
            // project before throwing.
            UPTProject project = null;
            try
            {
                project = TestHost.Open(Path.Combine(dir, "plant.upt"), ProjectXml);
                test(project.TopoLib.Topos.Single());
            }
            finally
            {
                // The null-conditional call skips disposal when Open threw; the folder is deleted
                // recursively either way.
                project?.Dispose();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A connection may end on a port, in which case the component owning that port is
        /// returned, or on a component object directly; any other end type makes the cast throw.
        /// </summary>
        private static Component endComp(GraphConnectionObj link)
        {
            return link.ObjEnd is GraphCliqObj ? ((GraphCliqObj)link.ObjEnd).Cliq.ParentComp : ((GraphCompObj)link.ObjEnd).Comp;
        }

        [Fact]
        public void Draw_OneObjectPerComponentAndLinkInsideItsStation_HitSelectZoomMove()
        {
            withTopo(topo =>
            {
                using (GraphTopoObj graph = new GraphTopoObj(topo, UPTPrintMode.NORMAL))
                {
                    // Draws the whole graph with its origin offset to (10, 10).
                    graph.Draw(new PointF(10, 10));
                    List<GraphObj> all = graph.GetAllGraphObjects();
                    List<GraphSlaveObj> stations = all.OfType<GraphSlaveObj>().ToList();
                    // The order is asserted as well as the set, so stations[1] later on is the NX
                    // station at address 4.
                    Assert.Equal(new[] { 3u, 4u }, stations.Select(s => s.Slave.Address.Value));
                    foreach (GraphSlaveObj station in stations)
                    {
                        RectangleF frame = station.GetBounds();
                        // The CU link is left out because its connection belongs to the bus
                        // object, not to its station.
                        List<Component> comps = station.Slave.GetComps().Where(c => !(c is CuLink)).ToList();
                        List<GraphCompObj> compObjs = station.GraphObjects.OfType<GraphCompObj>().ToList();
                        // Both sides are sorted by name, so the test does not depend on the order
                        // in which the boxes were created.
                        Assert.Equal(comps.OrderBy(c => c.Name), compObjs.Select(o => o.Comp).OrderBy(c => c.Name));
                        Assert.All(compObjs, o => Assert.True(frame.Contains(o.GetBounds()), o.Comp.Name));
                        // Every component but the control unit hangs on one link from its parent.
                        List<GraphConnectionObj> links = station.GraphObjects.OfType<GraphConnectionObj>().ToList();
                        // For the first station this gives five links (LM_2, MM_3, MOT_4, SMC_5,
                        // ENC_6); for the second it gives two (MM_8, MOT_9).
                        Assert.Equal(comps.Where(c => c != station.Slave.Cu).OrderBy(c => c.Name), links.Select(endComp).OrderBy(c => c.Name));
                        Assert.All(links, l => Assert.True(frame.Contains(l.GetBounds())));
                    }
                    // The CU link of the first station runs on the bus to the uplink of the second.
                    GraphConnectionObj busLink = all.OfType<GraphBusObj>().Single().GraphObjects.OfType<GraphConnectionObj>().Single();
                    // The bus link starts on a port whose component is the CU link LINK_199.
                    Assert.IsType<CuLink>(((GraphCliqObj)busLink.ObjStart).Cliq.Comp);
                    Assert.Same(stations[1].Slave.Cu, endComp(busLink));

                    GraphCompObj mm = all.OfType<GraphCompObj>().Single(o => o.Comp.Name == "MM_3");
                    GraphCompObj lm = all.OfType<GraphCompObj>().Single(o => o.Comp.Name == "LM_2");
                    // Picks a point one eighth of the way in from the left edge and halfway down
                    // the box; for a box at (100, 50) of size 80×40 this is (110, 70).
                    Func<GraphCompObj, PointF> inner = o => new PointF(o.GetBounds().Left + o.GetBounds().Width / 8, o.GetBounds().Top + o.GetBounds().Height / 2);
                    // Takes the last selectable object that contains the point, so a nested object
                    // listed after its container is returned in its place, as the motor check
                    // below relies on.
                    Func<PointF, GraphObj> hit = p => graph.GetAllGraphObjects().Last(o => o is ISelectableGrapObject && o.Contains(p));
                    Assert.Same(mm, hit(inner(mm)));
                    GraphCompObj motor = all.OfType<GraphCompObj>().Single(o => o.Comp.Name == "MOT_4");
                    RectangleF mb = motor.GetBounds();
                    // The centre of MOT_4 also lies inside MM_3, and the motor is still the object
                    // returned.
                    Assert.Same(motor, hit(new PointF(mb.Left + mb.Width / 2, mb.Top + mb.Height / 2)));
                    // Selecting MM_3 here is what gives it the selected background in the painted
                    // bitmap below.
                    hit(inner(mm)).Select();

                    Dictionary<GraphObj, RectangleF> before = all.ToDictionary(o => o, o => o.GetBounds());
                    graph.Zoom(2);
                    // Zoom factors multiply: 2 × 1.5 gives the 3 asserted next.
                    graph.Zoom(1.5f);
                    Assert.Equal(3f, graph.ZoomFactor);
                    foreach (GraphObj o in all.Where(o => o is GraphCompObj || o is GraphSlaveObj))
                    {
                        RectangleF b = before[o], a = o.GetBounds();
                        // The position is scaled as well as the size, so zooming scales about the
                        // origin: a station drawn at X = 10 ends up at X = 30.
                        Assert.Equal(new[] { b.X * 3, b.Y * 3, b.Width * 3, b.Height * 3 }, new[] { a.X, a.Y, a.Width, a.Height }, new FloatNear());
                    }
                    Assert.Same(mm, hit(inner(mm)));

                    RectangleF bounds = graph.GetMarginBounds();
                    // Moves by the difference so that the margin bounds start at (4, 4); the
                    // bitmap, 8 pixels larger than the bounds, then leaves a 4-pixel border on
                    // each side.
                    graph.Move(4 - bounds.X, 4 - bounds.Y);
                    Assert.Equal(new PointF(4, 4), graph.GetMarginBounds().Location);
                    using (Bitmap bmp = new Bitmap((int)bounds.Width + 8, (int)bounds.Height + 8))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        graph.Paint(g);
                        // Selected and plain component backgrounds in the default look.
                        PointF pm = inner(mm), pl = inner(lm);
                        // The selected MM_3 paints WhiteSmoke and the unselected LM_2 paints
                        // Gainsboro.
                        Assert.Equal(Color.WhiteSmoke.ToArgb(), bmp.GetPixel((int)pm.X, (int)pm.Y).ToArgb());
                        Assert.Equal(Color.Gainsboro.ToArgb(), bmp.GetPixel((int)pl.X, (int)pl.Y).ToArgb());
                    }

                    // Objects lying wholly left of and above the origin: the bounds end where they end.
                    graph.Move(-10000, -10000);
                    RectangleF negative = graph.GraphObjects.GetBounds();
                    Assert.Equal(new[] { graph.GraphObjects.Max(o => o.GetBounds().Right), graph.GraphObjects.Max(o => o.GetBounds().Bottom) },
                        new[] { negative.Right, negative.Bottom }, new FloatNear());
                }
            });
        }

        [Fact]
        public void PrintMode_SameObjects_LegendNumbersInsteadOfScreenMarks()
        {
            withTopo(topo =>
            {
                // Indicate numbers the components of each slave 1..n in WiringOrderIndex, as the
                // loop below checks per slave.
                topo.Indicate();
                foreach (Slave slave in topo.Busses.SelectMany(b => b.Slaves))
                    Assert.Equal(Enumerable.Range(1, slave.GetComps().Count), slave.GetComps().Select(c => c.WiringOrderIndex));
                // Renaming LM_2 marks it as modified; this is the unit that shows the star text on
                // screen.
                topo.Busses[0].Slaves[0].GetComps().Find(c => c.Name == "LM_2").Rename("LM_20");

                // Both graphs are built over the same topology, so any difference between them
                // comes from the print mode alone.
                GraphTopoObj screen = new GraphTopoObj(topo, UPTPrintMode.NORMAL);
                GraphTopoObj print = new GraphTopoObj(topo, UPTPrintMode.LEGEND);
                screen.Draw(PointF.Empty);
                print.Draw(PointF.Empty);
                // Records each object's type name and its topology object's text (empty when it
                // has none), in list order, so both the structure and the order have to match.
                Func<GraphTopoObj, List<string>> shape = t => t.GetAllGraphObjects()
                    .Where(o => o is GraphContainerObj || o is GraphCompObj || o is GraphCliqObj || o is GraphConnectionObj)
                    .Select(o => o.GetType().Name + " " + (o.TopoObj == null ? "" : o.TopoObj.ObjectText)).ToList();
                Assert.Equal(shape(screen), shape(print));

                List<GraphCompObj> screenComps = screen.GetAllGraphObjects().OfType<GraphCompObj>().ToList();
                List<GraphCompObj> printComps = print.GetAllGraphObjects().OfType<GraphCompObj>().ToList();
                Func<GraphCompObj, Type, int> count = (o, t) => o.GraphObjects.Count(c => c.GetType() == t);
                // On screen: a position LED on each unit (not on motors and encoders), the AX and
                // DO data marks of NC mode, a star on the modified unit and no legend.
                Assert.All(screenComps, o => Assert.Equal(o.Comp is DOSubComp ? 0 : 1, count(o, typeof(GraphLedObj))));
                // A product of 1 holds only when there is exactly one AX mark and exactly one DO
                // mark.
                Assert.All(screenComps, o => Assert.Equal(1, count(o, typeof(GraphAxDataMarkObj)) * count(o, typeof(GraphDODataMarkObj))));
                Assert.Equal(new[] { "LM_20" }, screenComps.Where(o => count(o, typeof(GraphTextObj)) == 1).Select(o => o.Comp.Name));
                // Printed: only the legend text, no LED, data mark or star.
                Assert.All(printComps, o => Assert.Equal(1, count(o, typeof(GraphTextObj))));
                Assert.All(printComps, o => Assert.Equal(0, count(o, typeof(GraphLedObj)) + count(o, typeof(GraphAxDataMarkObj)) + count(o, typeof(GraphDODataMarkObj))));
                // The legend takes the place of the marks, so the boxes keep their row.
                Assert.Equal(screenComps.Select(o => o.GetBounds().Left), printComps.Select(o => o.GetBounds().Left));
            });
        }

        /// <summary>
        /// Compares floats within 0.01 to absorb rounding in the zoomed coordinates.
        /// </summary>
        private class FloatNear : IEqualityComparer<float>
        {
            public bool Equals(float x, float y) { return Math.Abs(x - y) < 0.01f; }
            /// <summary>
            /// Every value hashes to 0 so that near-equal floats never land in different buckets
            /// and Equals always decides.
            /// </summary>
            public int GetHashCode(float f) { return 0; }
        }
    }
}
