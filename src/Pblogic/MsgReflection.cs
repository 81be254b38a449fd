  #pragma warning disable 0414, 1591
  #region Designer generated code

  using pb = global::Google.Protobuf;
  using pbc = global::Google.Protobuf.Collections;
  using pbr = global::Google.Protobuf.Reflection;
  using scg = global::System.Collections.Generic;
  namespace Pblogic {

    /// <summary>Holder for reflection information generated from msg.proto</summary>
    public static class MsgReflection {

    #region Descriptor
    /// <summary>File descriptor for msg.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor. C# runs that constructor before any
      // static member is first used, so callers do not see null here. If the constructor threw,
      // every later access to this class raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned in one place only, the static constructor, and never changed after that.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain, even when several threads touch the class
    /// at the same time. The bytes must be decoded before FromGeneratedCode can use them. If
    /// decoding or descriptor building fails, the exception is wrapped in
    /// TypeInitializationException and the whole class stays unusable.
    /// </summary>
    static MsgReflection() {
      // Concat joins the pieces in order into a single Base64 text, and FromBase64String turns it
      // into the serialized descriptor. The pieces must stay unchanged and in this order. A
      // dropped or altered character either throws FormatException or yields different descriptor
      // bytes, and those bytes may no longer match the type table below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgltc2cucHJvdG8SB3BibG9naWMiGgoJR01BdXRoQzJTEg0KBXRva2VuGAEg",
            "ASgJIhkKCUdNQXV0aFMyQxIMCgRuYW1lGAEgASgJIj0KEEdNR3JhbnRQcm9m",
            "aXRDMlMSFAoMdG90YWxfcHJvZml0GAEgASgBEhMKC251bV9wbGF5ZXJzGAIg",
            "ASgDIhIKEEdNR3JhbnRQcm9maXRTMkMiGAoHQXV0aEMyUxINCgV0b2tlbhgB",
            "IAEoCSIJCgdBdXRoUzJDIjIKE0MyU19TZXRDb2luQW5kTGV2ZWwSDAoEY29p",
            "bhgBIAEoBRINCgVsZXZlbBgCIAEoBSIVChNTMkNfU2V0Q29pbkFuZExldmVs",
            "IhkKCkMyU19TZXRSTUISCwoDcm1iGAEgASgFIgwKClMyQ19TZXRSTUIiLgoM",
            "QzJTX1dpdGhkcmF3Eg4KBmFtb3VudBgBIAEoDRIOCgZ0YXNraWQYAiABKA0i",
            "DgoMUzJDX1dpdGhkcmF3Ih4KDUMyU19QVlBfTWF0Y2gSDQoFbW9kZWwYASAB",
            "KA0iDwoNUzJDX1BWUF9NYXRjaCIVChNDMlNfUFZQX01hdGNoQ2VuY2VsIhUK",
            "E1MyQ19QVlBfTWF0Y2hDZW5jZWwiaAoOUFZQX1BsYXllckluZm8SDAoEbmFt",
            "ZRgBIAEoCRIPCgdoZWFkSW1nGAIgASgJEg8KB3JhbmtpbmcYAyABKAMSDAoE",
            "Y29pbhgEIAEoAxIYChB0aW1lc19vZl9jb3JyZWN0GAUgASgDIicKFVMyQ19Q",
            "VlBfTm90aWNlX1Byb2ZpdBIOCgZyb29tSWQYASABKAQiDgoMUFZQMU1hdGNo",
            "QzJTIg0KC1Rhc2tMaXN0QzJTIg0KC1Rhc2tMaXN0UzJDIg0KC1Rhc2tJbmZv",
            "QzJTIg0KC1Rhc2tJbmZvUzJDIiAKDlRhc2tDb21wbGV0aW9uEg4KBnRhc2tJ",
            "ZBgBIAEoAyJ5Cg1QbGF5ZXJJbmZvUzJDEg4KBnVzZXJpZBgBIAEoAxIQCgh1",
            "c2VybmFtZRgCIAEoCRINCgVsZXZlbBgDIAEoBRIMCgRjb2luGAQgASgFEhAK",
            "CHRpbWVzX2FkGAUgASgFEgsKA3JtYhgGIAEoBRIKCgJwMRgHIAEoCSIkCgxU",
            "aW1lc3RhbXBTMkMSFAoMdGltZXN0YW1wX21zGAEgASgEIoABCg1UYXNrU3Rh",
            "dHVzUzJDEjEKBXRhc2tzGAEgAygLMiIucGJsb2dpYy5UYXNrU3RhdHVzUzJD",
            "LnRhc2tfc3RhdHVzGjwKC3Rhc2tfc3RhdHVzEg8KB3Rhc2tfaWQYASABKAUS",
            "DgoGc3RhdHVzGAIgASgIEgwKBGRlc2MYAyABKAkiEwoRR2xvYmFsUmFua0xp",
            "c3RDMlMihAEKEUdsb2JhbFJhbmtMaXN0UzJDEjUKCHJhbmtsaXN0GAEgAygL",
            "MiMucGJsb2dpYy5HbG9iYWxSYW5rTGlzdFMyQy5SYW5rSXRlbRINCgV0b3Rh",
            "bBgCIAEoAxopCghSYW5rSXRlbRIOCgZ1c2VyaWQYASABKAMSDQoFdmFsdWUY",
            "AiABKAMiXAoHQXBwSW5mbxIMCgRuYW1lGAEgASgJEgwKBGljb24YAiABKAkS",
            "DAoEZGVzYxgDIAEoCRILCgN1cmwYBCABKAkSCwoDcm1iGAUgASgFEg0KBWlt",
            "YWdlGAYgASgJIgwKCkFwcExpc3RDMlMiLAoKQXBwTGlzdFMyQxIeCgRsaXN0",
            "GAEgAygLMhAucGJsb2dpYy5BcHBJbmZvIiEKDkMyU19TZXRSZWZlcmVyEg8K",
            "B3JlZmVyZXIYASABKAkiNwoVUzJDX05vdGljZU1hdGNoUmVzdWx0EgoKAmlk",
            "GAEgASgDEhIKCmVudHJ5cG9pbnQYAiABKAkiTAoPUzJDX05vdGljZUVycm9y",
            "EgsKA2NtZBgBIAEoBRILCgNzZXEYAiABKAUSDwoHZXJyY29kZRgDIAEoBRIO",
            "CgZlcnJzdHIYBCABKAliBnByb3RvMw=="));
      // The empty FileDescriptor array means no other descriptors are supplied as dependencies.
      // The first null in the outer GeneratedClrTypeInfo means no top-level enum types are
      // registered. Each inner entry gives, in order: the message's CLR type, its parser, its
      // property names (null when the message has no fields, as for GMGrantProfitS2C), its oneof
      // names, its nested enum types and its nested message types. Only TaskStatusS2C and
      // GlobalRankListS2C fill that last slot, with task_status and RankItem. Entries are matched
      // to the descriptor's messages by position, and property names to fields by position. For
      // example, "TotalProfit" and "NumPlayers" bind to GMGrantProfitC2S's first and second
      // fields. So adding, removing or reordering an entry or a name without the matching change
      // in the descriptor bytes breaks that pairing.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GMAuthC2S), global::Pblogic.GMAuthC2S.Parser, new[]{ "Token" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GMAuthS2C), global::Pblogic.GMAuthS2C.Parser, new[]{ "Name" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GMGrantProfitC2S), global::Pblogic.GMGrantProfitC2S.Parser, new[]{ "TotalProfit", "NumPlayers" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GMGrantProfitS2C), global::Pblogic.GMGrantProfitS2C.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.AuthC2S), global::Pblogic.AuthC2S.Parser, new[]{ "Token" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.AuthS2C), global::Pblogic.AuthS2C.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_SetCoinAndLevel), global::Pblogic.C2S_SetCoinAndLevel.Parser, new[]{ "Coin", "Level" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_SetCoinAndLevel), global::Pblogic.S2C_SetCoinAndLevel.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_SetRMB), global::Pblogic.C2S_SetRMB.Parser, new[]{ "Rmb" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_SetRMB), global::Pblogic.S2C_SetRMB.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_Withdraw), global::Pblogic.C2S_Withdraw.Parser, new[]{ "Amount", "Taskid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_Withdraw), global::Pblogic.S2C_Withdraw.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_PVP_Match), global::Pblogic.C2S_PVP_Match.Parser, new[]{ "Model" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_PVP_Match), global::Pblogic.S2C_PVP_Match.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_PVP_MatchCencel), global::Pblogic.C2S_PVP_MatchCencel.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_PVP_MatchCencel), global::Pblogic.S2C_PVP_MatchCencel.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.PVP_PlayerInfo), global::Pblogic.PVP_PlayerInfo.Parser, new[]{ "Name", "HeadImg", "Ranking", "Coin", "TimesOfCorrect" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_PVP_Notice_Profit), global::Pblogic.S2C_PVP_Notice_Profit.Parser, new[]{ "RoomId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.PVP1MatchC2S), global::Pblogic.PVP1MatchC2S.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskListC2S), global::Pblogic.TaskListC2S.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskListS2C), global::Pblogic.TaskListS2C.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskInfoC2S), global::Pblogic.TaskInfoC2S.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskInfoS2C), global::Pblogic.TaskInfoS2C.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskCompletion), global::Pblogic.TaskCompletion.Parser, new[]{ "TaskId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.PlayerInfoS2C), global::Pblogic.PlayerInfoS2C.Parser, new[]{ "Userid", "Username", "Level", "Coin", "TimesAd", "Rmb", "P1" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TimestampS2C), global::Pblogic.TimestampS2C.Parser, new[]{ "TimestampMs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskStatusS2C), global::Pblogic.TaskStatusS2C.Parser, new[]{ "Tasks" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.TaskStatusS2C.Types.task_status), global::Pblogic.TaskStatusS2C.Types.task_status.Parser, new[]{ "TaskId", "Status", "Desc" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GlobalRankListC2S), global::Pblogic.GlobalRankListC2S.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GlobalRankListS2C), global::Pblogic.GlobalRankListS2C.Parser, new[]{ "Ranklist", "Total" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.GlobalRankListS2C.Types.RankItem), global::Pblogic.GlobalRankListS2C.Types.RankItem.Parser, new[]{ "Userid", "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.AppInfo), global::Pblogic.AppInfo.Parser, new[]{ "Name", "Icon", "Desc", "Url", "Rmb", "Image" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.AppListC2S), global::Pblogic.AppListC2S.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.AppListS2C), global::Pblogic.AppListS2C.Parser, new[]{ "List" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.C2S_SetReferer), global::Pblogic.C2S_SetReferer.Parser, new[]{ "Referer" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_NoticeMatchResult), global::Pblogic.S2C_NoticeMatchResult.Parser, new[]{ "Id", "Entrypoint" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Pblogic.S2C_NoticeError), global::Pblogic.S2C_NoticeError.Parser, new[]{ "Cmd", "Seq", "Errcode", "Errstr" }, null, null, null)
          }));
    }
    #endregion

    }
  }

  #endregion Designer generated code
