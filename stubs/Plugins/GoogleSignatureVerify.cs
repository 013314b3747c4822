// Stand-in for the copied library snippet that checks a Google Play purchase signature: a real SHA1withRSA
// (PKCS#1 v1.5) check by .NET's RSA, with the base64 X.509 SubjectPublicKeyInfo key Google gives.
// A key or signature that does not decode verifies nothing.
using System;
using System.Security.Cryptography;
using System.Text;

public class GoogleSignatureVerify
{
	private RSA rsa = null;

	public GoogleSignatureVerify(string base64PublicKey)
	{
		try
		{
			RSA key = RSA.Create();
			key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(base64PublicKey), out _);
			rsa = key;
		}
		catch (Exception e) when (e is FormatException || e is CryptographicException)
		{
			rsa = null;
		}
	}

	public bool Verify(string json, string base64Signature)
	{
		if (rsa == null || json == null || base64Signature == null)
			return false;
		try
		{
			return rsa.VerifyData(Encoding.UTF8.GetBytes(json), Convert.FromBase64String(base64Signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		}
		catch (FormatException)
		{
			return false;
		}
	}
}
