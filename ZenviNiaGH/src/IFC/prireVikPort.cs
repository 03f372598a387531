/*
 * Unpacks an IFC port. SolveInstance reads the one input as a GH_IFCPort and writes its four
 * identity and type strings directly, then the element the port belongs to and one port it
 * connects with. The connected port is looked up first among relations where this port is the
 * related side. Only if none exists does it look among relations where this port is the relating
 * side. Outputs whose relations are absent stay empty.
 */
using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class prireVikPort : prireVikImportComponent
    {
        public prireVikPort()
          : base("IfcPort", "Port", "prireVikPort\nThis component retrieves IfcPort from input data", CategoryName.Name(), SubCategoryName.Name().Replace("0", "3"))
        {
            this.Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.myu), global::System.String.Concat(global::strings.cs.myv), global::System.String.Concat(global::strings.cs.myu), GH_ParamAccess.item);

        }
        /// <summary>
        /// The six outputs are filled by index in SolveInstance, so their registration order must
        /// match those indices.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.myw), global::System.String.Concat(global::strings.cs.myx), global::System.String.Concat(global::strings.cs.myw), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.jan), global::System.String.Concat(global::strings.cs.lms), global::System.String.Concat(global::strings.cs.jan), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.hth), global::System.String.Concat(global::strings.cs.htr), global::System.String.Concat(global::strings.cs.hth), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.htp), global::System.String.Concat(global::strings.cs.hto), global::System.String.Concat(global::strings.cs.htq), GH_ParamAccess.item);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.gdd), global::System.String.Concat(global::strings.cs.gdj), global::System.String.Concat(global::strings.cs.dzt), GH_ParamAccess.item);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.dzu), global::System.String.Concat(global::strings.cs.dzv), global::System.String.Concat(global::strings.cs.dzw), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPort goo = null;
            if (DA.GetData(0, ref goo))
            {
                ZenviNia.Ifc.IfcPort rc = (ZenviNia.Ifc.IfcPort)goo.Value;
                if (rc != null)
                {
                    // Plain strings are passed here, and Grasshopper wraps them to fit the text
                    // outputs.
                    DA.SetData(0, rc.GlobalId);
                    DA.SetData(1, rc.Name);
                    DA.SetData(2, rc.Description);
                    DA.SetData(3, rc.ObjectType);
                    // ContainedIn is the single port-to-element relation; its RelatedElement goes
                    // through GH_IFCElement.Convert into output 4.
                    ZenviNia.Ifc.IfcRelConnectsPortToElement rc2 = rc.ContainedIn;
                    if (rc2 != null)
                        DA.SetData(4, GH_IFCElement.Convert(rc2.RelatedElement));
                    // Only the first ConnectedFrom relation is used. This port is its related end,
                    // so the relation's RelatingPort is the port on the other side. Further
                    // connections are not output.
                    ZenviNia.Ifc.IfcRelConnectsPorts rcp = rc.ConnectedFrom.FirstOrDefault();
                    if (rcp != null)
                        DA.SetData(5, new GH_IFCPort(rcp.RelatingPort));
                    else
                    {
                        // This branch runs only when ConnectedFrom is empty. Here this port is the
                        // relating end, so the other side is RelatedPort. A port with relations in
                        // both lists outputs only its ConnectedFrom partner.
                        rcp = rc.ConnectedTo.FirstOrDefault();
                        if (rcp != null)
                            DA.SetData(5, new GH_IFCPort(rcp.RelatedPort));
                    }
                }
            }
        }

        /// <summary>
        /// Grasshopper matches saved files to this component through this GUID, so the string must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::strings.cs.dzq);

        protected override Bitmap Icon => global::ZenviNia.Properties.Resources.vdc;
    }
}
