using Grasshopper.Kernel.Components;

namespace CORE.Core
{
    /// <summary>
    /// A preview item with the lineweight it is drawn at and whether that weight is absolute (model units) or in pixels.
    /// </summary>
    public class TTCustomPreviewItem
    {
        public GH_CustomPreviewItem PreviewItem { get; }
        public double Lineweight { get; }
        public bool Absolute { get; }

        public TTCustomPreviewItem(GH_CustomPreviewItem previewItem, double lineweight, bool absolute)
        {
            PreviewItem = previewItem;
            Lineweight = lineweight;
            Absolute = absolute;
        }
    }
}
