/*
 * A radio entry with an attached panel, whose Init also throws when Panel is unassigned.
 */
using System;
using UnityEngine;

[Serializable]
public class UiTab : UiRadio
{
    public GameObject Panel;

    public override void Init()
    {
        base.Init();
        if (Panel == null)
            throw new Exception("Panel is null");
    }
}
