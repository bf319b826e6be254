/*
 * Protobuf-net message that gathers, for one iPos and uEventId, lists of counter skills, self
 * passive skills, affects and dead-card info. It is the root of the in-round tree.
 * InRoundCounterSkill leads to InRoundCCCasters, InRoundSelfPassiveSkill leads to
 * InRoundCounterPassiveSkill, and CardDeadInfo leads to DeadPassiveSkill and DeadAffectTarget. All
 * of them end in AffectedCardAttr lists.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"InRoundTargets")]
    public class InRoundTargets : IExtensible
    {
        private uint _iPos = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        private uint _uEventId = default(uint);
        [ProtoMember(2, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// All four lists are get-only and readonly, and a reader appends into them. Each is
        /// written under its own tag, so order is kept within a list but not across lists.
        /// </summary>
        private readonly List<InRoundCounterSkill> _counterSkills = new List<InRoundCounterSkill>();
        [ProtoMember(3, Name = @"counterSkills", DataFormat = DataFormat.Default)]
        public List<InRoundCounterSkill> counterSkills
        {
            get { return _counterSkills; }
        }

        private readonly List<InRoundSelfPassiveSkill> _selfSkills = new List<InRoundSelfPassiveSkill>();
        [ProtoMember(4, Name = @"selfSkills", DataFormat = DataFormat.Default)]
        public List<InRoundSelfPassiveSkill> selfSkills
        {
            get { return _selfSkills; }
        }

        private readonly List<AffectedCardAttr> _affects = new List<AffectedCardAttr>();
        [ProtoMember(5, Name = @"affects", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> affects
        {
            get { return _affects; }
        }

        /// <summary>
        /// This is the same CardDeadInfo type that PreRoundTargets lists, so both trees share the
        /// dead-card branch.
        /// </summary>
        private readonly List<CardDeadInfo> _deadInfos = new List<CardDeadInfo>();
        [ProtoMember(6, Name = @"deadInfos", DataFormat = DataFormat.Default)]
        public List<CardDeadInfo> deadInfos
        {
            get { return _deadInfos; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
