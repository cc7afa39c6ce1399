namespace CORE.Grasshopper
{
    /// <summary>
    /// One MC section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/MCChannels.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class MCChannel : SteelShape
    {
        public MCChannel(string name, double W, double A, double d, double ddet, double bf, double bfdet, double tw, double twdet, double twdet_2, double tf, double tfdet, double kdes, double kdet, double x, double eo, double xp, double b_t, double h_tw, double Ix, double Zx, double Sx, double rx, double Iy)
        {
            NAME = name;
            D = d;
            BF = bf;
            TW = tw;
            TF = tf;
            KDES = kdes;
            X = x;
        }
    }
}
