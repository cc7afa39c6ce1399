namespace CORE.Grasshopper
{
    /// <summary>
    /// One WT section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/WTShapes.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class WTShape : SteelShape
    {
        public WTShape(string name, double W, double A, double d, double ddet, double bf, double bfdet, double tw, double twdet, double twdet_2, double tf, double tfdet, double kdes, double kdet, double y, double yp, double bf_2tf, double D_t, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy)
        {
            NAME = name;
            D = d;
            BF = bf;
            TW = tw;
            TF = tf;
            KDES = kdes;
            Y = y;
        }
    }
}
