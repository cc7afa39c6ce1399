/*
 * Converts between Rhino objects and text or headless documents for Grasshopper components.
 * Stringify quotes values, and the JSON and CSV writers use it for ids, names and user strings.
 * ImportGeometry reads a file through a temporary headless document. CompileRhDoc builds a
 * headless document from goos and a parallel Attribute list, using the RhExtensions helpers.
 * VerifyPath resolves the folder a component writes to.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.IO;



namespace CORE.Grasshopper
{
	public static class GhExtensions
	{
	/// <summary>
	/// JSON mode escapes backslashes first, so the backslashes added later for quotes and control
	/// characters are not doubled again; CSV mode only doubles quotes. Null becomes an empty quoted
	/// string. Example: a"b gives "a\"b" in JSON mode and "a""b" in CSV mode.
	/// </summary>
	public static string Stringify(this string input, bool csv = false)
	{
		input = input ?? string.Empty;
		input = csv ? input.Replace("\"", "\"\"") : input.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
		return "\"" + input + "\"";
	}


	/// <summary>
	/// Emits a tab-indented object with id and name first, then one member per user string key.
	/// </summary>
	public static string ToJson(this Rhino.DocObjects.ObjectAttributes input)
	{
		var l = new List<string>();
		l.Add("\t\t" + "\"id\":" + input.ObjectId.ToString().Stringify());
	    l.Add("\t\t" + "\"name\":" + input.Name.Stringify());

		foreach(string key in input.GetUserStrings().Keys)
		{
			l.Add("\t\t" + key.Stringify() + ": " + input.GetUserString(key).Stringify());
		}
		return "\t{" + Environment.NewLine + string.Join("," + Environment.NewLine, l) + Environment.NewLine + "\t}"; 
	}

	/// <summary>
	/// Each element is wrapped in a new Attribute and serialized with its ToJson; the results are
	/// joined with commas inside brackets, so an empty list gives only the two bracket lines.
	/// </summary>
	public static string ToJson(this List<Attribute> data)
	{
	    var sb = new StringBuilder();
		sb.AppendLine("[");

	    var l = new List<string>();
	    foreach(var attrib in data)
	    {
		    var newAttrib = new Attribute(attrib);
		    l.Add(newAttrib.ToJson());
	    }
		sb.AppendLine(string.Join("," + Environment.NewLine, l));
		sb.AppendLine("]");
		return sb.ToString();
	}


	/// <summary>
	/// Columns are id, name, then each user string key in first-seen order across all objects.
	/// Example: object A with key x and object B with key y give header "id","name","x","y", and
	/// A's row ends with an empty cell.
	/// </summary>
	public static string ToCsv(this List<Attribute> data)
	{

	    var counter = data.Count;
	    var attribKeys = new List<string>();
	    var attribHeaders = new List<string>();
	    var attribDicts = new List<Dictionary<string,string>>();

	    var sb = new StringBuilder();

	    // Attrib keys that all objs should have
	    attribKeys.Add("id");
	    attribHeaders.Add("id".Stringify());
	    attribKeys.Add("name");
	    attribHeaders.Add("name".Stringify());

	    // Get a compiled list of all unique userstring keys 
	    foreach (var attrib in data)
	    {
	        var attribDict = new Dictionary<string, string>();
	        attribDict.Add("id", attrib.ObjectId.ToString());
	        attribDict.Add("name", attrib.Name);

	        foreach (var key in attrib.GetUserStrings().Keys)
	        {
		        // Indexer assignment rather than Add, so a user string named id or name overwrites
		        // the built-in value in that column instead of throwing.
		        attribDict[key] = attrib.GetUserString(key); // Create a dictionary for each object, to store their userstrings 

	            if (!attribKeys.Contains(key))
	            {
	                attribKeys.Add(key);
	                attribHeaders.Add(key.Stringify(true));
	            }
	        }
	        attribDicts.Add(attribDict);
	    }

	    // Create csv headers
	    sb.AppendLine(string.Join(",", attribHeaders));

	    // Convert all data to one big csv string
	    for (var i = 0; i < counter; i++)
	    {
			    var strings = new List<string>();
	            foreach (var key in attribKeys)
	            {
	                // A missing key yields an unquoted empty cell, keeping every row as wide as
	                // the header.
	                if (attribDicts[i].ContainsKey(key))
	                {
	                    strings.Add(attribDicts[i][key].Stringify(true));
	                }
	                else
	                {
	                    strings.Add("");
	                }
	            }
			    sb.AppendLine(string.Join(",", strings));
	    }

	    return sb.ToString();
	}


	public static void ImportGeometry(this string input, out List<GeometryBase> geometry, out List<Attribute> attributes)
	{
		// The document lives only for this call; geometry is duplicated so it stays usable after
		// the Dispose below.
		var doc = RhinoDoc.CreateHeadless(null);
		doc.Import(input);

		var l = new List<GeometryBase>();
		var atts = new List<Attribute>();

		foreach(var obj in doc.Objects)
		{
			if (obj.Geometry != null) l.Add(obj.Geometry.Duplicate());
			// Attributes are taken for every object but geometry only when non-null, so the two
			// output lists can differ in length.
			atts.Add(new Attribute(obj.Attributes));

		}
		doc.Dispose();
		geometry = l;
		attributes = atts;
	}


	public static RhinoDoc CompileRhDoc(this List<IGH_Goo> goos, List<Attribute> attributes)
	{
	    var goosCount = goos.Count;
	    var attributeCount = attributes.Count;
	    // Pads the caller's list in place with default Attributes so attributes[counter] exists
	    // for every goo; surplus attributes are ignored.
	    for (var i = attributeCount; i < goosCount; i++)
	        attributes.Add(new Attribute());

	    var counter = 0;

	    // Create new, empty RhDoc
	    var doc = RhinoDoc.CreateHeadless(null);

	    foreach (var goo in goos)
	    {
	        var attribute = new Attribute(attributes[counter]);

	        // Add Groups 
	        if (attribute.HasGroups)
	        {
	            var groups = attribute.Groups;
	            foreach (var group in groups)
	            {
	                if (group != "")
	                {
	                    if (!string.IsNullOrEmpty(group))
	                    {
	                        int r_groupIndex = 0;
	                        if (doc.Groups.GroupNames(false) != null)
	                        {
	                            if (!doc.Groups.GroupNames(false).Contains(group)) r_groupIndex = doc.Groups.Add(group);
	                        }
	                        else
	                        {
	                            r_groupIndex = doc.Groups.Add(group);
	                        }

	                        r_groupIndex = doc.Groups.FindName(group).Index;
	                        attribute.AddToGroup(r_groupIndex);
	                    }
	                }
	            }
	        }

	        // Handle required attribute bake automation
	        attribute = doc.AddMaterial(attribute);
	        // With AddMaterial above, these helpers write indexes and materials into the
	        // attribute, so they must run before the object is added.
	        attribute = doc.SetLayer(attribute);
	        attribute = doc.SetGroups(attribute);
	        attribute = doc.SetLineType(attribute);


	        // GeometryBase is tried first; geometry whose ObjectType has no case here is not
	        // added, and the struct casts below are not tried for it. Goos matching no cast are
	        // skipped.
	        if (goo.CastTo(out GeometryBase geo))
	        {
	            switch (geo.ObjectType)
	            {
	                case Rhino.DocObjects.ObjectType.Brep:
	                    doc.Objects.AddBrep((Brep) geo, attribute);
	                    break;
	                case Rhino.DocObjects.ObjectType.Curve:
	                    doc.Objects.AddCurve((Curve) geo, attribute);
	                    break;
	                case Rhino.DocObjects.ObjectType.Mesh:
	                    doc.Objects.AddMesh((Mesh) geo, attribute);
	                    break;
	                case Rhino.DocObjects.ObjectType.PointCloud:
	                    doc.Objects.AddPointCloud((PointCloud) geo, attribute);
	                    break;
	                case Rhino.DocObjects.ObjectType.SubD:
	                    doc.Objects.AddSubD((SubD) geo, attribute);
	                    break;
	                case Rhino.DocObjects.ObjectType.Surface:
	                    doc.Objects.AddSurface((Surface) geo, attribute);
	                    break;
	            }
	        }
	        else if (goo.CastTo(out Point3d pt))
	        {
	            doc.Objects.AddPoint(pt, attribute);
	        }
	        else if (goo.CastTo(out Circle circle))
	        {
	            doc.Objects.AddCircle(circle, attribute);
	        }
	        else if (goo.CastTo(out Arc arc))
	        {
	            doc.Objects.AddArc(arc, attribute);
	        }
	        else if (goo.CastTo(out Box box))
	        {
	            doc.Objects.AddBox(box, attribute);
	        }
	        else if (goo.CastTo(out Ellipse ellipse))
	        {
	            doc.Objects.AddEllipse(ellipse, attribute);
	        }
	        else if (goo.CastTo(out Extrusion extrusion))
	        {
	            doc.Objects.AddExtrusion(extrusion, attribute);
	        }
	        else if (goo.CastTo(out Line ln))
	        {
	            doc.Objects.AddLine(ln, attribute);
	        }
	        else if (goo.CastTo(out Polyline polyln))
	        {
	            doc.Objects.AddPolyline(polyln, attribute);
	        }
	        else if (goo.CastTo(out Rectangle3d rectangle))
	        {
	            doc.Objects.AddRectangle(rectangle, attribute);
	        }
	        else if (goo.CastTo(out Sphere sphere))
	        {
	            doc.Objects.AddSphere(sphere, attribute);
	        }

	        counter++;
	    }

		// Builds render meshes for every Brep object before the document is returned to the
		// caller, who owns it.
		RhinoObject.GetRenderMeshes(doc.Objects.GetObjectList(ObjectType.Brep), true, true);

	    return doc;
	}


	/// <summary>
	/// An empty folder resolves to the saved definition's directory, or to a fixed fallback folder
	/// when unsaved. A trailing backslash is added; a nonexistent folder raises a component error
	/// but is still returned.
	/// </summary>
	public static string VerifyPath(this GH_Component input, string folder)
	{
		var dir = folder;
		if (dir == string.Empty && input.OnPingDocument().FilePath == null)
		{
			dir = @"C:\Users\Public\Documents\";
		}
		else if (dir == string.Empty)
		{
			dir = System.IO.Path.GetDirectoryName(input.OnPingDocument().FilePath) + @"\";
		}

		if (dir[dir.Length - 1] != '\\') dir += @"\";

		if (!Directory.Exists(dir))
		{
			input.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided folder path does not exist. Please verify this is a valid path.");
		}
		return dir;
	}
	}
}
