/*
 * A serializable holder for a radio button object. Init looks up its Button, RectTransform and
 * Image components and checks that each exists; Init must run before Button, Rect or Image are
 * read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UiRadio
{
    public GameObject Radio;
    public Button Button { get; private set; }
    public RectTransform Rect { get; private set; }
    public Image Image { get; private set; }

    public virtual void Init()
    {
        Tool.DataIntegrity.CheckNotNull(Radio);
        Button = Radio.GetComponent<Button>();
        Tool.DataIntegrity.CheckNotNull(Button);
        Rect = Radio.GetComponent<RectTransform>();
        Tool.DataIntegrity.CheckNotNull(Rect);
        Image = Radio.GetComponent<Image>();
        Tool.DataIntegrity.CheckNotNull(Image);
    }
}
