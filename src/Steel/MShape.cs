namespace CORE.Grasshopper
{
    /// <summary>
    /// One M section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/MShapes.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class MShape : SteelShape
    {
        public MShape(string name, double W, double A, double d, double ddet, double bf, double bfdet, double tw, double twdet, double twdet_2, double tf, double tfdet, double kdes, double kdet, double k1, double bf_2tf, double h_tw, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy, double ry, double J)
        {
            NAME = name;
            D = d;
            BF = bf;
            TW = tw;
            TF = tf;
            KDES = kdes;
            K1 = k1;
        }
    }
}
