/*
 * Converts the objects of a Rhino document into an SVG text. A first pass over all objects finds
 * their combined bounding box. A second pass writes each point or curve shifted so that box's
 * minimum corner is the origin, with Y flipped so that model up is drawn up. Colour and weight
 * come from the object when it says so, otherwise from its layer. Objects that are neither points
 * nor curves are skipped.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Writes the curves and points of a Rhino document as SVG: each curve as a path in its plot colour and weight,
    /// dashed by its linetype, filled with the attribute's fill colour when closed; points as small marks.
    /// The drawing is sized in the document's units with the model's Y axis pointing up.
    /// </summary>
    public static class RhinoToSvg
    {
        public static string ToSvg(RhinoDoc doc)
        {
            var box = BoundingBox.Empty;
            foreach (var obj in doc.Objects)
                if (obj.Geometry != null) box.Union(obj.Geometry.GetBoundingBox(true));
            // With no valid geometry, the box collapses to the origin, so the width and height are
            // 0.
            if (!box.IsValid) box = new BoundingBox(Point3d.Origin, Point3d.Origin);

            // Units without a mapping give no suffix, so the sizes become plain user units.
            var unit = Unit(doc.ModelUnitSystem);
            var width = Num(box.Max.X - box.Min.X);
            var height = Num(box.Max.Y - box.Min.Y);
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            // The viewBox uses the same numbers as the width and height, so one user unit equals
            // one model unit.
            sb.AppendLine($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{width}{unit}\" height=\"{height}{unit}\" viewBox=\"0 0 {width} {height}\">");

            foreach (var obj in doc.Objects)
            {
                var att = obj.Attributes;
                var layer = doc.Layers[att.LayerIndex];
                var stroke = att.PlotColorSource == ObjectPlotColorSource.PlotColorFromObject ? att.PlotColor : layer?.PlotColor ?? Color.Black;
                var plotWeight = att.PlotWeightSource == ObjectPlotWeightSource.PlotWeightFromObject ? att.PlotWeight : layer?.PlotWeight ?? 0;
                // A plot weight of zero or less is drawn as 1.
                var weight = plotWeight > 0 ? plotWeight : 1;
                // With a box from (0,0) to (10,10), the point (2,3) becomes "2 7".
                string XY(Point3d p) => Num(p.X - box.Min.X) + " " + Num(box.Max.Y - p.Y);

                if (obj.Geometry is Rhino.Geometry.Point point)
                {
                    var xy = XY(point.Location).Split(' ');
                    sb.AppendLine($"  <circle cx=\"{xy[0]}\" cy=\"{xy[1]}\" r=\"{Num(weight)}\"{Paint("fill", stroke)} />");
                }
                else if (obj.Geometry is Curve curve)
                {
                    var points = Points(curve).ToList();
                    // A closed curve ends with "Z" so the path is closed.
                    var data = "M " + string.Join(" L ", points.Select(XY)) + (curve.IsClosed ? " Z" : "");

                    var fill = Color.Transparent;
                    // Only a closed curve whose attributes' user dictionary holds a Color under
                    // "CORE-FillColor" is filled. Otherwise the fill is transparent and written as
                    // "none".
                    if (curve.IsClosed && att.UserDictionary.TryGetValue("CORE-FillColor", out object value) && value is Color color) fill = color;

                    var dash = "";
                    var linetype = att.LinetypeSource == ObjectLinetypeSource.LinetypeFromObject ? doc.Linetypes.FindIndex(att.LinetypeIndex) : layer != null ? doc.Linetypes.FindIndex(layer.LinetypeIndex) : null;
                    if (linetype != null && linetype.SegmentCount > 0)
                    {
                        var lengths = new List<string>();
                        for (int i = 0; i < linetype.SegmentCount; i++)
                        {
                            // Segment lengths go in order into the dash array, and the
                            // solid-or-gap flag is not used.
                            linetype.GetSegment(i, out double length, out bool isSolid);
                            lengths.Add(Num(length));
                        }
                        dash = $" stroke-dasharray=\"{string.Join(" ", lengths)}\"";
                    }

                    sb.AppendLine($"  <path d=\"{data}\"{Paint("stroke", stroke)} stroke-width=\"{Num(weight)}\"{dash}{Paint("fill", fill)} />");
                }
            }
            sb.AppendLine("</svg>");
            return sb.ToString();
        }

        static IEnumerable<Point3d> Points(Curve curve)
        {
            if (curve is LineCurve) return new[] { curve.PointAtStart, curve.PointAtEnd };
            if (curve is PolylineCurve polyline) return Enumerable.Range(0, polyline.PointCount).Select(polyline.Point);
            if (curve is PolyCurve poly)
                return Enumerable.Range(0, poly.SegmentCount).SelectMany(i => Points(poly.SegmentCurve(i)).Skip(i == 0 ? 0 : 1));
            // Any other curve is divided into 64 equal-length pieces, with its end points
            // included.
            curve.DivideByCount(64, true, out Point3d[] points);
            return points;
        }

        static string Paint(string name, Color color)
        {
            if (color.A == 0) return $" {name}=\"none\"";
            var paint = $" {name}=\"rgb({color.R},{color.G},{color.B})\"";
            // Alpha 0 is written as "none". Partial alpha adds an opacity, so A = 128 gives 0.502.
            return color.A < 255 ? paint + $" {name}-opacity=\"{Num(color.A / 255.0)}\"" : paint;
        }

        static string Unit(UnitSystem units)
        {
            switch (units)
            {
                case UnitSystem.Millimeters: return "mm";
                case UnitSystem.Centimeters: return "cm";
                case UnitSystem.Inches: return "in";
                case UnitSystem.PrinterPoints: return "pt";
                case UnitSystem.PrinterPicas: return "pc";
                default: return "";
            }
        }

        /// <summary>
        /// Values are rounded to four decimals and printed with invariant culture, so the SVG
        /// always uses "." as the decimal point.
        /// </summary>
        static string Num(double value) => Math.Round(value, 4).ToString(CultureInfo.InvariantCulture);
    }
}
