/*
 * Protobuf contract holding the game state to switch to next.
 */
using ProtoBuf;

[ProtoContract]
public class TAEndTurnModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly GameStates NextGameState;
}
