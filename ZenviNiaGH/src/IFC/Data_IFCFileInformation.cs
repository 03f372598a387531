/*
 * Holds export settings for an IFC file: application, person and organisation, unit type name, and
 * flags for geometry, properties, comments and paths. GH_FileInfoIFC carries one such settings
 * object through Grasshopper wires.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.Display;

namespace ZenviNia.GH.IFC
{
    public class FileInfoIFC
    {
        internal IfcApplication Application = null;
        internal IfcPersonAndOrganization Organisation = null;
        internal string UnitsTypeName = "";
        internal bool ExportGeometry = true; 
        internal bool ExportProperties = true;
        internal string authorization = "", mDescriptionPrefix = "";
        internal bool WriteComments = false, WriteFullPath = false, mUseFileSchema = false;
        public FileInfoIFC() { }

        public override string ToString()
        {
            // Joins only the parts that are present, each followed by a comma except the units.
            // For example, null Application and Organisation with UnitsTypeName "mm" give "mm".
            // All three present give "AppName,OrgName,mm".
            return (Application == null ? "" : Application.ApplicationFullName + ",") + (Organisation == null ? "" : Organisation.TheOrganization.Name + ",") + (string.IsNullOrEmpty(UnitsTypeName) ? "" : UnitsTypeName);
        }
    }

    public class GH_FileInfoIFC : GH_Goo<FileInfoIFC>
    {
        public GH_FileInfoIFC() : base(new FileInfoIFC()) { }

        /// <summary>
        /// Hands the same FileInfoIFC reference to the base, so a Duplicate made through this
        /// constructor shares its settings object with the source.
        /// </summary>
        public GH_FileInfoIFC(GH_FileInfoIFC i) : base(i.Value) { }

        public GH_FileInfoIFC(FileInfoIFC i) : base(i) { }

        public override string ToString() { return Value.ToString(); }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_FileInfoIFC(this); }

        /// <summary>
        /// Reports valid for any content, including settings left at their defaults.
        /// </summary>
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "IFCFileInfo"; } }
        public override string TypeName { get { return "IFCFileInfo"; } }
    }
}
