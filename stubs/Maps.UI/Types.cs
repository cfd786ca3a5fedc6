// Stand-in for the Perseus platform's value types (positions, lengths, rotations), their
// conversions, and the project types the main window names.
using System;
using System.Collections.Generic;
using Fei.Applications.Perseus.Base.Types;

namespace Fei.Types
{
    /// <summary>Unit of a length.</summary>
    public enum LinearUnit
    {
        /// <summary>Meters.</summary>
        Meters,
    }

    /// <summary>A point of doubles.</summary>
    public struct PointD
    {
        /// <summary>Initializes a new instance of the <see cref="PointD" /> struct.</summary>
        public PointD(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>Gets the X coordinate.</summary>
        public double X { get; }

        /// <summary>Gets the Y coordinate.</summary>
        public double Y { get; }
    }

    /// <summary>A size of lengths.</summary>
    public struct SizeLength
    {
        /// <summary>Initializes a new instance of the <see cref="SizeLength" /> struct.</summary>
        public SizeLength(double width, double height, LinearUnit unit)
        {
            this.Width = width;
            this.Height = height;
            this.Unit = unit;
        }

        /// <summary>Gets the width.</summary>
        public double Width { get; }

        /// <summary>Gets the height.</summary>
        public double Height { get; }

        /// <summary>Gets the unit.</summary>
        public LinearUnit Unit { get; }
    }

    /// <summary>An angle.</summary>
    public struct Angle
    {
        /// <summary>Gets or sets the angle in radians.</summary>
        public double Radians { get; set; }
    }
}

namespace Fei.Applications.Perseus.Base.Types
{
    using Fei.Types;

    /// <summary>A length.</summary>
    public struct Length
    {
        /// <summary>Gets or sets the length in meters.</summary>
        public double Meters { get; set; }
    }

    /// <summary>A rotation.</summary>
    public struct Rotation
    {
        /// <summary>Gets or sets the rotation in radians.</summary>
        public double Radians { get; set; }
    }

    /// <summary>A stage position.</summary>
    public class StagePosition
    {
        /// <summary>Gets or sets the X coordinate.</summary>
        public Length? X { get; set; }

        /// <summary>Gets or sets the Y coordinate.</summary>
        public Length? Y { get; set; }
    }

    /// <summary>The size of an area.</summary>
    public class AreaSize
    {
        /// <summary>Gets or sets the width.</summary>
        public Length Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public Length Height { get; set; }
    }

    /// <summary>An area of the stage seen in the viewer.</summary>
    public class StageArea
    {
        /// <summary>Gets or sets the location in meters.</summary>
        public PointD Location { get; set; }

        /// <summary>Gets or sets the size.</summary>
        public AreaSize Size { get; set; }

        /// <summary>Gets or sets the rotation of the viewer.</summary>
        public Rotation ViewerRotation { get; set; }
    }
}

namespace Fei.Applications.Perseus.Base.Types.Conversions
{
    /// <summary>Converts the platform's value types.</summary>
    public static class TypeConversions
    {
        /// <summary>Gets the length in meters.</summary>
        public static double ToBase(this Length length)
        {
            return length.Meters;
        }

        /// <summary>Gets the rotation in radians.</summary>
        public static double ToBase(this Rotation rotation)
        {
            return rotation.Radians;
        }

        /// <summary>Converts the rotation to an angle.</summary>
        public static Fei.Types.Angle ToFeiType(this Rotation rotation)
        {
            return new Fei.Types.Angle { Radians = rotation.Radians };
        }
    }
}

namespace Fei.Applications.Perseus.Project
{
    /// <summary>A layer of tiles.</summary>
    public class TileLayer
    {
        /// <summary>Gets or sets the displayed name.</summary>
        public string DisplayName { get; set; }

        /// <summary>Gets or sets the index of the reference channel.</summary>
        public int ReferenceChannelIndex { get; set; }

        /// <summary>Gets the channels.</summary>
        public List<string> ChannelDefinitions { get; } = new List<string>();
    }

    /// <summary>Arguments of the end of a project load.</summary>
    public class ProjectLoadEndEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="ProjectLoadEndEventArgs" /> class.</summary>
        public ProjectLoadEndEventArgs(string projectFolderPath)
        {
            this.ProjectFolderPath = projectFolderPath;
        }

        /// <summary>Gets the folder of the loaded project.</summary>
        public string ProjectFolderPath { get; }
    }
}

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>Kind of a measurement.</summary>
    public enum MeasurementType
    {
        /// <summary>A line.</summary>
        Line,

        /// <summary>An angle.</summary>
        Angle,
    }
}
