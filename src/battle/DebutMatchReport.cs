/*
 * Holds the debut messages: an iPos with lists of DebutSkillInfo and DebutRuneInfo. Each of those
 * fans out to DebutAffectTarget, then on to DebutCounterSkill and AffectedCardAttr.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DebutMatchReport")]
    public class DebutMatchReport : IExtensible
    {
        private uint _iPos = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        /// <summary>
        /// Skills and runes use separate tags, 2 and 3. Protobuf-net writes all skills before all
        /// runes, so the relative order between a skill and a rune is not kept on the wire.
        /// </summary>
        private readonly List<DebutSkillInfo> _debutSkills = new List<DebutSkillInfo>();
        [ProtoMember(2, Name = @"debutSkills", DataFormat = DataFormat.Default)]
        public List<DebutSkillInfo> debutSkills
        {
            get { return _debutSkills; }
        }

        private readonly List<DebutRuneInfo> _debutRunes = new List<DebutRuneInfo>();
        [ProtoMember(3, Name = @"debutRunes", DataFormat = DataFormat.Default)]
        public List<DebutRuneInfo> debutRunes
        {
            get { return _debutRunes; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
