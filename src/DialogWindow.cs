/*
 * Shows queued dialogs one at a time in a single shared window. Show creates the window under
 * whichever GUI canvas exists and enqueues the data. The Start coroutine then types each message
 * out, waits for a button, runs the matching callback and, once the queue is empty, destroys the
 * window. Update lets a quick tap inside the scroll area finish the typing at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DialogWindow : MonoBehaviour
{
	private const string TAG_COLOR_START = "<color=#";
	private const string TAG_COLOR_END = "</color>";

	public RectTransform ContentRectTransform;
	public Text TitleLabel;
	public Text TextLabel;
	public Button BtnOk, BtnYes, BtnNo;
	public RectTransform ScrollRectTransform;
	public Scrollbar Scrollbar;

	private static DialogWindow _instance;
	/// <summary>
	/// Reset for each dialog and polled by Start; the click handlers only set them.
	/// </summary>
	private bool _btnYesOkWasPressed;
	private bool _btnNoWasPressed;
	private bool _forceFinishTyping;
	private float _fastTapTimeStart;

	private readonly Queue<DialogData> _dataQueue = new Queue<DialogData>();

	private void Awake()
	{
		BtnOk.onClick.AddListener(() =>
		{
			if (!_btnYesOkWasPressed)
			{
				_btnYesOkWasPressed = true;
			}
		});

		BtnYes.onClick.AddListener(() =>
		{
			if (!_btnYesOkWasPressed)
			{
				_btnYesOkWasPressed = true;
			}
		});

		BtnNo.onClick.AddListener(() =>
		{
			if (!_btnNoWasPressed)
			{
				_btnNoWasPressed = true;
			}
		});
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_fastTapTimeStart = Time.time;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// A press released within one second counts as a tap; only taps inside the scroll rect
			// force the typing to finish.
			if (Time.time - _fastTapTimeStart < 1.0f)
			{
				Vector2 mouse;
				Camera canvasWorldCamera;

				if (GuiBs.Instance != null)
				{
					canvasWorldCamera = GuiBs.Instance.CanvasScaler.GetComponent<Canvas>().worldCamera;
				}
				else if(GuiMs.Instance != null)
				{
					canvasWorldCamera = GuiMs.Instance.CanvasScaler.GetComponent<Canvas>().worldCamera;
				}
				else
				{
					LogUtils.Wtf("Not created instance, to get the CanvasScaler");
					throw new System.ArgumentNullException();
				}

				RectTransformUtility.ScreenPointToLocalPointInRectangle(ScrollRectTransform, Input.mousePosition, canvasWorldCamera, out mouse);

				// The local point is measured from the rect's pivot, so comparing it against half
				// the width and height matches the rect's bounds when the pivot is centred.
				if (Mathf.Abs(mouse.x) < ScrollRectTransform.rect.width * 0.5f)
				{
					if (Mathf.Abs(mouse.y) < ScrollRectTransform.rect.height * 0.5f)
					{
						_forceFinishTyping = true;
					}
				}
			}
		}
	}

	private IEnumerator Start()
	{
		transform.localScale = Vector3.one;
		transform.localPosition += Vector3.back * 100.0f;

		GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);

		while (_dataQueue.Count > 0)
		{
			var workingDialogData = _dataQueue.Dequeue();
			workingDialogData.SetState(DialogState.Processing);

			TitleLabel.text = workingDialogData.Title;
			TextLabel.text = string.Empty;

			BtnOk.gameObject.SetActive(false);
			BtnYes.gameObject.SetActive(false);
			BtnNo.gameObject.SetActive(false);

			_forceFinishTyping = false;
			_btnYesOkWasPressed = false;
			_btnNoWasPressed = false;

			// One frame passes with empty text and hidden buttons before typing starts.
			yield return null;

			StringBuilder str = new StringBuilder(workingDialogData.Message.Length + 2);
			// The underscore is a cursor kept at the end: each character is inserted before it, so
			// "Hi" shows "_", then "H_", then "Hi_".
			str.Append('_');

			TextLabel.text = str.ToString();

			int i = 0;
			float typingTimeRest = 0f;
			while (i < workingDialogData.Message.Length && !_forceFinishTyping)
			{
				yield return null;

				typingTimeRest -= Time.deltaTime;
				// Adds about one character per 0.05 seconds: with typingTimeRest at 0 and a 0.12
				// second frame, it drops to -0.12, three characters are added, and 0.03 is left.
				while (i < workingDialogData.Message.Length && typingTimeRest <= 0.0f)
				{
					// A color tag is copied whole, up to and including its closing tag, so the
					// label never shows half a tag; i is left on the closing tag's last character
					// before ++i.
					if (workingDialogData.Message[i] == '<' && string.CompareOrdinal(workingDialogData.Message, i, TAG_COLOR_START, 0, TAG_COLOR_START.Length) == 0)
					{
						int colorEndIndex = workingDialogData.Message.IndexOf(TAG_COLOR_END, i) + TAG_COLOR_END.Length;
						str.Insert(str.Length - 1, workingDialogData.Message.Substring(i, colorEndIndex - i));
						i = colorEndIndex - 1;
					}
					else
					{
						str.Insert(str.Length - 1, workingDialogData.Message[i]);
					}

					TextLabel.text = str.ToString();
					++i;

					typingTimeRest += 0.05f;

					// reposition to up if mouse button is not down
					if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
					{
						Scrollbar.value = 0.0f;
					}
				}
			}

			TextLabel.text = workingDialogData.Message;
			Scrollbar.value = 0.0f;
			Scrollbar.size = 0.25f;

			// A dialog with no No callback gets only OK; otherwise it gets Yes and No.
			if (workingDialogData.BtnNoClickCallback == null)
			{
				BtnOk.gameObject.SetActive(true);
			}
			else
			{
				BtnYes.gameObject.SetActive(true);
				BtnNo.gameObject.SetActive(true);
			}

			while (!_btnYesOkWasPressed && !_btnNoWasPressed)
			{
				yield return null;
			}

			workingDialogData.SetState(DialogState.Done);
			if (_btnYesOkWasPressed && workingDialogData.BtnYesOkClickCallback != null)
			{
				workingDialogData.BtnYesOkClickCallback();
			}
			if (_btnNoWasPressed && workingDialogData.BtnNoClickCallback != null)
			{
				workingDialogData.BtnNoClickCallback();
			}
		}

		// Reached only when the queue is empty, so data enqueued while the loop runs is still
		// shown.
		Tool.Builder.DetachAndDestroyGo(ref _instance);
	}

	public static DialogWindow Instance
	{
		get
		{
			return _instance;
		}
	}

	public static void Show(DialogData data)
	{
		if (_instance == null)
		{
			var window = Resources.Load<GameObject>("Prefabs/GuiDialogWindow");

			if (GuiBs.Instance != null)
			{
				_instance = Tool.Builder.CreateChild(GuiBs.Instance.CanvasScaler.transform, window).GetComponent<DialogWindow>();
			}
			else if (GuiMs.Instance != null)
			{
				_instance = Tool.Builder.CreateChild(GuiMs.Instance.CanvasScaler.transform, window).GetComponent<DialogWindow>();
			}
			else
			{
				LogUtils.Wtf("Not created instance, to get the CanvasScaler");
				throw new System.ArgumentNullException();
			}
		}

		// If the window already exists, the running loop picks up this data after the dialogs
		// ahead of it.
		_instance._dataQueue.Enqueue(data);
	}
}
