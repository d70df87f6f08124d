// Stand-in for Revit: opens its model files, raising the failures that opening posts.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public List<Document> Documents { get; } = new List<Document>();

        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        /// <summary>
        /// Revit applies the DetachFromCentralOption it is given; this stub ignores openOptions.
        /// </summary>
        public Document OpenDocumentFile(ModelPath modelPath, OpenOptions openOptions)
        {
            Document doc = new Document(modelPath.Path) { Application = this };
            FailuresProcessingEventArgs e = new FailuresProcessingEventArgs(new FailuresAccessor(doc.Failures));
            FailuresProcessing?.Invoke(this, e);
            FailureMessageAccessor error = e.Accessor.Messages.FirstOrDefault(m => m.GetSeverity() == FailureSeverity.Error);
            if (error != null)
            {
                throw new InvalidOperationException(error.Description);
            }
            Documents.Add(doc);
            return doc;
        }
    }
}
