// Stand-in for the MoPub ad and consent SDK, a service that can't be had here: no server and no
// dialog on screen; loading and showing the consent dialog is printed.
using System;

public class MoPubBase
{
	public static class Consent
	{
		public enum Status { Unknown, Denied, Consented }
	}
}

public class MoPubAndroid : MoPubBase
{
	// Null and Unknown until the service knows; the host or a test sets them.
	public static bool? IsGdprApplicable;
	public static Consent.Status CurrentConsentStatus;
	static bool dialogLoaded;

	public static void LoadConsentDialog()
	{
		dialogLoaded = true;
		Console.WriteLine("consent dialog loaded");
	}

	public static void ShowConsentDialog() => Console.WriteLine(dialogLoaded ? "consent dialog shown" : "no consent dialog loaded to show");
}
