/*
 * Collects interfaces for blob and time-chart data sources, collection items, ROIs, exception
 * display and thumbnails, plus two small enums.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Helper.Interfaces.ImageLib;

namespace Helper
{
    public interface IBlobData
    {
        /// <summary>
        /// Blob values arrive as a Task, so a reader awaits the property instead of reading a ready
        /// list.
        /// </summary>
        Task<IEnumerable<IBlob>> CurrentBlobValues { get; }
        System.Windows.Media.Color Color { get; }
        string Name { get; }
        bool Enabled { get; }
        bool WithinFilter { get; }
    }

    public interface ITimeChartData
    {
        /// <summary>
        /// Keyed by DateTime, so each point in time holds at most one value.
        /// </summary>
        Dictionary<DateTime, IComparable> CurrentValuesOverTime { get; }
        System.Windows.Media.Color Color { get; }
        string Name { get; }
        bool Enabled { get; }
        bool WithinFilter { get; }
    }

    /// <summary>
    /// The self-referencing constraint makes T the implementing class itself, so Parent is a
    /// collection of that same type.
    /// </summary>
    public interface ICollectionItem<T> : ICloneable, IDisposable where T : class, ICollectionItem<T>
    {
        string Name { get; set; }
        TypeCollection<T> Parent { get; set; }
        bool IsDisposed { get; }
    }

    public interface IRoiData
    {
        RectangleD RoiAsRect { get; }
    }

    public interface IMelronoExceptionViewer
    {
        int ViewMelronoException(Exception ex, bool retryCancelButtons, object parent = null);
    }

    public interface IThumbnails
    {
        IDictionary SelectedThumbnails { get; }
    }

    public interface IThumbnails<TKey, TValue> : IThumbnails
    {
        /// <summary>
        /// Dictionary&lt;TKey, TValue&gt; also implements IDictionary, so a single instance can
        /// back both SelectedThumbnails properties.
        /// </summary>
        new Dictionary<TKey, TValue> SelectedThumbnails { get; }
    }

    public enum ScalingMethod
    {
        Linear,
        Square
    }

    public static class WizardHelper
    {
        public enum WizardTypes
        {
            eDisabledWizard,
            eGenericWizard,
            eApplicationWizard,
            eStaticWizard,
            eHardwareJustageWizard,
            eAdvancedWizard
        }
    }
}
