/*
 * Adds two text commands to the host. sweep splits its text into words and key=value options,
 * builds the rail and section curves, calls ShapeSweeper.GenerateBrep and prints the profiles and
 * Breps it returns. shapemenu opens CustomMenu at the indexes given as words, prints its combo
 * boxes, sets their selections from the options, prints them again and closes the form. Bad input
 * is reported by throwing HostException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CORE.Grasshopper;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// The Structural lines (README.md, "Example"): calls ShapeSweeper.GenerateBrep as a script component would,
    /// and opens the CustomMenu shape dialog and changes its lists as a person would.
    /// </summary>
    public partial class Host
    {
        /// <summary>
        /// Assigning through the indexer replaces any handler already registered under sweep or
        /// shapemenu.
        /// </summary>
        partial void MoreVerbs(Dictionary<string, Action<string>> verbs)
        {
            verbs["sweep"] = Sweep;
            verbs["shapemenu"] = ShapeMenu;
        }

        /// <summary>Options key=value; a value may be a geometry form with spaces, e.g. align=plane(0,0,0 1,0,0 0,0,1).</summary>
        static Dictionary<string, string> Options(string text, out List<string> words)
        {
            var options = new Dictionary<string, string>();
            words = new List<string>();
            // A token is an optional word key followed by '=', then either a name with a
            // parenthesised form or any run of non-space characters. The form may contain spaces
            // but ends at the first ')', so forms cannot nest. For 'L1 W8X10 just=2
            // align=plane(0,0,0 1,0,0 0,0,1)', words is [L1, W8X10] and options is {just: 2,
            // align: plane(...)}. A key given twice keeps its last value.
            foreach (Match m in Regex.Matches(text, @"(?:(\w+)=)?(\w+\([^)]*\)|\S+)"))
                if (m.Groups[1].Success) options[m.Groups[1].Value] = m.Groups[2].Value;
                else words.Add(m.Groups[2].Value);
            return options;
        }

        /// <summary>
        /// Only curve, line and circle goo are accepted. Lines and circles are wrapped as LineCurve
        /// and ArcCurve, so the caller always gets a Curve.
        /// </summary>
        static Curve CurveOf(string text)
        {
            var goo = Item(text);
            if (goo is GH_Curve c) return c.Value;
            if (goo is GH_Line l) return new LineCurve(l.Value);
            if (goo is GH_Circle o) return new ArcCurve(o.Value);
            throw new HostException("\"" + text + "\" is not a curve");
        }

        /// <summary>plane(origin x-axis y-axis), each x,y,z.</summary>
        static GH_Plane PlaneOf(string text)
        {
            var m = Regex.Match(text, @"^plane\((.*)\)$");
            // plane(0,0,0 1,0,0 0,0,1) gives origin 0,0,0, x-axis 1,0,0 and y-axis 0,0,1, so the
            // normal is their cross product, 0,-1,0. A number that does not parse throws from
            // double.Parse, not as a HostException.
            var v = m.Success ? m.Groups[1].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(',').Select(x => double.Parse(x, inv)).ToArray()).ToList() : null;
            if (v == null || v.Count != 3 || v.Any(p => p.Length != 3)) throw new HostException("cannot read the plane \"" + text + "\"");
            return new GH_Plane(new Plane(new Point3d(v[0][0], v[0][1], v[0][2]), new Vector3d(v[1][0], v[1][1], v[1][2]), new Vector3d(v[2][0], v[2][1], v[2][2])));
        }

        /// <summary>
        /// A missing key gives the fallback. A present value that is not a whole number, such as
        /// rot=45.5, throws instead of falling back.
        /// </summary>
        static int Int(Dictionary<string, string> options, string key, int fallback) =>
            !options.TryGetValue(key, out string v) ? fallback : int.TryParse(v, out int i) ? i : throw new HostException(key + "=" + v + " is not a whole number");

        /// <summary>sweep RAIL SECTION [just=0..8] [rot=DEGREES] [rplane=plane(...)] [align=plane(...)] [units=UNITSYSTEM]:
        /// SECTION is a catalog name or a closed curve form; prints the local profile curves and the swept Breps.</summary>
        void Sweep(string text)
        {
            var options = Options(text, out List<string> words);
            // Options may stand anywhere among the words, but exactly two words are needed: the
            // rail, then the section.
            if (words.Count != 2) throw new HostException("sweep RAIL SECTION [just=N] [rot=DEGREES] [rplane=plane(...)] [align=plane(...)] [units=UNITS]");
            if (options.TryGetValue("units", out string units))
                RhinoDoc.ActiveDoc.ModelUnitSystem = Enum.TryParse(units, true, out UnitSystem u) ? u : throw new HostException("unknown unit system " + units);
            // A section containing '(' is read as a curve form and passed with an empty name. Any
            // other section goes as the catalog name with a null curve.
            bool isCurve = words[1].Contains("(");
            var localCurves = new List<Curve>();
            var debugCurves = new List<Curve>();
            bool isLLShape = false;
            var debugPlane = Plane.WorldXY;
            // Unset options give type 0, just 4 and rot 0, and a missing rplane or align is passed
            // as null. The four ref variables are read back after the call.
            var breps = new ShapeSweeper().GenerateBrep(new GH_Curve(CurveOf(words[0])), Int(options, "type", 0), isCurve ? "" : words[1],
                isCurve ? CurveOf(words[1]) : null, Int(options, "just", 4), Int(options, "rot", 0),
                options.ContainsKey("rplane") ? PlaneOf(options["rplane"]) : null, options.ContainsKey("align") ? PlaneOf(options["align"]) : null,
                ref localCurves, ref isLLShape, ref debugPlane, ref debugCurves);
            Out.WriteLine("sweep " + words[1] + " (" + RhinoDoc.ActiveDoc.ModelUnitSystem + "): " + localCurves.Count + " profile curves, "
                + breps.Sum(b => b.Length) + " breps" + (isLLShape ? ", double angle" : ""));
            foreach (var c in localCurves) Out.WriteLine("  profile " + Show(new GH_Curve(c)) + (c.IsClosed ? " closed" : " open"));
            foreach (var b in breps.SelectMany(b => b)) Out.WriteLine("  brep " + Show(new GH_Brep(b)));
        }

        /// <summary>shapemenu TYPE SECTION JUSTIFICATION [UNITS] [units=N] [type=NAME] [section=N] [just=N]: opens the
        /// CustomMenu with those indexes, prints its lists, then picks in its lists as a person would and prints its values.</summary>
        void ShapeMenu(string text)
        {
            var options = Options(text, out List<string> words);
            // The first three words are the type, section and justification indexes. A fourth is
            // the units index (0 if absent), and any further words are ignored.
            var ix = words.Select(w => int.TryParse(w, out int i) ? i : throw new HostException("shapemenu: " + w + " is not an index")).ToList();
            if (ix.Count < 3) throw new HostException("shapemenu TYPE SECTION JUSTIFICATION [UNITS] [units=N] [type=NAME] [section=N] [just=N]");
            using (var menu = new CustomMenu(ix[0], ix[1], ix[2], ix.Count > 3 ? ix[3] : 0))
            {
                // DoEvents lets the shown form handle its pending window messages before its lists
                // are read.
                menu.Show();
                Application.DoEvents();
                // Controls holds only direct children, so a ComboBox nested in another container
                // is not found. Two boxes with one Name make ToDictionary throw.
                var boxes = menu.Controls.OfType<ComboBox>().ToDictionary(b => b.Name);
                void Print(string title)
                {
                    Out.WriteLine(title);
                    foreach (var b in boxes.Values)
                    {
                        // A list of ten items prints its first six followed by ', ...'.
                        var items = b.Items.Cast<object>().Select(i => i.ToString()).ToList();
                        Out.WriteLine("  " + b.Name + " [" + items.Count + "] selected " + b.SelectedIndex + " " + b.SelectedItem + ": "
                            + string.Join(", ", items.Take(6)) + (items.Count > 6 ? ", ..." : ""));
                    }
                    Out.WriteLine("  ShapeType=" + menu.ShapeType + " SNameString=" + menu.SNameString + " JustificationIndex=" + menu.JustificationIndex + " UnitType=" + menu.UnitType);
                }
                Print("shape menu shown: " + menu.Visible);
                ComboBox Box(string name) => boxes.TryGetValue(name, out ComboBox b) ? b : throw new HostException("the shape menu has no list " + name);
                // Picks run in the fixed order units, type, section, justification, whatever order
                // they were typed in. Each change of SelectedIndex raises SelectedIndexChanged,
                // and an index outside the list makes the ComboBox throw.
                if (options.ContainsKey("units")) Box("unitTypeCB").SelectedIndex = Int(options, "units", 0);
                if (options.TryGetValue("type", out string type))
                {
                    // The name must equal one of the list's items; otherwise IndexOf gives -1,
                    // which becomes a HostException.
                    int t = Box("shapeTypeCB").Items.IndexOf(type);
                    Box("shapeTypeCB").SelectedIndex = t >= 0 ? t : throw new HostException("the shape menu has no shape type " + type);
                }
                if (options.ContainsKey("section")) Box("shapeCB").SelectedIndex = Int(options, "section", 0);
                if (options.ContainsKey("just")) Box("justificationCB").SelectedIndex = Int(options, "just", 4);
                // The second listing is printed only when at least one option was given.
                if (options.Count > 0) Print("after picking " + string.Join(" ", options.Select(o => o.Key + "=" + o.Value)) + ":");
                menu.Close();
            }
        }
    }
}
