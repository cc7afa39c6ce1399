namespace CORE.Grasshopper
{
    /// <summary>
    /// One PIPE section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/Pipes.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class Pipe : SteelShape
    {
        public Pipe(string name, double W, double A, double OD, double ID, double tnom, double tdes, double D_t, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy, double ry, double J)
        {
            NAME = name;
            this.OD = OD;
            TDES = tdes;
        }
    }
}
