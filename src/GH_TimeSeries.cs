using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Grasshopper component that lists every whole hour from Start towards End, with the
    /// hour-of-year of each step and the overall span in hours and days.
    /// </summary>
    public class GH_TimeSeries : COREcomponent<GH_TimeSeries>
    {
        /// <summary>
        /// Initializes a new instance of the GH_TimeSeries class.
        /// </summary>
        public GH_TimeSeries()
          : base("Time Series", "Times", "Generate a sequential set of date times", Constants.ProjectName, "Utilities")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTimeParameter("Start", "S", "The start date/time", GH_ParamAccess.item);
            pManager.AddTimeParameter("End", "E", "The end date/time", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Total Hours", "TH", "The total number of hours between the two date/times", GH_ParamAccess.item);
            pManager.AddNumberParameter("Total Days", "TD", "The total number of days between the two date/times", GH_ParamAccess.item);
            pManager.AddIntegerParameter("HOYs", "H", "The sequential Hours of the Year", GH_ParamAccess.list);
            pManager.AddTimeParameter("Dates", "D", "The sequential date/times", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The DateTime.Now defaults never reach the outputs, because a failed GetData returns
            // before anything is set.
            DateTime start = DateTime.Now;
            if (!DA.GetData(0, ref start)) return;
            DateTime end = DateTime.Now;
            if (!DA.GetData(1, ref end)) return;


            // Both totals are fractional and are negative when End is before Start. For example, a
            // 36 hour span gives 36 hours and 1.5 days.
            double totalHours = (end - start).TotalHours;
            double totalDays = (end - start).TotalDays;
            DateTime beginning = start;

            List<int> HOYList = new List<int>();
            List<DateTime> dateTimes = new List<DateTime>();

            // The loop compares an int with a double, so a partial final hour still gets a step.
            // For example, 2.5 hours gives i = 0, 1, 2, which is three entries. A zero or negative
            // span leaves both lists empty.
            for (int i = 0; i < totalHours; i++)
            {
                var nextDate = beginning.AddHours(i);
                // Hour of year is zero-based: (DayOfYear - 1) * 24 + Hour. For example, 1 February
                // at 05:00 is day 32, so 31 * 24 + 5 = 749. In a leap year, 31 December runs up to
                // 8783.
                HOYList.Add(((nextDate.DayOfYear - 1) * 24) + nextDate.Hour);

                dateTimes.Add(nextDate);
            }

            DA.SetData(0, totalHours);
            DA.SetData(1, totalDays);
            DA.SetDataList(2, HOYList);
            DA.SetDataList(3, dateTimes);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources._1234_Name_And_Description;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.TTT_Util_Time_01;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2ad2d2e1-13b2-43fb-9161-a7c205c25e00");
    }
}
