/*
 * Intro message key, delay and optional animation timings.
 */
using ProtoBuf;

[ProtoContract]
public class TAShowIntroModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string MessageKey;
    [ProtoMember(2)] public readonly float Delay;
    /// <summary>
    /// A negative value in any Anim field makes the controller leave IntroData's value as it is.
    /// </summary>
    [ProtoMember(3)] public readonly float AnimBackgroundStart;
    [ProtoMember(4)] public readonly float AnimBackgroundEnd;
    [ProtoMember(5)] public readonly float AnimMessageStart;
    [ProtoMember(6)] public readonly float AnimMessageEnd;
}
