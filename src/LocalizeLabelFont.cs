/*
 * Sets a Text's font and size to match the current I2 Localization language, on every localize
 * event and each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LocalizeLabelFont : MonoBehaviour
{
	/// <summary>
	/// One language override; a null font or a zero size keeps the value already applied.
	/// </summary>
	[System.Serializable]
	public class LangText
	{
		public Font font;
		public int size;
		public string code;
	}

	public Text text;
	public Font defaultFont;
	public int defaultSize;
	public LangText[] langTexts;

	void Awake()
	{
		// Subscribing in Awake and unsubscribing in OnDestroy keeps the label updating while it is
		// disabled too.
		LocalizationManager.OnLocalizeEvent += CustomLocalization;
	}

	void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= CustomLocalization;
	}

	void CustomLocalization()
	{
		// Defaults are applied first, so switching to a language without an entry undoes an
		// earlier override.
		if (defaultFont != null)
		{
			text.font = defaultFont;
		}
		if (defaultSize != 0)
		{
			text.fontSize = defaultSize;
		}
		if (langTexts != null)
		{
			foreach (LangText lang in langTexts)
			{
				if (lang.code == LocalizationManager.CurrentLanguageCode)
				{
					if (lang.font != null)
					{
						text.font = lang.font;
					}
					if (lang.size != 0)
					{
						text.fontSize = lang.size;
					}
					// Only the first entry matching the language code is used.
					break;
				}
			}
		}
	}

	// for language changing runtime
	void OnEnable()
	{
		CustomLocalization();
	}
}
