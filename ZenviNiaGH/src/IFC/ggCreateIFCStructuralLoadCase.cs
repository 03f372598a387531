/*
 * Builds an IFC structural load case from an analytical model, a name and two enum choices, and
 * outputs it wrapped for Grasshopper. The component's local enums mirror the IFC action type and
 * action source enums by member name, so an integer from the canvas is cast to a local enum and
 * its name is parsed into the IFC enum. SolveInstance reads inputs in nested order, so a missing
 * model, name, action type or action source leaves the output empty. Optional extra parameters
 * supply description, object type, self-weight vector and purpose, and otherwise a fresh GlobalId
 * is generated.
 */
using System;
using System.Drawing;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component for defining structural load cases
    /// </summary>
    public class ggCreateIFCStructuralLoadCase : ggGuidCompIFC
    {
        /// <summary>Enumeration of ActionSourceType</summary>
        public enum ActionSourceTypeEnum : int
        {
            /// <summary>
            /// Integer values follow declaration order and are what the ActionSource input carries,
            /// so reordering members changes what saved inputs mean.
            /// </summary>
            DEAD_LOAD_G = 0,
            COMPLETION_G1 = 1,
            LIVE_LOAD_Q = 2,
            SNOW_S = 3,
            WIND_W = 4,
            PRESTRESSING_P = 5,
            SETTLEMENT_U = 6,
            TEMPERATURE_T = 7,
            EARTHQUAKE_E = 8,
            FIRE = 9,
            IMPULSE = 10,
            IMPACT = 11,
            TRANSPORT = 12,
            ERECTION = 13,
            PROPPING = 14,
            SYSTEM_IMPERFECTION = 15,
            SHRINKAGE = 16,
            CREEP = 17,
            LACK_OF_FIT = 18,
            BUOYANCY = 19,
            ICE = 20,
            CURRENT = 21,
            WAVE = 22,
            RAIN = 23,
            BRAKES = 24,
            USERDEFINED = 25,
            NOTDEFINED = 26
        }
        /// <summary>Enumeration of ActionTypeEnum</summary>
        public enum ActionTypeEnum
        {
            /// <summary>
            /// Names must match IfcActionTypeEnum members, because conversion goes through the name
            /// string, not the numeric value.
            /// </summary>
            PERMANENT_G = 0,
            VARIABLE_Q = 1,
            EXTRAORDINARY_A = 2,
            USERDEFINED = 3,
            NOTDEFINED = 4
        }

        /// <summary>ggCreateIFCStructuralLoadCase Constructor</summary>
        public ggCreateIFCStructuralLoadCase() : base(ggGHStrings.NamePrefix + "StructLoadCase.StructLoadCase", "StructLoadCase", "Create IfcStructuralLoadCase", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + TABNAMESTRUCTUREANALYSIS) { }

        /// <summary>
        /// Gets the exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        /// <summary>
        /// Clears the data.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
        }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("AnalyticalModel", "OS", "AnalyticalModel", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Nam", "Name", GH_ParamAccess.item);
            // Input index 2 is a plain integer defaulting to 1 (VARIABLE_Q); the value
            // SolveInstance turns into the load case comes from index 3.
            pManager.AddIntegerParameter("ActionType", "AT", "ActionType Enumeration Values" + System.Environment.NewLine + ggGHBasic.ListPaths(Enum.GetNames(typeof(ActionTypeEnum))), GH_ParamAccess.item, 1);

            // The enum parameter gets one named value per ActionTypeEnum member, and its
            // persistent default of NOTDEFINED (4) applies when nothing is wired.
            ParamIfcActionTypeEnum i0 = new ParamIfcActionTypeEnum();
            ParamIfcActionTypeEnum i = i0;
            string[] names = Enum.GetNames(typeof(ActionTypeEnum));
            ggGHBasic.AddNamedValues(i, names);
            i0.PersistentData.Append(new GH_Integer((int)ActionTypeEnum.NOTDEFINED));
            pManager.AddParameter(i0, "ActionType", "AT", "ActionType", GH_ParamAccess.item);

            ParamIfcActionSourceTypeEnum j = new ParamIfcActionSourceTypeEnum();
            ggGHBasic.AddNamedValues(j, Enum.GetNames(typeof(ActionSourceTypeEnum)));
            j.PersistentData.Append(new GH_Integer((int)ActionSourceTypeEnum.NOTDEFINED));
            pManager.AddParameter(j, "ActionSource", "AS", "ActionSource", GH_ParamAccess.item);
            // Index 5 carries GH_IFCLoadCaseParams; making it optional lets the case be built from
            // the name and enums alone.
            pManager.AddGenericParameter(ParamsName, ParamsName, ParamsName, GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcStructuralLoadCase", "LC", "IFC Structural Load Case", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCStructuralAnalysisModel modelGoo = null;
            if (DA.GetData(0, ref modelGoo))
            {
                string name = "";
                if (DA.GetData(1, ref name))
                {
                    {
                        // Default 1 matches the registered default of input 2.
                        int actiontypeindex = 1;
                        DA.GetData(2, ref actiontypeindex);

                        // These defaults hold only when the later parses fail, but TryParse
                        // overwrites its out value even on failure.
                        IfcActionTypeEnum actionType = IfcActionTypeEnum.NOTDEFINED;
                        int iParamTypeEnum = 0;
                        ActionTypeEnum ate = ActionTypeEnum.NOTDEFINED;
                        ActionSourceTypeEnum act = ActionSourceTypeEnum.NOTDEFINED;
                        if (DA.GetData(3, ref iParamTypeEnum))
                        {
                            try
                            {
                                // Example: 1 casts to VARIABLE_Q, and its name parses into
                                // IfcActionTypeEnum.VARIABLE_Q; a value outside the enum becomes
                                // its digit string, which Enum.TryParse reads as a raw number.
                                ate = (ActionTypeEnum)iParamTypeEnum;
                                Enum.TryParse<IfcActionTypeEnum>(ate.ToString(), out actionType);
                            }
                            catch (Exception)
                            { }
                            IfcActionSourceTypeEnum actionsource = IfcActionSourceTypeEnum.NOTDEFINED;
                            // The same variable is reused for the source; by now its action type
                            // value has already been converted.
                            if (DA.GetData(4, ref iParamTypeEnum))
                            {
                                try
                                {
                                    act = (ActionSourceTypeEnum)iParamTypeEnum;
                                    Enum.TryParse<IfcActionSourceTypeEnum>(act.ToString(), out actionsource);
                                }
                                catch (Exception)
                                { }
                                GH_IFCLoadCaseParams c = new GH_IFCLoadCaseParams();
                                // With no parameters wired, the default parameter object is used
                                // and only its GlobalId is filled, from getGuid encoded by
                                // ParserIfc.EncodeGuid.
                                if (!DA.GetData(5, ref c))
                                    c.Value.GlobalId = ParserIfc.EncodeGuid(getGuid(""));

                                // The model goo must hold an IfcStructuralAnalysisModel, or the
                                // cast throws before any output is set.
                                IfcStructuralLoadCase load = new IfcStructuralLoadCase((IfcStructuralAnalysisModel)modelGoo.Value, name)
                                {
                                    Description = c.Value.Description, ObjectType = c.Value.ObjectType, SelfWeightVector = c.Value.SelfWeightVector, Purpose = c.Value.Purpose,
                                    ActionType = actionType, ActionSource = actionsource
                                };
                                DA.SetData(0, new GH_IFCStructuralLoadCase(load));
                                // The load case is also handed to the base class's setData after
                                // it is placed on the output.
                                setData(load);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1e1ba6c7-c62a-445a-8192-c80dba485cbd"); } }
        
        /// <summary>
        /// Icons
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.lc;
            }
        }
    }
}
