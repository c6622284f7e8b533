/*
 * Independent static helpers for number parsing, byte-pattern search, binary serialization, file
 * operations, MD5 hex digests and a reversible string masking. Most of them catch exceptions,
 * write them to the console and return a default value instead of throwing. CryptString and
 * EncryptString are inverses of each other, and both they and GetMD5String depend on
 * Globals.encoding for the conversion between strings and bytes.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using syvelin.Unity;

namespace syvelin
{
	static public class Utility
	{
		/// <summary>
		/// Trims spaces and parses only the text before the first inner space, so "12.5 kg" yields
		/// 12.5 and true. double.TryParse uses the current culture. val is 0 when parsing fails.
		/// </summary>
		static public bool StringToDouble(string strValue, out double val)
		{
			bool result = false;
			val = 0;

			string numberString = strValue.Trim(' ');
			int index = numberString.IndexOf(" ");
			if (index != -1) { numberString = numberString.Substring(0, index); }

			if (double.TryParse(numberString, out val)) { result = true; }

			return result;
		}

		/// <summary>
		/// Returns the exception message without trailing newline characters.
		/// </summary>
		static public string SynthesizeException(Exception e)
		{
			return e.Message.TrimEnd('\n');
		}

		/// <summary>
		/// Returns the index of the first occurrence of needle within sourceLength bytes starting
		/// at startIndex, or -1. For array [1,2,3,2,3,4] and needle [3,4] from 0 over 6 bytes, a
		/// candidate at 2 fails, the window shrinks to 3 bytes from 3, and the match is found at 4.
		/// </summary>
		static public int Find(byte[] array, byte[] needle, int startIndex, int sourceLength)
		{
			int needleLen = needle.Length;

			while (sourceLength >= needleLen)
			{
				// Scans only positions at which the whole needle still fits in the window.
				int i = Array.IndexOf(array, needle[0], startIndex, sourceLength - needleLen + 1);
				if (i == -1) { return -1; }

				int j;
				int _i;
				for (j = 0, _i = i; j < needleLen; j++, _i++)
				{
					if (array[_i] != needle[j]) { break; }
				}
				if (j == needleLen) { return i; }

				// Shrinks the window by the bytes skipped plus the failed candidate, then restarts
				// after that candidate.
				sourceLength -= (i - startIndex + 1);
				startIndex = i + 1;
			}
			return -1;
		}

		/// <summary>
		/// A byte[] argument is returned as the same reference; anything else is serialized with
		/// BinaryFormatter. Returns null when serialization fails.
		/// </summary>
		static public byte[] BinaryFormatter(object obj)
		{
			byte[] result = null;

			try
			{
				if (obj is byte[])
				{
					result = (byte[])obj;
				}
				else
				{
					using (MemoryStream ms = new MemoryStream())
					{
						System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						bf.Serialize(ms, obj);
						result = ms.ToArray();
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return result;
		}

		/// <summary>
		/// Any exception from the check is treated as the file not existing.
		/// </summary>
		static public bool FileExists(string strFile)
		{
			bool result = true;
			try
			{
				result = System.IO.File.Exists(strFile);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		static public void FileDelete(string strFile)
		{
			try
			{
				System.IO.File.Delete(strFile);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		static public void FileMove(string strSourceFile, string strDestinationFile)
		{
			try
			{
				System.IO.File.Move(strSourceFile, strDestinationFile);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Lowercase hex MD5 of the string's bytes; if hashing fails, the 32-character default is
		/// kept.
		/// </summary>
		static public string GetMD5String(string str)
		{
			string result = "00000000000000000000000000000000";

			try
			{
				MD5 md5 = MD5.Create();

				// BitConverter gives "AB-CD-..."; the dashes are removed and the letters lowered,
				// leaving 32 hex characters.
				result = BitConverter.ToString(md5.ComputeHash(Globals.encoding.GetBytes(str))).Replace("-", string.Empty).ToLower();
			}
			catch (Exception ex)
			{
				result = "00000000000000000000000000000000";
				Console.WriteLine(ex);
			}

			return result;
		}

		static public string GetMD5File(string strFile)
		{
			string result = "00000000000000000000000000000000";

			try
			{
				MD5 md5 = MD5.Create();

				FileStream fs = System.IO.File.OpenRead(strFile);
				result = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
				fs.Close(); fs.Dispose(); fs = null;
			}
			catch (Exception ex)
			{
				result = "00000000000000000000000000000000";
				Console.WriteLine(ex);
			}

			return result;
		}

		/// <summary>
		/// Output is Base64 of the 16-byte MD5 of the data followed by the masked data. A 3-byte
		/// input becomes 19 bytes, which is 28 Base64 characters. Returns an empty string on
		/// failure.
		/// </summary>
		static public string CryptString(string strData)
		{
			string result = string.Empty;

			try
			{
				byte[] _dataBinary = Globals.encoding.GetBytes(strData);
				byte[] _md5Binary = MD5.Create().ComputeHash(_dataBinary);
				// XORing a byte with all 16 hash bytes in turn amounts to one XOR with their
				// combined value.
				for (int i = 0; i < _dataBinary.Length; i++)
				{
					for (int j = 0; j < 16; j++)
					{
						_dataBinary[i] ^= _md5Binary[j];
					}
				}

				byte[] aryData = new byte[_md5Binary.Length + _dataBinary.Length];
				System.Buffer.BlockCopy(_md5Binary, 0, aryData, 0, 16);
				System.Buffer.BlockCopy(_dataBinary, 0, aryData, 16, _dataBinary.Length);
				result = Convert.ToBase64String(aryData);
				_dataBinary = null;
				_md5Binary = null;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			return result;
		}

		/// <summary>
		/// Reverses CryptString: decodes the Base64, re-applies the same XOR from the 16-byte
		/// prefix and decodes the bytes after the prefix. Returns an empty string on failure.
		/// </summary>
		static public string EncryptString(string strData)
		{
			string result = string.Empty;

			try
			{
				byte[] _dataBinary = Convert.FromBase64String(strData);
				// Starts at 16 so the prefix stays intact, since it is the key for every later
				// byte.
				for (int i = 16; i < _dataBinary.Length; i++)
				{
					for (int j = 0; j < 16; j++)
					{
						_dataBinary[i] ^= _dataBinary[j];
					}
				}
				result = Globals.encoding.GetString(_dataBinary, 16, _dataBinary.Length - 16);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			return result;
		}
	}
}
