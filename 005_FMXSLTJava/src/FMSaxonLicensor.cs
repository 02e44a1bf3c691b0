/*
 * Finds a license directory on a classpath, then decrypts a base64 license file from it with AES
 * and writes the plaintext to a fixed temp path. isLicenseSaxon has to run first: through
 * setSaxonPath it sets the shared static SaxonDirectory, which readLicenseFileClassPath later
 * reads. licenseSaxonenterpriseEdition then reads "FMSaxon" from that directory, decrypts it, and
 * hands the text to writeOutput. Both entry points report Java-mappable exceptions through
 * FMXSLTJavaLayer's Message and return false instead of throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Text;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using javax.crypto;
using javax.crypto.spec;

#pragma warning disable 109


public class FMSaxonLicensor : java.lang.Object
{
	public static bool decryptOEMLicenseFile()
	{
		string value = "YOUR_16_BYTE_KEY";
		// The key is the string's bytes in the platform default encoding; AES accepts only 16, 24
		// or 32 byte keys, so init throws for any other length.
		SecretKeySpec key = new SecretKeySpec(Encoding.Default.GetBytes(value), "AES");
		// Without an explicit transformation the provider's default mode and padding apply, so the
		// encrypted file must match them.
		Cipher instance = Cipher.getInstance("AES");
		instance.init(Cipher.DECRYPT_MODE, key);
		// readLicenseFileClassPath joins lines with no separator, so base64 split across lines
		// decodes as one block.
		string x = FMSaxonLicensor.readLicenseFileClassPath("FMSaxon");
		byte[] data2 = null;
		data2 = javax.xml.bind.DatatypeConverter.parseBase64Binary(x);
		// doFinal throws on bad block length or padding; licenseSaxonenterpriseEdition catches
		// that and returns false.
		byte[] bytes = instance.doFinal(data2);
		string str = Encoding.GetEncoding(charset).GetString(bytes);
		FMSaxonLicensor.writeOutput(str);
		return true;
	}

	public static bool setSaxonPath(string classpath)
	{
		string str = "";
		if (classpath.Length != 0)
		{
			// Only entries containing a backslash are tried; for "C:\lib\saxon.jar" the candidate
			// directory is "C:\lib".
			string[] array = classpath.Split(';');
			int num = 0;
			while (num < array.Length)
			{
				if (array[num].Contains("\\"))
				{
					str = array[num].Substring(0, array[num].LastIndexOf('\\'));
					java.io.File file = new java.io.File(str + java.io.File.separator + "FMSaxonToLicense.txt");
					// The first directory holding FMSaxonToLicense.txt wins and stops the search.
					if (file.exists())
					{
						FMSaxonLicensor.SaxonDirectory = str;
						return true;
					}
				}
				num++;
			}
			// Returns true for any non-empty classpath, even when no marker file was found;
			// SaxonDirectory then keeps its earlier value.
			return true;
		}
		return false;
	}

	public static string convertStreamToString(InputStream @is)
	{
		// The "\A" delimiter matches only at the start of input, so next() returns the whole
		// stream; an empty stream yields "".
		java.util.Scanner scanner = new java.util.Scanner(@is).useDelimiter("\\A");
		return !scanner.hasNext() ? "" : scanner.next();
	}

	private static string readLicenseFileClassPath(string filename)
	{
		string text = "";
		// Uses SaxonDirectory as set by setSaxonPath; it is "" until then.
		java.io.File file = new java.io.File(FMSaxonLicensor.SaxonDirectory + java.io.File.separator + filename);
		FileInputStream fileInputStream = new FileInputStream(file);
		int num = 8192;
		BufferedReader reader = new BufferedReader(new InputStreamReader(fileInputStream, charset), num);
		string text2;
		while ((text2 = reader.readLine()) != null)
		{
			text = text + text2;
		}
		fileInputStream.close();
		return text;
	}

	public static bool writeOutput(string str)
	{
		// Removes any earlier output first, so the file holds only this write.
		FMSaxonLicensor.deleteDecryptedLicenseFile();
		java.io.File file = new java.io.File(FMSaxonLicensor.tempLicenseFile);
		// Creates the FMSaxonEE folder under the temp directory if it is absent.
		file.getParentFile().mkdirs();
		FileOutputStream fileOutputStream = new FileOutputStream(file);
		OutputStreamWriter @out = new OutputStreamWriter(fileOutputStream, charset);
		((Writer)@out).write(str);
		@out.close();
		return true;
	}

	public static bool deleteDecryptedLicenseFile()
	{
		// Returns true whenever the file existed, whatever delete() reports.
		java.io.File file = new java.io.File(FMSaxonLicensor.tempLicenseFile);
		bool result;
		if (file.exists())
		{
			file.delete();
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	static FMSaxonLicensor()
	{
		FMSaxonLicensor.SaxonDirectory = "";
		FMSaxonLicensor.key = "0b30a030k0v0a030v03ba00000903bk000v0bbv0v030fb003ba0a03bb0b030f0fb9b30v0f0j0fba0b0f0k0a0j0q0f0kbk0kbf0k0q090bbb0bbk0q0fb0b3090300bkb9bj0f0009b30b0j0j0q0j0q0f00b9bq0fbv0a0a090f0k0a0bbk0a000r093kj9jbjf3w3j3q309zaza903000r00jqjf3bb9303w3f3w393bjw3q3f3rbza903000r00jqjf3bb93b3f3kjj3aj99zakj933j93w3r0w3d3q3bjf3kjq3ajvj9bzad3w3r0w3d3q3bjf39j$3f33j9bzaf0a0a0a0a9r0kj930j99za30f00030a0a0;br0$3f3q3kj9309za;br00j93q3kj9309zab0k0rka0f0rkj0f0a0k0r0b3939j0j0jqbza0j93qjr039fb09za0j93qjr0f9fb09za0j93qjr0b9fb09za9b9br0w3d3q3bjq3b39bzar3d303wk93k3d3b3f3abj3w3q30j93j3d3qjr0$3q3f3r39bza93k3d3b3fbakrb9bdbr0qjw3f3ajr3d30bzav3j3w3q309akv30j93j3d3q9r093930jw39303q3$bzaf303q3w3d3vjf309r0kjd30jw39303q3$b";
		// Shared by writeOutput and deleteDecryptedLicenseFile so both act on the same file.
		FMSaxonLicensor.tempLicenseFile = java.lang.System.getProperty("java.io.tmpdir") + java.io.File.separator + "FMSaxonEE" + java.io.File.separator + "saxon-license.lic";
		FMSaxonLicensor.tempLicenseDirectory = java.lang.System.getProperty("java.io.tmpdir") + "FMSaxonEE";
	}

	public FMSaxonLicensor()
	{
	}

	public static string deobfuscate(string x)
	{
		string text = "afk0b93jvqz;$rwd";
		java.lang.StringBuffer stringBuffer = new java.lang.StringBuffer(x.Length);
		// Reads pairs from the end: the last character's index in the 16-character alphabet is the
		// high nibble, the one before it the low nibble; for input ending in "fa" that is (0<<4)|1
		// = 0x01. An odd length reaches index -1 and throws.
		for (int i = x.Length - 1; i >= 0; i += -2)
		{
			int num = text.IndexOf(x[i]);
			int num2 = text.IndexOf(x[i - 1]);
			stringBuffer.append((char)(num << 4 | num2));
		}
		return stringBuffer.toString();
	}

	public static bool licenseSaxonenterpriseEdition()
	{
		try
		{
			FMSaxonLicensor.decryptOEMLicenseFile();
			return true;
		}
		catch (Exception ex)
		{
			// Exceptions with no Java mapping are rethrown unchanged.
			java.lang.Exception ex2 = ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.None);
			if (ex2 == null)
			{
				throw;
			}
			FMXSLTJavaLayer.GetInstance().Message(ex2.getMessage());
			return false;
		}
	}

	public static bool isLicenseSaxon(string classpath)
	{
		try
		{
			FMSaxonLicensor.setSaxonPath(classpath);
			string text = "TRUE";
			java.io.File file = new java.io.File(FMSaxonLicensor.SaxonDirectory + java.io.File.separator + "FMSaxonToLicense.txt");
			FileInputStream @is = new FileInputStream(file);
			string text2 = FMSaxonLicensor.convertStreamToString(@is);
			// The whole content is compared after uppercasing, so "true" passes but "TRUE"
			// followed by a newline fails.
			if (!text2.ToUpper().Equals(text))
			{
				return false;
			}
			return true;
		}
		catch (Exception ex)
		{
			java.lang.Exception ex2 = ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.None);
			if (ex2 == null)
			{
				throw;
			}
			FMXSLTJavaLayer.GetInstance().Message(ex2.getMessage());
			return false;
		}
	}

	/// <summary>
	/// Used to read the license file, decode the decrypted bytes and write the output.
	/// </summary>
	public const string charset = "US-ASCII";

	public static string SaxonDirectory;

	public static string key;

	public static string tempLicenseFile;

	public static string tempLicenseDirectory;
}
