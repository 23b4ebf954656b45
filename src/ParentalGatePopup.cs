/*
 * Parental gate that shows three random digits as localized terms and asks for them to be typed
 * back. A correct third digit closes the popup through BasePopup.Hide and runs the success
 * callback, and a wrong one draws new digits. Closing any other way goes through this class's
 * Hide, which drops the success callback and calls the fail callback unless the gate was passed.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;

public class ParentalGatePopup : BasePopup
{
	public Text questionText;
	public Text answerText;
	public AudioClip digitsSound;
	public string answerColor = "#0099ff";

	Action onSuccess;
	Action onFail;
	string expression;
	string result;
	string answer;
	bool isPassed;

	const int DIGIT_COUNT = 3;
	int[] questionDigits;
    int[] answerDigits;
	/// <summary>
	/// Index of the last entered digit, or -1 before any press.
	/// </summary>
	int curentNumber;

	public override void Show(Action onSuccess)
	{
		this.onSuccess = onSuccess;
		Refresh();
		base.Show(null);
	}

	public void Show(Action onSuccess, Action onFail)
	{
		this.onFail = onFail;
		isPassed = false;
		Show(onSuccess);
	}

	public override void Hide(Action onComplete)
    {
		onSuccess = null;

		base.Hide(() =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
			if (!isPassed && onFail != null)
			{
				onFail();
			}
			onFail = null;
		});
    }

	public void PressedNumber(int value)
	{
		curentNumber++;
        // The index advances before the write, so the first press fills slot 0 and the third fills
        // slot 2 and triggers the check.
        answerDigits[curentNumber] = value;
        RefreshText();

		if (curentNumber >= 2)
		{
			if (CheckResult())
	        {
	        	// Calling base.Hide skips this class's override, so onSuccess survives to run
	        	// after the fade and onFail is not called.
	        	base.Hide(onSuccess);
	        	return;
	        }
	        else
	        {
	        	Refresh();
	        }
		}

		SoundsPlayer.instance.PlaySoundOneShot(digitsSound);
	}

	private void Refresh()
	{
		questionDigits = new int[DIGIT_COUNT];
        answerDigits = new int[DIGIT_COUNT];
		curentNumber = -1;

		// calculate digits
        for (int i = 0; i < DIGIT_COUNT; i++)
        {
        	questionDigits[i] = UnityEngine.Random.Range(0, 10);
        }
        RefreshText();
	}

	private void RefreshText()
	{
		string resultExp = string.Empty;
		string answerExp = string.Empty;
		string resultDigit = string.Empty;

        for (int i = 0; i < DIGIT_COUNT; i++)
		{
			LocalizationManager.TryGetTermTranslation(questionDigits[i].ToString(), out resultDigit);
			if (i < DIGIT_COUNT - 1)
			{
				resultDigit += ", ";
			}
			if (i <= curentNumber)
			{
				answerExp += answerDigits[i].ToString();
				if (i < curentNumber)
				{
					answerExp += " ";
				}
				if (questionDigits[i] == answerDigits[i])
				{
					// Wraps each correctly entered digit in a rich-text color tag; for example,
					// question 4, 7, 1 with input 4 2 shows the answer "4 2" with only the 4
					// colored in the question.
					resultDigit = string.Format("<color={0}>{1}</color>", answerColor, resultDigit);
				}
			}
			resultExp += resultDigit;
		}

        answerText.text = answerExp;
        questionText.text = resultExp;
	}

	private bool CheckResult()
	{
		for (int i = 0; i < DIGIT_COUNT; i ++)
		{
			if (questionDigits[i] != answerDigits[i])
			{
				return false;
			}
		}

		return true;
	}
}
