/// <summary>
/// Gathers one shared instance of each helper in public static fields, so code reaches them as
/// Tool.Point, Tool.Collection and so on instead of creating its own.
/// </summary>
public static class Tool
{
    /// <summary>
    /// C# runs these initializers in declaration order, so a helper whose construction reads a
    /// later Tool field would find it still null. The fields are not readonly, so assigning one
    /// replaces that helper for every caller.
    /// </summary>
    public static ToolAssembly Assembly = ToolAssembly.CreateInstance();
    public static ToolDataIntegrity DataIntegrity  = new ToolDataIntegrity();
    public static ToolIO IO = ToolIO.CreateInstance();
    public static ToolConvert Convert = ToolConvert.CreateInstance();
    public static ToolEnum Enum = ToolEnum.CreateInstance();
    public static ToolString String = ToolString.CreateInstance();
    public static ToolXml Xml = ToolXml.CreateInstance();
    public static ToolBuilder Builder = ToolBuilder.CreateInstance();
    public static ToolMath Math = ToolMath.CreateInstance();
    public static ToolSerializer Serializer = ToolSerializer.CreateInstance();
    public static ToolTriangulator Triangulator = ToolTriangulator.CreateInstance();
    public static ToolCollection Collection = new ToolCollection();
    public static ToolCountry Country = new ToolCountry();
    public static ToolResources Resources = ToolResources.CreateInstance();
    public static ToolPoint Point = ToolPoint.CreateInstance();
    public static ToolSmoothing Smoothing = new ToolSmoothing();
    public static ToolMesh Mesh = ToolMesh.CreateInstance();
    public static ToolScreen Screen = ToolScreen.CreateInstance();
    public static ToolPolygon Polygon = ToolPolygon.CreateInstance();
    public static ToolMap Map = new ToolMap();
    public static ToolRaycast Raycast = ToolRaycast.CreateInstance();
    public static ToolTime Time = ToolTime.CreateInstance();
}
