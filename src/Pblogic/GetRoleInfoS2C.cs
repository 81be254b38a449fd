/*
 * Defines a protocol buffers message that carries a result code, an error text and a repeated list
 * of nested RoleInfo entries, each holding one int32 Ranking. Both classes follow the same cycle.
 * WriteTo emits only non-default values plus any retained unknown fields, and CalculateSize
 * mirrors it byte for byte. MergeFrom(CodedInputStream) reads tags until ReadTag returns 0 and
 * keeps unrecognised ones in _unknownFields, so they survive a round trip. Clone, Equals and
 * GetHashCode cover every field, including the unknown ones.
 */
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Pblogic {

  #region Messages
  /// <summary>
  ///查看角色
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GetRoleInfoS2C : pb::IMessage<GetRoleInfoS2C> {
    /// <summary>
    /// Stays null until MergeFieldFrom first stores a field with a tag this class does not
    /// recognise, which is why each direct use checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "errcode" field.</summary>
    public const int ErrcodeFieldNumber = 1;
    /// <summary>
    /// Zero is the proto3 default, so WriteTo never writes an Errcode of 0, and reading a message
    /// without tag 8 also yields 0.
    /// </summary>
    private int errcode_;
    /// <summary>
    ///0成功, -1失败
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Errcode {
      get { return errcode_; }
      set {
        errcode_ = value;
      }
    }

    /// <summary>Field number for the "errmsg" field.</summary>
    public const int ErrmsgFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string, not null, so the Length checks in GetHashCode, WriteTo,
    /// CalculateSize and MergeFrom cannot hit null; the setter keeps that rule by rejecting null
    /// through CheckNotNull.
    /// </summary>
    private string errmsg_ = "";
    /// <summary>
    ///错误信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Errmsg {
      get { return errmsg_; }
      set {
        errmsg_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "roles" field.</summary>
    public const int RolesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2, meaning field 3 with wire type 2 (length-delimited). Each
    /// RoleInfo is written as its own length-prefixed block and read back with RoleInfo.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Pblogic.GetRoleInfoS2C.Types.RoleInfo> _repeated_roles_codec
        = pb::FieldCodec.ForMessage(26, global::Pblogic.GetRoleInfoS2C.Types.RoleInfo.Parser);
    /// <summary>
    /// Readonly with a getter only, so callers change the list in place; the copy constructor is
    /// the only code that assigns it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Pblogic.GetRoleInfoS2C.Types.RoleInfo> roles_ = new pbc::RepeatedField<global::Pblogic.GetRoleInfoS2C.Types.RoleInfo>();
    /// <summary>
    ///角色信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::Pblogic.GetRoleInfoS2C.Types.RoleInfo> Roles {
      get { return roles_; }
    }

    /// <summary>
    /// One shared parser; each parse starts from a fresh empty instance made by the lambda.
    /// </summary>
    private static readonly pb::MessageParser<GetRoleInfoS2C> _parser = new pb::MessageParser<GetRoleInfoS2C>(() => new GetRoleInfoS2C());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GetRoleInfoS2C> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Found by position in the AccountReflection file descriptor, so the index must match where
      // this message sits in that file's message list.
      get { return global::Pblogic.AccountReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GetRoleInfoS2C() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GetRoleInfoS2C(GetRoleInfoS2C other) : this() {
      // The string can be shared because strings are immutable, while roles_ and the unknown
      // fields are cloned, so edits to the copy leave the source untouched.
      errcode_ = other.errcode_;
      errmsg_ = other.errmsg_;
      roles_ = other.roles_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GetRoleInfoS2C Clone() {
      return new GetRoleInfoS2C(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override bool Equals(object other) {
      // The as cast gives null for any other type, and the typed overload turns null into false.
      return Equals(other as GetRoleInfoS2C);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GetRoleInfoS2C other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Errcode != other.Errcode) return false;
      if (Errmsg != other.Errmsg) return false;
      // The list comparison is element by element and in order, so the same roles in a different
      // order make the messages unequal.
      if(!roles_.Equals(other.roles_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override int GetHashCode() {
      // Fields at their default are skipped, matching WriteTo, which omits them. With Errcode 0
      // and an empty Errmsg, only the list and any unknown fields change the starting value of 1.
      int hash = 1;
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      if (Errmsg.Length != 0) hash ^= Errmsg.GetHashCode();
      hash ^= roles_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field 1 as a varint and tag 18 is field 2 length-delimited. Writing nothing for 0
      // or empty follows the proto3 rule that an absent field and a default field look the same;
      // this order must stay in step with CalculateSize.
      if (Errcode != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Errcode);
      }
      if (Errmsg.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Errmsg);
      }
      // Writes one tag-26 record per element; an empty list writes nothing.
      roles_.WriteTo(output, _repeated_roles_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        // The 1 is the one-byte tag. An Errcode of -1 takes 10 varint bytes because negative int32
        // values are sign-extended to 64 bits, so this branch adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      if (Errmsg.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so an Errmsg of "ok"
        // adds 1 + 1 + 2 = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Errmsg);
      }
      size += roles_.CalculateSize(_repeated_roles_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GetRoleInfoS2C other) {
      if (other == null) {
        return;
      }
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
      if (other.Errmsg.Length != 0) {
        Errmsg = other.Errmsg;
      }
      roles_.Add(other.roles_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; any tag not listed falls to
      // default and is kept for WriteTo.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // A repeated scalar tag overwrites the earlier value, so the last one on the wire
            // wins.
            Errcode = input.ReadInt32();
            break;
          }
          case 18: {
            Errmsg = input.ReadString();
            break;
          }
          case 26: {
            // AddEntriesFrom appends, so tag-26 records accumulate across the stream and across
            // repeated MergeFrom calls.
            roles_.AddEntriesFrom(input, _repeated_roles_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GetRoleInfoS2C message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// A nested message with a single int32 field, using the same write, size, merge and equality
      /// pattern as its parent.
      /// </summary>
      public sealed class RoleInfo : pb::IMessage<RoleInfo> {
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "ranking" field.</summary>
        public const int RankingFieldNumber = 1;
        /// <summary>
        /// A Ranking of 0 is omitted on write, so such a role has an empty body. It still counts as
        /// a list element, because the parent writes its tag and a zero length for it.
        /// </summary>
        private int ranking_;
        /// <summary>
        ///角色
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Ranking {
          get { return ranking_; }
          set {
            ranking_ = value;
          }
        }

        private static readonly pb::MessageParser<RoleInfo> _parser = new pb::MessageParser<RoleInfo>(() => new RoleInfo());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<RoleInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          // Taken from the parent's descriptor, so index 0 depends on RoleInfo being the first
          // type nested in that message.
          get { return global::Pblogic.GetRoleInfoS2C.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo(RoleInfo other) : this() {
          // The int is copied directly; only the unknown fields need a real clone.
          ranking_ = other.ranking_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo Clone() {
          return new RoleInfo(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public override bool Equals(object other) {
          return Equals(other as RoleInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(RoleInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Ranking != other.Ranking) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public override int GetHashCode() {
          int hash = 1;
          // Skipping 0 keeps the hash of a default role equal to 1 when it has no unknown fields.
          if (Ranking != 0) hash ^= Ranking.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void WriteTo(pb::CodedOutputStream output) {
          // Reuses tag 8 because field numbers are scoped to each message: here it means field 1,
          // Ranking, as a varint.
          if (Ranking != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Ranking);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Ranking != 0) {
            // A Ranking of 5 costs 1 tag byte plus 1 varint byte, 2 in total.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ranking);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(RoleInfo other) {
          if (other == null) {
            return;
          }
          // A Ranking of 0 in other cannot clear a non-zero value here, since 0 is treated as
          // absent.
          if (other.Ranking != 0) {
            Ranking = other.Ranking;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // The loop has the same shape as the parent's. Unrecognised tags go to _unknownFields,
          // and a later tag 8 replaces an earlier Ranking.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Ranking = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

  #endregion


}

#endregion Designer generated code
