/*
 * Protobuf contract holding the key under which the level completes.
 */
using ProtoBuf;

[ProtoContract]
public class TALevelCompletedModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly string PrefKey;
}
