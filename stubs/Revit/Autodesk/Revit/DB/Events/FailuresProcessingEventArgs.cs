// Stand-in for Revit: the event that lets an add-in handle failures.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        internal FailuresProcessingEventArgs(FailuresAccessor accessor)
        {
            Accessor = accessor;
        }

        internal readonly FailuresAccessor Accessor;

        public FailuresAccessor GetFailuresAccessor()
        {
            return Accessor;
        }

        /// <summary>Both results the stand-in knows let opening go on.</summary>
        public void SetProcessingResult(FailureProcessingResult result)
        {
        }
    }
}
