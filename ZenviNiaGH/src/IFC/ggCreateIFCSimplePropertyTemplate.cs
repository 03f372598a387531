/*
 * Grasshopper component that gathers a name, description, GlobalId, template type, measure types,
 * units, enumerators, expression and access state, and builds one IfcSimplePropertyTemplate in the
 * database held by belvaFenPriority.Instance. The two integer inputs are chosen through local
 * enums whose names label the integer values; each chosen name is then matched to the library's
 * IFC enum of the same member name. SolveInstance runs the inherited ggGuidCompIFC solve first,
 * sets the entity's Guid from the GlobalId text through getGuid, and hands the new entity to
 * setData before outputting it. Any exception becomes a warning and leaves the output empty.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCSimplePropertyTemplate : ggGuidCompIFC
	{
		/// <summary>
		/// The order matters because the integer input picks a member by position: 0 is
		/// P_SINGLEVALUE and 6 is Q_LENGTH. That member's name must also exist in
		/// IfcSimplePropertyTemplateTypeEnum for the choice to carry over.
		/// </summary>
		public enum SimplePropertyTemplateTypeEnum { P_SINGLEVALUE, P_ENUMERATEDVALUE, P_BOUNDEDVALUE, P_LISTVALUE, P_TABLEVALUE, P_REFERENCEVALUE,
			Q_LENGTH, Q_AREA, Q_VOLUME, Q_COUNT, Q_WEIGHT, Q_TIME, NOTDEFINED
		};
		/// <summary>
		/// AccessState uses the same scheme: 5 is NOTDEFINED, which is the default of the
		/// AccessState input, and each name is matched to IfcStateEnum.
		/// </summary>
		public enum StateEnum { READWRITE, READONLY, LOCKED, READWRITELOCKED, READONLYLOCKED, NOTDEFINED };

		public override GH_Exposure Exposure
		{
			get
			{
				// Fifth panel section and not obscure, so unlike the measure components this one
				// shows on the toolbar.
				return GH_Exposure.quinary;
			}
		}

		public ggCreateIFCSimplePropertyTemplate()
			: base("Create IfcSimplePropertyTemplate", "SimplePropertyTemplate", "Create IfcSimplePropertyTemplate", ggAssemblyInfo.ShortName, "Property")
		{ 
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            pManager.AddTextParameter("TemplateName", "Name", "IfcSimplePropertyTemplate.TemplateName", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "IfcSimplePropertyTemplate.Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("GlobalId", "GlobalId", "IfcSimplePropertyTemplate.GlobalId", GH_ParamAccess.item, "");

			string[] names = Enum.GetNames(typeof(SimplePropertyTemplateTypeEnum));
            // The result of ListPaths over the enum names is appended to the description.
            // AddNamedValues then labels the integer values of the parameter fetched as
            // pManager[3], an index that is correct only while this is the fourth input
            // registered.
            pManager.AddIntegerParameter("Template Type", "Type", "IfcSimplePropertyTemplate.TemplateType: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)SimplePropertyTemplateTypeEnum.P_SINGLEVALUE);
			ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);

            pManager.AddTextParameter("PrimaryMeasureType", "Primary", "IfcSimplePropertyTemplate.PrimaryMeasureType", GH_ParamAccess.item, "");
            pManager.AddTextParameter("SecondaryMeasureType", "Secondary", "IfcSimplePropertyTemplate.SecondaryMeasureType", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Enumerators", "Enumerators", "IfcSimplePropertyTemplate.Enumerators: IfcPropertyEnumeration", GH_ParamAccess.item);
            pManager.AddGenericParameter("PrimaryUnit", "PrimaryUnit", "IfcSimplePropertyTemplate.PrimaryUnit: IfcNamedUnit", GH_ParamAccess.item);
            pManager.AddGenericParameter("SecondaryUnit", "Secondary", "IfcSimplePropertyTemplate.SecondaryUnit: IfcNamedUnit", GH_ParamAccess.item);
            pManager.AddTextParameter("Expression", "Expression", "IfcSimplePropertyTemplate.Expression", GH_ParamAccess.item, "");

			string[] stateNames = Enum.GetNames(typeof(StateEnum));
			pManager.AddIntegerParameter("AccessState", "Access", "IfcSimplePropertyTemplate.AccessState: " + ggGHBasic.ListPaths(stateNames), GH_ParamAccess.item, (int)StateEnum.NOTDEFINED);
            
			// pManager[10] must stay the AccessState input, because inserting or reordering inputs
			// above shifts these indices and the ones read in SolveInstance.
			ggGHBasic.AddNamedValues(pManager[10] as Grasshopper.Kernel.Parameters.Param_Integer, stateNames);
            // Name, Template Type and AccessState stay required; the last two have default values
            // to fall back on, while a missing name ends the solve through the early return.
            pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("SimplePropertyTemplate", "SimplePropertyTemplate", "IfcSimplePropertyTemplate", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
            try
            {
                // Runs the inherited ggGuidCompIFC solve before any input is read.
                base.SolveInstance(DA);

                string name = "", description = "", globalId = "", primary = "", secondary = "";
                // Without a name the method returns before anything is created or output.
                if (!DA.GetData(0, ref name))
                    return;
                
                DA.GetData(1, ref description);
                DA.GetData(2, ref globalId);
                IfcSimplePropertyTemplateTypeEnum templateType = IfcSimplePropertyTemplateTypeEnum.NOTDEFINED;
                SimplePropertyTemplateTypeEnum type = SimplePropertyTemplateTypeEnum.NOTDEFINED;
                int ghin = 0;
                if (DA.GetData(3, ref ghin))
                {
                    try
                    {
                        // Casting an int to an enum does not throw, so the mapping goes by name: 6
                        // becomes Q_LENGTH and is parsed into the IFC member of that name, which
                        // keeps it independent of member order in the two enums. If TryParse finds
                        // no match, it sets templateType to that enum's default value, not to the
                        // NOTDEFINED assigned above.
                        type = (SimplePropertyTemplateTypeEnum)ghin;
                        Enum.TryParse<IfcSimplePropertyTemplateTypeEnum>(type.ToString(), out templateType);
                    }
                    catch (Exception) { }
                }
                DA.GetData(4, ref primary);
                DA.GetData(5, ref secondary);

                IfcNamedUnit primaryUnit = null, secondaryUnit = null;
                GH_IFCNamedUnit ghUnitPrimary = null, ghUnitSecondary = null;
                GH_IFCEntity ghEnumerators = null;
                // The casts with as turn a wrapped value that is not an IfcNamedUnit into a null
                // unit instead of an exception.
                if (DA.GetData(7, ref ghUnitPrimary))
                    primaryUnit = ghUnitPrimary.Value as IfcNamedUnit;
                if (DA.GetData(8, ref ghUnitSecondary))
                    secondaryUnit = ghUnitSecondary.Value as IfcNamedUnit;

                string expression = "";
                DA.GetData(9, ref expression);

                IfcStateEnum accessState = IfcStateEnum.NOTDEFINED;
                StateEnum state = StateEnum.NOTDEFINED;
                // ghin is reused from the type input; its value is only read again after this call
                // returns true.
                if (DA.GetData(10, ref ghin))
                {
                    try
                    {
                        state = (StateEnum)ghin;
                        Enum.TryParse<IfcStateEnum>(state.ToString(), out accessState);
                    }
                    catch (Exception) { }
                }
                // All scalar attributes are set in the initialiser. Enumerators are set afterwards
                // and only when input 6 has data; because that value goes through as, an entity of
                // another type leaves Enumerators unset.
                IfcSimplePropertyTemplate ghdb = new IfcSimplePropertyTemplate(belvaFenPriority.Instance.Database, name) { Guid = getGuid(globalId), Description = description, TemplateType = templateType, PrimaryMeasureType = primary, SecondaryMeasureType = secondary, PrimaryUnit = primaryUnit, SecondaryUnit = secondaryUnit, Expression = expression, AccessState = accessState };
                if (DA.GetData(6, ref ghEnumerators))
                    ghdb.Enumerators = ghEnumerators.Value as IfcPropertyEnumeration;
                // setData comes from ggGuidCompIFC and receives the finished entity, enumerators
                // included, before it reaches the output.
                setData(ghdb);
                
                DA.SetData(0, new GH_IFCSimplePropertyTemplate(ghdb));
            }
            catch (Exception ex)
            {
                // The warning text joins the exception message and stack trace directly, and no
                // output is set for this solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "ggCreateIFCSimplePropertyTemplate.SolveInstance: " + ex.Message + ex.StackTrace);
            }
		}

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("bbd0e762-8fd0-4d36-a016-77cf30d9d493"); }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return ZenviNia.Properties.Resources.vgh;
			}
		}
	}
}
