/*
 * A hidden Grasshopper component builds a geographic element from a host product, optional element
 * parameters, one representation item and an integer type. The type is mapped by name from a local
 * three-value enum onto IfcGeographicElementTypeEnum. Step ids created while building the shape,
 * plus the new element's own id, are gathered in one list that is passed to setData with the
 * shared database. For an IFC2x3 database it builds an IfcBuildingElementProxy instead, with no
 * predefined type.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCGeographicElement : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Hidden = true turns off the viewport preview, and hidden exposure keeps the component
        /// off the toolbar.
        /// </summary>
        public ggCreateIFCGeographicElement() : base("Create IfcGeographicElement", "GeographicElement", "Create IfcGeographicElement", belvaFenPriority.GgCategory_IFC, belvaFenPriority.GgSubCategory_IFC_BRIDGE) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IfcGeographicElement Reference", "Re", "IfcGeographicElement object", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("IfcElement", "IfcE", "Connect Parameters for Ifc Element", GH_ParamAccess.item);
            int iPredefinedType = pManager.AddGeometryParameter("Representation", "Rep", "Representation", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(GeographicElementTypeEnum));
            // The default of 2 is NOTDEFINED in GeographicElementTypeEnum (TERRAIN is 0,
            // USERDEFINED is 1).
            index = pManager.AddIntegerParameter("Element Type", "Type", "IfcElementType" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
            // pManager[3] is the Element Type input just added; it gets the enum names as labels.
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Only the element parameters input is optional; host, representation and type are
            // required.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Ifc Element", "Element", "Ifc Element", GH_ParamAccess.item);
        }

        public enum GeographicElementTypeEnum { TERRAIN, USERDEFINED, NOTDEFINED };
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCProduct hostRef = null;
            if (!DA.GetData(0, ref hostRef))
                return;
            GH_IFCElemParams elemParams = new GH_IFCElemParams();
            // When no element parameters are wired, a fresh GH_IFCElemParams is used and its Guid
            // is set from getGuid with empty text.
            if(!DA.GetData(1, ref elemParams))
                elemParams.Value.Guid = getGuid(""); 
            GH_IFCRepresentationItem representation = null;
            // Without a representation the solve stops with no output.
            if (!DA.GetData(2, ref representation))
                return; 
            IfcGeographicElementTypeEnum pdt = IfcGeographicElementTypeEnum.NOTDEFINED;
            GeographicElementTypeEnum usertype = GeographicElementTypeEnum.NOTDEFINED;
            // type starts at the value of NOTDEFINED, but the read below replaces it.
            int type = (int)pdt;
            if (!DA.GetData(3, ref type))
                return;
            try
            {
                // Values map by name: 0 becomes TERRAIN, which TryParse then looks up in
                // IfcGeographicElementTypeEnum. A name not found there leaves pdt at that enum's
                // zero value.
                usertype = (GeographicElementTypeEnum)type;
                Enum.TryParse<IfcGeographicElementTypeEnum>(usertype.ToString(), out pdt);
            }catch(Exception) { }
            // Gathers the step ids that CreateFromItem adds, followed by the element's own id, for
            // setData.
            List <int> nextSteps = new List<int>();
            IfcProduct host = hostRef.Value as IfcProduct;
            // A host placement that passes IsXYPlane within the host database tolerance gives a
            // null placement. Otherwise a new local placement at the origin is created in the
            // shared database.
            IfcObjectPlacement plac = host.ObjectPlacement.IsXYPlane(host.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            
            // The IFC2x3 branch builds a proxy with the same attributes and no PredefinedType,
            // then returns before any geographic element is made.
            if(belvaFenPriority.Instance.Database.mRelease==ReleaseVersion.IFC2x3)
            {
                IfcBuildingElementProxy pilesegment = new IfcBuildingElementProxy(host, 
                    plac, 
                    IfcProductDefinitionShape.CreateFromItem(representation.Value as IfcRepresentationItem, nextSteps)) 
                    { GlobalId=elemParams.Value.GlobalId, Name=elemParams.Value.Name, Description=elemParams.Value.Description, ObjectType=elemParams.Value.ObjectType, Tag=elemParams.Value.Tag };
                nextSteps.Add(pilesegment.StepId); 
                GH_IFCElement element = new GH_IFCElement(pilesegment);
                setData(belvaFenPriority.Instance.Database, nextSteps);
                DA.SetData(0, element);
                return;
            }
            // Other releases build IfcGeographicElement and set PredefinedType from the mapped
            // type.
            IfcGeographicElement ge = new IfcGeographicElement(host, 
                 plac, 
                IfcProductDefinitionShape.CreateFromItem(representation.Value as IfcRepresentationItem, nextSteps)) { GlobalId=elemParams.Value.GlobalId, Name=elemParams.Value.Name, Description=elemParams.Value.Description, Tag=elemParams.Value.Tag, ObjectType=elemParams.Value.ObjectType, PredefinedType = pdt};
            nextSteps.Add(ge.StepId);
            GH_IFCElement fe = new GH_IFCElement(ge);
            setData(belvaFenPriority.Instance.Database, nextSteps);
            DA.SetData(0, fe);
        }

        /// <summary>
        /// Fixed Guid identifying the component in saved definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("88EFBC66-A815-4213-9F46-35F2185D89A2"); } }
        protected override Bitmap Icon { get { return Resources.element_geographic; } }
    }
}
