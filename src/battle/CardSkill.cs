/*
 * Protobuf-net message for one skill in FightCardInfo.cardSkills: uSkillId, uSkillLv and
 * bIsUnlocked. All three are unsigned varints that are left off the wire when zero.
 */
using System;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"CardSkill")]
    public class CardSkill : IExtensible
    {
        private uint _uSkillId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uSkillId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uSkillId
        {
            get { return _uSkillId; }
            set { _uSkillId = value; }
        }

        private uint _uSkillLv = default(uint);
        [ProtoMember(2, IsRequired = false, Name = @"uSkillLv", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uSkillLv
        {
            get { return _uSkillLv; }
            set { _uSkillLv = value; }
        }

        /// <summary>
        /// bIsUnlocked is a uint, not a bool. Nothing here limits it to 0 or 1, and any nonzero
        /// value is written as it is.
        /// </summary>
        private uint _bIsUnlocked = default(uint);
        [ProtoMember(3, IsRequired = false, Name = @"bIsUnlocked", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint bIsUnlocked
        {
            get { return _bIsUnlocked; }
            set { _bIsUnlocked = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Creates the holder for unknown fields only when createIfMissing is true, so tags this
        /// class lacks round-trip instead of being dropped.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
