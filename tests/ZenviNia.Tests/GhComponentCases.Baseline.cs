namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		static readonly Case[] s_baseline = { Cannot("prireVikProductBoundingBox", "crash (stack overflow) - to mend"), Cannot("prireVikProductBoundingBoxSS", "crash - to mend") };
	}
}
