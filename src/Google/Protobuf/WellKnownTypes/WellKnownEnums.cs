/*
 * Enums for protobuf well-known types, with OriginalName attributes keeping each value's proto
 * spelling.
 */
using Google.Protobuf.Reflection;

namespace Google.Protobuf.WellKnownTypes
{
    public enum NullValue
    {
        [OriginalName("NULL_VALUE")]
        NullValue = 0,
    }

    public enum Syntax
    {
        [OriginalName("SYNTAX_PROTO2")]
        Proto2 = 0,
        [OriginalName("SYNTAX_PROTO3")]
        Proto3 = 1,
    }
}
