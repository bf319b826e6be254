/*
 * Defines the battle fight report as a tree of protobuf-net message classes that mirror a protobuf
 * schema by field number. GameFightReport holds MatchFightReport entries, and each of those holds
 * card info, debut reports and RoundFightReport entries. A round holds PreRoundAction entries, one
 * optional InRoundAction and PostRoundAction entries, and each post action fans out into
 * PostRoundTargets carrying AffectedCardAttr and CardDeadInfo lists. The classes hold data only
 * and run no logic of their own. Each class keeps an extension object so that fields it does not
 * declare survive a read-then-write round trip.
 */
namespace battle
{
    /// <summary>
    /// The contract Name and each ProtoMember number fix the wire format, so changing a number
    /// breaks reading of data written with the old one, while renaming the C# property alone does
    /// not.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InRoundAction")]
  public class InRoundAction : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// A scalar whose value equals its DefaultValue is not written, so a uEventId of 0 is omitted
    /// and reads back as 0, which makes an explicit 0 indistinguishable from an absent field.
    /// </summary>
    private uint _uEventId = default(uint);
    /// <summary>
    /// TwosComplement on a uint is plain varint encoding: 300 goes out as tag byte 0x08 (field 1,
    /// wire type 0) followed by 0xAC 0x02.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uEventId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint uEventId
    {
      get { return _uEventId; }
      set { _uEventId = value; }
    }
    /// <summary>
    /// Repeated fields are get-only lists created with the object, so they are never null, and
    /// deserialization adds decoded items into this existing list rather than replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<InRoundTargets> _targets = new global::System.Collections.Generic.List<InRoundTargets>();
    [global::ProtoBuf.ProtoMember(2, Name=@"targets", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<InRoundTargets> targets
    {
      get { return _targets; }
    }
  
    /// <summary>
    /// Holds unrecognised fields read from the wire; it stays null until protobuf-net asks for it
    /// with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation that lets protobuf-net create the extension store lazily
    /// through the ref, so messages without unknown fields keep it null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    /// <summary>
    /// One entry in PostRoundAction.targets, pairing a position value with the attribute changes
    /// and death records that belong to it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PostRoundTargets")]
  public class PostRoundTargets : global::ProtoBuf.IExtensible
  {
    
    private uint _iPos = default(uint);
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint iPos
    {
      get { return _iPos; }
      set { _iPos = value; }
    }
    /// <summary>
    /// Each AffectedCardAttr is written as its own length-delimited field 2 entry, so an empty list
    /// adds no bytes to the message.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AffectedCardAttr> _affects = new global::System.Collections.Generic.List<AffectedCardAttr>();
    [global::ProtoBuf.ProtoMember(2, Name=@"affects", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<AffectedCardAttr> affects
    {
      get { return _affects; }
    }
  
    /// <summary>
    /// Field 3, kept apart from affects so that a target can carry death records with or without
    /// attribute changes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CardDeadInfo> _deadinfos = new global::System.Collections.Generic.List<CardDeadInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"deadinfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CardDeadInfo> deadinfos
    {
      get { return _deadinfos; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    /// <summary>
    /// Same shape as InRoundAction except that its targets are PostRoundTargets, and
    /// RoundFightReport keeps several of these per round.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PostRoundAction")]
  public class PostRoundAction : global::ProtoBuf.IExtensible
  {
    
    private uint _uEventId = default(uint);
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uEventId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint uEventId
    {
      get { return _uEventId; }
      set { _uEventId = value; }
    }
    private readonly global::System.Collections.Generic.List<PostRoundTargets> _targets = new global::System.Collections.Generic.List<PostRoundTargets>();
    [global::ProtoBuf.ProtoMember(2, Name=@"targets", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PostRoundTargets> targets
    {
      get { return _targets; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    /// <summary>
    /// One round of a match: a position value, a list of pre actions, a single optional in-round
    /// action, a list of post actions and a uNewRound value.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoundFightReport")]
  public class RoundFightReport : global::ProtoBuf.IExtensible
  {
    
    private uint _iPos = default(uint);
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint iPos
    {
      get { return _iPos; }
      set { _iPos = value; }
    }
    /// <summary>
    /// Merging a second message into an existing RoundFightReport appends to this list instead of
    /// clearing it, so callers who reuse an instance must clear it first.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PreRoundAction> _preActions = new global::System.Collections.Generic.List<PreRoundAction>();
    [global::ProtoBuf.ProtoMember(2, Name=@"preActions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PreRoundAction> preActions
    {
      get { return _preActions; }
    }
  
    /// <summary>
    /// Unlike the lists, this nested message can be null and is only written when set; reading a
    /// round without field 3 leaves it null, so callers must check before reading its targets.
    /// </summary>
    private InRoundAction _inActions = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"inActions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InRoundAction inActions
    {
      get { return _inActions; }
      set { _inActions = value; }
    }
    private readonly global::System.Collections.Generic.List<PostRoundAction> _postActions = new global::System.Collections.Generic.List<PostRoundAction>();
    [global::ProtoBuf.ProtoMember(4, Name=@"postActions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PostRoundAction> postActions
    {
      get { return _postActions; }
    }
  
    /// <summary>
    /// Field 5 follows the same rule as the other uints: a value of 0 is not sent.
    /// </summary>
    private uint _uNewRound = default(uint);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"uNewRound", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint uNewRound
    {
      get { return _uNewRound; }
      set { _uNewRound = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    /// <summary>
    /// A single match: the FightCardInfo, DebutMatchReport and RoundFightReport lists plus an iWin
    /// value, with list order kept as written.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MatchFightReport")]
  public class MatchFightReport : global::ProtoBuf.IExtensible
  {
    private readonly global::System.Collections.Generic.List<FightCardInfo> _fightCardInfos = new global::System.Collections.Generic.List<FightCardInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"fightCardInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FightCardInfo> fightCardInfos
    {
      get { return _fightCardInfos; }
    }
  
    private readonly global::System.Collections.Generic.List<DebutMatchReport> _debutMatchReports = new global::System.Collections.Generic.List<DebutMatchReport>();
    [global::ProtoBuf.ProtoMember(2, Name=@"debutMatchReports", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DebutMatchReport> debutMatchReports
    {
      get { return _debutMatchReports; }
    }
  
    private readonly global::System.Collections.Generic.List<RoundFightReport> _roundFightReports = new global::System.Collections.Generic.List<RoundFightReport>();
    [global::ProtoBuf.ProtoMember(3, Name=@"roundFightReports", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RoundFightReport> roundFightReports
    {
      get { return _roundFightReports; }
    }
  
    /// <summary>
    /// Stored as a varint uint with default 0, so an iWin of 0 is not serialized at all.
    /// </summary>
    private uint _iWin = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iWin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint iWin
    {
      get { return _iWin; }
      set { _iWin = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
    /// <summary>
    /// Root of the report tree; serializing this one object writes every match, round and action
    /// beneath it in a single message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameFightReport")]
  public class GameFightReport : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Field 1 repeats once per match; an empty list yields an empty message with no bytes for this
    /// field.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MatchFightReport> _matchFightReport = new global::System.Collections.Generic.List<MatchFightReport>();
    [global::ProtoBuf.ProtoMember(1, Name=@"matchFightReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MatchFightReport> matchFightReport
    {
      get { return _matchFightReport; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
    }
