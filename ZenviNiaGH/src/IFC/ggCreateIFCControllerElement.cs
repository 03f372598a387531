/*
 * Creates an IFC controller element from a representation item, a host spatial structure element,
 * an optional name and an optional predefined type, and outputs it wrapped as a Grasshopper
 * element. The predefined type arrives as an integer from a parameter filled with the names of the
 * nested ControllerTypeEnum. It is translated to the library's IfcControllerTypeEnum by member
 * name. Step ids gathered while building the shape and the controller are passed with the shared
 * database to setData before output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH = Grasshopper;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCControllerElement : ggGuidCompIFC
    {
        public ggCreateIFCControllerElement()
          : base("IfcController", "Controller Element", "Create IFC Element", "ZenviNia", "IFC - under Construction")
        { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Placement", "PL", "Placement", GH_ParamAccess.item);
            ParamIfcControllerType pIfcct = new ParamIfcControllerType();
            ggGHBasic.AddNamedValues(pIfcct, Enum.GetNames(typeof(ControllerTypeEnum)));
            pManager.AddParameter(pIfcct, "Predefined Type", "PT", "Predefined Type", GH_ParamAccess.item);

            // Index 1 is the name and index 3 the predefined type; geometry (0) and placement (2)
            // must both be supplied or nothing is output.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "E", "Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ghRI = null;
            if (DA.GetData(0, ref ghRI))
            {
                string name = "";
                DA.GetData(1, ref name);
                GH_IFCSpatialStructureElement ssE = null;
                // The placement input is read as a spatial structure element, which becomes the
                // first constructor argument of the controller.
                if (DA.GetData(2, ref ssE))
                {
                    IfcControllerTypeEnum ifcPT = IfcControllerTypeEnum.NOTDEFINED;
                    ControllerTypeEnum ptGH = ControllerTypeEnum.NOTDEFINED;
                    int iValue = 0;
                    // Without a predefined-type value, ifcPT stays NOTDEFINED.
                    if (DA.GetData(3, ref iValue))
                    {
                        try
                        {
                            ptGH = (ControllerTypeEnum)iValue;
                            // Mapping goes through the member name, so the local enum's order need
                            // not match the library's. For example, 2 gives PROPORTIONALINTEGRAL,
                            // which is then looked up by that name in IfcControllerTypeEnum.
                            Enum.TryParse(ptGH.ToString(), out ifcPT);
                        }
                        catch (Exception)
                        { }
                    }
                    List<int> ids = new List<int>();
                    // The same ids list is given to CreateFromItem and afterwards gets the
                    // controller's step id appended, and setData receives the whole list.
                    IfcController ifcE = new IfcController((IfcSpatialStructureElement)ssE.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRI.Value, ids), null) { Guid = getGuid(""), Name = name, PredefinedType = ifcPT };
                    ids.Add(ifcE.StepId);

                    GH_IFCElement gh1 = new GH_IFCElement(ifcE);
                    setData(belvaFenPriority.Instance.Database, ids);

                    DA.SetData(0, gh1);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("adc2d09d-c9f9-4f0b-a67e-ab736048848f");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfk;

        /// <summary>
        /// These names fill the predefined-type parameter and are also the keys used to find the
        /// matching IfcControllerTypeEnum member, so renaming a member changes what it maps to.
        /// </summary>
        public enum ControllerTypeEnum
        {
            FLOATING, PROPORTIONAL, PROPORTIONALINTEGRAL, PROPORTIONALINTEGRALDERIVATIVE, TIMEDTWOPOSITION, TWOPOSITION, USERDEFINED, NOTDEFINED
        }
    }
}
