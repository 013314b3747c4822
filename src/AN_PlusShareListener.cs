/*
 * Parses a text share result and hands it to the callback attached last.
 */
using UnityEngine;


public class AN_PlusShareListener : MonoBehaviour {

	public delegate void PlusShareCallback(AN_PlusShareResult result);

	PlusShareCallback builderCallback = delegate(AN_PlusShareResult a) {return;};


	public void AttachBuilderCallback(PlusShareCallback callback) {
		builderCallback = callback;
	}

	void OnPlusShareCallback(string res) {
		// bool.Parse takes only true or false, in any case; any other text throws.
		AN_PlusShareResult a = new AN_PlusShareResult(bool.Parse(res));
		builderCallback(a);
	}
}
