using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// ggCreateIfcHalfSpaceSolid where implements IfcHalfSpaceSolid.
    ///This component creates an IfcHalfSpaceSolid based on a plane and agreement flag entered by the user.
    /// IfcHalfSpaceSolid is defined by a half space (bounded by a Surface. which is a plane) along with an agreement flag regarding whether the interior is on the positive or negative side of the plane.
    /// </summary>
    public class ggCreateIFCHalfSpacedSolid : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the component.
        /// </summary>
        public ggCreateIFCHalfSpacedSolid()
          : base(ggConstants.ComponentPrefix+"Rep/BReps/IfcHalfSpaceSolid", "HalfSpaceSolid", "Create Half Space Solid (single styled item):This component creates an IfcHalfSpaceSolid based on a plane and agreement flag", ggConstants.Category, ggConstants.SubCategory+"/h/fb24b2f12")
        {
        }       
        /// <summary>
        /// Gets the exposure level of this component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        /// <param name="pManager">The input parameter manager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only the plane's origin and Z axis are used, so any in-plane rotation of the input
            // plane is discarded.
            pManager.AddPlaneParameter("Plane", "P", "This is the Rhino.Geometry.Plane the halfspace is defined from", GH_ParamAccess.item);
            // The agreement flag defaults to true, so agree is normally non-null when the input is
            // left unwired.
            pManager.AddBooleanParameter("Agree Flag", "F", "Agree Flag", GH_ParamAccess.item, true);
            pManager[1].Optional = true;
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        /// <param name="pManager">The output parameter manager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Half Space Solid", "H", "Half-Space solid", GH_ParamAccess.item);
        }
        /// <summary>
        /// Solves the creation object, verify is the plane is valid, set a new ifcHalfSpaceSolid with the pulled attributes, and create new IfcHalfSpaceSolid
        /// </summary>
        /// <param name="DA">The DA.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Setup the new solve instance
            base.SolveInstance(DA);
            //when defining a variable, first set it to a default, in this case its null
            GH_Plane p = null;
            //here we define the variable "p" by reading in the Plane item at input parameter 0
            if (DA.GetData(0, ref p))
            {
                //if the plane is valid
                if (p.Value.IsValid)
                {
                    //set the default value the agreement flag to null
                    GH_Boolean agree = null;
                    //read in the boolean for the agreement flag
                    DA.GetData(1, ref agree);
                    //get the origin values of the plane p
                    Point3d location = p.Value.Origin;
                    //declare and initialize the attribute list
                    List<int> attributes = new List<int>();
                    //create the new HalfSpaceSolid with...
                    DatabaseIfc m = belvaFenPriority.Instance.Database;
                    // The plane is rebuilt from its origin and normal. Two input planes with the
                    // same origin and Z axis therefore yield the same half space.
                    Plane pplane = new Plane(location,p.Value.ZAxis);
                    // agree.Value is read without a null check, so this line relies on the default
                    // value of input 1 being present.
                    GH_IFCHalfSpacedSolid iss = new GH_IFCHalfSpacedSolid(new IfcHalfSpaceSolid(m, pplane, agree.Value, attributes));
                    //set the output parameter to the half space solid
                    DA.SetData(0, iss);
                    // The attributes list is passed to the IfcHalfSpaceSolid constructor and then
                    // forwarded to setData together with the active database.
                    setData(m, attributes);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Plane input");
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        /// <value>
        /// The unique ID for this component.
        /// </value>
        public override Guid ComponentGuid => new Guid("CD835B2F-19AB-43E2-9837-064BC9F65AD5");
        /// <summary>
        /// Gets the icon for this this component.
        /// </summary>
        /// <value>
        /// The icon for this this component.
        /// </value>
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vep;
    }
}
