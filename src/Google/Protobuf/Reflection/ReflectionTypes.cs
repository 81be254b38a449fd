/*
 * Reflection types for protobuf. FieldType lists the declared field types, and IDescriptor gives a
 * described element's short name, full name and file. IFieldAccessor gets, sets, tests and clears
 * one field on any IMessage through object values. Syntax tells proto2 files from proto3 files.
 */
namespace Google.Protobuf.Reflection
{
    public enum FieldType
    {
        Double = 0,
        Float = 1,
        Int64 = 2,
        UInt64 = 3,
        Int32 = 4,
        Fixed64 = 5,
        Fixed32 = 6,
        Bool = 7,
        String = 8,
        Group = 9,
        Message = 10,
        Bytes = 11,
        UInt32 = 12,
        SFixed32 = 13,
        SFixed64 = 14,
        SInt32 = 15,
        SInt64 = 16,
        Enum = 17,
    }

    public interface IDescriptor
    {
        string Name { get; }

        string FullName { get; }

        FileDescriptor File { get; }
    }

    public interface IFieldAccessor
    {
        FieldDescriptor Descriptor { get; }

        void Clear(IMessage message);

        object GetValue(IMessage message);

        bool HasValue(IMessage message);

        void SetValue(IMessage message, object value);
    }

    public enum Syntax
    {
        Proto2 = 0,
        Proto3 = 1,
        Unknown = 2,
    }
}
