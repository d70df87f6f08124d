// Stand-in for Revit: a model file is UTF-8 text, one "Category|Name" line an element; how to open and save it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        internal readonly List<Element> Elements = new List<Element>();
        internal readonly List<FailureMessageAccessor> Failures = new List<FailureMessageAccessor>();
        internal bool InTransaction;

        internal Document(string path)
        {
            Title = Path.GetFileNameWithoutExtension(path);
            foreach (string line in File.ReadAllLines(path))
            {
                int bar = line.IndexOf('|');
                if (bar < 0)
                {
                    throw new InvalidDataException("Not a model line: " + line);
                }
                string category = line.Substring(0, bar), name = line.Substring(bar + 1);
                if (category == "Warning" || category == "Error")
                {
                    Failures.Add(new FailureMessageAccessor((FailureSeverity)Enum.Parse(typeof(FailureSeverity), category), name));
                }
                else
                {
                    Element element = category == "Project Information" ? new ProjectInfo() : new Element();
                    element.Id = new ElementId(Elements.Count + 1);
                    element.Name = name;
                    element.Category = new Category { Name = category };
                    Elements.Add(element);
                }
            }
        }

        public ApplicationServices.Application Application { get; internal set; }

        public string Title { get; private set; }

        public ProjectInfo ProjectInformation
        {
            get { return Elements.OfType<ProjectInfo>().FirstOrDefault(); }
        }

        public bool Close()
        {
            return Close(true);
        }

        /// <summary>
        /// This stub ignores saveModified and never saves. Revit saves a modified document before
        /// closing when the flag is true.
        /// </summary>
        public bool Close(bool saveModified)
        {
            Application.Documents.Remove(this);
            return true;
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile)
            {
                throw new InvalidOperationException("The file already exists: " + filepath);
            }
            // Revit uses MaximumBackups to cap the backup files it keeps; this stub ignores it.
            File.WriteAllLines(filepath, Elements.Select(e => e.Category.Name + "|" + e.Name));
            Title = Path.GetFileNameWithoutExtension(filepath);
        }
    }

    public enum DetachFromCentralOption { DoNotDetach, ClearTransmittedSaveAsNewCentral }

    public abstract class ModelPath
    {
        internal string Path;
    }

    public class FilePath : ModelPath
    {
        public FilePath(string path)
        {
            Path = path;
        }
    }

    public class OpenOptions
    {
        public DetachFromCentralOption DetachFromCentralOption { get; set; }
    }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }

        public int MaximumBackups { get; set; }
    }
}
