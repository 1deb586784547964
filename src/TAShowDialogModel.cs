/*
 * Localization keys for the dialog's title and message text.
 */
using ProtoBuf;

[ProtoContract]
public class TAShowDialogModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string TitleKey;
    [ProtoMember(2)] public readonly string MessageKey;
}
