using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UPTData.Example
{
    /// <summary>
    /// Prints a topology's graph as the host's printout does (numbered legend, twice the screen
    /// size) into a PNG file named after the topology.
    /// </summary>
    internal static class Graph
    {
        public static void WritePng(Topo topo, string outDir)
        {
            topo.Indicate();
            using (GraphTopoObj graph = new GraphTopoObj(topo, UPTPrintMode.LEGEND))
            {
                graph.Draw(new PointF(0, 0));
                graph.Zoom(2);
                // A white border of 4 around the frame, whose stroke reaches past its bounds.
                RectangleF bounds = graph.GetMarginBounds();
                graph.Move(4 - bounds.X, 4 - bounds.Y);
                using (Bitmap bmp = new Bitmap((int)Math.Ceiling(bounds.Width) + 8, (int)Math.Ceiling(bounds.Height) + 8))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    graph.Paint(g);
                    string file = Path.Combine(outDir, topo.Name + ".png");
                    bmp.Save(file, ImageFormat.Png);
                    Console.WriteLine("drawn " + file);
                }
            }
        }
    }
}
