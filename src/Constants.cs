namespace CORE.Grasshopper
{
    public static class Constants
    {
        /// <summary>
        /// The category (tab) the components appear under.
        /// </summary>
        public const string ProjectName = "TTToolbox";

        /// <summary>
        /// The file types that Import File accepts and Export File offers.
        /// </summary>
        public enum Extensions { dwg, dxf, obj, stl, svg, rhp }

        public enum CadExtensions { Dwg, Dxf }

        /// <summary>
        /// The Rhino file versions that FileWriteOptions.FileVersion takes.
        /// </summary>
        public enum FileVersion { Five = 5, Six = 6, Seven = 7 }
    }
}
