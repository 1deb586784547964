/*
 * Protobuf root message holding the whole config array loaded by ConfigDb.
 */
using ProtoBuf;

[ProtoContract]
public class ConfigFile
{
    [ProtoMember(1)]
    public Config[] ConfigArray;
}
