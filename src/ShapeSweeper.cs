/*
 * Builds solid steel members by sweeping cross-section outlines along a rail curve. A section name
 * is first matched against the imperial and metric steel catalog tables, and the matching family's
 * drawing routine traces the profile in the XY plane at model-unit scale. The drawing routines
 * also shift the profile so the chosen justification anchor sits at the origin. If no catalog name
 * matches, a closed planar user curve is recentred on its centroid instead. Each outline is then
 * placed on a plane at the rail start, turned by the beam rotation and swept along the rail, one
 * sweep result per outline. All drawing routines add to the caller's curve list, which the sweep
 * step later reads.
 */
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Holds no state; every method works only on its arguments and on the static SteelCatalog
    /// tables, so one instance can serve any number of calls.
    /// </summary>
    public class ShapeSweeper
    {
        public ShapeSweeper()
        { }

        /// <summary>
        /// Fills localCurves with section outlines, moves them onto the member's start plane and
        /// sweeps each one along ghCurve. It returns one Brep array per outline, in the order of
        /// localCurves. Curves already in the list before the call are transformed and swept too,
        /// because the list is appended to and never cleared. With no rail the list comes back
        /// empty, but the outlines are still transformed. isLLShape is true only when the
        /// double-angle branch ran.
        /// </summary>
        public List<Brep[]> GenerateBrep(GH_Curve ghCurve, int shapeType, string sectionName, Curve sectionCurve, int justification, int beamRotation, GH_Plane rotationPlane, GH_Plane alignPlane, ref List<Curve> localCurves, ref bool isLLShape, ref Plane debugPlane, ref List<Curve> debugLocalCurves)
        {
            // Reset first so a value left over from an earlier call never survives into this one.
            isLLShape = false;
            int shapeTypeIndex = -1;
            // FindShape walks the families in a fixed order, so a name stored in two families
            // resolves to the first one checked; on a miss the index is -1 and the custom-curve
            // branch is tried.
            bool isCatalogSection = FindShape(sectionName, out shapeTypeIndex);
            List<Brep[]> ShapesBrepList = new List<Brep[]>();

            // A catalog name takes precedence: when it matches, sectionCurve is ignored even if it
            // is supplied.
            if (isCatalogSection)
            {
                switch (shapeTypeIndex)
                {
                    // Each case repeats one pattern: try the imperial table, and if that fails
                    // read the metric table and mark the values as metric. That flag later makes
                    // GetConversionFactor treat the stored numbers as millimetres.
                    case (int)SteelCatalog.ShapeType.WShape:
                        bool isMetric = false;
                        WShape wshape;
                        if (!SteelCatalog.myWShapes.TryGetValue(sectionName, out wshape))
                        {
                            // FindShape already saw the name in one of the two tables, so when the
                            // imperial lookup fails the metric one is the table that holds it.
                            SteelCatalog.myWShapesMetric.TryGetValue(sectionName, out wshape);
                            isMetric = true;
                        }

                        // W, M and HP sections share one I-profile routine because they use the
                        // same dimension fields.
                        DrawWShapeMShapeHPShape(wshape, justification, ref localCurves, isMetric);

                        break;
                    case (int)SteelCatalog.ShapeType.WTShape:
                        isMetric = false;
                        WTShape wtshape;
                        if (!SteelCatalog.myWTShapes.TryGetValue(sectionName, out wtshape))
                        {
                            SteelCatalog.myWTShapesMetric.TryGetValue(sectionName, out wtshape);
                            isMetric = true;
                        }

                        DrawWTShapeMTShape(wtshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.STShape:
                        isMetric = false;
                        STShape stshape;
                        if (!SteelCatalog.mySTShapes.TryGetValue(sectionName, out stshape))
                        {
                            SteelCatalog.mySTShapesMetric.TryGetValue(sectionName, out stshape);
                            isMetric = true;
                        }

                        DrawSTShape(stshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.SShape:
                        isMetric = false;
                        SShape sshape;
                        if (!SteelCatalog.mySShapes.TryGetValue(sectionName, out sshape))
                        {
                            SteelCatalog.mySShapesMetric.TryGetValue(sectionName, out sshape);
                            isMetric = true;
                        }

                        DrawSShape(sshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.Pipe:
                        isMetric = false;
                        Pipe pipe;
                        if (!SteelCatalog.myPipes.TryGetValue(sectionName, out pipe))
                        {
                            SteelCatalog.myPipesMetric.TryGetValue(sectionName, out pipe);
                            isMetric = true;
                        }

                        DrawHSSPipePipe(pipe, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.MTShape:
                        isMetric = false;
                        MTShape mtshape;
                        if (!SteelCatalog.myMTShapes.TryGetValue(sectionName, out mtshape))
                        {
                            SteelCatalog.myMTShapesMetric.TryGetValue(sectionName, out mtshape);
                            isMetric = true;
                        }

                        DrawWTShapeMTShape(mtshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.MShape:
                        isMetric = false;
                        MShape mshape;
                        if (!SteelCatalog.myMShapes.TryGetValue(sectionName, out mshape))
                        {
                            SteelCatalog.myMShapesMetric.TryGetValue(sectionName, out mshape);
                            isMetric = true;
                        }

                        DrawWShapeMShapeHPShape(mshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.MCChannel:
                        isMetric = false;
                        MCChannel mcchannel;
                        if (!SteelCatalog.myMCChannels.TryGetValue(sectionName, out mcchannel))
                        {
                            SteelCatalog.myMCChannelsMetric.TryGetValue(sectionName, out mcchannel);
                            isMetric = true;
                        }

                        DrawCChannelMCChannel(mcchannel, justification, ref localCurves, isMetric);
                        break;
                    // The double-angle family is drawn as two separate angle outlines, so this
                    // case adds two curves and two sweeps to the result.
                    case (int)SteelCatalog.ShapeType.LLShape:
                        isMetric = false;
                        LLShape llshape;
                        if (!SteelCatalog.myLLShapes.TryGetValue(sectionName, out llshape))
                        {
                            SteelCatalog.myLLShapesMetric.TryGetValue(sectionName, out llshape);
                            isMetric = true;
                        }

                        DrawLLShape(llshape, justification, ref localCurves, isMetric);
                        // Set after drawing so callers can tell that the two curves in localCurves
                        // belong to one member.
                        isLLShape = true;
                        break;
                    case (int)SteelCatalog.ShapeType.HSSPipe:
                        isMetric = false;
                        HSSPipe hsspipe;
                        if (!SteelCatalog.myHSSPipes.TryGetValue(sectionName, out hsspipe))
                        {
                            SteelCatalog.myHSSPipesMetric.TryGetValue(sectionName, out hsspipe);
                            isMetric = true;
                        }

                        DrawHSSPipePipe(hsspipe, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.HSSTube:
                        isMetric = false;
                        HSSTube hsstube;
                        if (!SteelCatalog.myHSSTubes.TryGetValue(sectionName, out hsstube))
                        {
                            // Tubes have a third table checked between the imperial and metric
                            // ones; isMetric becomes true only when both non-metric tables miss.
                            if (!SteelCatalog.myHSSTubesDecimal.TryGetValue(sectionName, out hsstube))
                            {
                                SteelCatalog.myHSSTubesMetric.TryGetValue(sectionName, out hsstube);
                                isMetric = true;
                            }
                        }

                        DrawHSSTube(hsstube, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.HPShape:
                        isMetric = false;
                        HPShape hpshape;
                        if (!SteelCatalog.myHPShapes.TryGetValue(sectionName, out hpshape))
                        {
                            SteelCatalog.myHPShapesMetric.TryGetValue(sectionName, out hpshape);
                            isMetric = true;
                        }

                        DrawWShapeMShapeHPShape(hpshape, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.CChannel:
                        isMetric = false;
                        CChannel cchannel;
                        if (!SteelCatalog.myCChannels.TryGetValue(sectionName, out cchannel))
                        {
                            SteelCatalog.myCChannelsMetric.TryGetValue(sectionName, out cchannel);
                            isMetric = true;
                        }

                        DrawCChannelMCChannel(cchannel, justification, ref localCurves, isMetric);
                        break;
                    case (int)SteelCatalog.ShapeType.Angle:
                        isMetric = false;
                        Angle angle;
                        if (!SteelCatalog.myAngles.TryGetValue(sectionName, out angle))
                        {
                            SteelCatalog.myAnglesMetric.TryGetValue(sectionName, out angle);
                            isMetric = true;
                        }

                        DrawAngle(angle, justification, ref localCurves, isMetric);
                        break;

                }
            }
            else if (sectionCurve != null)
            {
                // Work on a copy so the caller's curve is left untouched by the transform and
                // translation below.
                Curve sectionCrv = sectionCurve.DuplicateCurve();
                Plane sectionCrvPlane;
                // Only a closed planar curve is used; anything else adds no outline, and with no
                // other curves in the list the result is an empty list.
                if (sectionCrv.TryGetPlane(out sectionCrvPlane) && sectionCrv.IsClosed)
                {
                    // Maps the curve's own plane onto WorldXY so the outline lies in the same
                    // local space as the catalog profiles before placement.
                    Transform sectionTransform = Transform.PlaneToPlane(sectionCrvPlane, Plane.WorldXY);
                    sectionCrv.Transform(sectionTransform);

                    // Moving the area centroid to the origin makes custom sections sweep about
                    // their centroid; the justification input is not used on this path.
                    AreaMassProperties areaMass = AreaMassProperties.Compute(sectionCrv);
                    Point3d centroid = areaMass.Centroid;
                    Vector3d vector = Plane.WorldXY.Origin - centroid;
                    sectionCrv.Translate(vector);
                    localCurves.Add(sectionCrv);
                }
            }

            // Without a rail the start plane stays WorldXY unless alignPlane or rotationPlane
            // replaces it below.
            Curve railCurve = null;
            Plane alignmentPlane = Plane.WorldXY;
            if (ghCurve != null)
            {
                railCurve = ghCurve.Value;
                // The plane normal is the reversed start tangent; the Plane(point, normal)
                // constructor picks the X axis itself, so the outline's in-plane orientation
                // before the alignment steps depends on that choice.
                Vector3d tangent = railCurve.TangentAtStart;
                tangent.Reverse();
                alignmentPlane = new Plane(railCurve.PointAtStart, tangent);
            }

            // alignPlane wins over rotationPlane; rotationPlane is read only when alignPlane is
            // null.
            if (alignPlane != null)
            {
                if (railCurve != null)
                {
                    // A copy of the alignment plane is moved to the rail start so both planes pass
                    // through the same point and their intersection line runs through it.
                    Plane alignPlaneValue = new Plane(alignPlane.Value);
                    Vector3d vector = railCurve.PointAtStart - alignPlaneValue.Origin;
                    Transform trans = Transform.Translation(vector);
                    alignPlaneValue.Transform(trans);

                    Line intersectionLine = new Line();
                    // The intersection line lies in the start plane, so its direction is the
                    // in-plane direction the X axis should turn to.
                    bool intersects = Intersection.PlanePlane(alignmentPlane, alignPlaneValue, out intersectionLine);

                    Vector3d Yd = intersects ? intersectionLine.PointAt(0) - intersectionLine.PointAt(1) : alignmentPlane.XAxis; // a parallel plane leaves the start plane as it is
                    // VectorAngle returns an unsigned angle between 0 and pi, so the rotation
                    // below may turn the X axis the wrong way; the check after it corrects that.
                    double angle = Vector3d.VectorAngle(new Vector3d(alignmentPlane.XAxis.X, alignmentPlane.XAxis.Y, alignmentPlane.XAxis.Z), Yd);

                    // Rotates about the plane's own normal, keeping the plane perpendicular to the
                    // rail while turning its X axis.
                    alignmentPlane.Rotate(angle, alignmentPlane.ZAxis);

                    Yd.Unitize();
                    Vector3d axisx = alignmentPlane.XAxis;
                    axisx.Unitize();

                    // Coordinates are compared after rounding to 6 decimals, so tiny floating
                    // differences still count as a match and no second rotation happens.
                    if (Math.Round(Yd.X, 6) == Math.Round(axisx.X, 6) && Math.Round(Yd.Y, 6) == Math.Round(axisx.Y, 6) && Math.Round(Yd.Z, 6) == Math.Round(axisx.Z, 6))
                    {
                    }
                    else
                    {
                        // Undoes the first turn and applies the opposite one: total turn is angle
                        // + (2pi - 2angle) = 2pi - angle, the same as -angle. For example, with
                        // angle 30 degrees, a +30 turn that misses the target becomes a net -30
                        // turn.
                        alignmentPlane.Rotate(2 * Math.PI - angle - angle, alignmentPlane.ZAxis);
                    }

                    // When the Y axis points downward the plane is spun half a turn so the
                    // profile's top, drawn along +Y, ends up facing world +Z.
                    if (alignmentPlane.YAxis.Z < 0)
                    {
                        alignmentPlane.Rotate(Math.PI, alignmentPlane.ZAxis);
                    }
                }
                else
                {
                    // With no rail there is nothing to align against, so the supplied plane is
                    // used as it is.
                    alignmentPlane = alignPlane.Value;
                }
            }
            else if (rotationPlane != null)
            {
                // rotationPlane is taken whole, including its origin, as the placement plane.
                alignmentPlane = rotationPlane.Value;
            }

            // Maps WorldXY onto the start plane, so the local origin, where each drawing routine
            // put the justification anchor, lands on the plane origin, which is the rail start
            // when a rail exists.
            Transform instanceTransform = Transform.PlaneToPlane(Plane.WorldXY, alignmentPlane);
            // Every curve in the list gets the same placement, so multi-curve sections keep their
            // relative positions.
            for (int c = 0; c < localCurves.Count; c++)
            {
                localCurves[c].Transform(instanceTransform);
                // beamRotation is in degrees and is turned into radians about the start plane's
                // normal through its origin; for example 90 becomes pi/2.
                localCurves[c].Rotate((Math.PI * beamRotation) / 180, alignmentPlane.ZAxis, alignmentPlane.Origin);
                // Without a rail the outlines are placed but no sweep is made, so the returned
                // list stays empty.
                if (railCurve != null)
                {
                    SweepOneRail sweep = new SweepOneRail();
                    // Tolerances come from the active document; with no document open the sweep
                    // falls back to 1 degree and 0.001 units.
                    sweep.AngleToleranceRadians = RhinoDoc.ActiveDoc?.ModelAngleToleranceRadians ?? RhinoMath.ToRadians(1);
                    sweep.SweepTolerance = RhinoDoc.ActiveDoc?.ModelAbsoluteTolerance ?? 0.001;
                    // An open sweep is requested, so the rail's end is not joined back to its
                    // start.
                    sweep.ClosedSweep = false;
                    // Each outline is swept on its own, so a tube or pipe made of two halves gives
                    // two entries in the result rather than one joined solid.
                    Brep[] shapeBrep = sweep.PerformSweep(railCurve, localCurves[c]);
                    ShapesBrepList.Add(shapeBrep);
                }
            }

            // Entries follow localCurves order; a failed sweep still adds whatever array
            // PerformSweep returned.
            return ShapesBrepList;
        }

        /// <summary>
        /// Returns the factor that turns catalog values into the active document's model units.
        /// Catalog values are treated as inches unless isMetric is set, in which case they are
        /// treated as millimetres.
        /// </summary>
        private double GetConversionFactor(bool isMetric)
        {
            double conversionFactor = 1;
            // With no active document the factor stays 1 for both inch and metric data, so numbers
            // pass through as stored.
            if (RhinoDoc.ActiveDoc != null)
            {
                // The checks are independent ifs, and at most one unit can match; units not listed
                // here, including inches, leave the factor at 1.
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Microinches)
                    conversionFactor = 1000000; // inches to microinches
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Mils)
                    conversionFactor = 1000; // inches to mils
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Feet)
                    conversionFactor = 0.0833333; // inches to feet
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Yards)
                    conversionFactor = 0.0277778; // inches to yards
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Miles)
                    conversionFactor = 1.58E-05; // inches to miles
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Parsecs)
                    conversionFactor = 8.23158 * Math.Pow(10, -19); // inches to parsecs
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Angstroms)
                    conversionFactor = 2.54E+08; // inches to angstroms
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Nanometers)
                    conversionFactor = 2.54E+07; // inches to nanometers
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Microns)
                    conversionFactor = 25400; // inches to microns
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Millimeters)
                    conversionFactor = 25.4; // inches to millimeters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Centimeters)
                    conversionFactor = 2.54; // inches to centimeters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Decimeters)
                    conversionFactor = 0.254; // inches to decimeters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Meters)
                    conversionFactor = 0.0254; // inches to meters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Dekameters)
                    conversionFactor = 0.00254; // inches to dekameters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Hectometers)
                    conversionFactor = 0.000254; // inches to hectometers
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Kilometers)
                    conversionFactor = 2.54E-05; // inches to kilometers
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Megameters)
                    conversionFactor = 2.54E-08; // inches to megameters
                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Gigameters)
                    conversionFactor = 2.54E-11; // inches to gigameters

                // The millimetre case is handled by scaling the inch factor by inches per
                // millimetre. For example, in a Millimeters model 25.4 * 0.0393701 is about 1.0,
                // so a 10 mm plate stays about 10; in a Meters model the factor becomes about
                // 0.001.
                if (isMetric == true)
                {
                    conversionFactor = conversionFactor * 0.0393701; // millimeters to inches
                }
            }

            return conversionFactor;
        }

        /// <summary>
        /// Draws the I-profile used for W, M and HP sections as one closed 16-vertex polyline, with
        /// the bottom-left flange corner at the origin. It then moves it so the chosen
        /// justification anchor sits at the origin and adds it to curves. It returns true on
        /// success.
        /// </summary>
        private bool DrawWShapeMShapeHPShape(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                // Every value is rounded to 6 decimals both before and after unit conversion, so
                // converted coordinates carry at most six decimals.
                int r = 6;
                double shapeFlangeThickness = Math.Round(Shape.TF, r);// Flange Thickness
                double shapeWebThickness = Math.Round(Shape.TW, r);//Web thickness
                double shapeFlangeWidth = Math.Round(Shape.BF, r);// Flange Width
                double shapeKDist = Math.Round(Shape.K1, r);// K at Top&Bottom Side
                double shapeKDESDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom

                double shapeDepth = Math.Round(Shape.D, r);// Depth of Beam

                //metric values
                double conversionFactor = GetConversionFactor(isMetric);

                // Converted in place; everything after this line is in model units.
                shapeFlangeThickness = Math.Round(shapeFlangeThickness * conversionFactor, r);
                shapeWebThickness = Math.Round(shapeWebThickness * conversionFactor, r);
                shapeFlangeWidth = Math.Round(shapeFlangeWidth * conversionFactor, r);
                shapeKDist = Math.Round(shapeKDist * conversionFactor, r);
                shapeKDESDist = Math.Round(shapeKDESDist * conversionFactor, r);
                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);

                // xH is the web centreline and yH half the web thickness, so the web faces sit at
                // xH - yH and xH + yH; yHMid is the mid-depth used by the middle anchors.
                double xH = Math.Round(shapeFlangeWidth / 2, r);
                double yH = Math.Round(shapeWebThickness / 2, r);
                double yHMid = Math.Round(shapeDepth / 2, r);

                // Points run from the bottom-left corner up the left side of the bottom flange,
                // along the web's left face, over the top flange and back down the right side.
                Point3d pt1 = new Point3d(0, 0, 0);
                Point3d pt2 = new Point3d(0, shapeFlangeThickness, 0);
                // The web-to-flange transition is a straight chamfer from the flange face, K1 from
                // the centreline, to the web face at height KDES, not an arc.
                Point3d pt3 = new Point3d(xH - shapeKDist, shapeFlangeThickness, 0);
                Point3d pt4 = new Point3d(xH - yH, shapeKDESDist, 0);
                Point3d pt5 = new Point3d(xH - yH, shapeDepth - shapeKDESDist, 0);
                Point3d pt6 = new Point3d(xH - shapeKDist, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt7 = new Point3d(0, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt8 = new Point3d(0, shapeDepth, 0);
                Point3d pt9 = new Point3d(shapeFlangeWidth, shapeDepth, 0);
                Point3d pt10 = new Point3d(shapeFlangeWidth, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt11 = new Point3d(xH + shapeKDist, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt12 = new Point3d(xH + yH, shapeDepth - shapeKDESDist, 0);
                Point3d pt13 = new Point3d(xH + yH, shapeKDESDist, 0);
                Point3d pt14 = new Point3d(xH + shapeKDist, shapeFlangeThickness, 0);
                Point3d pt15 = new Point3d(shapeFlangeWidth, shapeFlangeThickness, 0);
                Point3d pt16 = new Point3d(shapeFlangeWidth, 0, 0);
                // Nine anchors on the profile's bounding box: top, middle and bottom rows crossed
                // with left, centre and right columns.
                Point3d ptTL = new Point3d(pt8);
                Point3d ptTM = new Point3d(xH, shapeDepth, 0);
                Point3d ptTR = new Point3d(pt9);
                Point3d ptML = new Point3d(0, yHMid, 0);
                Point3d ptMM = new Point3d(xH, yHMid, 0);
                Point3d ptMR = new Point3d(shapeFlangeWidth, yHMid, 0);
                Point3d ptBL = new Point3d(pt1);
                Point3d ptBM = new Point3d(xH, 0, 0);
                Point3d ptBR = new Point3d(pt16);

                // pt1 is repeated at the end so PolylineCurve builds a closed outline, which the
                // sweep needs for a solid.
                Point3d[] pts = new Point3d[17] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10, pt11, pt12, pt13, pt14, pt15, pt16, pt1 };
                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                // A justification value outside the nine cases leaves shift at the origin, so the
                // curve is not moved and behaves like bottom-left.
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                // Moving by origin minus anchor puts the anchor at the origin. For example, with
                // CC on an 8 wide, 12 deep section the anchor (4, 6) gives a move of (-4, -6).
                Point3d originPt = new Point3d(pt1);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                // Only a missing key is caught and logged to the console; on that path no curve is
                // added and false is returned, while other exceptions reach the caller.
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws the S-profile as a closed 12-vertex polyline on the same bounding-box layout and
        /// anchor scheme as the W routine. The inner flange faces are straight lines from the
        /// flange tips to the web, and there is no K1 step.
        /// </summary>
        private bool DrawSShape(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                double shapeFlangeThickness = Math.Round(Shape.TF, r);// Flange Thickness
                double shapeWebThickness = Math.Round(Shape.TW, r);//Web thickness
                double shapeFlangeWidth = Math.Round(Shape.BF, r);// Flange Width
                double shapeKDESDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom
                double shapeDepth = Math.Round(Shape.D, r);// Depth of Beam

                //metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeFlangeThickness = Math.Round(shapeFlangeThickness * conversionFactor, r);
                shapeWebThickness = Math.Round(shapeWebThickness * conversionFactor, r);
                shapeFlangeWidth = Math.Round(shapeFlangeWidth * conversionFactor, r);
                shapeKDESDist = Math.Round(shapeKDESDist * conversionFactor, r);
                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);

                double xH = Math.Round(shapeFlangeWidth / 2, r);
                double yH = Math.Round(shapeWebThickness / 2, r);
                double yHMid = Math.Round(shapeDepth / 2, r);

                Point3d pt1 = new Point3d(0, 0, 0);
                // The inner flange line starts one flange thickness in from each tip, at height
                // TF, and runs straight to the web face at height KDES.
                double xAdj = shapeFlangeThickness;
                Point3d pt2 = new Point3d(xAdj, shapeFlangeThickness, 0);
                Point3d pt3 = new Point3d(xH - yH, shapeKDESDist, 0);
                Point3d pt4 = new Point3d(xH - yH, shapeDepth - shapeKDESDist, 0);
                Point3d pt5 = new Point3d(xAdj, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt6 = new Point3d(0, shapeDepth, 0);
                Point3d pt7 = new Point3d(shapeFlangeWidth, shapeDepth, 0);
                Point3d pt8 = new Point3d(shapeFlangeWidth - xAdj, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt9 = new Point3d(xH + yH, shapeDepth - shapeKDESDist, 0);
                Point3d pt10 = new Point3d(xH + yH, shapeKDESDist, 0);
                Point3d pt11 = new Point3d(shapeFlangeWidth - xAdj, shapeFlangeThickness, 0);
                Point3d pt12 = new Point3d(shapeFlangeWidth, 0, 0);
                Point3d ptTL = new Point3d(pt6);
                Point3d ptTM = new Point3d(xH, shapeDepth, 0);
                Point3d ptTR = new Point3d(pt7);
                Point3d ptML = new Point3d(0, yHMid, 0);
                Point3d ptMM = new Point3d(xH, yHMid, 0);
                Point3d ptMR = new Point3d(shapeFlangeWidth, yHMid, 0);
                Point3d ptBL = new Point3d(pt1);
                Point3d ptBM = new Point3d(xH, 0, 0);
                Point3d ptBR = new Point3d(pt12);

                // Closed by repeating pt1 so the polyline is a closed curve for sweeping.
                Point3d[] pts = new Point3d[13] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10, pt11, pt12, pt1 };
                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                // The origin point here is (0, 0, 0), the same as pt1, so the move matches the
                // other routines.
                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws a channel with its web on the left, along x = 0, and its flanges reaching toward
        /// +X, as a closed 8-vertex polyline. It is used for both C and MC channels.
        /// </summary>
        private bool DrawCChannelMCChannel(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                double shapeFlangeThickness = Math.Round(Shape.TF, r);// Flange Thickness
                double shapeWebThickness = Math.Round(Shape.TW, r);//Web thickness
                double shapeFlangeWidth = Math.Round(Shape.BF, r);// Flange Width
                double shapeKDESDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom
                double shapeDepth = Math.Round(Shape.D, r);// Depth of Beam
                // The catalog X value is used as the horizontal position of the centre column of
                // anchors, so TC, CC and BC align with the section's centroid rather than its half
                // width.
                double centroidX = Math.Round(Shape.X, r);

                //metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeFlangeThickness = Math.Round(shapeFlangeThickness * conversionFactor, r);
                shapeWebThickness = Math.Round(shapeWebThickness * conversionFactor, r);
                shapeFlangeWidth = Math.Round(shapeFlangeWidth * conversionFactor, r);
                shapeKDESDist = Math.Round(shapeKDESDist * conversionFactor, r);
                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);
                centroidX = Math.Round(centroidX * conversionFactor, r);

                // The channel is symmetric top to bottom, so the middle row of anchors uses half
                // the depth rather than a stored centroid.
                double yH = Math.Round(shapeDepth / 2, r);

                // Points go along the bottom flange to its tip, in along a chamfer to the web face
                // at height KDES, up the web and out along the top flange.
                Point3d pt1 = new Point3d(0, 0, 0);
                Point3d pt2 = new Point3d(shapeFlangeWidth, 0, 0);
                Point3d pt3 = new Point3d(shapeFlangeWidth, shapeFlangeThickness, 0);
                Point3d pt4 = new Point3d(shapeWebThickness, shapeKDESDist, 0);
                Point3d pt5 = new Point3d(shapeWebThickness, shapeDepth - shapeKDESDist, 0);
                Point3d pt6 = new Point3d(shapeFlangeWidth, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt7 = new Point3d(shapeFlangeWidth, shapeDepth, 0);
                Point3d pt8 = new Point3d(0, shapeDepth, 0);
                Point3d ptTL = new Point3d(pt8);
                // Centre-column anchors sit at centroidX on the top, middle and bottom rows.
                Point3d ptTM = new Point3d(centroidX, shapeDepth, 0);
                Point3d ptTR = new Point3d(pt7);
                Point3d ptML = new Point3d(0, yH, 0);
                Point3d ptMM = new Point3d(centroidX, yH, 0);
                Point3d ptMR = new Point3d(shapeFlangeWidth, yH, 0);
                Point3d ptBL = new Point3d(pt1);
                Point3d ptBM = new Point3d(centroidX, 0, 0);
                Point3d ptBR = new Point3d(pt2);

                Point3d[] pts = new Point3d[9] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt1 };
                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                Point3d originPt = new Point3d(pt1);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws a single angle with its heel at the origin, its vertical leg of length D along +Y
        /// and its horizontal leg of width B along +X, as a closed 7-vertex polyline. It then
        /// applies the usual justification shift.
        /// </summary>
        private bool DrawAngle(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                double shapeDepth = Math.Round(Shape.D, r);// Depth of Beam
                double shapeWidth = Math.Round(Shape.B, r);// Width of Beam
                double shapeThickness = Math.Round(Shape.T, r);
                double shapeKDESDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom
                double centroidX = Math.Round(Shape.X, r);
                double centroidY = Math.Round(Shape.Y, r);

                // Metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);
                shapeWidth = Math.Round(shapeWidth * conversionFactor, r);
                shapeThickness = Math.Round(shapeThickness * conversionFactor, r);
                shapeKDESDist = Math.Round(shapeKDESDist * conversionFactor, r);
                centroidX = Math.Round(centroidX * conversionFactor, r);
                centroidY = Math.Round(centroidY * conversionFactor, r);

                double xH = Math.Round(shapeDepth / 2, r);

                // pt3 and pt6 cut the inner ends of the legs at an angle, and pt4 and pt5 chamfer
                // the inside corner using KDES.
                Point3d pt1 = new Point3d(0, 0, 0);
                Point3d pt2 = new Point3d(shapeWidth, 0, 0);
                // The toe chamfer size is KDES - T. For example, with T 0.5 and KDES 0.875 the
                // horizontal toe starts 0.375 in from the tip.
                Point3d pt3 = new Point3d(shapeWidth - (shapeKDESDist - shapeThickness), shapeThickness, 0);
                Point3d pt4 = new Point3d(shapeKDESDist, shapeThickness, 0);
                Point3d pt5 = new Point3d(shapeThickness, shapeKDESDist, 0);
                Point3d pt6 = new Point3d(shapeThickness, shapeDepth - (shapeKDESDist - shapeThickness), 0);
                Point3d pt7 = new Point3d(0, shapeDepth, 0);
                // The middle row and centre column use the catalog centroid (X, Y), so CC places
                // the centroid on the rail rather than the bounding-box centre.
                Point3d ptTL = new Point3d(pt7);
                Point3d ptTM = new Point3d(centroidX, shapeDepth, 0);
                Point3d ptTR = new Point3d(shapeWidth, shapeDepth, 0);
                Point3d ptML = new Point3d(0, centroidY, 0);
                Point3d ptMM = new Point3d(centroidX, centroidY, 0);
                Point3d ptMR = new Point3d(shapeWidth, centroidY, 0);
                Point3d ptBL = new Point3d(pt1);
                Point3d ptBM = new Point3d(centroidX, 0, 0);
                Point3d ptBR = new Point3d(pt2);

                Point3d[] pts = new Point3d[8] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt1 };
                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                Point3d originPt = new Point3d(pt1);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws a tee with its stem standing on y = 0, centred at half the flange width, and its
        /// flange along the top, as a closed 11-vertex polyline. It is used for WT and MT sections.
        /// </summary>
        private bool DrawWTShapeMTShape(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                double shapeDepth = Math.Round(Shape.D, r);// Depth of Beam
                double shapeFlangeWidth = Math.Round(Shape.BF, r);// Flange Width
                double shapeFlangeThickness = Math.Round(Shape.TF, r);// Flange Thickness
                double shapeWebThickness = Math.Round(Shape.TW, r);//Web thickness
                double shapeKUDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom
                double centroidY = Math.Round(Shape.Y, r);

                //metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);
                shapeFlangeWidth = Math.Round(shapeFlangeWidth * conversionFactor, r);
                shapeFlangeThickness = Math.Round(shapeFlangeThickness * conversionFactor, r);
                shapeWebThickness = Math.Round(shapeWebThickness * conversionFactor, r);
                shapeKUDist = Math.Round(shapeKUDist * conversionFactor, r);
                centroidY = Math.Round(centroidY * conversionFactor, r);

                double xH = Math.Round(shapeFlangeWidth / 2, r);
                double yH = Math.Round(shapeWebThickness / 2, r);

                // The outline starts at the stem's bottom-left corner, goes up the right face,
                // across the flange and back down the left face.
                Point3d pt1 = new Point3d(xH - yH, 0, 0);
                Point3d pt2 = new Point3d(xH + yH, 0, 0);
                Point3d pt3 = new Point3d(xH + yH, shapeDepth - shapeKUDist, 0);
                // The stem-to-flange fillet is a chamfer with legs KDES - TF, reaching from the
                // stem face at depth D - KDES to the flange underside.
                Point3d pt4 = new Point3d(xH + yH + (shapeKUDist - shapeFlangeThickness), shapeDepth - shapeFlangeThickness, 0);
                Point3d pt5 = new Point3d(shapeFlangeWidth, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt6 = new Point3d(shapeFlangeWidth, shapeDepth, 0);
                Point3d pt7 = new Point3d(0, shapeDepth, 0);
                Point3d pt8 = new Point3d(0, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt9 = new Point3d(xH - yH - (shapeKUDist - shapeFlangeThickness), shapeDepth - shapeFlangeThickness, 0);
                Point3d pt10 = new Point3d(xH - yH, shapeDepth - shapeKUDist, 0);
                Point3d pt11 = new Point3d(xH - yH, 0, 0);
                Point3d ptTL = new Point3d(pt7);
                Point3d ptTM = new Point3d(xH, shapeDepth, 0);
                Point3d ptTR = new Point3d(pt6);
                // The middle row sits centroidY below the top edge, at D - Y, so the catalog Y is
                // read as a distance from the flange top.
                Point3d ptML = new Point3d(0, shapeDepth - centroidY, 0);
                Point3d ptMM = new Point3d(xH, shapeDepth - centroidY, 0);
                Point3d ptMR = new Point3d(shapeFlangeWidth, shapeDepth - centroidY, 0);
                Point3d ptBL = new Point3d(0, 0, 0);
                Point3d ptBM = new Point3d(xH, 0, 0);
                Point3d ptBR = new Point3d(shapeFlangeWidth, 0, 0);

                Point3d[] pts = new Point3d[12] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10, pt11, pt1 };
                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws a structural tee with the same layout and anchors as the WT routine, as a closed
        /// 9-vertex polyline. Here the flange underside runs diagonally from a point one flange
        /// thickness in from each tip up to the top corners.
        /// </summary>
        private bool DrawSTShape(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                double shapeDepth = Math.Round(Shape.D, r);// Depth of Shape
                double shapeFlangeWidth = Math.Round(Shape.BF, r);// Flange Width
                double shapeFlangeThickness = Math.Round(Shape.TF, r);// Flange Thickness
                double shapeWebThickness = Math.Round(Shape.TW, r);//Web thickness
                double shapeKUDist = Math.Round(Shape.KDES, r);// KDESCHART at Top&Bottom
                double centroidY = Math.Round(Shape.Y, r);

                //metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);
                shapeFlangeWidth = Math.Round(shapeFlangeWidth * conversionFactor, r);
                shapeFlangeThickness = Math.Round(shapeFlangeThickness * conversionFactor, r);
                shapeWebThickness = Math.Round(shapeWebThickness * conversionFactor, r);
                shapeKUDist = Math.Round(shapeKUDist * conversionFactor, r);
                centroidY = Math.Round(centroidY * conversionFactor, r);

                double xH = Math.Round(shapeFlangeWidth / 2, r);
                double yH = Math.Round(shapeWebThickness / 2, r);

                // The outline goes up the stem's right face, out to the flange tip at (BF, D),
                // across the top and back down the left side.
                Point3d pt1 = new Point3d(xH - yH, 0, 0);
                Point3d pt2 = new Point3d(xH + yH, 0, 0);
                Point3d pt3 = new Point3d(xH + yH, shapeDepth - shapeKUDist, 0);
                // From the stem fillet point the outline steps to (BF - TF, D - TF) and then
                // straight to the top corner (BF, D).
                Point3d pt4 = new Point3d(shapeFlangeWidth - shapeFlangeThickness, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt5 = new Point3d(shapeFlangeWidth, shapeDepth, 0);
                Point3d pt6 = new Point3d(0, shapeDepth, 0);
                Point3d pt7 = new Point3d(shapeFlangeThickness, shapeDepth - shapeFlangeThickness, 0);
                Point3d pt8 = new Point3d(xH - yH, shapeDepth - shapeKUDist, 0);
                Point3d pt9 = new Point3d(xH - yH, 0, 0);
                Point3d ptTL = new Point3d(pt6);
                Point3d ptTM = new Point3d(xH, shapeDepth, 0);
                Point3d ptTR = new Point3d(pt5);
                // As in the WT routine, the middle row sits centroidY below the top edge.
                Point3d ptML = new Point3d(0, shapeDepth - centroidY, 0);
                Point3d ptMM = new Point3d(xH, shapeDepth - centroidY, 0);
                Point3d ptMR = new Point3d(shapeFlangeWidth, shapeDepth - centroidY, 0);
                Point3d ptBL = new Point3d(0, 0, 0);
                Point3d ptBM = new Point3d(xH, 0, 0);
                Point3d ptBR = new Point3d(shapeFlangeWidth, 0, 0);

                Point3d[] pts = new Point3d[10] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt1 };

                Curve crv = new PolylineCurve(pts);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;
                crv.Translate(moveVector);

                curves.Add(crv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds a rectangular tube wall with rounded corners as two closed curves: the bottom
        /// half of the wall, drawn segment by segment with fillets, and its mirror image as the top
        /// half. Both are shifted by the same justification move and both are added to curves.
        /// </summary>
        private bool DrawHSSTube(SteelShape hssTube, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;
                // Only height HT, width B and the design wall thickness TDES are read; the same
                // thickness also serves as the corner radius for both outer and inner fillets.
                double outterH = Math.Round(hssTube.HT, r);//Outer Depth of Tube
                double outterW = Math.Round(hssTube.B, r);//Outer Width of Tube
                double outterT = Math.Round(hssTube.TDES, r);//Wall Thickness of Tube

                double conversionFactor = GetConversionFactor(isMetric);

                outterH = Math.Round(outterH * conversionFactor, r);
                outterW = Math.Round(outterW * conversionFactor, r);
                outterT = Math.Round(outterT * conversionFactor, r);

                // yH, half the height, is the cut line where the bottom half ends and the mirror
                // plane sits.
                double xW = Math.Round(outterW / 2, r);
                double yH = Math.Round(outterH / 2, r);

                // The bottom-half outline is accumulated here in drawing order, so every appended
                // piece must start where the previous one ended.
                PolyCurve polycurve = new PolyCurve();

                // seg1 is the outer bottom edge running left to right; seg2 and seg3 are the outer
                // right and left edges running from mid-height down to the bottom.
                Point3d pt1 = new Point3d(0, 0, 0);
                Point3d pt2 = new Point3d(outterW, 0, 0);
                Point3d[] pts1 = new Point3d[] { pt1, pt2 };
                Curve seg1 = new PolylineCurve(pts1);//Bottom Outter

                Point3d pt3 = new Point3d(outterW, yH, 0);
                Point3d pt4 = new Point3d(outterW, 0, 0);
                Point3d[] pts2 = new Point3d[] { pt3, pt4 };
                Curve seg2 = new PolylineCurve(pts2);//Right Outter

                Point3d pt5 = new Point3d(0, yH, 0);
                Point3d pt6 = new Point3d(0, 0, 0);
                Point3d[] pts3 = new Point3d[] { pt5, pt6 };
                Curve seg3 = new PolylineCurve(pts3);//Left Outter

                // These ratios become pick parameters near each corner on the two-point segments.
                // For example, with W 4, H 6 and T 0.25, costhetA is 0.9375 and sinthetA about
                // 0.0417, so the picks are about 0.958 on the side edge and 0.0625 on the bottom
                // edge near the left corner.
                double costhetA = 1 - (outterT / outterW);
                double sinthetA = (outterT / outterH);
                // Fillets the outer bottom-left corner with radius T; the pick parameters choose
                // which pair of ends is rounded.
                Arc Arc1 = Curve.CreateFillet(seg3, seg1, outterT, 1 - sinthetA, 1 - costhetA);
                Plane plane1 = new Plane();
                double trimParam0 = 0.0;
                double trimParam1 = 0.0;
                // Gives the parameters where the fillet meets each segment, so the straight parts
                // can be cut back to the arc ends.
                Curve.GetFilletPoints(seg3, seg1, outterT, 1 - sinthetA, 1 - costhetA, out trimParam0, out trimParam1, out plane1);
                // The first piece of the split left edge runs from mid-height down to where the
                // arc starts.
                Curve[] segArray1 = seg3.Split(trimParam0);

                // Same corner handling for the bottom-right corner; costhetA picks the right end
                // of the bottom edge.
                Arc Arc2 = Curve.CreateFillet(seg2, seg1, outterT, 1 - sinthetA, costhetA);
                Plane plane2 = new Plane();
                double trimParam2 = 0.0;
                double trimParam3 = 0.0;
                Curve.GetFilletPoints(seg2, seg1, outterT, 1 - sinthetA, costhetA, out trimParam2, out trimParam3, out plane2);
                Curve[] segArray2 = seg2.Split(trimParam2);

                // Splitting the bottom edge at both fillet ends leaves its middle piece, index 1,
                // as the straight stretch between the two arcs.
                List<double> trims = new List<double>();
                trims.Add(trimParam1);
                trims.Add(trimParam3);
                Curve[] segArray3 = seg1.Split(trims);

                // Set up the outer halves, they're easy
                polycurve.Append(segArray1[0]);
                // Order follows the path: down the left side, around the bottom-left arc, along
                // the bottom, then around the right arc.
                polycurve.Append(Arc1);
                polycurve.Append(segArray3[1]);

                // The arc and right-side piece are reversed so the path continues up the right
                // side instead of running against it.
                Arc2.Reverse();
                polycurve.Append(Arc2);

                segArray2[0].Reverse();
                polycurve.Append(segArray2[0]);


                // seg4 crosses the wall at mid-height from the outer right face to the inner face,
                // turning the path from the outer boundary onto the inner one.
                Point3d pt7 = new Point3d(outterW, yH, 0);
                Point3d pt8 = new Point3d(outterW - outterT, yH, 0);
                Point3d[] pts4 = new Point3d[] { pt7, pt8 };
                Curve seg4 = new PolylineCurve(pts4);
                polycurve.Append(seg4);

                // Inner edges mirror the outer ones, inset by T: seg5 is the inner right side,
                // seg6 the inner bottom, and seg7 the inner left side.
                Point3d pt9 = new Point3d(outterW - outterT, yH, 0);
                Point3d pt10 = new Point3d(outterW - outterT, outterT, 0);
                Point3d[] pts5 = new Point3d[] { pt9, pt10 };
                Curve seg5 = new PolylineCurve(pts5);
                Point3d pt11 = new Point3d(outterT, outterT, 0);
                Point3d pt12 = new Point3d(outterW - outterT, outterT, 0);
                Point3d[] pts6 = new Point3d[] { pt11, pt12 };
                Curve seg6 = new PolylineCurve(pts6);
                Point3d pt13 = new Point3d(outterT, yH, 0);
                Point3d pt14 = new Point3d(outterT, outterT, 0);
                Point3d[] pts7 = new Point3d[] { pt13, pt14 };
                Curve seg7 = new PolylineCurve(pts7);

                //Do the first round of fillets on the inner path
                Arc Arc3 = Curve.CreateFillet(seg7, seg6, outterT, 1 - sinthetA, 1 - costhetA);
                // Inner corners use the same radius and pick parameters as the outer ones.
                Plane plane3 = new Plane();
                double trimParam4 = 0.0;
                double trimParam5 = 0.0;
                // Trim parameters are used exactly as on the outer path to cut the inner edges
                // back to the arc ends.
                Curve.GetFilletPoints(seg7, seg6, outterT, 1 - sinthetA, 1 - costhetA, out trimParam4, out trimParam5, out plane3);
                Curve[] segArray4 = seg7.Split(trimParam4);

                // Fillets the inner bottom-right corner.
                Arc Arc4 = Curve.CreateFillet(seg5, seg6, outterT, 1 - sinthetA, costhetA);
                Plane plane4 = new Plane();
                double trimParam6 = 0.0;
                double trimParam7 = 0.0;
                Curve.GetFilletPoints(seg5, seg6, outterT, 1 - sinthetA, costhetA, out trimParam6, out trimParam7, out plane4);
                Curve[] segArray5 = seg5.Split(trimParam6);

                // The middle piece of the split inner bottom edge is the straight stretch between
                // the two inner arcs.
                List<double> trims2 = new List<double>();
                trims2.Add(trimParam5);
                trims2.Add(trimParam7);
                Curve[] segArray6 = seg6.Split(trims2);

                // Append the two halves we've made so far in the proper order
                polycurve.Append(segArray5[0]);
                // The inner path runs from the right side down, so segArray5[0] and Arc4 already
                // face the right way.
                polycurve.Append(Arc4);

                // these get messed up with a CW sweep so we need to reverse:
                segArray6[1].Reverse();
                polycurve.Append(segArray6[1]);

                // The remaining inner pieces are reversed so the path runs right to left along the
                // bottom and then up the inner left side.
                Arc3.Reverse();
                polycurve.Append(Arc3);

                segArray4[0].Reverse();
                polycurve.Append(segArray4[0]);

                // seg8 crosses the wall at mid-height on the left, joining the inner path back to
                // the outer start and closing the bottom half.
                Point3d pt15 = new Point3d(outterT, yH, 0);
                Point3d pt16 = new Point3d(0, yH, 0);
                Point3d[] pts11 = new Point3d[] { pt15, pt16 };
                Curve seg8 = new PolylineCurve(pts11);
                polycurve.Append(seg8);

                // The plane through (W/2, H/2) with its normal along Y reflects y to H - y, so the
                // copy becomes the top half of the wall.
                Point3d point1 = new Point3d(xW, yH, 0);
                Plane p1 = new Plane(point1, Vector3d.YAxis);
                Transform MirYOutterAxis = Transform.Mirror(p1);
                PolyCurve polyCurveOutter2 = polycurve.DuplicatePolyCurve();
                polyCurveOutter2.Transform(MirYOutterAxis);

                // Anchors are the nine bounding-box points of the full tube, from (0, H) at the
                // top left to (W, 0) at the bottom right.
                Point3d pt17 = new Point3d(0, outterH, 0);
                Point3d pt18 = new Point3d(xW, outterH, 0);
                Point3d pt19 = new Point3d(outterW, outterH, 0);
                Point3d pt20 = new Point3d(0, yH, 0);
                Point3d pt21 = new Point3d(xW, yH, 0);
                Point3d pt22 = new Point3d(outterW, yH, 0);
                Point3d pt23 = new Point3d(0, 0, 0);
                Point3d pt24 = new Point3d(xW, 0, 0);
                Point3d pt25 = new Point3d(outterW, 0, 0);
                Point3d ptTL = new Point3d(pt17);
                Point3d ptTM = new Point3d(pt18);
                Point3d ptTR = new Point3d(pt19);
                Point3d ptML = new Point3d(pt20);
                Point3d ptMM = new Point3d(pt21);
                Point3d ptMR = new Point3d(pt22);
                Point3d ptBL = new Point3d(pt23);
                Point3d ptBM = new Point3d(pt24);
                Point3d ptBR = new Point3d(pt25);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                // Both halves get the same move so they stay joined along the mid-height cut
                // lines.
                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;
                polycurve.Translate(moveVector);
                polyCurveOutter2.Translate(moveVector);

                // Adds two curves; GenerateBrep sweeps them separately, so the tube becomes two
                // Breps.
                curves.Add(polycurve);
                curves.Add(polyCurveOutter2);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds a round pipe wall as two closed half rings, each made of two radial lines and one
        /// half of each circle. It is used for both standard pipes and HSS round sections. All
        /// pieces are moved by the justification vector before being added to curves.
        /// </summary>
        private bool DrawHSSPipePipe(SteelShape hssPipe, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                int r = 6;

                // Only the outside diameter OD and the design wall thickness TDES are read.
                double outterOD = Math.Round(hssPipe.OD, r);
                double outterT = Math.Round(hssPipe.TDES, r);

                double conversionFactor = GetConversionFactor(isMetric);

                outterOD = Math.Round(outterOD * conversionFactor, r);
                outterT = Math.Round(outterT * conversionFactor, r);

                // The inner radius is the outer radius minus the wall; for example, OD 10 and wall
                // 0.5 give radii 5 and 4.5.
                double outterODMid = Math.Round(outterOD / 2, r);
                double innerODMid = Math.Round(outterODMid - outterT, r);

                // Both circles lie in WorldXY, centred at the origin, and start at angle zero on
                // the +X axis.
                Circle outterCirc = new Circle(outterODMid);
                Circle innerCirc = new Circle(innerODMid);

                // Corner anchors sit on the outer circle at 45 degrees rather than on the
                // bounding-box corners; with radius 5 the TL anchor is about (-3.5355, 3.5355).
                double angle = 0.25 * Math.PI;

                Point3d outterCircPt = outterCirc.PointAt(angle);
                double xOutterCirc = Math.Abs(outterCircPt.X);
                double yOutterCirc = Math.Abs(outterCircPt.Y);

                // Middle and centre anchors are the circle's quadrant points and centre, so CC
                // keeps the pipe centre on the rail.
                Point3d ptTL = new Point3d(-xOutterCirc, yOutterCirc, 0);
                Point3d ptTM = new Point3d(0, outterODMid, 0);
                Point3d ptTR = new Point3d(xOutterCirc, yOutterCirc, 0);
                Point3d ptML = new Point3d(-outterODMid, 0, 0);
                Point3d ptMM = new Point3d(0, 0, 0);
                Point3d ptMR = new Point3d(outterODMid, 0, 0);
                Point3d ptBL = new Point3d(-xOutterCirc, -yOutterCirc, 0);
                Point3d ptBM = new Point3d(0, -outterODMid, 0);
                Point3d ptBR = new Point3d(xOutterCirc, -yOutterCirc, 0);

                Point3d shift = new Point3d();
                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                // Computed once and applied to each piece below, since these pieces are translated
                // individually rather than as finished curves.
                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;

                // NURBS copies are needed because a Circle struct cannot be split.
                Curve outterNurbsCircle = outterCirc.ToNurbsCurve();
                Curve innerNurbsCircle = innerCirc.ToNurbsCurve();

                Point3d[] outterDividedPts;
                // Dividing each circle into two gives the start point on +X and the opposite point
                // on -X; splitting there yields the two halves used below.
                double[] outterCircParams = outterNurbsCircle.DivideByCount(2, true, out outterDividedPts);
                Curve[] outterCircCurves = outterNurbsCircle.Split(outterCircParams);

                Point3d[] innerDividedPts;
                double[] innerCircParams = innerNurbsCircle.DivideByCount(2, true, out innerDividedPts);
                Curve[] innerCircCurves = innerNurbsCircle.Split(innerCircParams);

                PolyCurve polycurveOutter = new PolyCurve();
                PolyCurve polycurveInner = new PolyCurve();

                // Bottom Part
                Point3d ptBotLeft = new Point3d(innerDividedPts[0].X, innerDividedPts[0].Y, innerDividedPts[0].Z);
                // These points join the inner and outer circles on the +X side, forming the radial
                // line shared by both half rings.
                Point3d ptBotRight = new Point3d(outterDividedPts[0].X, outterDividedPts[0].Y, outterDividedPts[0].Z);
                List<Point3d> points = new List<Point3d> { ptBotLeft, ptBotRight };
                // Both half rings get their own curve built from the same points, so each
                // polycurve owns its pieces.
                Curve outterLine = new PolylineCurve(points);
                Curve innerLine = new PolylineCurve(points);

                // Each piece is translated before being appended, so the finished polycurves are
                // already justified.
                outterLine.Translate(moveVector);
                polycurveOutter.Append(outterLine);

                innerLine.Translate(moveVector);
                polycurveInner.Append(innerLine);

                // The first outer half goes from the +X point round to -X, continuing from the
                // radial line's outer end.
                outterCircCurves[0].Translate(moveVector);
                polycurveOutter.Append(outterCircCurves[0]);

                // The second outer half is reversed so it also leaves the +X point, letting the
                // second ring run around the other side.
                outterCircCurves[1].Reverse();
                outterCircCurves[1].Translate(moveVector);
                polycurveInner.Append(outterCircCurves[1]);

                //Top Part
                Point3d ptTopRight = new Point3d(innerDividedPts[1].X, innerDividedPts[1].Y, innerDividedPts[1].Z);
                // The second radial line runs from the outer circle to the inner circle on the -X
                // side.
                Point3d ptTopLeft = new Point3d(outterDividedPts[1].X, outterDividedPts[1].Y, outterDividedPts[1].Z);
                List<Point3d> points2 = new List<Point3d> { ptTopLeft, ptTopRight };
                Curve outterLine2 = new PolylineCurve(points2);
                Curve innerLine2 = new PolylineCurve(points2);

                outterLine2.Translate(moveVector);
                polycurveOutter.Append(outterLine2);
                innerLine2.Translate(moveVector);
                polycurveInner.Append(innerLine2);

                // The first inner half is reversed to run from -X back to +X, closing the first
                // ring at the start of its radial line.
                innerCircCurves[0].Translate(moveVector);
                innerCircCurves[0].Reverse();
                polycurveOutter.Append(innerCircCurves[0]);

                innerCircCurves[1].Translate(moveVector);
                polycurveInner.Append(innerCircCurves[1]);


                // Two closed half rings are added; GenerateBrep sweeps each on its own.
                curves.Add(polycurveOutter);
                curves.Add(polycurveInner);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws two angles back to back with a gap between them, one hanging on each side of the Y
        /// axis below y = 0. The single-angle key and the gap are read from the section name
        /// itself, and the angle's dimensions are taken from the angle tables. Both outlines are
        /// shifted by one justification vector.
        /// </summary>
        private bool DrawLLShape(SteelShape Shape, int shapeJustification, ref List<Curve> curves, bool isMetric)
        {
            try
            {
                // A name containing SLBB swaps the legs below so the other leg stands vertical;
                // any other name keeps the angle's stored orientation.
                bool shortLeg = false;
                double backToBackSpacing = 0;
                string sectionName = Shape.NAME;
                // Only the name string drives the parsing; no field of the double-angle record
                // other than NAME is read.
                if (sectionName.Contains("SLBB"))
                {
                    shortLeg = true;
                }

                char[] delimiterChars = { 'X' };
                // The name is split on the uppercase letter X; the first three parts form the
                // angle key and any later parts give the gap.
                string[] nameSplit = sectionName.Split(delimiterChars);

                int lengthStr = 0;

                // An empty first part skips all parsing, leaving lengthStr 0 and the gap 0.
                if (nameSplit[0] != null && nameSplit[0] != "")
                {
                    for (int i = 0; i < nameSplit.Length; i++)
                    {
                        // Each of the first three parts adds its length, minus 4 for a part
                        // holding a four-letter marker, so lengthStr counts only the angle's own
                        // characters.
                        if (i < 3)
                        {
                            lengthStr = lengthStr + nameSplit[i].Length;

                            if (nameSplit[i].Contains("SLBB") || nameSplit[i].Contains("LLBB"))
                            {
                                lengthStr = lengthStr - 4;
                            }
                        }

                        // Later parts are the gap; each one overwrites the last, so only the final
                        // part's value is kept.
                        if (i >= 3)
                        {
                            if (nameSplit[i].Contains('/'))
                            {
                                // A fraction is read as one digit, a slash and one digit, for
                                // example 3/8 gives 0.375; only those character positions are
                                // read.
                                String numeratorStr = nameSplit[i].Substring(0, 1);
                                String denominatorStr = nameSplit[i].Substring(2, 1);

                                double numeratorDbl = Convert.ToDouble(numeratorStr);
                                double denominatorDbl = Convert.ToDouble(denominatorStr);

                                backToBackSpacing = numeratorDbl / denominatorDbl;
                            }
                            else
                            {
                                // A plain number has the marker text removed before parsing, so a
                                // part ending with one of the markers still converts.
                                String convStr = nameSplit[i];
                                convStr = convStr.Replace("LLBB", "");
                                convStr = convStr.Replace("SLBB", "");

                                backToBackSpacing = Convert.ToDouble(convStr);
                            }
                        }
                    }
                }

                // Takes the name from its second character for lengthStr + 1 characters. For
                // example, first parts of lengths 3, 1 and 3 give lengthStr 7, so the key is 8
                // characters: the three parts with both separators, minus the leading character.
                string cpShapeName = sectionName.Substring(1, lengthStr + 1);

                Angle cpShapeValue;
                // The angle is read from the table of the same unit system as the double-angle
                // record, so metric members use metric angles.
                if (isMetric == true)
                {
                    SteelCatalog.myAnglesMetric.TryGetValue(cpShapeName, out cpShapeValue);
                }
                else
                {
                    SteelCatalog.myAngles.TryGetValue(cpShapeName, out cpShapeValue);
                }

                // Support shape
                int r = 6;
                // Dimensions come from the single angle, so both outlines share its legs,
                // thickness and chamfer size.
                double shapeDepth = Math.Round(cpShapeValue.D, r);// Depth of Beam
                double shapeWidth = Math.Round(cpShapeValue.B, r);// Width of Beam
                double shapeThickness = Math.Round(cpShapeValue.T, r);
                double shapeKDESDist = Math.Round(cpShapeValue.KDES, r);
                double centroidX = Math.Round(cpShapeValue.X, r);
                double centroidY = Math.Round(cpShapeValue.Y, r);

                // Metric values
                double conversionFactor = GetConversionFactor(isMetric);

                shapeDepth = Math.Round(shapeDepth * conversionFactor, r);
                shapeWidth = Math.Round(shapeWidth * conversionFactor, r);
                shapeThickness = Math.Round(shapeThickness * conversionFactor, r);
                shapeKDESDist = Math.Round(shapeKDESDist * conversionFactor, r);
                centroidX = Math.Round(centroidX * conversionFactor, r);
                centroidY = Math.Round(centroidY * conversionFactor, r);

                // Swap if short leg with long leg
                if (shortLeg == true)
                {
                    // Swapping depth with width and the two centroid offsets stands the other leg
                    // vertical while keeping the centroid consistent with the new orientation.
                    double shapeDepthSwap = shapeDepth;
                    shapeDepth = shapeWidth;
                    shapeWidth = shapeDepthSwap;

                    double centroidXSwap = centroidX;
                    centroidX = centroidY;
                    centroidY = centroidXSwap;
                }

                // Half the gap offsets each angle from the Y axis; it is converted with the same
                // factor as the angle, so the gap is read in the same units as the catalog.
                double xH = backToBackSpacing / 2;
                xH = Math.Round(xH * conversionFactor, r);

                // The right angle hangs downward from y = 0 with its vertical leg against the gap
                // at x = xH and its horizontal leg reaching toward +X.
                Point3d topPt1 = new Point3d(0 + xH, 0, 0);
                Point3d topPt2 = new Point3d(shapeWidth + xH, 0, 0);
                Point3d topPt3 = new Point3d(shapeWidth - (shapeKDESDist - shapeThickness) + xH, -shapeThickness, 0);
                Point3d topPt4 = new Point3d(shapeKDESDist + xH, -shapeThickness, 0);
                Point3d topPt5 = new Point3d(shapeThickness + xH, -shapeKDESDist, 0);
                Point3d topPt6 = new Point3d(shapeThickness + xH, -(shapeDepth - (shapeKDESDist - shapeThickness)), 0);
                Point3d topPt7 = new Point3d(0 + xH, -shapeDepth, 0);
                Point3d[] topPts = new Point3d[8] { topPt1, topPt2, topPt3, topPt4, topPt5, topPt6, topPt7, topPt1 };
                Curve topCrv = new PolylineCurve(topPts);

                // The left angle is the mirror of the right one across the Y axis, with its leg
                // against the gap at x = -xH.
                Point3d botPt1 = new Point3d(0 - xH, 0, 0);
                Point3d botPt2 = new Point3d(-shapeWidth - xH, 0, 0);
                Point3d botPt3 = new Point3d(-shapeWidth + (shapeKDESDist - shapeThickness) - xH, -shapeThickness, 0);
                Point3d botPt4 = new Point3d(-shapeKDESDist - xH, -shapeThickness, 0);
                Point3d botPt5 = new Point3d(-shapeThickness - xH, -shapeKDESDist, 0);
                Point3d botPt6 = new Point3d(-shapeThickness - xH, -(shapeDepth - (shapeKDESDist - shapeThickness)), 0);
                Point3d botPt7 = new Point3d(0 - xH, -shapeDepth, 0);
                Point3d[] botPts = new Point3d[8] { botPt1, botPt2, botPt3, botPt4, botPt5, botPt6, botPt7, botPt1 };
                Curve botCrv = new PolylineCurve(botPts);

                // Implement justification
                Point3d ptTL = new Point3d(-shapeWidth - xH, 0, 0);
                // Anchors use the pair's overall bounding box: TC at the origin is the top of the
                // gap, and the middle row sits at the angle's centroid depth.
                Point3d ptTM = new Point3d(0, 0, 0);
                Point3d ptTR = new Point3d(shapeWidth + xH, 0, 0);
                Point3d ptML = new Point3d(-shapeWidth - xH, -centroidY, 0);
                Point3d ptMM = new Point3d(0, -centroidY, 0);
                Point3d ptMR = new Point3d(shapeWidth + xH, -centroidY, 0);
                Point3d ptBL = new Point3d(-shapeWidth - xH, -shapeDepth, 0);
                Point3d ptBM = new Point3d(0, -shapeDepth, 0);
                Point3d ptBR = new Point3d(shapeWidth + xH, -shapeDepth, 0);

                Point3d shift = new Point3d();

                switch (shapeJustification)
                {
                    case (int)SteelCatalog.ShapeJustification.TL:
                        shift = ptTL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TC:
                        shift = ptTM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.TR:
                        shift = ptTR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CL:
                        shift = ptML;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CC:
                        shift = ptMM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.CR:
                        shift = ptMR;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BL:
                        shift = ptBL;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BC:
                        shift = ptBM;
                        break;
                    case (int)SteelCatalog.ShapeJustification.BR:
                        shift = ptBR;
                        break;
                }

                Point3d originPt = new Point3d(0, 0, 0);
                Vector3d moveVector = originPt - shift;
                // Both angles get the same move so the gap and symmetry are kept.
                topCrv.Translate(moveVector);
                botCrv.Translate(moveVector);

                // Two outlines are added, so GenerateBrep produces two sweeps for one member.
                curves.Add(topCrv);
                curves.Add(botCrv);

                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Console.WriteLine("\nSystem.Collections.Generic.KeyNotFoundException! Msg: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Finds which catalog family holds sectionName by checking imperial and metric tables of
        /// each family in turn. It returns true with the family's index on the first match, or
        /// false with -1 when no table has the name. The order of checks decides the family when a
        /// name appears in more than one.
        /// </summary>
        private bool FindShape(string sectionName, out int ShapeType)
        {
            bool catalogContain = false;
            bool catalogMetricContain = false;

            // W shapes are checked first, so a W match wins over any later family with the same
            // key.
            catalogContain = SteelCatalog.myWShapes.ContainsKey(sectionName);
            catalogMetricContain = SteelCatalog.myWShapesMetric.ContainsKey(sectionName);

            if (catalogContain == true || catalogMetricContain == true)
            {
                ShapeType = (int)SteelCatalog.ShapeType.WShape;
                return true;
            }
            else
            {
                catalogContain = SteelCatalog.myWTShapes.ContainsKey(sectionName);
                catalogMetricContain = SteelCatalog.myWTShapesMetric.ContainsKey(sectionName);

                if (catalogContain == true || catalogMetricContain == true)
                {
                    ShapeType = (int)SteelCatalog.ShapeType.WTShape;
                    return true;
                }
                else
                {
                    catalogContain = SteelCatalog.mySTShapes.ContainsKey(sectionName);
                    catalogMetricContain = SteelCatalog.mySTShapesMetric.ContainsKey(sectionName);

                    if (catalogContain == true || catalogMetricContain == true)
                    {
                        ShapeType = (int)SteelCatalog.ShapeType.STShape;
                        return true;
                    }
                    else
                    {
                        catalogContain = SteelCatalog.mySShapes.ContainsKey(sectionName);
                        catalogMetricContain = SteelCatalog.mySShapesMetric.ContainsKey(sectionName);

                        if (catalogContain == true || catalogMetricContain == true)
                        {
                            ShapeType = (int)SteelCatalog.ShapeType.SShape;
                            return true;
                        }
                        else
                        {
                            catalogContain = SteelCatalog.myPipes.ContainsKey(sectionName);
                            catalogMetricContain = SteelCatalog.myPipesMetric.ContainsKey(sectionName);

                            if (catalogContain == true || catalogMetricContain == true)
                            {
                                ShapeType = (int)SteelCatalog.ShapeType.Pipe;
                                return true;
                            }
                            else
                            {
                                catalogContain = SteelCatalog.myMTShapes.ContainsKey(sectionName);
                                catalogMetricContain = SteelCatalog.myMTShapesMetric.ContainsKey(sectionName);

                                if (catalogContain == true || catalogMetricContain == true)
                                {
                                    ShapeType = (int)SteelCatalog.ShapeType.MTShape;
                                    return true;
                                }
                                else
                                {
                                    catalogContain = SteelCatalog.myMShapes.ContainsKey(sectionName);
                                    catalogMetricContain = SteelCatalog.myMShapesMetric.ContainsKey(sectionName);

                                    if (catalogContain == true || catalogMetricContain == true)
                                    {
                                        ShapeType = (int)SteelCatalog.ShapeType.MShape;
                                        return true;
                                    }
                                    else
                                    {
                                        catalogContain = SteelCatalog.myMCChannels.ContainsKey(sectionName);
                                        catalogMetricContain = SteelCatalog.myMCChannelsMetric.ContainsKey(sectionName);

                                        if (catalogContain == true || catalogMetricContain == true)
                                        {
                                            ShapeType = (int)SteelCatalog.ShapeType.MCChannel;
                                            return true;
                                        }
                                        else
                                        {
                                            catalogContain = SteelCatalog.myLLShapes.ContainsKey(sectionName);
                                            catalogMetricContain = SteelCatalog.myLLShapesMetric.ContainsKey(sectionName);

                                            if (catalogContain == true || catalogMetricContain == true)
                                            {
                                                ShapeType = (int)SteelCatalog.ShapeType.LLShape;
                                                return true;
                                            }
                                            else
                                            {
                                                catalogContain = SteelCatalog.myHSSPipes.ContainsKey(sectionName);
                                                catalogMetricContain = SteelCatalog.myHSSPipesMetric.ContainsKey(sectionName);

                                                if (catalogContain == true || catalogMetricContain == true)
                                                {
                                                    ShapeType = (int)SteelCatalog.ShapeType.HSSPipe;
                                                    return true;
                                                }
                                                else
                                                {
                                                    catalogContain = SteelCatalog.myHSSTubes.ContainsKey(sectionName);
                                                    // Tubes are the only family with a third table, and
                                                    // a match in any of the three picks the tube family.
                                                    bool catalogDecimalContain = SteelCatalog.myHSSTubesDecimal.ContainsKey(sectionName);
                                                    catalogMetricContain = SteelCatalog.myHSSTubesMetric.ContainsKey(sectionName);

                                                    if (catalogContain == true || catalogDecimalContain == true || catalogMetricContain == true)
                                                    {
                                                        ShapeType = (int)SteelCatalog.ShapeType.HSSTube;
                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        catalogContain = SteelCatalog.myHPShapes.ContainsKey(sectionName);
                                                        catalogMetricContain = SteelCatalog.myHPShapesMetric.ContainsKey(sectionName);

                                                        if (catalogContain == true || catalogMetricContain == true)
                                                        {
                                                            ShapeType = (int)SteelCatalog.ShapeType.HPShape;
                                                            return true;
                                                        }
                                                        else
                                                        {
                                                            catalogContain = SteelCatalog.myCChannels.ContainsKey(sectionName);
                                                            catalogMetricContain = SteelCatalog.myCChannelsMetric.ContainsKey(sectionName);

                                                            if (catalogContain == true || catalogMetricContain == true)
                                                            {
                                                                ShapeType = (int)SteelCatalog.ShapeType.CChannel;
                                                                return true;
                                                            }
                                                            else
                                                            {
                                                                catalogContain = SteelCatalog.myAngles.ContainsKey(sectionName);
                                                                catalogMetricContain = SteelCatalog.myAnglesMetric.ContainsKey(sectionName);

                                                                if (catalogContain == true || catalogMetricContain == true)
                                                                {
                                                                    ShapeType = (int)SteelCatalog.ShapeType.Angle;
                                                                    return true;
                                                                }
                                                                else
                                                                {
                                                                    // -1 matches no case in GenerateBrep's switch, and
                                                                    // the false return sends it to the custom-curve
                                                                    // branch instead.
                                                                    ShapeType = -1;
                                                                    return false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
