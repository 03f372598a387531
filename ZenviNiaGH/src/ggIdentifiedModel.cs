/*
 * Pairs an IFC database with a numeric id, building the database for a given model view and
 * applying Rhino plugin settings for the IFC4X3 release, the SI scale and full file path output.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    internal class ggIdentifiedModel
    {
        internal DatabaseIfc Database;
        internal ulong Id = ulong.MaxValue;

        internal ggIdentifiedModel(ulong id, ModelView modelView)
        {
            Id = id;
            Database = new DatabaseIfc(false, modelView);
            ZenviNia.GGRhinoUtil util = ZenviNia.GGRhinoUtil.Instance;
            if (modelView == ModelView.Ifc4X3NotAssigned && util.GetSetting("ExportIfc4x3", false))
                Database.Release = ReleaseVersion.IFC4X3;
            Database.ScaleSI = ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
            Database.SerializationOptions.WriteFullFilePath = util.GetSetting("WriteFullFilePath", true);
        }
    }
}
