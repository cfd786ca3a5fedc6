// Stand-in for the MAPS viewer (the image renderer is not rebuilt): the control takes real
// screenshots of itself and gives selection images of the requested size, blank as nothing is
// rendered; the selection savers run through the tiles of the selection, and the TIFF saver
// writes the image. The HD view writer is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Fei.Applications.Perseus.Base.Types;
using Fei.Applications.Perseus.Views.Interfaces;
using Fei.Types;
using Maps.UI.Views.ViewerControlComponents;

namespace Maps.UI.Views
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The viewer.
    /// </summary>
    public class ViewerControl : UserControl, IViewer, IDisposable
    {
        /// <summary>Gets the transform of the view.</summary>
        public ViewportTransform ViewportTransform { get; } = new ViewportTransform(0, 0, 0);

        /// <summary>Starts the renderer; the stand-in has none.</summary>
        public static void Initialize()
        {
        }

        /// <summary>Takes a screenshot of the control.</summary>
        public Bitmap TakeScreenshot()
        {
            var render = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            render.Render(this);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(render));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (var image = new Bitmap(stream))
                {
                    return new Bitmap(image);
                }
            }
        }

        /// <summary>Gets the image of an area.</summary>
        public Bitmap GetSelection(StageArea area, System.Drawing.Size targetSize, bool withoutScaleBar)
        {
            return new Bitmap(targetSize.Width, targetSize.Height);
        }

        /// <summary>Gets the image of a region.</summary>
        public Bitmap GetSelection(PointD position, SizeLength size, Angle rotation, System.Drawing.Size targetSize, bool withoutScaleBar)
        {
            return new Bitmap(targetSize.Width, targetSize.Height);
        }

        /// <summary>Enumerates the tiles of the image of an area.</summary>
        public AreaSelectionEnumerator EnumerateSelection(StageArea area, string fileName, System.Drawing.Size targetSize, System.Drawing.Size tileSize, bool withoutScaleBar)
        {
            return new AreaSelectionEnumerator(targetSize, tileSize);
        }

        /// <summary>Gets the stage resolution, in dots per inch, of an image made with the transform.</summary>
        public PointF ConvertViewToStageDpi(System.Drawing.Size targetSize, ViewportTransform transform)
        {
            return new PointF((float)(0.0254 / transform.MetersPerPixelX), (float)(0.0254 / transform.MetersPerPixelY));
        }

        /// <summary>Releases the renderer; the stand-in has none.</summary>
        public void Dispose()
        {
        }
    }
}

namespace Maps.UI.Views.ViewerControlComponents
{
    /// <summary>Maps the stage to the pixels of a view.</summary>
    public class ViewportTransform
    {
        /// <summary>Initializes a new instance of the <see cref="ViewportTransform" /> class.</summary>
        public ViewportTransform(double stageR, double metersPerPixelX, double metersPerPixelY)
        {
            this.StageR = stageR;
            this.MetersPerPixelX = metersPerPixelX;
            this.MetersPerPixelY = metersPerPixelY;
        }

        /// <summary>Gets the stage rotation.</summary>
        public double StageR { get; }

        /// <summary>Gets the meters a pixel spans horizontally.</summary>
        public double MetersPerPixelX { get; }

        /// <summary>Gets the meters a pixel spans vertically.</summary>
        public double MetersPerPixelY { get; }

        /// <summary>Creates the transform showing a stage area in an image of the given size.</summary>
        public static ViewportTransform CreateFromStageArea(PointD location, AreaSize size, Rotation rotation, double stageR, System.Drawing.Size targetSize)
        {
            return new ViewportTransform(stageR, size.Width.Meters / targetSize.Width, size.Height.Meters / targetSize.Height);
        }
    }

    /// <summary>The tiles of an image, row by row.</summary>
    public class AreaSelectionEnumerator : IEnumerable<Rectangle>
    {
        private readonly System.Drawing.Size targetSize;
        private readonly System.Drawing.Size tileSize;

        /// <summary>Initializes a new instance of the <see cref="AreaSelectionEnumerator" /> class.</summary>
        public AreaSelectionEnumerator(System.Drawing.Size targetSize, System.Drawing.Size tileSize)
        {
            this.targetSize = targetSize;
            this.tileSize = tileSize;
        }

        /// <summary>Gets the number of tiles.</summary>
        public int Count => ((this.targetSize.Width + this.tileSize.Width - 1) / this.tileSize.Width) * ((this.targetSize.Height + this.tileSize.Height - 1) / this.tileSize.Height);

        /// <inheritdoc />
        public IEnumerator<Rectangle> GetEnumerator()
        {
            for (int y = 0; y < this.targetSize.Height; y += this.tileSize.Height)
            {
                for (int x = 0; x < this.targetSize.Width; x += this.tileSize.Width)
                {
                    yield return new Rectangle(x, y, Math.Min(this.tileSize.Width, this.targetSize.Width - x), Math.Min(this.tileSize.Height, this.targetSize.Height - y));
                }
            }
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Work run in the background; its events come on the thread that ran it.
    /// </summary>
    public abstract class BackgroundProcess
    {
        private volatile bool cancelled;

        /// <summary>Raised when the work starts.</summary>
        public event EventHandler Started;

        /// <summary>Raised when the work progresses.</summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>Raised when the work is finished or cancelled.</summary>
        public event EventHandler Finished;

        /// <summary>Cancels the work.</summary>
        public void Cancel()
        {
            this.cancelled = true;
        }

        /// <summary>Starts the work.</summary>
        public void Run()
        {
            var context = SynchronizationContext.Current ?? new SynchronizationContext();
            context.Post(state => this.Started?.Invoke(this, EventArgs.Empty), null);
            Task.Run(() =>
            {
                this.Work(percent => context.Post(state => this.ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent, null)), null));
                context.Post(state => this.Finished?.Invoke(this, EventArgs.Empty), null);
            });
        }

        /// <summary>Does the work.</summary>
        protected abstract void Work(Action<int> reportProgress);

        /// <summary>Runs through the tiles; returns <c>false</c> when cancelled.</summary>
        protected bool RunTiles(AreaSelectionEnumerator enumerator, Action<int> reportProgress)
        {
            int done = 0;
            foreach (var tile in enumerator)
            {
                if (this.cancelled)
                {
                    return false;
                }

                reportProgress(100 * ++done / enumerator.Count);
            }

            return true;
        }
    }

    /// <summary>Saves a selection as an HD view; the HD view writer is not rebuilt.</summary>
    public class AreaSelectionHDViewSaver : BackgroundProcess
    {
        private readonly AreaSelectionEnumerator enumerator;

        /// <summary>Initializes a new instance of the <see cref="AreaSelectionHDViewSaver" /> class.</summary>
        public AreaSelectionHDViewSaver(AreaSelectionEnumerator enumerator, System.Drawing.Size tileSize, System.Drawing.Size targetSize, string fileName)
        {
            this.enumerator = enumerator;
        }

        /// <inheritdoc />
        protected override void Work(Action<int> reportProgress)
        {
            this.RunTiles(this.enumerator, reportProgress);
        }
    }

    /// <summary>Saves a selection as a TIFF file with the stage resolution.</summary>
    public class AreaSelectionTiffSaver : BackgroundProcess
    {
        private readonly AreaSelectionEnumerator enumerator;
        private readonly System.Drawing.Size targetSize;
        private readonly PointF stageDpi;
        private readonly string fileName;

        /// <summary>Initializes a new instance of the <see cref="AreaSelectionTiffSaver" /> class.</summary>
        public AreaSelectionTiffSaver(AreaSelectionEnumerator enumerator, System.Drawing.Size tileSize, System.Drawing.Size targetSize, PointF stageDpi, string fileName)
        {
            this.enumerator = enumerator;
            this.targetSize = targetSize;
            this.stageDpi = stageDpi;
            this.fileName = fileName;
        }

        /// <inheritdoc />
        protected override void Work(Action<int> reportProgress)
        {
            if (this.RunTiles(this.enumerator, reportProgress))
            {
                using (var image = new Bitmap(this.targetSize.Width, this.targetSize.Height))
                {
                    image.SetResolution(this.stageDpi.X, this.stageDpi.Y);
                    image.Save(this.fileName, System.Drawing.Imaging.ImageFormat.Tiff);
                }
            }
        }
    }

    /// <summary>A dragged area of the viewer.</summary>
    public class ViewerDragData
    {
        /// <summary>Initializes a new instance of the <see cref="ViewerDragData" /> class.</summary>
        public ViewerDragData(double x, double y, double width, double height, double rotation)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.Rotation = rotation;
        }

        /// <summary>Gets the X position in meters.</summary>
        public double X { get; }

        /// <summary>Gets the Y position in meters.</summary>
        public double Y { get; }

        /// <summary>Gets the width in meters.</summary>
        public double Width { get; }

        /// <summary>Gets the height in meters.</summary>
        public double Height { get; }

        /// <summary>Gets the rotation in radians.</summary>
        public double Rotation { get; }
    }

    /// <summary>A selected area and the size of its image.</summary>
    public class AreaSelectionDetails
    {
        /// <summary>Initializes a new instance of the <see cref="AreaSelectionDetails" /> class.</summary>
        public AreaSelectionDetails(ViewerDragData area, System.Drawing.Size targetSize)
        {
            this.Area = area;
            this.TargetSize = targetSize;
        }

        /// <summary>Gets the area.</summary>
        public ViewerDragData Area { get; }

        /// <summary>Gets the image size.</summary>
        public System.Drawing.Size TargetSize { get; }
    }
}
