// Stand-in for Revit: elements and their collector.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementSet
    {
    }

    /// <summary>
    /// This stub has no value equality, unlike Revit's ElementId, whose Equals and == compare the
    /// integer value.
    /// </summary>
    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }
    }

    public class Category
    {
        public string Name { get; internal set; }
    }

    public class Element
    {
        public ElementId Id { get; internal set; }

        public string Name { get; set; }

        public Category Category { get; internal set; }
    }

    public class ProjectInfo : Element
    {
    }

    public class FilteredElementCollector
    {
        private readonly Document _document;

        public FilteredElementCollector(Document document)
        {
            _document = document;
        }

        /// <summary>The stand-in's models hold no element types.</summary>
        public FilteredElementCollector WhereElementIsNotElementType()
        {
            return this;
        }

        public IList<Element> ToElements()
        {
            return _document.Elements.ToList();
        }
    }
}
