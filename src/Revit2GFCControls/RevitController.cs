/*
 * Returns a document's title with a trailing ".rvt" cut off, so "a.rvt" becomes "a". Any other
 * title comes back unchanged.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCControls
{
    /// <summary>文档工具</summary>
    public static class RevitController
    {
        public static string GetDocName(Document doc)
        {
            string title = doc.Title;
            return title.EndsWith(".rvt") ? title.Substring(0, title.Length - 4) : title;
        }
    }
}
