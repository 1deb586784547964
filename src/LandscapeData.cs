/*
 * Protobuf-serialized base record of a landscape piece: the map lines covering its cells.
 */
using ProtoBuf;

[ProtoContract]
[ProtoInclude(10, typeof(LandscapeLandData))]
[ProtoInclude(11, typeof(LandscapeRockData))]
public class LandscapeData {
    [ProtoMember(1)]
    public MapLineData[] MapLineDataArray;

    public LandscapeData() {
        
    }
}
