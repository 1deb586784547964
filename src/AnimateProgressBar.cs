/*
 * Plain holder pairing a scrollbar and a text with the from and to values of a progress animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateProgressBar
{
    public float ScrollbarFrom;

    public float ScrollbarTo;

    public Scrollbar Scrollbar;

    public int ResultFrom;

    public int ResultTo;

    public Text Text;
}
