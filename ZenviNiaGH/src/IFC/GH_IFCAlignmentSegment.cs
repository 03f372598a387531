/*
 * Wraps an IFC alignment segment as linear-element goo, with a parameterless constructor and one
 * that takes the segment entity.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCAlignmentSegment : GH_IFCLinearElement
  {
    public GH_IFCAlignmentSegment() : base() { }

    public GH_IFCAlignmentSegment(IfcAlignmentSegment obj) : base(obj) { }
  }
}
