/*
 * Applies Attribute settings to a Rhino document and its objects, plus small text and comparison
 * helpers for geometry. SetLayer, SetGroups, SetLineType and AddMaterial find or create the named
 * layer, group, linetype or render material, write the result into the Attribute and return that
 * same instance, so calls can be chained before an object is added. UpdateAttributes reuses them
 * to overlay flagged settings onto an existing object.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Linq;
using System.Drawing;
using RH = Rhino.Collections;
using RD = Rhino.Display;
using RG = Rhino.Geometry;
using RdR = Rhino.DocObjects.Tables;
using RI = Rhino.FileIO;
using RM = Rhino.Render;


namespace CORE.Grasshopper
{
	public static class RhExtensions
	{
		/// <summary>
		/// Starts from a duplicate of the object's current attributes and overwrites only
		/// properties whose Has flag is set; user strings are merged, so unmentioned keys keep
		/// their values.
		/// </summary>
		public static ObjRef UpdateAttributes(this RhinoDoc input, Guid guid, Attribute attribute)
		{
			var obj = new ObjRef(input, guid);
			var attr = obj.Object().Attributes.Duplicate();

			// Set Layer info
			if (attribute.HasLayer)
			{
				// A missing layer is created black before its index is read; the lookup here is by
				// name, not full path.
				if (input.Layers.FindName(attribute.LayerName) == null) input.Layers.Add(attribute.LayerName, System.Drawing.Color.Black);
				attr.LayerIndex = input.Layers.FindName(attribute.LayerName).Index; // Index for speed, seen earlier
			}
			if (attribute.HasName) attr.Name = attribute.Name;
			foreach (var key in attribute.GetUserStrings().Keys)
			{
				attr.SetUserString(key, attribute.GetUserStrings()[key]);
			}

			if (attribute.HasStrokeColor)
			{
				attr.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
				attr.PlotColor = attribute.StrokeColor;
			}
			if (attribute.HasStrokeWeight)
			{
				attr.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
				attr.PlotWeight = attribute.StrokeWeight;
			}
			if (attribute.HasObjectColor)
			{
				attr.ColorSource = ObjectColorSource.ColorFromObject;
				attr.ObjectColor = attribute.ObjColor;
			}
			if (attribute.HasStrokePattern) { attr.LinetypeIndex = input.SetLineType(attribute).LinetypeIndex; attr.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject; }
			if (attribute.HasMaterial) attr.RenderMaterial = input.AddMaterial(attribute).RenderMaterial;

			// Update Obj
			input.Objects.ModifyAttributes(guid, attr, true);
			obj.Object().CommitChanges();

			return obj;
		}


		/// <summary>
		/// Reuses the first render material named LayerMaterialName, otherwise converts
		/// LayerMaterial and adds it; either way it goes on the layer at attribute.LayerIndex.
		/// </summary>
		public static Attribute AddLayerMaterial(this RhinoDoc doc, Attribute attribute)
		{
			var matName = attribute.LayerMaterialName;
			if (attribute.HasLayerMaterial)
			{
				var toAdd = true;
				foreach (var rdrMat in doc.RenderMaterials)
				{
					if (rdrMat.Name == matName)
					{
						doc.Layers[attribute.LayerIndex].RenderMaterial = rdrMat;
						toAdd = false;
						break;
					}
				}
				if (toAdd)
				{
					var mat = attribute.LayerMaterial;
					var rdrMat = RM.RenderMaterial.FromMaterial(mat, doc);
					doc.RenderMaterials.Add(rdrMat);
					doc.Layers[attribute.LayerIndex].RenderMaterial = rdrMat;
				}
			}
			return attribute;
		}



		/// <summary>
		/// Matching is by exact, case-sensitive name, so attributes sharing a MaterialName share
		/// the first material created, whatever their colors.
		/// </summary>
		public static Attribute AddMaterial(this RhinoDoc doc, Attribute attribute)
		{
			var matName = attribute.MaterialName;
			if (attribute.HasMaterial)
			{
				var toAdd = true;
				foreach (var rdrMat in doc.RenderMaterials)
				{
					if (rdrMat.Name == matName)
					{
						attribute.RenderMaterial = rdrMat;
						toAdd = false;
						break;
					}
				}
				if (toAdd)
				{
					var mat = attribute.ToRhinoMaterial();
					var rdrMat = RM.RenderMaterial.FromMaterial(mat, doc);
					doc.RenderMaterials.Add(rdrMat);
					attribute.RenderMaterial = rdrMat;
				}
			}
			return attribute;
		}


		public static Rhino.DocObjects.Material ToRhinoMaterial(this Attribute attribute)
		{
			var mat = new Rhino.DocObjects.Material();
			mat.Name = attribute.MaterialName;
			mat.DiffuseColor = attribute.Diffuse;
			mat.EmissionColor = attribute.Emissive;
			// Legacy diffuse and emission are set first; ToPhysicallyBased must run before the
			// PhysicallyBased fields are written.
			mat.ToPhysicallyBased();
			mat.PhysicallyBased.BaseColor = new Rhino.Display.Color4f(attribute.Diffuse);
			mat.PhysicallyBased.Opacity = attribute.Opacity;
			mat.PhysicallyBased.Roughness = attribute.Roughness;
			mat.PhysicallyBased.Metallic = attribute.Metalness;
			mat.PhysicallyBased.Emission = new Rhino.Display.Color4f(attribute.Emissive);
			return mat;
		}

		/// <summary>
		/// Only flagged properties are written; others keep the layer's current values.
		/// </summary>
		public static void UpdateLayer(this RhinoDoc doc, Attribute attribute, int index)
		{
			// This is a layer clean to maintain how previous Urbdata behaved
			if (attribute.HasLayerDisplayColor) doc.Layers[index].Color = attribute.LayerDisplayColor;
			if (attribute.HasLayerIsVisible) doc.Layers[index].IsVisible = attribute.LayerVisible;
			if (attribute.HasLayerIsLocked) doc.Layers[index].IsLocked = attribute.LayerLocked;
			if (attribute.HasLayerPlotColor) doc.Layers[index].PlotColor = attribute.LayerPlotColor;
			if (attribute.HasLayerPlotWeight) doc.Layers[index].PlotWeight = attribute.LayerPlotWeight;

			if (attribute.HasLayerMaterial) doc.AddLayerMaterial(attribute);
		}

		/// <summary>
		/// A path such as A::B::C is walked level by level: A is found or added at the root, then
		/// A::B is searched and, if missing, B is added under A, and so on; only the deepest layer
		/// gets UpdateLayer. An empty name maps to the current layer, and an existing full path is
		/// used unchanged.
		/// </summary>
		public static Attribute SetLayer(this RhinoDoc doc, Attribute attribute)
		{

			if (attribute.HasLayer)
			{
				var index = doc.Layers.FindByFullPath(attribute.LayerName, -1);
				var rLayer = doc.Layers[index];
				if (index < 0) { // Then the desired layer name is not present in the layer table, so we must add it
							     // Goal of this if case is to attribute to an existing layer or make a new nested layer structure

					if (attribute.LayerName == "")
					{
						attribute.LayerIndex = doc.Layers.CurrentLayerIndex;
					}
					else
					{
						var nLayerList = attribute.LayerName.Split(new[] { "::" }, StringSplitOptions.None).ToList();
						var currentLayerName = nLayerList[0];
						index = doc.Layers.FindByFullPath(currentLayerName, -1);
						if (index < 0) index = doc.Layers.Add(currentLayerName, Color.Black);

				        nLayerList.RemoveAt(0);
				        
				        foreach (var layerName in nLayerList)
				        {
					        currentLayerName += "::" + layerName;
				            var subIndex = doc.Layers.FindByFullPath(currentLayerName, -1); // Case sensitive
				            if (subIndex < 0)
				            {
				                subIndex = doc.Layers.Add(layerName, Color.Black);
				                doc.Layers[subIndex].ParentLayerId = doc.Layers[index].Id;
				            }
					        index = subIndex;
						}

						doc.UpdateLayer(attribute, index);
						attribute.LayerIndex = index;
					}


				}

				else
				{
					attribute.LayerIndex = rLayer.Index;
				} // can used attribute.LayerIndex instead to avoid overhead, but this way may be more robust 
			}

			return attribute;
		}

		public static Attribute SetLineType(this RhinoDoc doc, Attribute attribute)
		{
			if (attribute.HasStrokePattern)
			{
				var name = attribute.StrokePattern;
				// Commas become underscores behind a fixed prefix, so a pattern 1,0.5 gives the
				// prefix plus 1_0.5 and equal patterns share one linetype.
				name = "LORVELOR-" + name.Replace(',', '_');

				var lType = doc.Linetypes.FindName(name);
				if (lType.Index == -1)
				{
					var pattern = new Linetype();
					pattern.Default();
					pattern.Name = name;

					var index = doc.Linetypes.Add(pattern);
					// The entry is fetched back from the table by index so segments are set and
					// committed on the stored linetype.
					pattern = doc.Linetypes.FindIndex(index);
					pattern.SetSegments(attribute.StrokePatternList);
					pattern.CommitChanges();
				}

				attribute.LinetypeIndex = doc.Linetypes.FindName(name).Index;
				attribute.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
			}

			return attribute;
		}

		/// <summary>
		/// Each non-empty name is added only when absent from GroupNames, then found by name, so
		/// the attribute joins one group per distinct name.
		/// </summary>
		public static Attribute SetGroups(this RhinoDoc doc, Attribute attribute)
		{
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
			return attribute;
		}

		/// <summary>
		/// Rounds each component to digits places and joins them with spaces in the current
		/// culture's format; (1.234567, 0, -2) gives "1.23457 0 -2". Midpoints use banker's
		/// rounding.
		/// </summary>
		public static string ToArrStr(this Vector3d vector, int digits = 5)
		{
			return Math.Round(vector.X, digits).ToString() + " "
			     + Math.Round(vector.Y, digits).ToString() + " "
			     + Math.Round(vector.Z, digits).ToString();

		}

		/// <summary>
		/// Float components widen to double before rounding.
		/// </summary>
		public static string ToArrStr(this Vector3f vector, int digits = 5)
		{
			return Math.Round(vector.X, digits).ToString() + " "
			     + Math.Round(vector.Y, digits).ToString() + " "
			     + Math.Round(vector.Z, digits).ToString();

		}

		public static string ToArrStr(this Point3d point, int digits = 5)
		{
			return Math.Round(point.X, digits).ToString() + " "
			     + Math.Round(point.Y, digits).ToString() + " "
			     + Math.Round(point.Z, digits).ToString();
		}

		public static string ToArrStr(this Point3f point, int digits = 5)
		{
			return Math.Round(point.X, digits).ToString() + " "
			     + Math.Round(point.Y, digits).ToString() + " "
			     + Math.Round(point.Z, digits).ToString();
		}

		/// <summary>
		/// Duplicates when both endpoints match within the inclusive tolerance in the same or
		/// reversed direction; (0,0,0)-(1,0,0) and (1,0,0)-(0,0,0) match at zero tolerance.
		/// </summary>
		public static bool AreDuplicates(this Line lineOne, Line lineTwo, double tolerance)
		{
		    if (lineOne.PointAt(0).DistanceTo(lineTwo.PointAt(0)) <= tolerance && lineOne.PointAt(1).DistanceTo(lineTwo.PointAt(1)) <= tolerance) return true;
		    else if (lineOne.PointAt(0).DistanceTo(lineTwo.PointAt(1)) <= tolerance && lineOne.PointAt(1).DistanceTo(lineTwo.PointAt(0)) <= tolerance) return true;
		    else return false;
		}
	}
}
