using System;
using System.Security.Cryptography;
using System.Text;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// The IFC GlobalId: a GUID written as 22 characters of IFC's base-64 alphabet. The 16 bytes
	/// of the GUID, in the order of its text form, make 128 bits; the first character holds the
	/// top 2 bits and each of the other 21 the next 6.
	/// </summary>
	public static partial class ParserIfc
	{
		private const string mBase64Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

		public static string EncodeGuid(Guid guid)
		{
			byte[] bytes = textOrderBytes(guid);
			char[] result = new char[22];
			// The first byte gives two characters; each following group of 3 bytes gives four.
			result[0] = mBase64Chars[bytes[0] >> 6];
			result[1] = mBase64Chars[bytes[0] & 0x3F];
			for (int group = 0; group < 5; group++)
			{
				int value = (bytes[1 + group * 3] << 16) | (bytes[2 + group * 3] << 8) | bytes[3 + group * 3];
				for (int j = 0; j < 4; j++)
					result[2 + group * 4 + j] = mBase64Chars[(value >> (18 - 6 * j)) & 0x3F];
			}
			return new string(result);
		}
		/// <summary>
		/// Guid.Empty when globalId is not 22 characters of the alphabet or exceeds 128 bits.
		/// </summary>
		public static Guid DecodeGlobalID(string globalId)
		{
			if (globalId == null || globalId.Length != 22)
				return Guid.Empty;
			int[] values = new int[22];
			for (int i = 0; i < 22; i++)
			{
				values[i] = mBase64Chars.IndexOf(globalId[i]);
				if (values[i] < 0)
					return Guid.Empty;
			}
			if (values[0] > 3)
				return Guid.Empty;
			byte[] bytes = new byte[16];
			bytes[0] = (byte)((values[0] << 6) | values[1]);
			for (int group = 0; group < 5; group++)
			{
				int value = 0;
				for (int j = 0; j < 4; j++)
					value = (value << 6) | values[2 + group * 4 + j];
				bytes[1 + group * 3] = (byte)(value >> 16);
				bytes[2 + group * 3] = (byte)(value >> 8);
				bytes[3 + group * 3] = (byte)value;
			}
			// Guid's byte constructor takes its first three fields little-endian.
			return new Guid(new byte[] { bytes[3], bytes[2], bytes[1], bytes[0], bytes[5], bytes[4], bytes[7], bytes[6], bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15] });
		}
		/// <summary>
		/// A GlobalId that the text always gives (its MD5 hash taken as a GUID), so entities made
		/// again from the same names keep their identity.
		/// </summary>
		public static string HashGlobalID(string text)
		{
			using (MD5 md5 = MD5.Create())
				return EncodeGuid(new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text))));
		}
		private static byte[] textOrderBytes(Guid guid)
		{
			byte[] b = guid.ToByteArray();
			return new byte[] { b[3], b[2], b[1], b[0], b[5], b[4], b[7], b[6], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15] };
		}
	}
}
