/*
 * Loads the plug-in assembly once per process and keeps one instance of each component type it
 * exports, then lets each Host play a canvas written as text lines. Every Host owns its own
 * GH_Document and a map from canvas ids to placed objects. Play splits the arguments into lines,
 * and Do routes each line to a verb or to Place, Reference, Wire or Set. Solve runs the document,
 * and Print writes each object's outputs, runtime messages and preview draw calls. An id must be
 * placed before a later line sets, wires, clicks, writes, reads or bakes it. Errors in the canvas
 * end with exit code 2 and any other failure with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.FileIO;
using Rhino.Geometry;

namespace Example
{
    /// <summary>A mistake in the canvas (unknown component, input, id or line): a clear message and exit code 2.</summary>
    public class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }

    /// <summary>
    /// The host's part of Grasshopper: loads the plug-in (.gha) as Grasshopper does, then plays a canvas given as
    /// lines (README.md, "Example"): places components, sets and wires their inputs, solves the document and prints
    /// every output, runtime message and preview draw call.
    /// </summary>
    public partial class Host
    {
        /// <summary>
        /// Load resolves this name against the program's base directory, and the resolve handler
        /// compares requests with it minus the extension.
        /// </summary>
        public const string PluginFile = "CORE.Toolbox.Grasshopper.gha";
        /// <summary>
        /// Numbers are parsed and printed the same way on every machine, so "1.5" stays 1.5 in
        /// Item, the view verb and Show.
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        public static Assembly Plugin { get; private set; }
        public static GH_AssemblyInfo Info { get; private set; }
        /// <summary>One instance of every component, made when the plug-in loads (as Grasshopper's proxies).</summary>
        public static List<GH_DocumentObject> Proxies { get; } = new List<GH_DocumentObject>();
        /// <summary>
        /// Each entry is "TypeName: message" for a component whose constructor threw, and List
        /// prints these entries after the components.
        /// </summary>
        public static List<string> LoadErrors { get; } = new List<string>();
        /// <summary>
        /// Main and Load both call Register, and this flag keeps the resolve handler from being
        /// attached twice.
        /// </summary>
        static bool registered;

        /// <summary>Lets compile-time references to the plug-in's assembly resolve to the loaded .gha.</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            // For a request whose simple name equals the plug-in's file name without ".gha", the
            // handler returns the loaded assembly. For any other request it returns null, so the
            // runtime goes on searching elsewhere.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                new AssemblyName(e.Name).Name == Path.GetFileNameWithoutExtension(PluginFile) ? Load() : null;
        }

        /// <summary>Loads the .gha beside this program once: assembly info, every priority load, one proxy per component.</summary>
        public static Assembly Load()
        {
            // Plugin works as the once-only guard, so Proxies is filled at most once however many
            // Hosts are created.
            if (Plugin != null) return Plugin;
            Register();
            Plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginFile));
            // Activator.CreateInstance(t) needs a public parameterless constructor, and
            // GetConstructor(Type.EmptyTypes) finds only that kind. This keeps only concrete types
            // that can be made directly.
            var types = Plugin.GetExportedTypes().Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
            Info = types.Where(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)).Select(t => (GH_AssemblyInfo)Activator.CreateInstance(t)).FirstOrDefault();
            // ToList forces every priority type's PriorityLoad to run before any component is
            // made.
            var instructions = types.Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t)).Select(t => ((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad()).ToList();
            // When any priority load answers Abort, no proxies are made. Place then finds no
            // component to place.
            if (instructions.Contains(GH_LoadingInstruction.Abort)) return Plugin;
            foreach (var t in types.Where(t => typeof(GH_DocumentObject).IsAssignableFrom(t)))
            {
                // Activator wraps a constructor's exception in another exception, so the inner one
                // holds the real message. One failing type does not stop the rest from loading.
                try { Proxies.Add((GH_DocumentObject)Activator.CreateInstance(t)); }
                catch (Exception e) { LoadErrors.Add(t.Name + ": " + (e.InnerException ?? e).Message); }
            }
            return Plugin;
        }

        /// <summary>
        /// Add puts each placed object into this document, and Solve runs it.
        /// </summary>
        public GH_Document Document { get; } = new GH_Document();
        public TextWriter Out { get; }
        /// <summary>
        /// The view verb replaces this viewport with the name and number given on its line. Print
        /// names it, and Draw renders previews in it.
        /// </summary>
        public RhinoViewport Viewport { get; private set; } = new RhinoViewport("Perspective", 10);
        /// <summary>What happens to a modal dialog that a menu click opens (by default: print its title, press OK).</summary>
        public Action<Form> Dialog;
        /// <summary>
        /// Each id belongs to exactly one object, because Add refuses duplicates. Print walks this
        /// map.
        /// </summary>
        readonly Dictionary<string, GH_DocumentObject> ids = new Dictionary<string, GH_DocumentObject>();
        /// <summary>
        /// Each verb maps a line's first word to an action that receives the rest of the line.
        /// </summary>
        readonly Dictionary<string, Action<string>> verbs;

        /// <summary>A new canvas, with a new empty Rhino document as the active one.</summary>
        public Host(TextWriter output = null)
        {
            // This makes sure the plug-in and its proxies exist. Once Load has run, a further call
            // returns at once.
            Load();
            Out = output ?? Console.Out;
            // The new empty Rhino document becomes the active one, which Reference, select and
            // Bake use through RhinoDoc.ActiveDoc.
            RhinoDoc.Create(null);
            Dialog = f => { Out.WriteLine("dialog \"" + f.Text + "\": OK"); f.DialogResult = DialogResult.OK; };
            // Most verbs that name an object take its id first, for example "menu a1 Flip X"
            // clicks the item "Flip X" of a1. The "view Top 2" line makes a viewport named "Top"
            // from the number 2. The "select" line takes GUIDs separated by ";", and "save" fails
            // with a canvas error when writing returns false.
            verbs = new Dictionary<string, Action<string>>
            {
                ["new"] = _ => RhinoDoc.Create(null),
                ["open"] = path => Out.WriteLine("opened " + path + ": " + RhinoDoc.Open(path, out bool _).Objects.Count() + " objects"),
                ["save"] = path => Out.WriteLine(RhinoDoc.ActiveDoc.Write3dmFile(path, new FileWriteOptions()) ? "saved " + path : throw new HostException("cannot write " + path)),
                ["select"] = text => Out.WriteLine("selected " + RhinoDoc.ActiveDoc.Objects.Select(text.Split(';').Select(Guid).ToList(), true) + " objects"),
                ["solve"] = _ => { Solve(); Print(); },
                ["menu"] = rest => Click(Word(rest, out string item), item),
                ["write"] = rest => Write(Word(rest, out string path), path),
                ["read"] = rest => Read(Word(rest, out string path), path),
                ["bake"] = id => Out.WriteLine("baked " + id + ": " + string.Join("; ", Bake(id))),
                ["view"] = rest => Viewport = new RhinoViewport(Word(rest, out string scale), double.Parse(scale, inv)),
            };
            // This runs after the built-in verbs exist, so other parts of the class can add to the
            // same dictionary.
            MoreVerbs(verbs);
        }
        /// <summary>Where other parts of the example add their own line verbs.</summary>
        partial void MoreVerbs(Dictionary<string, Action<string>> verbs);

        /// <summary>
        /// Splits at the first space only. For "menu a1 Flip X" it returns "menu" and sets rest to
        /// "a1 Flip X". A text with no space gives an empty rest.
        /// </summary>
        static string Word(string text, out string rest)
        {
            var parts = text.Trim().Split(new[] { ' ' }, 2);
            rest = parts.Length > 1 ? parts[1].Trim() : "";
            return parts[0];
        }
        /// <summary>
        /// A bad GUID becomes a canvas error, so it ends with exit code 2 instead of a format
        /// exception.
        /// </summary>
        static Guid Guid(string text) =>
            System.Guid.TryParse(text.Trim(), out Guid id) ? id : throw new HostException("\"" + text.Trim() + "\" is not a GUID");

        /// <summary>
        /// Register runs before Run is entered, so the resolve handler is in place before code that
        /// needs the plug-in assembly runs.
        /// </summary>
        public static int Main(string[] args)
        {
            Register();
            return Run(args);
        }
        /// <summary>
        /// Exit code 0 means success, 2 means a canvas mistake (HostException) and 1 means any
        /// other exception, shown with its inner message when it has one.
        /// </summary>
        static int Run(string[] args)
        {
            try
            {
                if (args.Length == 0) throw new HostException("usage: Example.exe list | Example.exe \"LINE\" \"LINE\" ... (README.md, Example)");
                var host = new Host(Console.Out);
                // "list" is treated as a command only when it is the sole argument. Otherwise
                // every argument is played as canvas lines.
                if (args.Length == 1 && args[0] == "list") host.List();
                else host.Play(args);
                return 0;
            }
            catch (HostException e) { Console.Error.WriteLine("error: " + e.Message); return 2; }
            catch (Exception e) { Console.Error.WriteLine("error: " + (e.InnerException ?? e).Message); return 1; }
        }

        /// <summary>The assembly info, the registered category icons and symbols, and every component.</summary>
        public void List()
        {
            // Info is the first assembly-info type found in the plug-in.
            Out.WriteLine("plug-in " + Info.Name + " version " + Info.AssemblyVersion + " by " + Info.AuthorName + " <" + Info.AuthorContact + ">, id " + Info.Id);
            // Each category is shown once, however many components share it.
            foreach (var category in Proxies.Select(p => p.Category).Distinct())
            {
                var icon = Instances.ComponentServer.GetCategoryIcon(category);
                var symbol = Instances.ComponentServer.GetCategorySymbolName(category);
                // A symbol of '\0' means no symbol is registered for the category.
                Out.WriteLine("category " + category + ": icon " + (icon == null ? "none" : icon.Width + "x" + icon.Height) + ", symbol " + (symbol == '\0' ? "none" : symbol.ToString()));
            }
            Out.WriteLine(Proxies.Count + " components (category > subcategory > name (nickname)):");
            // Components are sorted by category, then subcategory, then name, and hidden ones are
            // marked.
            foreach (var p in Proxies.OrderBy(p => p.Category).ThenBy(p => p.SubCategory).ThenBy(p => p.Name))
                Out.WriteLine("  " + p.Category + " > " + p.SubCategory + " > " + p.Name + " (" + p.NickName + ")" + (p.Exposure == GH_Exposure.hidden ? " hidden" : ""));
            foreach (var e in LoadErrors) Out.WriteLine("failed to load " + e);
        }

        /// <summary>Plays canvas lines (an argument may hold several), then solves and prints unless the last line did.</summary>
        public void Play(IEnumerable<string> lines)
        {
            string last = "";
            // One argument may carry several lines separated by '\n'. Lines are trimmed, and blank
            // lines and lines starting with "#" are skipped. The input "a = Foo\n# note\nsolve"
            // plays two lines.
            foreach (var line in lines.SelectMany(a => a.Split('\n')).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                Do(last = line);
            // When the last played line was exactly "solve", the verb has already solved and
            // printed, so the canvas is not printed twice.
            if (last != "solve") { Solve(); Print(); }
        }

        public void Do(string line)
        {
            var verb = Word(line, out string rest);
            Match m;
            // A verb runs only when the line does not look like "word =" or "word.". So "view =
            // Circle" places a component under the id "view" instead of running the view verb.
            if (verbs.TryGetValue(verb, out var action) && !Regex.IsMatch(line, @"^\w+(\s*=|\.)")) action(rest);
            else if ((m = Regex.Match(line, @"^(\w+)\s*=\s*ref\s+(.+)$")).Success) Reference(m.Groups[1].Value, m.Groups[2].Value);
            else if ((m = Regex.Match(line, @"^(\w+)\s*=\s*(.+)$")).Success) Place(m.Groups[1].Value, m.Groups[2].Value.Trim());
            else if ((m = Regex.Match(line, @"^(\w+)\.(.+?)\s*<-\s*(\w+)(?:\.(.+))?$")).Success) Wire(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Success ? m.Groups[4].Value.Trim() : null);
            else if ((m = Regex.Match(line, @"^(\w+)\.(.+?)\s*=(.*)$")).Success) Set(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
            else throw new HostException("cannot read the line \"" + line + "\"");
        }

        /// <summary>
        /// The duplicate check comes before the document is touched, so a rejected line leaves the
        /// canvas unchanged.
        /// </summary>
        void Add(string id, GH_DocumentObject obj)
        {
            if (ids.ContainsKey(id)) throw new HostException("the id " + id + " is already used");
            ids[id] = obj;
            Document.AddObject(obj, false);
        }

        /// <summary>Places a new instance of the component with that name or nickname under the id.</summary>
        public GH_Component Place(string id, string name)
        {
            // A match on the name wins over a match on the nickname, both ignoring case. Among
            // equal matches, the first proxy in load order wins.
            var proxy = Proxies.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Proxies.FirstOrDefault(p => string.Equals(p.NickName, name, StringComparison.OrdinalIgnoreCase));
            // This rejects both an unknown name (null) and a proxy that is not a component, such
            // as a parameter.
            if (!(proxy is GH_Component)) throw new HostException("unknown component \"" + name + "\" (Example.exe list shows them all)");
            // A fresh instance of the proxy's type is placed, and the proxy itself never enters a
            // document.
            var component = (GH_Component)Activator.CreateInstance(proxy.GetType());
            Add(id, component);
            return component;
        }

        /// <summary>Places a geometry parameter that references Rhino objects of the active document.</summary>
        public Param_Geometry Reference(string id, string guids)
        {
            // The nickname is the canvas id, and list access lets one parameter carry several
            // referenced objects.
            var param = new Param_Geometry { Name = "Geometry", NickName = id, Access = GH_ParamAccess.list };
            // Each GUID is checked first and then passed on as its string form. For "g = ref A;B",
            // both A and B must lead to geometry, or the line fails.
            if (!param.SetPersistentData(guids.Split(';').Select(g => (object)Guid(g).ToString()).ToArray()))
                throw new HostException("no geometry in the active Rhino document for " + guids);
            Add(id, param);
            return param;
        }

        public GH_DocumentObject Get(string id) =>
            ids.TryGetValue(id, out var obj) ? obj : throw new HostException("nothing is placed under the id \"" + id + "\"");

        /// <summary>
        /// Checks are made in this order: exact name, exact nickname, name ignoring case, nickname
        /// ignoring case. So an input whose nickname is exactly "a" wins over one whose name is
        /// "A".
        /// </summary>
        static IGH_Param Find(List<IGH_Param> ps, string name) =>
            ps.FirstOrDefault(p => p.Name == name) ?? ps.FirstOrDefault(p => p.NickName == name)
            ?? ps.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? ps.FirstOrDefault(p => string.Equals(p.NickName, name, StringComparison.OrdinalIgnoreCase));
        IGH_Param Param(string id, string name, bool input)
        {
            var obj = Get(id);
            // A parameter placed by Reference answers only when no output name is given, as in
            // "x.Geometry <- g".
            if (obj is IGH_Param floating && name == null) return floating;
            if (!(obj is GH_Component c)) throw new HostException(id + " is a parameter: wire it without an output name");
            var list = input ? c.Params.Input : c.Params.Output;
            // On a miss, the error lists every name with its nickname so the line can be
            // corrected.
            return Find(list, name?.Trim() ?? "") ?? throw new HostException(id + " (" + c.Name + ") has no " + (input ? "input" : "output") + " \"" + name
                + "\"; its " + (input ? "inputs" : "outputs") + ": " + string.Join(", ", list.Select(p => p.Name + " (" + p.NickName + ")")));
        }
        public IGH_Param Input(string id, string name) => Param(id, name, true);
        public IGH_Param Output(string id, string name) => Param(id, name, false);

        /// <summary>Sets an input's own data from text: items split by ";", branches by "|", geometry forms read.</summary>
        public void Set(string id, string input, string text)
        {
            // A custom preview's viewport filter (a Like pattern of viewport names), set as Grasshopper's preview settings do.
            if (input.Trim() == "ViewportFilter" && Get(id) is Grasshopper.Kernel.Components.GH_CustomPreviewComponent preview) { preview.ViewportFilter = text.Trim(); return; }
            // The input must be a persistent parameter for the cast. The new tree replaces the
            // input's own data as a whole.
            var param = Input(id, input);
            if (!((IGH_PersistentParam)param).SetPersistentData(Parse(text)))
                throw new HostException(id + "." + param.Name + ": cannot read \"" + text.Trim() + "\" as " + param.GetType().Name.Replace("Param_", ""));
        }

        /// <summary>
        /// Each wire adds one more source, so several wires into one input collect all their data.
        /// The source is looked up among outputs.
        /// </summary>
        public void Wire(string id, string input, string sourceId, string output) => Input(id, input).AddSource(Param(sourceId, output, false));

        public static GH_Structure<IGH_Goo> Parse(string text)
        {
            var tree = new GH_Structure<IGH_Goo>();
            // Blank text gives a tree with no branches. Otherwise "|" separates branches at paths
            // {0}, {1} and so on, and ";" separates items. So "1;2|3" puts "1" and "2" at {0} and
            // "3" at {1}, and empty items such as those in "1;;2" are dropped.
            var branches = text.Trim().Length == 0 ? new string[0] : text.Split('|');
            for (int b = 0; b < branches.Length; b++)
                tree.AppendRange(branches[b].Split(';').Select(i => i.Trim()).Where(i => i.Length > 0).Select(Item), new GH_Path(b));
            return tree;
        }

        /// <summary>line(x,y,z x,y,z) polyline(x,y,z ...) circle(x,y,z r) arc(x,y,z r degrees) surface(x,y,z x,y,z x,y,z) box(x,y,z x,y,z) mesh(x,y,z x,y,z); other text stays text.</summary>
        static IGH_Goo Item(string text)
        {
            // The whole item must be one form, in any letter case. Anything else goes in as text
            // for the parameter to convert.
            var m = Regex.Match(text, @"^(line|polyline|circle|arc|surface|box|mesh)\s*\((.*)\)$", RegexOptions.IgnoreCase);
            if (!m.Success) return new GH_String(text);
            var kind = m.Groups[1].Value.ToLowerInvariant();
            // Parts are separated by spaces, so each point must be written "x,y,z" without spaces
            // inside it.
            var parts = m.Groups[2].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A point with fewer than three numbers raises IndexOutOfRangeException, and a
                // non-number raises FormatException. Both lead to the error below, and numbers
                // after the third are ignored.
                Point3d P(string xyz) { var c = xyz.Split(',').Select(v => double.Parse(v, inv)).ToArray(); return new Point3d(c[0], c[1], c[2]); }
                // A circle or an arc uses only its first part as a point, because the parts after
                // it are the radius and the degrees.
                var pts = parts.Take(kind == "circle" || kind == "arc" ? 1 : parts.Length).Select(P).ToList();
                if (kind == "polyline" && pts.Count > 1) return new GH_Curve(new PolylineCurve(pts));
                if (kind == "circle" && parts.Length == 2) return new GH_Circle(new Circle(pts[0], double.Parse(parts[1], inv)));
                // Degrees become radians. "arc(0,0,0 5 90)" gives a radius-5 arc over the interval
                // 0..π/2.
                if (kind == "arc" && parts.Length == 3) return new GH_Arc(new Arc(new Circle(pts[0], double.Parse(parts[1], inv)), new Interval(0, double.Parse(parts[2], inv) * Math.PI / 180)));
                // The line p0→p2 is the rail and the line p0→p1 is the cross-section. The first
                // swept surface is taken, and an empty result fails through
                // IndexOutOfRangeException.
                if (kind == "surface" && pts.Count == 3) return new GH_Surface(new SweepOneRail().PerformSweep(new LineCurve(pts[0], pts[2]), new LineCurve(pts[0], pts[1]))[0]);
                if (pts.Count == 2 && kind == "line") return new GH_Line(new Line(pts[0], pts[1]));
                // The two points are opposite corners in any order, because the bounding box sorts
                // them.
                if (pts.Count == 2 && kind == "box") return new GH_Box(new Box(new BoundingBox(pts)));
                // One division per direction gives a box mesh with one face per side.
                if (pts.Count == 2 && kind == "mesh") return new GH_Mesh(Mesh.CreateFromBox(new BoundingBox(pts), 1, 1, 1));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
            // A wrong number of parts also lands here, as in "line(0,0,0)", which matches the form
            // but has one point.
            throw new HostException("cannot read the geometry \"" + text + "\"");
        }

        public void Solve() => Document.NewSolution(false);

        public static string Show(IGH_Goo goo)
        {
            // Geometry other than points gets its bounding box appended, and referenced geometry
            // gets its Rhino object id.
            if (goo == null) return "<null>";
            var text = goo.ToString();
            if (goo is IGH_GeometricGoo g && !(goo is GH_Point))
            {
                var b = g.Boundingbox;
                text += " box=" + Show(b.Min) + ".." + Show(b.Max);
            }
            if (goo is IGH_GeometricGoo r && r.IsReferencedGeometry) text += " ref " + r.ReferenceID;
            return text;
        }
        /// <summary>
        /// Values are rounded to six decimals, so 0.12345678 prints as 0.123457.
        /// </summary>
        static string Show(Point3d p) => string.Join(",", new[] { p.X, p.Y, p.Z }.Select(v => Math.Round(v, 6).ToString(inv)));

        /// <summary>Every placed object's outputs (each branch with its path), runtime messages and preview draw calls.</summary>
        public void Print()
        {
            foreach (var pair in ids)
            {
                var obj = pair.Value;
                var c = obj as GH_Component;
                Out.WriteLine(pair.Key + " = " + obj.Name + (c != null ? " (" + obj.NickName + ")" : " parameter"));
                // A component prints each of its outputs, and a parameter placed on its own prints
                // itself.
                foreach (var p in c != null ? c.Params.Output : new List<IGH_Param> { (IGH_Param)obj })
                {
                    var data = p.VolatileData;
                    if (data.PathCount == 0) Out.WriteLine("  " + p.Name + " (" + p.NickName + "): no data");
                    for (int i = 0; i < data.PathCount; i++)
                    {
                        var items = data.get_Branch(i).Cast<IGH_Goo>().Select(Show).ToList();
                        // The item count is shown only when it is not exactly one, for example
                        // "{0} [3]: a; b; c".
                        Out.WriteLine("  " + p.Name + " (" + p.NickName + ") " + data.get_Path(i) + (items.Count != 1 ? " [" + items.Count + "]" : "") + ": " + string.Join("; ", items));
                    }
                }
                // Messages are printed in a fixed order: errors, warnings, remarks, blank.
                foreach (var level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark, GH_RuntimeMessageLevel.Blank })
                    foreach (var message in obj.RuntimeMessages(level)) Out.WriteLine("  " + level + ": " + message);
                // Parameters and hidden components draw nothing.
                var draws = c == null || c.Hidden ? "" : Draw(c);
                if (draws.Length > 0) Out.WriteLine("  preview in " + Viewport.Name + ":");
                foreach (var line in draws.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)) Out.WriteLine("    " + line);
            }
        }

        /// <summary>The draw calls of a component's preview (wires, then meshes) in the host's viewport.</summary>
        public string Draw(GH_Component component)
        {
            // DisplayPipeline.Log is shared state. It is swapped for this writer during drawing
            // and restored in finally, even when drawing throws.
            var log = new StringWriter();
            var old = DisplayPipeline.Log;
            DisplayPipeline.Log = log;
            try
            {
                var args = new GH_PreviewArgs(Document, new DisplayPipeline(Viewport), Viewport);
                component.DrawViewportWires(args);
                component.DrawViewportMeshes(args);
            }
            catch (Exception e) { log.WriteLine("preview failed: " + e.Message); }
            finally { DisplayPipeline.Log = old; }
            return log.ToString();
        }

        /// <summary>Clicks a context-menu item; a modal dialog it opens is handed to Dialog.</summary>
        public void Click(string id, string text)
        {
            var obj = Get(id);
            using (var menu = new ToolStripDropDown())
            using (var timer = new Timer { Interval = 100 })
            {
                obj.AppendMenuItems(menu);
                // Only menu items count, so separators are skipped. Matching the text is exact and
                // case-sensitive.
                var items = menu.Items.OfType<ToolStripMenuItem>().ToList();
                var item = items.FirstOrDefault(i => i.Text == text)
                    ?? throw new HostException(id + " has no menu item \"" + text + "\"; its items: " + string.Join(", ", items.Select(i => i.Text)));
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    // The timer stops before the handler runs, so each modal dialog is handed over
                    // once.
                    if (dialog != null) { timer.Stop(); Dialog(dialog); }
                };
                timer.Start();
                // This line is written before the click, so any output from the click or the
                // dialog comes after it.
                Out.WriteLine("clicked " + id + " \"" + text + "\"");
                item.PerformClick();
            }
        }

        /// <summary>Writes the object through GH_IO as a .gh file holds it.</summary>
        public void Write(string id, string path)
        {
            var archive = new GH_Archive();
            // Read extracts the object from the same chunk name "Object".
            archive.AppendObject(Get(id), "Object");
            archive.WriteToFile(path, true, false);
            Out.WriteLine("wrote " + id + " to " + path);
        }

        /// <summary>Reads the object back from such a file (it solves again).</summary>
        public void Read(string id, string path)
        {
            var obj = Get(id);
            var archive = new GH_Archive();
            if (!archive.ReadFromFile(path) || !archive.ExtractObject(obj, "Object")) throw new HostException("cannot read " + id + " from " + path);
            // The object is expired so the next solve recomputes it from the state just read. Play
            // then solves at the end unless the last line was "solve".
            obj.ExpireSolution(false);
            Out.WriteLine("read " + id + " from " + path);
        }

        /// <summary>Bakes the component's preview (or output geometry) into the active document.</summary>
        public List<Guid> Bake(string id)
        {
            var component = Get(id) as GH_Component ?? throw new HostException(id + " is not a component");
            var baked = new List<Guid>();
            // The GUIDs of the new Rhino objects are collected, and the bake verb prints them
            // joined by "; ".
            component.BakeGeometry(RhinoDoc.ActiveDoc, null, baked);
            return baked;
        }
    }
}
