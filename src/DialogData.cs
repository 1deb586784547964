/*
 * Holds the content and callbacks of one queued dialog; DialogWindow moves State from
 * WaitingToProcess to Processing to Done.
 */
using UnityEngine;

public class DialogData
{
	public DialogState State { get; private set; }

	public Vector2 Size, PivotViewport;
	public string  Title;
	public string  Message;
	public MyDelegate BtnYesOkClickCallback, BtnNoClickCallback;

	public DialogData()
	{
		State = DialogState.WaitingToProcess;
	}

	public void SetState(DialogState state)
	{
		State = state;
	}
}
