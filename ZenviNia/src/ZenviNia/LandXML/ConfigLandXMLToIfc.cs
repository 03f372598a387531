using System;

using ZenviNia.Ifc;

using Rhino.Geometry;

namespace ZenviNia.LandXML
{
    /// <summary>Options to control conversion from LandXML to IFC</summary>
    public class ConfigLandXMLToIfc
    {
        /// <summary>Version of resulting IFC file</summary>
        public ReleaseVersion Release = ReleaseVersion.IFC4X3_RC4;
        /// <summary>Tolerance in metres to which curved alignments are generated</summary>
        public double DeviationToleranceInMetres = 0.0005;
        /// <summary>Base point used as the site placement origin; generated products are translated relative to it</summary>
        public Point3d BasePoint = Point3d.Origin;
        /// <summary>When true cubic horizontal transitions are forced during alignment generation. Default: false.</summary>
        public bool ForceCubicHorizontalTransitions = false;
        /// <summary>If true generates an IfcBuilding container within the site</summary>
        public bool GenerateFakeBuilding = false;

        /// <summary>
        /// Defaults give IFC4X3_RC4 output, a 0.5 mm curve tolerance and the origin as base point.
        /// </summary>
        public ConfigLandXMLToIfc()
        {

        }
        /// <summary>
        /// Copy only the deviation tolerance and the release; BasePoint,
        /// ForceCubicHorizontalTransitions and GenerateFakeBuilding keep their field defaults in
        /// the copy.
        /// </summary>
        internal ConfigLandXMLToIfc(ConfigLandXMLToIfc a)
        {
            // Tolerance is expressed in metres and is scaled to model units when products are
            // built.
            DeviationToleranceInMetres = a.DeviationToleranceInMetres;
            Release = a.Release;
        }
    }
}
