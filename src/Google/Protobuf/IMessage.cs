/*
 * Interfaces for protocol buffer messages. IMessage covers the core operations: merging fields
 * read from a CodedInputStream, writing to a CodedOutputStream, computing the encoded size and
 * giving the type's descriptor. IMessage<T> adds typed merging, equality and deep cloning.
 * IExtendableMessage<T> adds getting, setting, testing and clearing extensions. IExtensionValue is
 * the internal holder for one extension's value, with the same merge, write and size operations
 * plus IsInitialized.
 */
using System;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    public interface ICustomDiagnosticMessage : IMessage
    {
        string ToDiagnosticString();
    }

    public interface IDeepCloneable<T>
    {
        T Clone();
    }

    /// <summary>
    /// The self-referencing constraint ties each extension to the exact message class it extends.
    /// </summary>
    public interface IExtendableMessage<T> : IMessage<T> where T : IExtendableMessage<T>
    {
        TValue GetExtension<TValue>(Extension<T, TValue> extension);

        RepeatedField<TValue> GetExtension<TValue>(RepeatedExtension<T, TValue> extension);

        RepeatedField<TValue> GetOrInitializeExtension<TValue>(RepeatedExtension<T, TValue> extension);

        void SetExtension<TValue>(Extension<T, TValue> extension, TValue value);

        bool HasExtension<TValue>(Extension<T, TValue> extension);

        void ClearExtension<TValue>(Extension<T, TValue> extension);

        void ClearExtension<TValue>(RepeatedExtension<T, TValue> extension);
    }

    internal interface IExtensionValue : IEquatable<IExtensionValue>, IDeepCloneable<IExtensionValue>
    {
        void MergeFrom(CodedInputStream input);

        void MergeFrom(IExtensionValue value);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        bool IsInitialized();
    }

    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        MessageDescriptor Descriptor { get; }
    }

    /// <summary>
    /// The constraint makes T the implementing class itself, so MergeFrom, Equals and Clone work on
    /// that concrete type.
    /// </summary>
    public interface IMessage<T> : IMessage, IEquatable<T>, IDeepCloneable<T> where T : IMessage<T>
    {
        void MergeFrom(T message);
    }
}
