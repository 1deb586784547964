/*
 * Protobuf contract holding the end type to mark for the game.
 */
using ProtoBuf;

[ProtoContract]
public class TAMarkEndModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly MarkEndType Type;
}
