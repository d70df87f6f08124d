// Stand-in for Revit: the host. Revit.exe <manifest.addin> [model.rvt]; each input line runs the command again.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit
{
    internal static class Host
    {
        [STAThread]
        private static void Main(string[] args)
        {
            XElement addIn = XDocument.Load(args[0]).Root.Element("AddIn");
            string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
            IExternalCommand command = (IExternalCommand)assembly.CreateInstance(addIn.Element("FullClassName").Value);
            UIApplication application = new UIApplication();
            if (args.Length > 1)
            {
                application.OpenAndActivateDocument(args[1]);
            }
            do
            {
                string message = "";
                Console.WriteLine(command.Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet()));
                UIDocument uidoc = application.ActiveUIDocument;
                if (uidoc == null)
                {
                    continue;
                }
                foreach (Element element in uidoc.Document.Elements)
                {
                    Color color = uidoc.ActiveView.GetElementOverrides(element.Id).ProjectionLineColor;
                    if (color != null)
                    {
                        Console.WriteLine("{0} {1} {2},{3},{4}", element.Id.IntegerValue, element.Name, color.Red, color.Green, color.Blue);
                    }
                }
            }
            while (Console.ReadLine() != null);
        }
    }
}
