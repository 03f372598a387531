/*
 * Builds an IfcBuildingElementPartType entity from Grasshopper inputs and outputs it wrapped as a
 * GH_IFCTypeProduct. RegisterInputParams fixes the input order that SolveInstance reads by index:
 * predefined type, representation map, name, GUID, description, tag and element type.
 * SolveInstance stops with an error when belvaFenPriority.Instance.Database is on IFC2x3.
 * Otherwise it maps the chosen integer onto the library enum by name, creates the entity in that
 * database and attaches one representation map. The entity is passed to setData before it is
 * placed on the output.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Component to create IfcBuildingElementPartType
	/// </summary>
	public class ggCreateIFCBuildingElementPartType : ggGuidCompIFC
	{
        /// <summary>
        /// Modifications to BuildingElementPartTypeEnum not well supported
        /// </summary>
        public enum BuildingElementPartTypeEnum
        {
            ///<summary>See IfcBuildingElementPartTypeEnum</summary>
            INSULATION,     
            ///<summary>See IfcBuildingElementPartTypeEnum</summary>
            PRECASTPANEL,   
            ///<summary>See IfcBuildingElementPartTypeEnum</summary>
            USERDEFINED,    
            ///<summary>See IfcBuildingElementPartTypeEnum</summary>
            NOTDEFINED      
        }

        /// <summary>
        /// Initializes a new instance of the ggCreateIFCBuildingElementPartType class.
        /// </summary>
		public ggCreateIFCBuildingElementPartType()
			: base("IFCBUILDINGELEMENTPARTTYPE", "BEPT", "IFC Component for: IfcBuildingElementPartType", CategoryName.IFC, SubCategoryName.Create)
		{}
        /// <summary>
        /// Override to expose plugin
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The parameter is built by hand so a default value and named values can be attached
            // to it before and after registration.
            ParamIfcBuildingElementPartType pType = new ParamIfcBuildingElementPartType();
            // Names come back in declaration order, so index 0 is INSULATION and index 3 is
            // NOTDEFINED; these are the labels attached at the end of this method.
            string[] names = Enum.GetNames(typeof(BuildingElementPartTypeEnum));
            // Persists 3 (NOTDEFINED) so the predefined type has a value when nothing is
            // connected.
            pType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)BuildingElementPartTypeEnum.NOTDEFINED));
            pManager.AddParameter(pType, "PredefinedType", "PT", "Predefined Type.", GH_ParamAccess.item);
            pManager.AddGenericParameter("prireVikRepMap", "RepMap", "Representation Map", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            // GUID has no default and is not marked optional; SolveInstance returns without output
            // when it is missing.
            pManager.AddTextParameter("GUID", "GUID", "GUID", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "Tag", "Tag", GH_ParamAccess.item);

            // Labels the integer values 0 to 3 with the local enum names.
            ggGHBasic.AddNamedValues(pType, names);
            // Name, Description, Tag and ElementType (indices 2, 4, 5, 6) are optional; the
            // representation map (1) and GUID (3) stay required.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {            
            pManager.AddGenericParameter("IfcBuildingElementPartType", "ggBEPT", "IFC Component for: IfcBuildingElementPartType", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The release is checked before any input is read, so on IFC2x3 nothing is created and
            // only the error is shown.
            ReleaseVersion release = belvaFenPriority.Instance.Database.mRelease;
            if (release == ReleaseVersion.IFC2x3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component not available in IFC2x3");
                return;
            }
            IfcBuildingElementPartTypeEnum ifcBEPET = default(IfcBuildingElementPartTypeEnum);
            BuildingElementPartTypeEnum partType = BuildingElementPartTypeEnum.NOTDEFINED;
            int index = 0;
            // Without a predefined type index the solve ends with no output.
            if (!DA.GetData<int>(0, ref index))
                return;
            try
            {
                // Maps by name, not by number: index 1 casts to PRECASTPANEL, whose text
                // "PRECASTPANEL" is parsed into IfcBuildingElementPartTypeEnum.PRECASTPANEL. If
                // parsing fails, TryParse leaves ifcBEPET at its default, and the empty catch
                // keeps the initial values if anything throws.
                partType = (BuildingElementPartTypeEnum)index;
                Enum.TryParse(partType.ToString(), out ifcBEPET);
            }
            catch (Exception)
            {
            }
            GH_IFCRepresentationMap rm = null;
            // The representation map is required; without it the solve ends here.
            if (!DA.GetData<GH_IFCRepresentationMap>(1, ref rm))
                return;
            // Strings start empty so absent optional inputs leave "" rather than null.
            string ghGuid = "", ghName = "", ghDescription = "", ghTag = "", ghElementType = "";
            DA.GetData<string>(2, ref ghName);
            // GUID is required, unlike the surrounding text inputs.
            if (!DA.GetData<string>(3, ref ghGuid))
                return;
            DA.GetData<string>(4, ref ghDescription);
            DA.GetData<string>(5, ref ghTag);
            // The `as` cast yields null when the wrapped value is not an IfcRepresentationMap.
            IfcRepresentationMap rm4 = rm.Value as IfcRepresentationMap;
            // The entity is created in the shared database with the mapped predefined type; its
            // Guid comes from getGuid applied to the input text.
            IfcBuildingElementPartType partTypeEntity = new IfcBuildingElementPartType(belvaFenPriority.Instance.Database, ghName, ifcBEPET) { Guid = getGuid(ghGuid), Description = ghDescription, Tag = ghTag };
            // ElementType is only assigned when the input supplies non-empty text.
            if (DA.GetData<string>(6, ref ghElementType) && !string.IsNullOrEmpty(ghElementType))
                partTypeEntity.ElementType = ghElementType;
            partTypeEntity.RepresentationMaps.Add(rm4);
            // setData receives the entity before it is wrapped and set on output 0.
            setData(partTypeEntity);
            DA.SetData(0, new GH_IFCTypeProduct(partTypeEntity));
        }

        /// <summary>
        /// Unique identifier for the component.
        /// </summary>
        public override Guid ComponentGuid  { get {return new Guid("76695541-f7bd-42a6-86c5-5aa7b0227b63"); } }
		/// <summary>
		/// Icon for component
		/// </summary>
		protected override Bitmap Icon { get { return Properties.Resources.IFCBuildingElementPartType; } }
	}
}
