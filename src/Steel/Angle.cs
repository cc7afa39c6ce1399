namespace CORE.Grasshopper
{
    /// <summary>
    /// One L section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/Angles.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class Angle : SteelShape
    {
        public Angle(string name, double W, double A, double d, double b, double t, double kdes, double kdet, double x, double y, double xp, double yp, double b_t, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy, double ry, double Iz, double rz, double Sz, double J, double Cw, double ro)
        {
            NAME = name;
            D = d;
            B = b;
            T = t;
            KDES = kdes;
            X = x;
            Y = y;
        }
    }
}
