/*
 * Provides the plug-in's images and catalog tables as static properties that build their value on
 * every get. Each icon is a fresh blank square bitmap, 24 pixels except TTT_A_16A at 16. Each
 * table is the whole text of an embedded CSV resource, read again on each access, so a caller that
 * needs a table more than once should keep the string.
 */
using System.Drawing;
using System.IO;

namespace CORE.Grasshopper.Properties
{
    /// <summary>
    /// The plug-in's resources: its icons (blank placeholders until the artwork is added) and the steel catalog
    /// tables, CSV files embedded from Properties/Catalog.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// A new Bitmap(size, size) has every pixel zero in a 32-bit ARGB format, so it is fully
        /// transparent. Each call allocates a separate instance that the caller owns.
        /// </summary>
        private static Bitmap Icon(int size) => new Bitmap(size, size);

        private static string Table(string name)
        {
            // The resource is looked up by exactly name + ".csv", with no namespace prefix. If the
            // assembly holds no resource of that name, the stream is null and the StreamReader
            // constructor throws ArgumentNullException.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(name + ".csv"))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
        /// <summary>
        /// Every 24-pixel icon property below returns a new transparent bitmap on each read.
        /// </summary>
        internal static Bitmap ArrowDoubleDown => Icon(24);
        internal static Bitmap ArrowDoubleLeft => Icon(24);
        internal static Bitmap ArrowDoubleRight => Icon(24);
        internal static Bitmap ArrowDoubleUp => Icon(24);
        internal static Bitmap ArrowDown => Icon(24);
        internal static Bitmap ArrowLeft => Icon(24);
        internal static Bitmap ArrowRight => Icon(24);
        internal static Bitmap ArrowUp => Icon(24);
        internal static Bitmap LORVELOR_Attr_Add_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_Bake_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_De_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_Get_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_Graphics_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_Material_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_SaveB_01 => Icon(24);
        internal static Bitmap LORVELOR_Attr_Set_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_ConditionalV_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_Conditional_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_From_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_Settings_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_ToFast_01 => Icon(24);
        internal static Bitmap LORVELOR_Excel_To_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_3DM_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_3DM_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_DWG_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_DWG_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_EXP_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_EXP_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_GLTF_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_GLTF_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_OBJ_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_OBJ_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_STL_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_STL_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_SVG_01 => Icon(24);
        internal static Bitmap LORVELOR_Files_SVG_A_01 => Icon(24);
        internal static Bitmap LORVELOR_Struct_Profile_01 => Icon(24);
        /// <summary>
        /// The only 16-pixel icon.
        /// </summary>
        internal static Bitmap TTT_A_16A => Icon(16);
        internal static Bitmap TTT_A_24A => Icon(24);
        internal static Bitmap TTT_Doc_Group_01 => Icon(24);
        internal static Bitmap TTT_Doc_UnGroup_01 => Icon(24);
        internal static Bitmap TTT_Prev_Lines_01 => Icon(24);
        internal static Bitmap TTT_Prev_Material_01 => Icon(24);
        internal static Bitmap TTT_Struct_Profile2_01 => Icon(24);
        internal static Bitmap TTT_Util_SafeDelete_01 => Icon(24);
        internal static Bitmap TTT_Util_Time_01 => Icon(24);

        /// <summary>
        /// Each table property reopens and reads its CSV in full on every get; nothing is cached.
        /// </summary>
        internal static string WShapes => Table("WShapes");
        internal static string WTShapes => Table("WTShapes");
        internal static string STShapes => Table("STShapes");
        internal static string SShapes => Table("SShapes");
        internal static string Pipes => Table("Pipes");
        internal static string MTShapes => Table("MTShapes");
        internal static string MShapes => Table("MShapes");
        internal static string MCChannels => Table("MCChannels");
        internal static string LLShapes => Table("LLShapes");
        internal static string HSSPipes => Table("HSSPipes");
        internal static string HSSTubes => Table("HSSTubes");
        internal static string HPShapes => Table("HPShapes");
        internal static string CChannels => Table("CChannels");
        internal static string Angles => Table("Angles");
    }
}
