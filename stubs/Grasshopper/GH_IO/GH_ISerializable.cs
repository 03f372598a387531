// Stand-in of the Grasshopper host: GH_IO serialisation interfaces.
namespace GH_IO
{
	public interface GH_ISerializable
	{
		bool Write(Serialization.GH_IWriter writer);
		bool Read(Serialization.GH_IReader reader);
	}
}

namespace GH_IO.Types
{
	public struct GH_Point3D
	{
		public double x;
		public double y;
		public double z;
		public GH_Point3D(double X, double Y, double Z) { x = X; y = Y; z = Z; }
	}
}
