/*
 * Encrypts strings with triple DES in CBC mode under a key generated once per process. encrypt
 * puts the fresh IV in front of the ciphertext, and decrypt reads it back from the first
 * block-size bytes. Both methods reinitialise one shared static cipher.
 */
using System;
using ikvm.lang;
using javax.crypto;
using javax.crypto.spec;
using java.security;
using java.util;

public class EncriptAndDecript
{
	static string algorithm = "DESede";
	static string transformation = "DESede/CBC/PKCS5Padding";
	static Key key = null;
	static Cipher cipher = null;
	/// <summary>
	/// Declared after key and cipher so that their null initialisers run first and the
	/// constructor's assignments stay.
	/// </summary>
	static EncriptAndDecript instance = new EncriptAndDecript();

	private EncriptAndDecript()
	{
		try
		{
			key = KeyGenerator.getInstance(algorithm).generateKey();
			cipher = Cipher.getInstance(transformation);
		}
		catch (global::java.lang.Exception)
		{
		}
	}

	public static byte[] encrypt(string input)
	{
		cipher.init(Cipher.ENCRYPT_MODE, key);
		byte[] iv = cipher.getIV();
		byte[] plainBytes = global::java.lang.String.instancehelper_getBytes(input);
		byte[] cipherBytes = cipher.doFinal(plainBytes);
		// With 8-byte DESede blocks, a 5-byte input pads to 8 cipher bytes, giving 16 bytes in
		// all.
		byte[] encryptionBytes = new byte[iv.Length + cipherBytes.Length];
		Array.Copy(iv, 0, encryptionBytes, 0, iv.Length);
		Array.Copy(cipherBytes, 0, encryptionBytes, iv.Length, cipherBytes.Length);
		return encryptionBytes;
	}

	public static EncriptAndDecript getInstance()
	{
		return instance;
	}

	// Each cipher byte becomes the one ISO-8859-1 character of that value, so the string gives
	// the same bytes back for decrypt.
	public static string getEncryptStringValue(string input)
	{
		return global::java.lang.String.newhelper(encrypt(input), "ISO-8859-1");
	}

	public static string decrypt(byte[] encryptionBytes)
	{
		int ivLength = cipher.getBlockSize();
		// Input shorter than one block cannot even hold the IV.
		if (encryptionBytes.Length < ivLength)
		{
			throw new IllegalBlockSizeException();
		}
		cipher.init(Cipher.DECRYPT_MODE, key, new IvParameterSpec(encryptionBytes, 0, ivLength));
		byte[] recoveredBytes = cipher.doFinal(encryptionBytes, ivLength, encryptionBytes.Length - ivLength);
		return global::java.lang.String.newhelper(recoveredBytes);
	}
}
