/*
 * Holds string-keyed lookup tables of steel section shapes, one dictionary per shape kind, in an
 * imperial set and a metric set, along with enumerations for shape kind, justification and unit
 * system. Every table is a public, static and mutable field, so all code in the process shares the
 * same instances. The tables start empty and the flag starts false, and nothing in this class
 * fills them or sets the flag, so a lookup on a table that was never filled finds no entries.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;

namespace CORE.Grasshopper
{
    public static class SteelCatalog
    {
        #region Fields
        /// <summary>
        /// Imperial tables map a section name string to its shape object. Dictionary keys compare
        /// case-sensitively by default, Add throws on a duplicate key, and the indexer overwrites
        /// an existing entry.
        /// </summary>
        public static Dictionary<string, WShape> myWShapes = new Dictionary<string, WShape>();
        public static Dictionary<string, WTShape> myWTShapes = new Dictionary<string, WTShape>();
        public static Dictionary<string, STShape> mySTShapes = new Dictionary<string, STShape>();
        public static Dictionary<string, SShape> mySShapes = new Dictionary<string, SShape>();
        public static Dictionary<string, Pipe> myPipes = new Dictionary<string, Pipe>();
        public static Dictionary<string, MTShape> myMTShapes = new Dictionary<string, MTShape>();
        public static Dictionary<string, MShape> myMShapes = new Dictionary<string, MShape>();
        public static Dictionary<string, MCChannel> myMCChannels = new Dictionary<string, MCChannel>();
        public static Dictionary<string, LLShape> myLLShapes = new Dictionary<string, LLShape>();
        public static Dictionary<string, HSSPipe> myHSSPipes = new Dictionary<string, HSSPipe>();
        public static Dictionary<string, HSSTube> myHSSTubes = new Dictionary<string, HSSTube>();
        public static Dictionary<string, HPShape> myHPShapes = new Dictionary<string, HPShape>();        
        public static Dictionary<string, CChannel> myCChannels = new Dictionary<string, CChannel>();
        public static Dictionary<string, Angle> myAngles = new Dictionary<string, Angle>();

        //Create Metric Dictionaries
        public static Dictionary<string, WShape> myWShapesMetric = new Dictionary<string, WShape>();
        public static Dictionary<string, WTShape> myWTShapesMetric = new Dictionary<string, WTShape>();
        public static Dictionary<string, STShape> mySTShapesMetric = new Dictionary<string, STShape>();
        public static Dictionary<string, SShape> mySShapesMetric = new Dictionary<string, SShape>();
        public static Dictionary<string, Pipe> myPipesMetric = new Dictionary<string, Pipe>();
        public static Dictionary<string, MTShape> myMTShapesMetric = new Dictionary<string, MTShape>();
        public static Dictionary<string, MShape> myMShapesMetric = new Dictionary<string, MShape>();
        public static Dictionary<string, MCChannel> myMCChannelsMetric = new Dictionary<string, MCChannel>();
        public static Dictionary<string, LLShape> myLLShapesMetric = new Dictionary<string, LLShape>();
        public static Dictionary<string, HSSPipe> myHSSPipesMetric = new Dictionary<string, HSSPipe>();
        /// <summary>
        /// HSS tubes are the only kind with a third table besides imperial and metric. Code that
        /// picks a table from ShapeType and UnitType cannot reach this one through those two values
        /// alone.
        /// </summary>
        public static Dictionary<string, HSSTube> myHSSTubesDecimal = new Dictionary<string, HSSTube>();
        public static Dictionary<string, HSSTube> myHSSTubesMetric = new Dictionary<string, HSSTube>();
        public static Dictionary<string, HPShape> myHPShapesMetric = new Dictionary<string, HPShape>();
        public static Dictionary<string, CChannel> myCChannelsMetric = new Dictionary<string, CChannel>();
        public static Dictionary<string, Angle> myAnglesMetric = new Dictionary<string, Angle>();
        /// <summary>
        /// Starts false when the type loads and, being static, is a single value for the whole
        /// process.
        /// </summary>
        public static bool SteelCatalogInitialized = false;

        #endregion
        #region Enumerators

        /// <summary>
        /// Fourteen values, one for each imperial dictionary above and listed in the same order.
        /// </summary>
        public enum ShapeType
        {
            WShape,
            WTShape,
            STShape,
            SShape,
            Pipe,
            MTShape,
            MShape,
            MCChannel,
            LLShape,
            HSSPipe,
            HSSTube,
            HPShape,
            CChannel,
            Angle
        }
        /// <summary>
        /// Nine values, declared in three rows of three.
        /// </summary>
        public enum ShapeJustification
        {
            TL,
            TC,
            TR,
            CL,
            CC,
            CR,
            BL,
            BC,
            BR,
        }
        /// <summary>
        /// Two unit systems; the decimal HSS tube table matches neither name.
        /// </summary>
        public enum UnitType
        {
            Imperial,
            Metric,
        }
        #endregion
    }
}
