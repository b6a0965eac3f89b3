/*
 * Turns a string into a Base64 digest of its UTF-8 bytes, using MD5 when asked and SHA1 for any
 * other HashType value.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Sugar.Services.CloudMine
{
	public static class HashGenerator
	{
		public static string GetHash(string value, HashType crypto)
		{
			HashAlgorithm algorithm;
			switch (crypto)
			{
			case HashType.MD5:
				algorithm = MD5.Create();
				break;
			default:
				algorithm = SHA1.Create();
				break;
			}
			string hash = Convert.ToBase64String(algorithm.ComputeHash(Encoding.UTF8.GetBytes(value)));
			algorithm.Clear();
			return hash;
		}
	}
}
