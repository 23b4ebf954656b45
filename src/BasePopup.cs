/*
 * Animates a popup panel in and out. Show can first pass through a parental gate, then registers
 * the popup with PopupsController, fades the backdrop up and slides the content from below to the
 * center. Hide reverses both steps and deactivates the object. UI input is turned off through the
 * current EventSystem while each animation runs and turned back on when it ends. Subclasses
 * override Show and Hide to wrap these steps, and onClose fires once after a hide finishes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class BasePopup : MonoBehaviour
{
	public CanvasGroup fadeScreen;
	public RectTransform content;
	public ParentalGatePopup parentalGatePopup;
	public bool canShowParentalGateBeforeShow = false;
	public AudioClip popupSound;
	public Action onClose;

	/// <summary>
	/// While hidden, the content rests 2048 units below center, and Show slides it from here to
	/// showPosition.
	/// </summary>
	readonly Vector3 hidePosition = new Vector3(0, -2048);
	readonly Vector3 showPosition = Vector3.zero;

	/// <summary>
	/// Caches the EventSystem that is disabled during animations. Hide clears it, so the next Show
	/// picks up whichever EventSystem is current at that time.
	/// </summary>
	EventSystem eventSystem = null;

	public void Show()
	{
		Show(null);
	}

	public void Hide()
	{
		Hide(() => { });
	}

	public virtual void Show(Action onComplete = null)
	{
		Action showAction = () =>
		{
			PopupsController.instance.AddPopup(this);

			if (eventSystem == null)
			{
				eventSystem = EventSystem.current; 
			}
			if (eventSystem != null)
			{
				eventSystem.enabled = false;
			}

			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				content.anchoredPosition = hidePosition;
				fadeScreen.alpha = 0;
			}
			transform.SetAsLastSibling();

			SoundsPlayer.instance.PlaySoundOneShot(popupSound);
			// Stopping the popup-tagged tweens on content first keeps a Show started during a Hide
			// from fighting the hide's fade and slide.
			Tween.Stop(content, "popup");

			Tween.Value(0.3f, 0)
				.From(fadeScreen.alpha)
				.To(1)
				.OnUpdate((f) =>
				{
					fadeScreen.alpha = f;
				})
				.Target(content)
				.Tags("popup")
				.Start();

			Tween.Move(content, 0.3f, 0.1f)
				.To(showPosition)
				.OnComplete(() =>
				{
					if (eventSystem != null)
					{
						eventSystem.enabled = true;
					}
					if (onComplete != null)
					{
						onComplete();
					}
				})
				.Tags("popup")
				.Start();
		};

		// With a gate, the popup opens only after the gate reports success, and onClose is passed
		// to the gate as its failure callback.
		if (parentalGatePopup != null && canShowParentalGateBeforeShow)
		{
			parentalGatePopup.Show(()=> 
			{
				showAction();
			}, onClose);
		}
		else
		{
			showAction();
		}
	}

	public virtual void Hide(Action onComplete)
	{
		// Hiding an inactive popup does nothing, so PopupsController does not lose a second entry.
		if (!gameObject.activeSelf)
		{
			return;
		}
		PopupsController.instance.RemoveLastPopup();

		if (eventSystem == null)
		{
			eventSystem = EventSystem.current; 
		}
		if (eventSystem != null)
		{
			eventSystem.enabled = false;
		}

		SoundsPlayer.instance.PlaySoundOneShot(popupSound);
		Tween.Stop(content, "popup");

		Tween.Value(0.3f, 0.1f)
			.From(fadeScreen.alpha)
			.To(0)
			.OnUpdate((f) =>
			{
				fadeScreen.alpha = f;
			})
			.OnComplete(() =>
			{
				gameObject.SetActive(false);
				if (eventSystem != null)
				{
					eventSystem.enabled = true;
					eventSystem = null;
				}
				if (onComplete != null)
				{
					onComplete();
				}
				if (onClose != null)
				{
					onClose();
				}
				// Clearing it makes onClose fire at most once for each assignment.
				onClose = null;
			})
			.Target(content)
			.Tags("popup")
			.Start();

		Tween.Move(content, 0.3f, 0)
			.To(hidePosition)
			.Tags("popup")
			.Start();
	}

	public void SendEvent (string eventName, Dictionary<string, object> eventParams = null)
	{
		AnalyticsManager.instance.SendEvent(eventName, eventParams);
	}
}
