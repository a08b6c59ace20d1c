/*
 * Reads MoPub's GDPR applicability and consent status once at start, and shows a privacy button
 * when consent is neither given nor denied. The button's handler either loads and then shows the
 * consent dialog or opens the privacy policy URL.
 */
using UnityEngine;

public class ConsentAvailability : MonoBehaviour {

	MoPubBase.Consent.Status consentStatus;
	public string PrivacyPolicyURL;
	public GameObject PrivacyStatusBtn;
	private bool? _isGdprApplicable = false;

	// Use this for initialization
	void Start () 
	{
		_isGdprApplicable = MoPubAndroid.IsGdprApplicable;
		consentStatus = MoPubAndroid.CurrentConsentStatus;

		if (consentStatus != MoPubBase.Consent.Status.Consented && consentStatus != MoPubBase.Consent.Status.Denied) 
		{
			Debug.Log("Not Consented");
			PrivacyStatusBtn.SetActive(true);
		}
	}

	public void PrivacyStatusChange()
	{
		Debug.Log("To Load");
		// The flag is nullable; null counts as not applicable and opens the URL.
		if (_isGdprApplicable == true) {
			MoPubAndroid.LoadConsentDialog ();
			// ToShow runs 2 seconds after the load request.
			Invoke ("ToShow", 2f);
		} else {
			Application.OpenURL (PrivacyPolicyURL);
		}
	}

	public void ToShow()
	{
		Debug.Log ("To Show");
		MoPubAndroid.ShowConsentDialog ();
	}
}
