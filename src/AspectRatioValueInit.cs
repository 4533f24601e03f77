/*
 * Picks one EnumAspectRatios value for the current screen when the component starts, and passes it
 * with this GameObject to ComProjectValues.SetAspectRatio. Start calls the CompatibleWith_ checks
 * in a fixed order and stops at the first one that returns true. Each check first compares
 * Screen.width and Screen.height against a list of exact resolutions in both orientations. Only if
 * none of them match does it call ApproximateAspectRatio, which tests the long side divided by the
 * short side against a closed range. Screens detected as 5:4 or 3:2 are set to 4:3, and a screen
 * that matches nothing is set to 16:9.
 */
using UnityEngine;

public class AspectRatioValueInit : MonoBehaviour
{
	#region SETTINGS SERIALIZED

	[SerializeField]
	private EnumAspectRatios _aspectRatio;

	[SerializeField]
	private bool _testing;

	#endregion

	#region METHODS

	/// <summary>
	/// Runs once, and every path ends in exactly one SetAspectRatio call, because each branch
	/// returns right after its call.
	/// </summary>
	void Start()
	{
		if (_testing)
		{
			ComProjectValues.SetAspectRatio(_aspectRatio, gameObject);
			return;
		}

		if (ProjectValues.AllowDebugging)
			Debug.Log("Screen Stats: W:" + Screen.width + " H:" + Screen.height + " DPI:" + Screen.dpi);

		// The first match wins, so a resolution listed in an earlier check never reaches a later
		// one. For 1024x600, the 16:9, 16:10, 5:3 and 4:3 checks each fall through to their ranges
		// and fail, since 1.707 is outside all four. The 128:75 exact list then matches.
		if (CompatibleWith_16_9())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Setting AspectRatio to 16:9");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._16_9, gameObject);
			return;
		}
		if (CompatibleWith_16_10())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Setting AspectRatio to 16:10");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._16_10, gameObject);
			return;
		}
		if (CompatibleWith_5_3())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Setting AspectRatio to 5:3");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._5_3, gameObject);
			return;
		}
		if (CompatibleWith_4_3())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Setting AspectRatio to 4:3");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._4_3, gameObject);
			return;
		}
		if (CompatibleWith_128_75())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Setting AspectRatio to 128:75");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._128_75, gameObject);
			return;
		}
		// 5:4 and 3:2 are detected only so they can be redirected: both branches call
		// SetAspectRatio with _4_3.
		if (CompatibleWith_5_4())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("WARNING: Resolution of W:" + Screen.width + " H:" + Screen.height + " has AspectRatio of 5:4 and is not yet supported. Switching to 4:3 Aspect Ratio.");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._4_3, gameObject);
			return;
		}
		if (CompatibleWith_3_2())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("WARNING: Resolution of W:" + Screen.width + " H:" + Screen.height + " has AspectRatio of 3:2 and is not yet supported. Switching to 4:3 Aspect Ratio.");

			ComProjectValues.SetAspectRatio(EnumAspectRatios._4_3, gameObject);
			return;
		}

		// Fall back to 16:9 when nothing matches.
		if (ProjectValues.AllowDebugging)
			Debug.Log("***NO SE DETECTO EL ASPECT RATIO!.... Defauting to 16:9");

		// Reached for ratios in the gaps between the ranges or beyond them. For example, 2400x1080
		// gives 2.22, which is above every range, so it is set to 16:9.
		ComProjectValues.SetAspectRatio(EnumAspectRatios._16_9, gameObject);
	}

	/// <summary>
	/// The || chain short-circuits, so ApproximateAspectRatio and its log line run only when no
	/// listed pair matches. Some listed pairs lie outside the range, such as 580x320 at 1.8125, so
	/// only the list catches them.
	/// </summary>
	public bool CompatibleWith_16_9()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 16:9");

		// Each size appears twice, as landscape and portrait, because Screen.width and
		// Screen.height swap with orientation.
		return	(Screen.width == 432 && Screen.height == 240) || (Screen.width == 240 && Screen.height == 432) ||														// nHDPI Lowest
                (Screen.width == 580 && Screen.height == 320) || (Screen.width == 320 && Screen.height == 580) ||														// nHDPI Lowest
                (Screen.width == 640 && Screen.height == 360) || (Screen.width == 360 && Screen.height == 640) || 														// 360p nHDPI
				(Screen.width == 854 && Screen.height == 480) || (Screen.width == 480 && Screen.height == 854) ||														// nHDPI Low		- Samsung Galaxy SII (800x480)
                (Screen.width == 1024 && Screen.height == 576) || (Screen.width == 576 && Screen.height == 1024) ||														// nHDPI High-Mid   - Dell Mini 10		(1024x576)
                (Screen.width == 1280 && Screen.height == 720) || (Screen.width == 720 && Screen.height == 1280) || 													// HD				- 720p
                (Screen.width == 1360 && Screen.height == 768) || (Screen.width == 768 && Screen.height == 1360) || 													// HD				- 720p			- Acer Aspire One		(1366x768)
                (Screen.width == 1366 && Screen.height == 768) || (Screen.width == 768 && Screen.height == 1366) ||														// 720p - 17" Laptops - ??? Some Dells
                (Screen.width == 1600 && Screen.height == 900) || (Screen.width == 900 && Screen.height == 1600) ||														// 900p MidST		- Samsung Galaxy S2 ICS	(1152x640)
                (Screen.width == 1920 && Screen.height == 1080) || (Screen.width == 1080 && Screen.height == 1920) || 													// 1080p			- 1080p
                (Screen.width == 2560 && Screen.height == 1440) || (Screen.width == 1440 && Screen.height == 2560) ||                                                                                        // 1440p            - Google Nexus 4          (2560x1440)
                ApproximateAspectRatio(EnumAspectRatios._16_9, 1.76f, 1.81f);																						// range of 1.77: 1.76 - 1.81
	}

	/// <summary>
	/// The range is 1.575 to 1.625 around 1.6. For example, 1280x800 gives exactly 1.6.
	/// </summary>
	public bool CompatibleWith_16_10()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 16:10");

		return	(Screen.width == 256 && Screen.height == 160) || (Screen.width == 160 && Screen.height == 256) ||														// WinCE	- Toshiba G710 200DPI (256x160)
                (Screen.width == 384 && Screen.height == 240) || (Screen.width == 240 && Screen.height == 384) ||														// WinCE	- HTC Hero             (320x240)
				(Screen.width == 768 && Screen.height == 480) || (Screen.width == 480 && Screen.height == 768) ||														// WinCE	- HVGA DPIs
                (Screen.width == 1280 && Screen.height == 800) || (Screen.width == 800 && Screen.height == 1280) ||														// WXGA MID			- Google Galaxy Tab P1000 (1024x600)
                (Screen.width == 1440 && Screen.height == 900) || (Screen.width == 900 && Screen.height == 1440) ||														// WSPANG 900p		- MacBook Pro 15"
				(Screen.width == 1680 && Screen.height == 1050) || (Screen.width == 1050 && Screen.height == 1680) ||													// WSXGA			- MacBook Pro 17"
                (Screen.width == 1920 && Screen.height == 1200) || (Screen.width == 1200 && Screen.height == 1920) ||													// 1200p			- 30" Monitors
                (Screen.width == 2560 && Screen.height == 1600) || (Screen.width == 1600 && Screen.height == 2560) ||													// WQXGA			- 30" Monitors
                ApproximateAspectRatio(EnumAspectRatios._16_10, 1.575f, 1.625f);																						// range of 1.60: 1.575 - 1.625
	}

	/// <summary>
	/// 800x480 gives 1.667, which is inside 1.645 to 1.695 and outside the 16:10 range that is
	/// checked first, so it lands here even without the exact entry.
	/// </summary>
	public bool CompatibleWith_5_3()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 5:3");

		return	(Screen.width == 400 && Screen.height == 240) || (Screen.width == 240 && Screen.height == 400) ||														// WQVGA (400x240) - 180 DPI - don't have phone
                (Screen.width == 800 && Screen.height == 480) || (Screen.width == 480 && Screen.height == 800) ||													// WVGA  (800x480) - 240 DPI
				ApproximateAspectRatio(EnumAspectRatios._5_3, 1.645f, 1.695f);																						// range of 1.67: 1.645 - 1.695
	}

	/// <summary>
	/// The 4:3 range of 1.30 to 1.43 is wider than the others, so a ratio such as 1.4 is also
	/// treated as 4:3.
	/// </summary>
	public bool CompatibleWith_4_3()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 4:3");

		return	(Screen.width == 320 && Screen.height == 240) || (Screen.width == 240 && Screen.height == 320) ||													// QVGA  (320x240) PDA
                (Screen.width == 640 && Screen.height == 480) || (Screen.width == 480 && Screen.height == 640) ||													// WinCE - HP Apache (640x480)
                (Screen.width == 800 && Screen.height == 600) || (Screen.width == 600 && Screen.height == 800) ||													// WinCE - ??? some HTCs (800x480)
                (Screen.width == 1024 && Screen.height == 768) || (Screen.width == 768 && Screen.height == 1024) ||													// WXGA  - all iPads
				(Screen.width == 1600 && Screen.height == 1200) || (Screen.width == 1200 && Screen.height == 1600) ||												// XGA+  - Google Nexus 7 2013 (2048x1536)
				ApproximateAspectRatio(EnumAspectRatios._4_3, 1.3f, 1.43f);																						    // range of 1.33: 1.30 - 1.43
	}

	/// <summary>
	/// 128:75 is 1.7067. Its range of 1.70 to 1.75 sits just below the 16:9 range, so a ratio
	/// between 1.75 and 1.76 matches no check and falls back to 16:9.
	/// </summary>
	public bool CompatibleWith_128_75()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 128:75");

		return	(Screen.width == 2048 && Screen.height == 1200) || (Screen.width == 1200 && Screen.height == 2048) ||												// WQXGA+ - Nexus 9
                (Screen.width == 1024 && Screen.height == 600) || (Screen.width == 600 && Screen.height == 1024) || 												// WSVGA  - Google Galaxy Tab 10.1 (1027x600)
                ApproximateAspectRatio(EnumAspectRatios._128_75, 1.7f, 1.75f);																						// range of 1.71: 1.70 - 1.75
	}

	/// <summary>
	/// Whatever this check matches is set as 4:3 by Start, not as 5:4.
	/// </summary>
	public bool CompatibleWith_5_4()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 5:4");

		return (Screen.width == 1280 && Screen.height == 1024) || (Screen.width == 1024 && Screen.height == 1280) || 											// SXGA
                ApproximateAspectRatio(EnumAspectRatios._5_4, 1.225f, 1.275f);																						// range of 1.25: 1.225 - 1.275
    }

	/// <summary>
	/// As with 5:4, a match here is set as 4:3 by Start. For example, 960x640 gives 1.5.
	/// </summary>
	public bool CompatibleWith_3_2()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log("Check if Compatible with 3:2");

		return	(Screen.width == 240 && Screen.height == 160) || (Screen.width == 240 && Screen.height == 160) || 													// HVGA - Palm Treo Pro is 320x480, but has a SW res in the OS of 320x160.. ugh
                (Screen.width == 360 && Screen.height == 240) || (Screen.width == 240 && Screen.height == 320) ||													// HVGA Mid HDPI(примерно 241 dpi) - HTC Tattoo
                (Screen.width == 480 && Screen.height == 320) || (Screen.width == 320 && Screen.height == 480) || 													// HVGA iPhone, etc
                (Screen.width == 720 && Screen.height == 480) || (Screen.width == 480 && Screen.height == 720) ||													// HVGA Mid		- Motoroal Droid	(649x320)
				(Screen.width == 960 && Screen.height == 640) || (Screen.width == 640 && Screen.height == 960) ||													// 2x640			- iPhone 4 / 4S
				ApproximateAspectRatio(EnumAspectRatios._3_2, 1.475f, 1.525f);																						// range of 1.50: 1.475 - 1.525
	}

	//
	// HELPERS
	//

	bool ApproximateAspectRatio(EnumAspectRatios aspectRatio, float minVal, float maxVal)
	{
		// Logs every time it runs, which happens only after the calling check's exact list has
		// failed.
		if (ProjectValues.AllowDebugging)
			Debug.Log("WARNING: Resolution of W:" + Screen.width + " H:" + Screen.height + " is not yet listed. Checking Approximation to " + aspectRatio);

		// This starting value is always replaced by one of the two branches below.
		float aspectRatioValue = 1.0f;

		// The longer side is always divided by the shorter one, so the result is at least 1 and
		// orientation does not matter. Both 1080x2400 and 2400x1080 give 2.222.
		if (Screen.width >= Screen.height)
		{
			aspectRatioValue = (float)Screen.width / (float)Screen.height;

			if (ProjectValues.AllowDebugging)
				Debug.Log("Landscape view - Ratio Value Found: " + aspectRatioValue);
		}
		else
		{
			aspectRatioValue = (float)Screen.height / (float)Screen.width;
			if (ProjectValues.AllowDebugging)
				Debug.Log("Portrait view - Ratio Value Found: " + aspectRatioValue);
		}

		// Both bounds are inclusive. A zero height gives infinity and two zero sides give NaN; in
		// either case both comparisons are false, so the method returns false.
		return aspectRatioValue >= minVal && aspectRatioValue <= maxVal;
	}

	#endregion
}
