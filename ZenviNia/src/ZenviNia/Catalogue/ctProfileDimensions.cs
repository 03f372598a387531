using Rhino.Geometry;

namespace ZenviNia.Catalogue
{
}
