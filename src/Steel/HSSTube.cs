namespace CORE.Grasshopper
{
    /// <summary>
    /// One rectangular HSS section of the AISC Shapes Database v15.0 (one row of Properties/Catalog/HSSTubes.csv); the constructor takes
    /// the row's values in the table's column order, named as the AISC columns.
    /// </summary>
    public class HSSTube : SteelShape
    {
        public HSSTube(string name, double W, double A, double Ht, double h, double B, double b, double tnom, double tdes, double b_tdes, double h_tdes, double Ix, double Zx, double Sx, double rx, double Iy, double Zy, double Sy, double ry, double J)
        {
            NAME = name;
            HT = Ht;
            this.B = B;
            TDES = tdes;
        }
    }
}
