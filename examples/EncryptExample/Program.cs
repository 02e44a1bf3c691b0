// Example for part 004: encrypts a string, prints the bytes (IV, then cipher text) and the text decrypted.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string text = args.Length > 0 ? args[0] : "Hello, 3DES";
		byte[] encrypted = EncriptAndDecript.encrypt(text);
		Console.WriteLine("Encrypted: " + BitConverter.ToString(encrypted));
		Console.WriteLine("Decrypted: " + EncriptAndDecript.decrypt(encrypted));
	}
}
