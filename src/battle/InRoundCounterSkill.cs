/*
 * Protobuf-net message for one entry of InRoundTargets.counterSkills: a uEventId, a list of
 * InRoundCCCasters, an iPos and an AffectedCardAttr list. Here iPos has tag 3, after casters,
 * unlike the other messages where iPos is tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"InRoundCounterSkill")]
    public class InRoundCounterSkill : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Each caster carries its own iPos, uEventId and affects, separate from this message's own
        /// iPos and affects.
        /// </summary>
        private readonly List<InRoundCCCasters> _casters = new List<InRoundCCCasters>();
        [ProtoMember(2, Name = @"casters", DataFormat = DataFormat.Default)]
        public List<InRoundCCCasters> casters
        {
            get { return _casters; }
        }

        private uint _iPos = default(uint);
        [ProtoMember(3, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        /// <summary>
        /// Tag 4. Entries are written in list order, and an empty list writes nothing.
        /// </summary>
        private readonly List<AffectedCardAttr> _affects = new List<AffectedCardAttr>();
        [ProtoMember(4, Name = @"affects", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> affects
        {
            get { return _affects; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
