// Stand-in for Revit: the failures that a transaction or opening a model posts.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { Warning, Error }

    public enum FailureProcessingResult { Continue, ProceedWithCommit }

    public class FailureMessageAccessor
    {
        private readonly FailureSeverity _severity;

        internal FailureMessageAccessor(FailureSeverity severity, string description)
        {
            _severity = severity;
            Description = description;
        }

        internal string Description { get; }

        public FailureSeverity GetSeverity()
        {
            return _severity;
        }
    }

    public class FailuresAccessor
    {
        internal readonly List<FailureMessageAccessor> Messages;

        internal FailuresAccessor(IEnumerable<FailureMessageAccessor> messages)
        {
            Messages = messages.ToList();
        }

        public IList<FailureMessageAccessor> GetFailureMessages()
        {
            return Messages.ToList();
        }

        public void DeleteAllWarnings()
        {
            Messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);
        }

        /// <summary>
        /// Revit applies the failure's chosen resolution; this stub only removes the message.
        /// </summary>
        public void ResolveFailure(FailureMessageAccessor failure)
        {
            Messages.Remove(failure);
        }
    }
}
