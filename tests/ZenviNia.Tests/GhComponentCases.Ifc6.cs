using System;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		static readonly Case[] s_ifc6 = {
		};
	}
}
