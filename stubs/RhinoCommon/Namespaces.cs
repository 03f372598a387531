// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here.
// The plug-ins name these namespaces in `using` lines but call nothing in them; each holds one
// internal placeholder so that the namespace exists.
namespace Rhino.UI.Controls { internal static class NamespacePlaceholder { } }
namespace Rhino.UI.Gumball { internal static class NamespacePlaceholder { } }
namespace Rhino.IO { internal static class NamespacePlaceholder { } }
namespace Rhino.ApplicationSettings { internal static class NamespacePlaceholder { } }
