// Stand-in for the Android native plug-in's settings asset: only the billing public key (base64 X.509
// SubjectPublicKeyInfo, as Google gives it). A placeholder, which tests replace with a real one.
public class AndroidNativeSettings
{
	private static AndroidNativeSettings instance = new AndroidNativeSettings();
	public static AndroidNativeSettings Instance { get { return instance; } }

	public string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
}
