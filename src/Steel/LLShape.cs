namespace CORE.Grasshopper
{
    /// <summary>
    /// One 2L (double angle) section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/LLShapes.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class LLShape : SteelShape
    {
        public LLShape(string name, double W, double A, double d, double b, double t, double y, double yp, double b_t, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy)
        {
            NAME = name;
            D = d;
            B = b;
            T = t;
            Y = y;
        }
    }
}
