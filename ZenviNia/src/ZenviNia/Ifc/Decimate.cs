/*
 * Holds the tunable settings for a decimation run, each with a default, and a base class for
 * locating IFC input files. GetFilesInDirectory lists the .ifc and .ifczip files directly inside
 * one folder in sorted order. It reports a missing folder or an empty result through a printed
 * message and an empty list rather than an exception. ProductBounds pairs an IfcProduct with its
 * bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.Ifc
{
    public class DecimateOptions
    {
        /// <summary>
        /// Default deviation tolerance is 0.005, written as 5 divided by 1000.
        /// </summary>
        double mdDeviationTolerance = 5.0 / 1000;
        public double DeviationTolerance { get { return mdDeviationTolerance; } set { mdDeviationTolerance = value; } }

        int miElementAssemblyMergeThreshold = 1000;
        public int ElementAssemblyMergeThreshold { get { return miElementAssemblyMergeThreshold; } set { miElementAssemblyMergeThreshold = value; } }

        /// <summary>
        /// Has no initializer, so it stays 0.0 until set.
        /// </summary>
        double mdBoundingBoxPlanDimensionThreshold;
        public double BoundingBoxPlanDimensionThreshold { get { return mdBoundingBoxPlanDimensionThreshold; } set { mdBoundingBoxPlanDimensionThreshold = value; } }

        bool mbIFC2x3ShapeRepresentations = true;
        public bool IFC2x3ShapeRepresentations { get { return mbIFC2x3ShapeRepresentations; } set { mbIFC2x3ShapeRepresentations = value; } }

        bool mbEnforceUniqueIds = true;
        public bool EnforceUniqueIds { get { return mbEnforceUniqueIds; } set { mbEnforceUniqueIds = value; } }

        /// <summary>
        /// Has no initializer, so it stays 0.0 until set.
        /// </summary>
        double mdBoundingBoxDiagonalThreshold;
        public double BoundingBoxDiagonalThreshold { get { return mdBoundingBoxDiagonalThreshold; } set { mdBoundingBoxDiagonalThreshold = value; } }

        bool mbEnforceProjectBasePoint = true;
        public bool EnforceProjectBasePoint { get { return mbEnforceProjectBasePoint; } set { mbEnforceProjectBasePoint = value; } }

        bool mbSplitDisjointMesh = true;
        public bool SplitDisjointMesh { get { return mbSplitDisjointMesh; } set { mbSplitDisjointMesh = value; } }

        int miDisjointMeshThreshold = 100;
        public int DisjointMeshThreshold { get { return miDisjointMeshThreshold; } set { miDisjointMeshThreshold = value; } }

        /// <summary>
        /// These relative default folders resolve against the process's current working directory.
        /// </summary>
        string msDecimatedPath = @".\Decimated";
        public string DecimatedPath { get { return msDecimatedPath; } set { msDecimatedPath = value; } }

        string msExcludedPath = @".\Excluded";
        public string ExcludedPath { get { return msExcludedPath; } set { msExcludedPath = value; } }
        string msConfigPath = @".\Configs";
        public string ConfigPath { get { return msConfigPath; } set { msConfigPath = value; } }

        bool mbWriteFilesForExcluded = true;
        public bool WriteFilesForExcluded { get { return mbWriteFilesForExcluded; } set { mbWriteFilesForExcluded = value; } }

        bool mbDuplicateProperties = false;
        public bool DuplicateProperties { get { return mbDuplicateProperties; } set { mbDuplicateProperties = value; } }
    }
}

internal abstract class DirectoryFileFinder
{
    internal class ProductBounds
    {
        internal IfcProduct Product;
        /// <summary>
        /// Starts as Empty, but the constructor always overwrites it with the given box.
        /// </summary>
        internal Rhino.Geometry.BoundingBox Bounds = Rhino.Geometry.BoundingBox.Empty;
        internal ProductBounds(IfcProduct e, Rhino.Geometry.BoundingBox bbox) { this.Product = e; Bounds = bbox; }
    }

    /// <summary>
    /// Searches only the top folder, not subfolders; a missing folder prints a message and yields
    /// an empty list.
    /// </summary>
    protected List<string> GetFilesInDirectory(string path)
    {
        if (System.IO.Directory.Exists(path) == false)
        {
            ZenviNia.ggBasic.printMessage("Could not find Path=" + path);
            return new List<string>();
        }
        // The "*.ifc" pattern also matches longer extensions such as ".ifczip", so the
        // exact-extension filter keeps those out here and stops them being listed twice.
        List<string> names = System.IO.Directory.EnumerateFiles(path, "*.ifc", System.IO.SearchOption.TopDirectoryOnly)
            .Where(x => string.Equals(System.IO.Path.GetExtension(x), ".ifc", StringComparison.OrdinalIgnoreCase)).ToList();
        names.AddRange(System.IO.Directory.EnumerateFiles(path, "*.ifczip", System.IO.SearchOption.TopDirectoryOnly));
        // Sorting by full path interleaves .ifc and .ifczip names instead of grouping them by
        // extension.
        names.Sort();
        // Reached only when the folder exists but holds no matching files.
        if (names.Count == 0)
            ZenviNia.ggBasic.printMessage("Could not find any .ifc files in Path=" + path);
        return names;
    }
}
