/*
 * Protobuf-net message describing one card in a fight: iPos, uCardID, a 64-bit uCardGID, uRace, a
 * list of uint cardAttr values, a list of CardSkill entries, a list of uint runes and a bIsDead
 * flag. Scalars equal to zero are left off the wire, and lists are filled in place through
 * get-only properties.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
  [Serializable, ProtoContract(Name = @"FightCardInfo")]
  public class FightCardInfo : IExtensible
  {
    /// <summary>
    /// A signed int here, unlike the uint iPos of the other battle messages. With TwosComplement, a
    /// negative value is written as a ten-byte varint.
    /// </summary>
    private int _iPos = default(int);
    [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(int))]
    public int iPos
    {
      get { return _iPos; }
      set { _iPos = value; }
    }

    private uint _uCardID = default(uint);
    [ProtoMember(2, IsRequired = false, Name = @"uCardID", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
    public uint uCardID
    {
      get { return _uCardID; }
      set { _uCardID = value; }
    }
    /// <summary>
    /// A ulong varint, so large values take up to ten bytes on the wire.
    /// </summary>
    private ulong _uCardGID = default(ulong);
        [ProtoMember(3, IsRequired = false, Name = @"uCardGID", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(ulong))]
        public ulong uCardGID
        {
            get { return _uCardGID; }
            set { _uCardGID = value; }
        }

        private int _uRace = default(int);
        [ProtoMember(4, IsRequired = false, Name = @"uRace", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(int))]
        public int uRace
        {
            get { return _uRace; }
            set { _uRace = value; }
        }

        /// <summary>
        /// A repeated uint with no IsPacked, so each value is written with its own tag 5 header.
        /// </summary>
        private readonly List<uint> _cardAttr = new List<uint>();
        [ProtoMember(5, Name = @"cardAttr", DataFormat = DataFormat.TwosComplement)]
        public List<uint> cardAttr
        {
            get { return _cardAttr; }
        }

        private readonly List<CardSkill> _cardSkills = new List<CardSkill>();
        [ProtoMember(6, Name = @"cardSkills", DataFormat = DataFormat.Default)]
        public List<CardSkill> cardSkills
        {
            get { return _cardSkills; }
        }

        private readonly List<uint> _runes = new List<uint>();
        [ProtoMember(7, Name = @"runes", DataFormat = DataFormat.TwosComplement)]
        public List<uint> runes
        {
            get { return _runes; }
        }

        /// <summary>
        /// An int, not a bool. Nothing here limits it to 0 or 1, and a zero value is not written.
        /// </summary>
        private int _bIsDead = default(int);
        [ProtoMember(8, IsRequired = false, Name = @"bIsDead", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(int))]
        public int bIsDead
        {
            get { return _bIsDead; }
            set { _bIsDead = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
