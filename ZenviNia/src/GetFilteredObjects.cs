using System;
using System.Collections.Generic;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;

/// <summary>
/// An object getter that accepts only the objects whose ids it is given.
/// </summary>
class GetFilteredObjects : GetObject
{
    List<Guid> mIds;
    internal GetFilteredObjects(List<Guid> ids)
    {
        mIds = ids;
    }
    public override bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
    {
        return rhObject != null && mIds.Contains(rhObject.Id);
    }
}
