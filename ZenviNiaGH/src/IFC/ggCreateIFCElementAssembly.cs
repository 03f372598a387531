/*
 * Creates an IFC element assembly inside the host product's database and outputs it as a
 * GH_IFCElement. Its inputs are a host, optional element parameters, an optional assembly type and
 * an integer Place input labelled with the names of AssemblyPlaceEnum. SolveInstance reads these
 * inputs by index in that order and places the assembly relative to the host. It copies the
 * identity and naming fields from the element parameters, then hands the new step id to setData.
 * No output is set when the host input is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Display;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Represents the Create Ifc Element Assembly.
    /// </summary>
    public class ggCreateIFCElementAssembly : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCElementAssembly class.
        /// </summary>
        public ggCreateIFCElementAssembly()
          : base("Create Ifc Assembly", "IfcEleAssembly", "Create ZenviNia element assembly", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel)
        { }

        /// <summary>
        /// Senary exposure puts the component in the sixth group of the panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "ZenviNia host product", GH_ParamAccess.item);
            pManager.AddGenericParameter("ElementParameters", "EleParams", "ZenviNia IFC Element Parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "Grasshopper Element Type", GH_ParamAccess.item);
            // These names label the integer values, so 0 means SITE, 1 means FACTORY and 2 means
            // NOTDEFINED. Reordering the enum would change the meaning of integers already saved
            // in definitions.
            string[] types = Enum.GetNames(typeof(AssemblyPlaceEnum));
            pManager.AddIntegerParameter("Place", "Ifc" + AssemblyPlaceEnum.NOTDEFINED.ToString(), "Place" + ggGHBasic.ListPaths(types), GH_ParamAccess.item, (int)AssemblyPlaceEnum.FACTORY);
            // Index 3 must be the Place input, so inserting an input before it would attach the
            // value names to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, types);

            (pManager[1] as Param_GenericObject).Optional = (pManager[2] as Param_GenericObject).Optional = true;
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddGeometryParameter("Element", "IfcElement", "ZenviNia element", GH_ParamAccess.item); }

        /// <summary>
        /// These values are the integers that Place accepts. SolveInstance converts them to
        /// IfcAssemblyPlaceEnum by name, so the two enums may order their values differently.
        /// </summary>
        public enum AssemblyPlaceEnum { SITE, FACTORY, NOTDEFINED }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs first, before any input is read.
            base.SolveInstance(DA);
            GH_IFCProduct product = null;
            if (DA.GetData(0, ref product))
            {
                GH_IFCElemParams gH_IFCElemParams = new GH_IFCElemParams();
                bool bParam = DA.GetData(1, ref gH_IFCElemParams);
                // If the parameter input is missing or its GlobalId is empty, the assembly gets a
                // fresh Guid from getGuid.
                if (bParam == false || string.IsNullOrEmpty(gH_IFCElemParams.Value.GlobalId))
                    gH_IFCElemParams.Value.Guid = getGuid("");
                GH_IFCElementAssemblyType gH_IFCElementAssemblyType = null;
                DA.GetData(2, ref gH_IFCElementAssemblyType);

                int intAssemblyPlace = 0;
                IfcAssemblyPlaceEnum assemblyPlace = IfcAssemblyPlaceEnum.FACTORY;
                AssemblyPlaceEnum aPlace = AssemblyPlaceEnum.FACTORY;
                // The integer is cast to the local enum and its name is parsed into
                // IfcAssemblyPlaceEnum, so 0 becomes SITE. If TryParse finds no match, it sets
                // assemblyPlace to that enum's default value rather than keeping FACTORY.
                if (DA.GetData(3, ref intAssemblyPlace))
                {
                    try
                    {
                        aPlace = (AssemblyPlaceEnum)intAssemblyPlace;
                        Enum.TryParse<IfcAssemblyPlaceEnum>(aPlace.ToString(), out assemblyPlace);
                    }
                    catch (Exception)
                    {
                    }
                }
                List<int> ids = new List<int>();
                IfcProduct hostProduct = product.Value as IfcProduct;
                DatabaseIfc db = hostProduct.Database;
                IfcLocalPlacement productPlacement = hostProduct.ObjectPlacement as IfcLocalPlacement;
                // A host with an IfcLocalPlacement gets a new placement on the XY plane, relative
                // to the host's placement. Any other host placement, including none, falls back to
                // the factory's root placement.
                IfcLocalPlacement elementPlacement = productPlacement == null ? db.Factory.RootPlacement : new IfcLocalPlacement(productPlacement, db.Factory.XYPlanePlacement, ids);

                IfcElementAssembly element = new IfcElementAssembly(hostProduct, elementPlacement, null)
                { Guid = gH_IFCElemParams.Value.Guid, Name = gH_IFCElemParams.Value.Name, Description = gH_IFCElemParams.Value.Description, ObjectType = gH_IFCElemParams.Value.ObjectType, Tag = gH_IFCElemParams.Value.Tag, AssemblyPlace = assemblyPlace };
                if (null == element)
                    return;
                // The assembly type is optional and is linked only when supplied.
                if (gH_IFCElementAssemblyType != null)
                    element.setRelatingType(gH_IFCElementAssemblyType.Value as IfcElementAssemblyType);

                // Only the assembly's own step id goes into ids before the list is passed to
                // setData together with the host's database.
                ids.Add(element.StepId);
                setData(db, ids);
                DA.SetData(0, new GH_IFCElement(element));
            }
        }

        /// <summary>
        /// Provides the Guid of the structural component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("00BCE9CB-6692-472D-8E60-4941F36DAE5B"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.sGHIfPill24x24; } }
    }
}
