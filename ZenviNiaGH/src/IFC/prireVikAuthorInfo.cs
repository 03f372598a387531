/*
 * Registers an IfcPersonAndOrganization as the author of the database it belongs to by storing its
 * person, its organization and the pair itself on that database's Factory. If the factory already
 * has an OwnerHistoryAdded entry, its OwningUser is set to the same pair; otherwise the call stops
 * after the factory update. The component has no outputs and works only through these side
 * effects.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using System.Runtime.CompilerServices;
using ZenviNia.Ifc;
using Microsoft.VisualBasic;

namespace ZenviNia.GH.IFC
{
    public class prireVikAuthorInfo : ggGHComp
    {
        public prireVikAuthorInfo() : base("Set IFC Author Info", "SetAuthorInfo", "Set IfcPersonAndOrganization for Author of files.\n(Writing file as STEPTextBinary done by default)", "prireVik", "OnDisk") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("AuthorInfo", "AuthorInfo", "IfcPersonAndOrganization", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPersonAndOrganization gh_pao = null;
            if(!DA.GetData(0, ref gh_pao))
                return;
            ZenviNia.Ifc.IfcPersonAndOrganization pao = gh_pao.Value as ZenviNia.Ifc.IfcPersonAndOrganization;
            // The database is taken from the entity rather than from the shared instance, so the
            // author is set on whichever database the entity was created in.
            var m = pao.Database;
            m.Factory.Person = pao.ThePerson;
            m.Factory.Organization = pao.TheOrganization;
            m.Factory.mPersonAndOrganization = pao;
            var pa = m.Factory.OwnerHistoryAdded;
            if (pa == null)
                return;
            pa.OwningUser = pao;
        }
        public override Guid ComponentGuid { get { return new Guid("6A449CE6-F36F-421F-B859-954126D02FFC"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
}
