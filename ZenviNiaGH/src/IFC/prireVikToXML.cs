/*
 * Converts an IFC entity to an XML string. The generic input is tested against GH_IFCGEntity and
 * GH_IFCEntity, and the wrapped value's toXmlElement builds an element in a new XmlDocument. That
 * element's OuterXml is the output; any other input type gives an error and no output.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json.Linq;
using System.Xml;
namespace ZenviNia.GH.IFC
{
    public class prireVikToXML : GH.ggGHComp
    {
        public prireVikToXML() : base(ComponentInfo.NamePrefix + "IFCToXML", "prireVikToXML", "Returns the XML string of the input entity or ModelView", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Database") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "E", "Entity", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("XML", "X", "XML", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo j = null;
            if (!DA.GetData(0, ref j))
                return;
            // Each branch passes a new XmlDocument and an empty Dictionary<string, XmlElement>, so
            // no state carries over between solves; an empty string and null fill the other two
            // arguments.
            if (j is GH_IFCGEntity)
                DA.SetData(0, ((GH_IFCGEntity)j).Value.toXmlElement(new XmlDocument(), "", null, new Dictionary<string, XmlElement>()).OuterXml);
            else if (j is GH_IFCEntity)
                DA.SetData(0, ((GH_IFCEntity)j).Value.toXmlElement(new XmlDocument(), "", null, new Dictionary<string, XmlElement>()).OuterXml);
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be Ifc Entity or DatabaseIfc");
        }

        /// <summary>
        /// This GUID ties saved definitions to this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("06FD9575-0245-41B0-B926-5A8B1E09A172"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Json_Icon; } }
    }
}
