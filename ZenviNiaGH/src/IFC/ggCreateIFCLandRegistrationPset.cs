/*
 * Builds an IfcPropertySet named Pset_LandRegistration from a cadastral reference, an optional
 * jurisdiction flag and an optional realm type. SolveInstance reads the three inputs and wraps
 * each one present as a single-value property in the belvaFenPriority database. It outputs the set
 * only when at least one property was made. The same ids list is passed to every property
 * constructor, to the set and to setData.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCLandRegistrationPset : ggGHComp
    {
        public ggCreateIFCLandRegistrationPset()
          : base(ggGHComponentText.CategoryPrefix + "Paths_PMI", "LandRegistrationPSet", "LandRegPSet", ggGHComponentText.SubCategory, ggGHComponentText.DescriptionPrefix + "Create IfcPropertySet defining parameters defined by (national) cadaster.")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("CadastralReference", "CR", "Cadastral reference string. Any reference within a country shall use the same syntax.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Jurisdiction", "J", "Cadastral parcels covering land defined as jurisdictional (TRUE) or lesser privilege (false).", GH_ParamAccess.item);
            pManager.AddTextParameter("RealmType", "RT", "Real estate type within  the cadastral system (national/state/county).", GH_ParamAccess.item);
            // Only inputs 1 and 2 are optional, so the cadastral reference stays the one required
            // value.
            pManager[1].Optional = pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSET", "PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Wrapper types are read instead of raw values so that a null left after GetData marks
            // an input with no data, and that property is then skipped.
            GH_String ghCadRef = null;
            GH_Boolean ghJuris = null;
            GH_String ghRealm = null;
            DA.GetData(0, ref ghCadRef);
            DA.GetData(1, ref ghJuris);
            DA.GetData(2, ref ghRealm);
            // This one list instance goes to each property constructor below, to the
            // IfcPropertySet and finally to setData.
            List<int> ids = new List<int>();
            List<IfcProperty> props = new List<IfcProperty>();
            if (ghCadRef != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "CadastralReference", new IfcIdentifier(ghCadRef.Value), ids));
            // Properties are added in the order CadastralReference, RealmType, Jurisdiction, which
            // is not the input order.
            if (ghRealm != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "RealmType", new IfcIdentifier(ghRealm.Value), ids));
            if (ghJuris != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Jurisdiction", new IfcBoolean(ghJuris.Value), ids));
            // With every input empty, no set is created and the output stays unset.
            if (props.Count > 0)
            {
                GH_IFCPropertySet ifcPset = new GH_IFCPropertySet(new IfcPropertySet("Pset_LandRegistration", props, ids));
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, ifcPset);
            }
        }

        /// <summary>
        /// Fixed identifier of this component type; Grasshopper matches saved definitions by it, so
        /// changing it breaks files that already contain the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("4f8aa70c-7336-404d-8538-27ffed35f4aa"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgc;
            }
        }
    }
}
