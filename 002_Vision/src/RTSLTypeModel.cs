/*
 * A protobuf-net TypeModel subclass: Deserialize and GetKeyImpl return 0, while Serialize and
 * CompileInPlace have empty bodies.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using ProtoBuf.Serializers;
using System.Reflection.Emit;
public class RTSLTypeModel : TypeModel
{
    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        return 0;
    }

    protected override int GetKeyImpl(System.Type type)
    {
        return 0;
    }

    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
    }

    internal void CompileInPlace()
    {
    }
}
