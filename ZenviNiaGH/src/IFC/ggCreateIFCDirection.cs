/*
 * Creates an IfcDirection from X and Y numbers and an optional Z. It makes a three-component
 * direction when Z is supplied and a two-component one otherwise. The direction is registered
 * through the setData overload that takes the entity itself, with no id list. It is then output
 * wrapped as GH_IFCDirection.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCDirection : ggGHComp
  {
    /// <summary>
    /// Initializes a new instance of the ggCreateIfcDirection class.
    /// </summary>
    public ggCreateIFCDirection()
      : base("CREATE IfcDirection", "IfcDir",
          "Create IfcDirection", CategoryName.Name(), "Geometry")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("X", "X", "X", GH_ParamAccess.item);
      {
        pManager.AddNumberParameter("Y", "Y", "Y", GH_ParamAccess.item);
        pManager.AddNumberParameter("Z", "Z", "Z", GH_ParamAccess.item);
        // Index 2 is the Z parameter registered just above; the surrounding braces only group
        // these lines.
        pManager[2].Optional = true;
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter("IfcDirection", "ifcDir", "IfcDirection", GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      double x = 0, y = 0;
      // X and Y are both required; if either is missing, nothing is created or registered.
      if (DA.GetData(0, ref x) && DA.GetData(1, ref y))
      {
        double z = 0;
        IfcDirection dir = null;
        // Example: inputs 1 and 0 with Z unconnected give a 2D direction (1, 0), while adding Z =
        // 0 gives a 3D direction (1, 0, 0).
        if (DA.GetData(2, ref z))
          dir = new IfcDirection(belvaFenPriority.Instance.Database, x, y, z);
        else
          dir = new IfcDirection(belvaFenPriority.Instance.Database, x, y);
        // The direction is registered before it is output.
        setData(dir);
        DA.SetData(0, new GH_IFCDirection(dir));
      }
    }

    public override Guid ComponentGuid => new Guid("86B0FE98-33B0-4CEC-99F1-BFE97777EF99");
    protected override System.Drawing.Bitmap Icon => Properties.Resources._347;
  }
}
