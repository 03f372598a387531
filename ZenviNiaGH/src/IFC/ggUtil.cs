using System.Text;

namespace ZenviNia.GH.IFC
{
    internal static class ggUtil
    {
        /// <summary>
        /// The identifier as words (a space before each capital after the first letter), without
        /// its leading "Ifc" unless withPrefix: "IfcDoorPanelProperties" gives "Door Panel Properties".
        /// </summary>
        internal static string FormatIdentifier(string identifier, bool withPrefix)
        {
            if (!withPrefix && identifier.StartsWith("Ifc"))
                identifier = identifier.Substring(3);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < identifier.Length; i++)
            {
                if (i > 0 && char.IsUpper(identifier[i]))
                    sb.Append(' ');
                sb.Append(identifier[i]);
            }
            return sb.ToString();
        }
    }
}
