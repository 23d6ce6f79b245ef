/*
 * Reads and writes whole files, either raw or sealed. Save with a secret seals only the chosen
 * slice of data. Load with a secret reads every byte, from a path or by copying a stream, and
 * unseals it. Seal and Unseal derive both the AES key and the HMAC key from one secret with
 * different purpose labels, so loading needs the secret used when saving.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// Whole-file reads and writes. With a secret the bytes are
	/// encrypted (AES) and sealed with an HMAC: a file changed or damaged outside the game fails to
	/// load with an InvalidDataException.
	/// Sealed form: "SFU1", 16-byte IV, ciphertext, 32-byte HMAC-SHA256 of everything before it.
	/// </summary>
	public static class FileUtil
	{
		private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("SFU1");
		private const int IV_SIZE = 16;
		private const int MAC_SIZE = 32;

		public static void Save(string path, byte[] data)
		{
			File.WriteAllBytes(path, data);
		}

		public static void Save(string path, byte[] data, string secret, int offset, int count)
		{
			File.WriteAllBytes(path, Seal(data, offset, count, secret));
		}

		/// <summary>
		/// Throws FileNotFoundException when there is no file.
		/// </summary>
		public static byte[] Load(string path)
		{
			return File.ReadAllBytes(path);
		}

		public static byte[] Load(string path, string secret)
		{
			return Unseal(File.ReadAllBytes(path), secret);
		}

		public static byte[] Load(Stream stream, string secret)
		{
			using (var ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				return Unseal(ms.ToArray(), secret);
			}
		}

		private static byte[] DeriveKey(string purpose, string secret)
		{
			using (var sha = SHA256.Create())
			{
				// The key is the SHA-256 of "purpose:secret" in UTF-8, which gives 32 bytes and so
				// AES-256. The labels "enc" and "mac" make two unrelated keys from one secret.
				return sha.ComputeHash(Encoding.UTF8.GetBytes(purpose + ":" + (secret ?? string.Empty)));
			}
		}

		private static byte[] Seal(byte[] data, int offset, int count, string secret)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = DeriveKey("enc", secret);
				// A fresh random IV on each save makes two saves of the same data differ. The IV
				// is written unencrypted after the magic so Unseal can read it back.
				aes.GenerateIV();
				byte[] cipher;
				using (var encryptor = aes.CreateEncryptor())
				{
					cipher = encryptor.TransformFinalBlock(data, offset, count);
				}

				using (var ms = new MemoryStream())
				{
					ms.Write(MAGIC, 0, MAGIC.Length);
					ms.Write(aes.IV, 0, IV_SIZE);
					ms.Write(cipher, 0, cipher.Length);
					using (var hmac = new HMACSHA256(DeriveKey("mac", secret)))
					{
						// GetBuffer can be longer than the data written, so the stream length
						// limits the MAC to magic, IV and ciphertext. The MAC is then appended
						// after them.
						byte[] mac = hmac.ComputeHash(ms.GetBuffer(), 0, (int)ms.Length);
						ms.Write(mac, 0, MAC_SIZE);
					}
					return ms.ToArray();
				}
			}
		}

		private static byte[] Unseal(byte[] sealedData, string secret)
		{
			int headerSize = MAGIC.Length + IV_SIZE;
			// The smallest accepted file is 4 + 16 + 32 = 52 bytes.
			if (sealedData.Length < headerSize + MAC_SIZE)
			{
				throw new InvalidDataException("The file is too short to be a sealed file");
			}
			for (int i = 0; i < MAGIC.Length; i++)
			{
				if (sealedData[i] != MAGIC[i])
				{
					throw new InvalidDataException("The file is not a sealed file");
				}
			}

			// The MAC is checked before any decryption, so a changed file fails with
			// InvalidDataException rather than a decryption error. FixedTimeEquals takes the same
			// time wherever the bytes differ.
			int macOffset = sealedData.Length - MAC_SIZE;
			using (var hmac = new HMACSHA256(DeriveKey("mac", secret)))
			{
				byte[] expected = hmac.ComputeHash(sealedData, 0, macOffset);
				byte[] actual = new byte[MAC_SIZE];
				Buffer.BlockCopy(sealedData, macOffset, actual, 0, MAC_SIZE);
				if (!CryptographicOperations.FixedTimeEquals(expected, actual))
				{
					throw new InvalidDataException("The file was changed or damaged");
				}
			}

			using (var aes = Aes.Create())
			{
				aes.Key = DeriveKey("enc", secret);
				byte[] iv = new byte[IV_SIZE];
				Buffer.BlockCopy(sealedData, MAGIC.Length, iv, 0, IV_SIZE);
				aes.IV = iv;
				using (var decryptor = aes.CreateDecryptor())
				{
					// The ciphertext lies between the header and the MAC. For a 100-byte file that
					// is bytes 20 to 67, which is 48 bytes.
					return decryptor.TransformFinalBlock(sealedData, headerSize, macOffset - headerSize);
				}
			}
		}
	}
}
