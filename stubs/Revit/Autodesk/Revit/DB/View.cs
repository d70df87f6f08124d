// Stand-in for Revit: a view's graphic overrides, changed inside a transaction.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }
    }

    public class OverrideGraphicSettings
    {
        public Color ProjectionLineColor { get; private set; }

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }
    }

    public class View
    {
        private readonly Document _document;
        private readonly Dictionary<int, OverrideGraphicSettings> _overrides = new Dictionary<int, OverrideGraphicSettings>();

        internal View(Document document)
        {
            _document = document;
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            if (!_document.InTransaction)
            {
                throw new InvalidOperationException("No transaction is open.");
            }
            _overrides[elementId.IntegerValue] = overrideGraphicSettings;
        }

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
        {
            OverrideGraphicSettings settings;
            return _overrides.TryGetValue(elementId.IntegerValue, out settings) ? settings : new OverrideGraphicSettings();
        }
    }

    public class Transaction
    {
        private readonly Document _document;

        public Transaction(Document document, string name)
        {
            _document = document;
        }

        /// <summary>
        /// This Start ignores a transaction that is already open and returns nothing. Revit refuses
        /// a second open transaction and returns a TransactionStatus.
        /// </summary>
        public void Start()
        {
            _document.InTransaction = true;
        }

        /// <summary>
        /// Revit's Commit also runs failure processing; here it only clears the flag.
        /// </summary>
        public void Commit()
        {
            _document.InTransaction = false;
        }
    }
}
