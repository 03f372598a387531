/*
 * Builds a scripted -_Enum command that carries this command's name, the IFC type and the type
 * name with '*' removed, runs it without echo, then redraws the active document's views.
 */
using System;
using Rhino;

using Rhino.Runtime;

namespace ZenviNia
{
  public class ssiUtilIFCTypeApply
  {
    public static string mCmdName = AppConstants.TypeName + "UtilIFCTypeApply";

    internal static void Apply(IFCAttEnum n, string strValue)
    {
      string strType = "";
      // Only IFCWALL and IFCZONE map to a type class; any other value leaves IFCType empty.
      switch (n)
      {
        case IFCAttEnum.IFCWALL:
          strType = "IfcWallType";
          break;
        case IFCAttEnum.IFCZONE:
          strType = "IfcZoneType";
          break;
      }
      string strCmd = "-_Enum " + mCmdName + " EnumValue=ApplyType IFCType=" + strType + " TypeName=" + strValue.Replace("*", "") + " _Enter";
      RhinoApp.RunScript(strCmd, false);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }
  }

}
