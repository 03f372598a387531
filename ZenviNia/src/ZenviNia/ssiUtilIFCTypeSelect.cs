/*
 * Builds a scripted -_Select command that carries this command's name, the IFC type and the class
 * name, runs it without echo, then redraws the active document's views.
 */
using System;
using Rhino;

using Rhino.Runtime;

namespace ZenviNia
{
  public class ssiUtilIFCTypeSelect
  {
    public static string mCmdName = AppConstants.TypeName + "UtilIFCTypeSelect";

    /// <summary>
    /// strValue must not be null, because Replace is called on it.
    /// </summary>
    internal static void TypeSelect(IFCAttEnum n, string strValue)
    {
      string strType = "";
      switch (n)
      {
        case IFCAttEnum.IFCWALL:
          strType = "IfcWallType";
          break;
        case IFCAttEnum.IFCZONE:
          strType = "IfcZoneType";
          break;
      }
      // The "prireVik" prefix is stripped from the class name; other enum values leave IFCType empty.
      string strCmd = "-_Select Enum=" + mCmdName + " EnumValue=TypeSelect IFCType=" + strType + " ClassName=" + strValue.Replace("prireVik", "") + " _Enter";
      RhinoApp.RunScript(strCmd, false);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }
  }

}
