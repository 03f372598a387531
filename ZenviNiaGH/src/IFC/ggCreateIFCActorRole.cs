/*
 * Builds one IfcActorRole per solve from an integer role choice, optional custom role text and an
 * optional description, and outputs it wrapped for Grasshopper. The integer picks a member of the
 * local RoleEnum, and that member's name is then looked up in IfcRoleEnum, so the two enums are
 * matched by name rather than by number. The new entity is created in the shared
 * belvaFenPriority.Instance.Database and passed to the base class's setData before it is sent to
 * the output.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Runtime.CompilerServices;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCActorRole : ggGHComp
    {
        /// <summary>
        /// Member order fixes the integer each role takes on the Role input: SUPPLIER is 0,
        /// ARCHITECT is 4 and NOTDEFINED, the last, is 23.
        /// </summary>
        public enum RoleEnum
        {
            SUPPLIER, MANUFACTURER, CONTRACTOR, SUBCONTRACTOR, ARCHITECT, STRUCTURALENGINEER, COSTENGINEER, CLIENT, 
            BUILDINGOWNER, BUILDINGOPERATOR, MECHANICALENGINEER, ELECTRICALENGINEER, PROJECTMANAGER, FACILITIESMANAGER,
            CIVILENGINEER, COMMISSIONINGENGINEER, ENGINEER, OWNER, CONSULTANT, CONSTRUCTIONMANAGER,
            FIELDCONSTRUCTIONMANAGER, RESELLER, USERDEFINED, NOTDEFINED
        };
        public ggCreateIFCActorRole() : base("Create IFC ActorRole", "IfcActorRole", "Create IFC ActorRole " + System.Environment.NewLine 
            + "Developer, CivilEngineer, StructuralEngineer, MechanicalEngineer, ElectricalEngineer, PlumbingEngineer, FirSafetyEngineer, CostEngineer", "prireVik", "OnDisk") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] options = Enum.GetNames(typeof(RoleEnum));
            // The default of 23 selects NOTDEFINED when nothing is connected.
            pManager.AddIntegerParameter("Role", "Role", "Role" + ggGHBasic.ListPaths(options), GH_ParamAccess.item, 23);
            ggGHBasic.AddNamedValues(pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer, options);
            pManager.AddTextParameter("CustomRole", "CustomRole", "CustomRole", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");

            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ActorRole", "Role", "IfcActorRole", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcRoleEnum role = default(IfcRoleEnum);
            RoleEnum? ggRole = null;
            GH_Integer gh_role = null;
            if(DA.GetData(0, ref gh_role))
            {
                try
                {
                    // Casting an int to an enum does not check its range, so the name lookup on
                    // the next line decides the result; for 4 the name ARCHITECT is parsed into
                    // IfcRoleEnum, and if TryParse fails it leaves role at IfcRoleEnum's default
                    // value.
                    ggRole = (RoleEnum)gh_role.Value;
                    Enum.TryParse(ggRole.ToString(), out role);
                }
                catch(Exception) { }
            }
            ZenviNia.Ifc.IfcActorRole item = new ZenviNia.Ifc.IfcActorRole(belvaFenPriority.Instance.Database);
            item.Role = role;
            string name = "";
            string description = "";
            if(DA.GetData(1, ref name))
                item.UserDefinedRole = name;
            if (DA.GetData(2, ref description))
                item.Description = description;
            setData(item);
            DA.SetData(0, new GH_IFCActorRole(item));
        }
        public override Guid ComponentGuid { get { return new Guid("DB660723-2403-4CD6-8272-223764550E0C"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vfk; } }
    }
}
