/*
 * Plain holders for the parts of drawn borders: lines and spline transforms, dotted-line parts for
 * borders between states, and glow parts plus two ids for water borders.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Border
{
    public Line[] Lines;
    public Transform[] SplineTransforms;
}

public abstract class BorderDottedLine : Border
{
    public Transform[] DottedLineTransforms;
    public Image[] DottedLineImages;
}

public class BorderCountries : BorderDottedLine//граница между государствами
{
    public int Csid1;
    public int Csid2;
    public bool IsWar;
}

public class BorderWater : Border//граница воды и горы
{
    public int Csid1;
    public int Csid2;
    public Transform[] GlowTransforms;
}
