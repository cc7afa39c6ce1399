namespace CORE.Grasshopper
{
    /// <summary>
    /// Base of the steel catalog's sections: the AISC column values that the toolbox reads
    /// (dimensions in inches for the imperial tables, millimetres for the metric ones; 0 where the family has none).
    /// </summary>
    public class SteelShape
    {
        public string NAME { get; protected set; } // AISC_Manual_Label
        public double D { get; protected set; }    // d: depth (angle: leg)
        public double BF { get; protected set; }   // bf: flange width
        public double TW { get; protected set; }   // tw: web thickness
        public double TF { get; protected set; }   // tf: flange thickness
        public double K1 { get; protected set; }   // k1: web centreline to flange toe of fillet
        public double KDES { get; protected set; } // kdes: design distance from outer flange face to web toe of fillet
        public double B { get; protected set; }    // B: HSS overall width; b: angle leg
        public double T { get; protected set; }    // t: angle thickness
        public double X { get; protected set; }    // x: centroid distance (channel, angle)
        public double Y { get; protected set; }    // y: centroid distance (tee, angle)
        public double OD { get; protected set; }   // OD: outside diameter
        public double TDES { get; protected set; } // tdes: design wall thickness
        public double HT { get; protected set; }   // Ht: HSS overall depth
    }
}
