/*
 * Checks the EncriptAndDecript helpers: text survives an encrypt/decrypt round trip, both as raw
 * bytes and as the string form from getEncryptStringValue, each encryption uses a fresh IV, input
 * shorter than one block is rejected, and a flipped cipher byte never yields the original text.
 */
using System;
using Xunit;

public class Part004Tests
{
	[Theory]
	[InlineData("Hello, world")]
	[InlineData("")]
	[InlineData("Grüße, 日本語")]
	[InlineData("exactly sixteen!")]
	public void EncryptThenDecryptGivesTheTextBack(string text)
	{
		Assert.Equal(text, EncriptAndDecript.decrypt(EncriptAndDecript.encrypt(text)));
		// The string form maps one char to one byte, so encoding it as ISO-8859-1 gives back bytes
		// that decrypt accepts.
		Assert.Equal(text, EncriptAndDecript.decrypt(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(EncriptAndDecript.getEncryptStringValue(text))));
	}

	[Fact]
	public void EachEncryptionHasAFreshIvAndBothDecrypt()
	{
		byte[] first = EncriptAndDecript.encrypt("same text");
		byte[] second = EncriptAndDecript.encrypt("same text");
		// The same text must encrypt differently each time, yet both results must still decrypt.
		Assert.NotEqual(first, second);
		Assert.Equal("same text", EncriptAndDecript.decrypt(first));
		Assert.Equal("same text", EncriptAndDecript.decrypt(second));
	}

	[Fact]
	public void InputShorterThanOneBlockIsRefused()
	{
		Assert.Throws<javax.crypto.IllegalBlockSizeException>(() => EncriptAndDecript.decrypt(new byte[7]));
	}

	[Fact]
	public void AChangedCipherByteDoesNotGiveTheTextBack()
	{
		byte[] bytes = EncriptAndDecript.encrypt("a secret that spans several blocks");
		// Flipping a byte in the middle may make decrypt throw, or make it return other text;
		// either outcome passes.
		bytes[9] ^= 0x55;
		string recovered = null;
		try
		{
			recovered = EncriptAndDecript.decrypt(bytes);
		}
		catch (java.security.GeneralSecurityException)
		{
		}
		Assert.NotEqual("a secret that spans several blocks", recovered);
	}
}
