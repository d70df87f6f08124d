// Stand-in for Revit: the command attributes.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    public enum JournalingMode { UsingCommandData }

    public enum RegenerationOption { Manual }

    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// Revit's attribute keeps the mode; this stub drops it.
        /// </summary>
        public TransactionAttribute(TransactionMode mode) { }
    }

    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { }
    }

    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { }
    }
}
