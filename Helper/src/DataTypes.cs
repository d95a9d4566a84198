/*
 * Defines an unsigned 16-bit point and the comparable range interfaces.
 */
using System;
using System.Data.Linq;
using System.Windows;
using System.Xml.XPath;
using System.Xml.Linq;
using Helper;
using Helper.Interfaces.ImageLib;


namespace Helper
{
    public struct us2DPoint
    {
        public ushort X;
        public ushort Y;
    }

    public interface IRange
    {
        IComparable Min { get; }
        IComparable Max { get; }
    }

    /// <summary>
    /// The covariant range hides the IComparable bounds with typed ones, so an implementer must
    /// supply both pairs.
    /// </summary>
    public interface IRange<out T> : IRange where T : IComparable
    {
        new T Min { get; }
        new T Max { get; }
    }
}
