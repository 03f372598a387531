/*
 * An IFC4X3 geotechnical assembly entity with no members of its own; its constructors hand
 * creation, duplication and placed construction to the base class.
 */
using System;
namespace ZenviNia.Ifc
{
   [Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
   public class IfcGeomodel : IfcGeotechnicalAssembly
   {
      public IfcGeomodel() : base() { }
      public IfcGeomodel(DatabaseIfc db) : base(db) { }
      public IfcGeomodel(DatabaseIfc db, IfcGeomodel geomodel, DuplicateOptions options) : base(db, geomodel, options) { }
      public IfcGeomodel(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
   }
}
