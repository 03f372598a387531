// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using Rhino.DocObjects;

namespace Rhino.Render
{
	public abstract class RenderTexture
	{
		public enum TextureGeneration { Allow = 0, Disallow = 1, Skip = 2 }
	}

	// A render material that simulates a document material.
	public class RenderMaterial
	{
		readonly Material m_material;
		RenderMaterial(Material material) { m_material = material; }
		public static RenderMaterial CreateBasicMaterial(Material material) { return material == null ? null : new RenderMaterial(material); }
		public string Name => m_material.Name;
		public Material SimulatedMaterial(RenderTexture.TextureGeneration tg) { return m_material; }
	}
}

