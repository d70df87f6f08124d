// Stand-in for Revit: the UI API an external command gets.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Revit's Result also has Cancelled; this stub has only two values.
    /// </summary>
    public enum Result { Failed = -1, Succeeded }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();

        public UIDocument ActiveUIDocument { get; private set; }

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            Document doc = Application.OpenDocumentFile(new FilePath(fileName), new OpenOptions());
            return ActiveUIDocument = new UIDocument { Document = doc, ActiveView = new View(doc) };
        }
    }

    public class UIDocument
    {
        public Document Document { get; internal set; }

        public View ActiveView { get; internal set; }
    }
}
