/*
 * Wraps Rhino object attributes with extra display and material data for CORE. Stroke, object
 * colour and plot settings live in the inherited attribute properties, while fill colour, stroke
 * pattern, material values, groups and layer settings live as keyed entries in the UserDictionary.
 * SetDefaults seeds any missing dictionary key, and the getters rely on those seeded entries to
 * return or cast their values. Each setter also raises a matching has-flag, so callers can tell
 * values that were set explicitly from defaults. The copy constructors carry those flags across
 * and then copy every attribute field through SetAttributes.
 */
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;




namespace CORE.Grasshopper
{
    public class Attribute : ObjectAttributes
    {
        /// <summary>
        /// Creates a fresh attribute with its own Guid and a Name equal to that Guid's text, plot
        /// weight 1, and every CORE dictionary key seeded with its default.
        /// </summary>
        public Attribute()
        {

            // Make a new GUID
            ObjectId = Guid.NewGuid();

            // Set name same as GUID
            Name = ObjectId.ToString();

            // Set defaults
            PlotWeight = 1;
            // Must run after the field initializers, which have already run by this point, because
            // it stores defaultFill, defaultDiffuse and defaultEmissive.
            SetDefaults();
            

        }

        // Bools for checking if data is specified
        protected bool hasLayer = false;
        /// <summary>
        /// Each flag records whether a value was set through this class rather than left at its
        /// default; the setters below raise them and the copy constructor carries them over.
        /// </summary>
        protected bool hasName = false;
        protected bool hasGraphic = false;
        protected bool hasStrokeColor = false;
        /// <summary>
        /// Unlike the other flags, this one starts true, so HasStrokeWeight reports true even when
        /// StrokeWeight was never set.
        /// </summary>
        protected bool hasStrokeWeight = true;
        protected bool hasStrokePattern = false;
        protected bool hasObjectColor = false;
        protected bool hasFillColor = false;
        protected bool hasMaterial = false;
        protected bool hasGroups = false;

        // Defaults
        protected Color defaultFill = Color.Transparent;
        protected Color defaultObject = Color.Black;
        protected Color defaultDiffuse = Color.Wheat;
        protected Color defaultEmissive = Color.Black;

        // Layer
        protected bool hasLayerDisplayColor = false;
        protected bool hasLayerPlotWeight = false;
        protected bool hasLayerPlotColor = false;
        protected bool hasLayerIsLocked = false;
        protected bool hasLayerIsVisible = false;
        protected bool hasLayerMaterial = false;
        /// <summary>
        /// The layer material lives in this field rather than in the dictionary; the LayerMaterial
        /// property copies it in both directions so callers never share this instance.
        /// </summary>
        protected Rhino.DocObjects.Material layerMaterial = new Rhino.DocObjects.Material();
        

        /// <summary>
        /// The copy keeps the source's ObjectId and Name, because this constructor does not run the
        /// default constructor's Guid step and SetAttributes copies both fields.
        /// </summary>
        public Attribute(Attribute attribute)
        {
            

            hasLayer = attribute.hasLayer;
            hasName = attribute.hasName;
            hasGroups = attribute.hasGroups;
            hasMaterial = attribute.hasMaterial;
            hasGraphic = attribute.hasGraphic;
            hasStrokeColor = attribute.hasStrokeColor;
            hasStrokeWeight = attribute.hasStrokeWeight;
            hasStrokePattern = attribute.hasStrokePattern;
            hasObjectColor = attribute.hasObjectColor;
            hasFillColor = attribute.hasFillColor;
            
            hasLayerDisplayColor = attribute.hasLayerDisplayColor;
            hasLayerPlotWeight = attribute.hasLayerPlotWeight;
            hasLayerPlotColor = attribute.hasLayerPlotColor;
            hasLayerIsLocked = attribute.hasLayerIsLocked;
            hasLayerIsVisible = attribute.hasLayerIsVisible;
            hasLayerMaterial = attribute.hasLayerMaterial;
            // Deep copy, so later edits to either attribute's layer material do not affect the
            // other.
            layerMaterial = new Rhino.DocObjects.Material(attribute.layerMaterial);
            

            // Copies from a duplicate, so the UserData objects added in SetAttributes belong to
            // the duplicate and not to the source attribute.
            SetAttributes(attribute.Duplicate());

        }

        /// <summary>
        /// Wraps plain Rhino attributes, for example from an existing document object, and marks
        /// the layer as specified, which the default constructor does not do.
        /// </summary>
        public Attribute(ObjectAttributes attribute)
        {
            hasLayer = true;
            SetAttributes(attribute.Duplicate());
        }


        /// <summary>
        /// Copies the Rhino attribute fields one by one, then user data, user strings and the user
        /// dictionary, so CORE keys already on the source are kept. SetDefaults runs last and only
        /// fills keys that are still missing.
        /// </summary>
        protected void SetAttributes(ObjectAttributes attribute)
        {
            ObjectId = attribute.ObjectId;
            LayerIndex = attribute.LayerIndex;
            CastsShadows = attribute.CastsShadows;
            ColorSource = attribute.ColorSource;
            CustomMeshingParameters = attribute.CustomMeshingParameters;
            DisplayOrder = attribute.DisplayOrder;
            LayerIndex = attribute.LayerIndex;
            LinetypeIndex = attribute.LinetypeIndex;
            LinetypeSource = attribute.LinetypeSource;
            MaterialIndex = attribute.MaterialIndex;
            MaterialSource = attribute.MaterialSource;
            Mode = attribute.Mode;
            Name = attribute.Name;
            ObjectColor = attribute.ObjectColor;
            ObjectDecoration = attribute.ObjectDecoration;
            PlotColor = attribute.PlotColor;
            PlotColorSource = attribute.PlotColorSource;
            PlotWeight = attribute.PlotWeight;
            PlotWeightSource = attribute.PlotWeightSource;
            ReceivesShadows = attribute.ReceivesShadows;
            Space = attribute.Space;
            Url = attribute.Url;
            ViewportId = attribute.ViewportId;
            Visible = attribute.Visible;
            WireDensity = attribute.WireDensity;
            
            foreach (Rhino.DocObjects.Custom.UserData data in attribute.UserData)
            {
                // Null entries in the source's user data are skipped rather than added.
                if (data != null)
                    UserData.Add(data);
            }

            // Copies each user string key with its value, so the copy has the same key/value text
            // pairs as the source.
            foreach (string key in attribute.GetUserStrings().AllKeys)
            {
                SetUserString(key, attribute.GetUserString(key));
            }

            UserDictionary.AddContentsFrom(attribute.UserDictionary);

            SetDefaults();
            
        }

        /// <summary>
        /// Stores a default only for keys that are absent, so it can run after copying without
        /// overwriting carried-over values. Running it twice changes nothing.
        /// </summary>
        public void SetDefaults()
        {
            // Set plot weight

            // Set dictionary

            if (!UserDictionary.ContainsKey("CORE-StrokePattern"))
                UserDictionary.Set("CORE-StrokePattern", "0");

            if (!UserDictionary.ContainsKey("CORE-FillColor"))
                UserDictionary.Set("CORE-FillColor", defaultFill);

            if (!UserDictionary.ContainsKey("CORE-Diffuse"))
                UserDictionary.Set("CORE-Diffuse", defaultDiffuse);
            if (!UserDictionary.ContainsKey("CORE-Emissive"))
                UserDictionary.Set("CORE-Emissive", defaultEmissive);
            if (!UserDictionary.ContainsKey("CORE-Roughness"))
                UserDictionary.Set("CORE-Roughness", 0.1);
            if (!UserDictionary.ContainsKey("CORE-Metalness"))
                UserDictionary.Set("CORE-Metalness", 0.5);
            if (!UserDictionary.ContainsKey("CORE-Opacity"))
                UserDictionary.Set("CORE-Opacity", 1.0);
            if (!UserDictionary.ContainsKey("CORE-Groups"))
                UserDictionary.Set("CORE-Groups", "");

            if (!UserDictionary.ContainsKey("CORE-Layer"))
                UserDictionary.Set("CORE-Layer", "");
            if (!UserDictionary.ContainsKey("CORE-LayerDisplayColor"))
                UserDictionary.Set("CORE-LayerDisplayColor", Color.Black);
            if (!UserDictionary.ContainsKey("CORE-LayerPlotWeight"))
                UserDictionary.Set("CORE-LayerPlotWeight", 1.0);
            if (!UserDictionary.ContainsKey("CORE-LayerPlotColor"))
                UserDictionary.Set("CORE-LayerPlotColor", defaultFill);
            if (!UserDictionary.ContainsKey("CORE-LayerIsLocked"))
                UserDictionary.Set("CORE-LayerIsLocked", false);
            if (!UserDictionary.ContainsKey("CORE-LayerIsVisible"))
                UserDictionary.Set("CORE-LayerIsVisible", true);



        }



        #region Custom Dictionary Methods
        /// <summary>
        /// Reads the layer name from the dictionary. The default is an empty string, and the getter
        /// returns null if the key has been removed.
        /// </summary>
        public virtual string LayerName
        {
            get 
            {
                string result;
                UserDictionary.TryGetString("CORE-Layer", out result);
                return result;
            }
            set 
            {
                hasLayer = true;
                UserDictionary.Set("CORE-Layer", value);
            }
        }
        public virtual bool HasLayerDisplayColor { get { return hasLayerDisplayColor; } }
        /// <summary>
        /// The getter casts the stored object straight to Color, so it relies on SetDefaults or a
        /// setter having stored a Color under this key.
        /// </summary>
        public virtual Color LayerDisplayColor
        {
            get
            {
                object result;
                UserDictionary.TryGetValue("CORE-LayerDisplayColor", out result);
                return (Color)result;
            }
            set
            {
                hasLayerDisplayColor = true;
                UserDictionary.Set("CORE-LayerDisplayColor", value);
            }
        }
        public virtual bool HasLayerPlotWeight { get { return hasLayerPlotWeight; } }
        /// <summary>
        /// If the key is missing or not a double, the result stays 0.
        /// </summary>
        public virtual double LayerPlotWeight
        {
            get
            {
                double result;
                UserDictionary.TryGetDouble("CORE-LayerPlotWeight", out result);
                return result;
            }
            set
            {
                hasLayerPlotWeight = true;
                UserDictionary.Set("CORE-LayerPlotWeight", value);
            }
        }
        public virtual bool HasLayerPlotColor { get { return hasLayerPlotColor; } }
        public virtual Color LayerPlotColor
        {
            get
            {
                object result;
                UserDictionary.TryGetValue("CORE-LayerPlotColor", out result);
                return (Color)result;
            }
            set
            {
                hasLayerPlotColor = true;
                UserDictionary.Set("CORE-LayerPlotColor", value);
            }
        }
        public virtual bool HasLayerIsVisible { get { return hasLayerIsVisible; } }
        /// <summary>
        /// If the key is missing or not a bool, the result stays false.
        /// </summary>
        public virtual bool LayerVisible
        {
            get
            {
                bool result;
                UserDictionary.TryGetBool("CORE-LayerIsVisible", out result);
                return result;
            }
            set
            {
                hasLayerIsVisible = true;
                UserDictionary.Set("CORE-LayerIsVisible", value);
            }
        }
        public virtual bool HasLayerIsLocked { get { return hasLayerIsLocked; } }
        public virtual bool LayerLocked
        {
            get
            {
                bool result;
                UserDictionary.TryGetBool("CORE-LayerIsLocked", out result);
                return result;
            }
            set
            {
                hasLayerIsLocked = true;
                UserDictionary.Set("CORE-LayerIsLocked", value);
            }
        }

        public virtual bool HasLayerMaterial { get { return hasLayerMaterial; } }
        /// <summary>
        /// Both accessors copy the material, so changing the returned object or the assigned one
        /// leaves the stored layer material untouched.
        /// </summary>
        public virtual Rhino.DocObjects.Material LayerMaterial
        {
            get
            {
                return new Rhino.DocObjects.Material(layerMaterial);
            }
            set
            {
                hasLayerMaterial = true;
                layerMaterial = new Rhino.DocObjects.Material(value);
            }
        }
        /// <summary>
        /// Returns the layer material's own name when it has one. Otherwise it builds a name from a
        /// physically based copy: its diffuse and emission colours as OLE integers, then opacity,
        /// roughness and metalness rounded to four places. The stored material is never converted.
        /// </summary>
        public virtual string LayerMaterialName
        {
            get 
            {
                if (layerMaterial.Name != "")
                {
                    return layerMaterial.Name;
                }

                else
                {
                    // A copy is converted so that calling ToPhysicallyBased does not change the
                    // stored layer material.
                    var temp = new Rhino.DocObjects.Material(layerMaterial);
                    temp.ToPhysicallyBased();

                    return "TTTL" +
                        "-D" + ColorTranslator.ToOle(temp.DiffuseColor).ToString() +
                        "_E" + ColorTranslator.ToOle(temp.EmissionColor).ToString() +
                        "_O" + Math.Round(temp.PhysicallyBased.Opacity, 4).ToString() +
                        "_R" + Math.Round(temp.PhysicallyBased.Roughness, 4).ToString() +
                        "_M" + Math.Round(temp.PhysicallyBased.Metallic, 4).ToString();
                    
                }
            }
            
                
        }


        public virtual bool HasGroups { get { return hasGroups; } }
        /// <summary>
        /// The groups are stored as one comma-joined string: setting ["A","B"] stores "A,B", and
        /// reading it back splits it into the same two entries. A group name that contains a comma
        /// comes back as two groups.
        /// </summary>
        public virtual List<string> Groups
        {
            get 
            {
                string result;
                UserDictionary.TryGetString("CORE-Groups", out result);

                // With the default empty string, Split returns a list holding one empty string,
                // not an empty list.
                return result.Split(',').ToList();
            }
            set
            {
                hasGroups = true;
                UserDictionary.Set("CORE-Groups",
                string.Join(",", value
                ));
            }
        }

        public virtual bool HasMaterial { get { return hasMaterial; } }
        /// <summary>
        /// The getter casts the stored object straight to Color. Every material setter here raises
        /// the one shared hasMaterial flag.
        /// </summary>
        public virtual Color Diffuse
        {
            get
            {
                object result;
                UserDictionary.TryGetValue("CORE-Diffuse", out result);
                return (Color)result;
            }
            set
            {
                hasMaterial = true;
                UserDictionary.Set("CORE-Diffuse", value);
            }
        }
        public virtual Color Emissive
        {
            get
            {
                object result;
                UserDictionary.TryGetValue("CORE-Emissive", out result);
                return (Color)result;
            }
            set
            {
                hasMaterial = true;
                UserDictionary.Set("CORE-Emissive", value);
            }
        }
        public virtual double Opacity
        {
            get
            {
                double result;
                UserDictionary.TryGetDouble("CORE-Opacity", out result);
                return result;
            }
            set
            {
                hasMaterial = true;
                UserDictionary.Set("CORE-Opacity", value);
            }
        }
        public virtual double Roughness
        {
            get
            {
                double result;
                UserDictionary.TryGetDouble("CORE-Roughness", out result);
                return result;
            }
            set
            {
                hasMaterial = true;
                UserDictionary.Set("CORE-Roughness", value);
            }
        }

        public virtual double Metalness
        {
            get
            {
                double result;
                UserDictionary.TryGetDouble("CORE-Metalness", out result);
                return result;
            }
            set
            {
                hasMaterial = true;
                UserDictionary.Set("CORE-Metalness", value);
            }
        }
        /// <summary>
        /// Builds a name from the current material values. With the defaults (Wheat diffuse
        /// 245,222,179, black emissive, opacity 1, roughness 0.1, metalness 0.5), ToOle gives 245 +
        /// 222·256 + 179·65536 = 11788021, so the name is "TTT-D11788021_E0_O1_R0.1_M0.5". The
        /// decimal separator follows the current culture.
        /// </summary>
        public virtual string MaterialName
        {
            get
            {
                return
                    "TTT" +
                    "-D" + ColorTranslator.ToOle(Diffuse).ToString() +
                    "_E" + ColorTranslator.ToOle(Emissive).ToString() +
                    "_O" + Math.Round(Opacity, 4).ToString() +
                    "_R" + Math.Round(Roughness, 4).ToString() +
                    "_M" + Math.Round(Metalness, 4).ToString();
            }
        }


        /// <summary>
        /// The stroke colour is the plot colour. Setting it also switches the plot colour source to
        /// the object, so the value is used instead of the layer's.
        /// </summary>
        public virtual Color StrokeColor
        {
            get 
            { 
                return PlotColor; 
            }
            set 
            { 
                hasStrokeColor = true;
                hasGraphic = true;
                PlotColor = value;
                PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            }
        }
        /// <summary>
        /// The stroke weight is the plot weight. Setting it switches the plot weight source to the
        /// object for the same reason as StrokeColor.
        /// </summary>
        public virtual double StrokeWeight
        {
            get 
            {
                return PlotWeight; 
            }

            set 

            {
                hasStrokeWeight = true;
                hasGraphic = true;
                PlotWeight = value;
                PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            }
        }
        public virtual bool HasObjectColor { get { return hasObjectColor; } }
        /// <summary>
        /// Setting it switches the colour source to the object, so the display uses this colour
        /// instead of the layer's.
        /// </summary>
        public virtual Color ObjColor
        {
            get 
            { 
                return ObjectColor; 
            }
            set 
            {
                hasObjectColor = true;
                ObjectColor = value;
                ColorSource = ObjectColorSource.ColorFromObject;
            }
        }
        public virtual bool HasFillColor { get { return hasFillColor; } }
        /// <summary>
        /// The fill colour is kept in the dictionary, since Rhino attributes have no fill field.
        /// Its default is Color.Transparent.
        /// </summary>
        public virtual Color FillColor
        {
            get 
            { 
                object result;
                UserDictionary.TryGetValue("CORE-FillColor", out result);
                return (Color)result; 
            }
            set 
            { 
                hasGraphic = true;
                hasFillColor = true;
                UserDictionary.Set("CORE-FillColor", value); 
            }
        }

        /// <summary>
        /// Parses the comma-separated pattern and flips the sign of every second entry: "2,1,0.5,1"
        /// gives [2, -1, 0.5, -1], and the default "0" gives [0].
        /// </summary>
        public virtual List<double> StrokePatternList
        {
            get
            {
                string pattern;
                UserDictionary.TryGetString("CORE-StrokePattern", out pattern);
                List<double> output = new List<double>();

                bool flag = true;
                foreach (string value in pattern.Split(','))
                {
                    if (flag)
                        output.Add(Convert.ToDouble(value));
                    if (!flag)
                        output.Add(-Convert.ToDouble(value));

                    flag = !flag;
                        
                }

                return output;
            }
        }
        /// <summary>
        /// Stores the raw comma-separated pattern text that StrokePatternList parses.
        /// </summary>
        public virtual string StrokePattern
        {
            get 
            {

                string result;
                UserDictionary.TryGetString("CORE-StrokePattern", out result);
                return result;
               
            }
            set 
            { 
                hasStrokePattern = true;
                hasGraphic = true;
                UserDictionary.Set("CORE-StrokePattern", value); 
            }
        }

        public virtual bool HasStrokeColor { get { return hasStrokeColor; } }
        public virtual bool HasStrokeWeight { get { return hasStrokeWeight; } }
        public virtual bool HasStrokePattern { get { return hasStrokePattern; } }
        public virtual bool HasGraphic { get { return hasGraphic; } }
        /// <summary>
        /// Unlike the other flags, HasLayer and HasName can be set directly, because no setter here
        /// changes the layer index or Name.
        /// </summary>
        public virtual bool HasLayer { get { return hasLayer; } set { hasLayer = value; } }
        public virtual bool HasName { get { return hasName; } set { hasName = value; } }

        public override string ToString()
        {
            return "CORE Attribute | " + Name;
        }
        #endregion


    }
}
