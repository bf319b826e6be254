/*
 * Protobuf-net message with a uEventId, a list of uint values uRunesEvents and a list of
 * DeadPassiveSkill entries. InRoundTargets and PreRoundTargets both hold lists of it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"CardDeadInfo")]
    public class CardDeadInfo : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Get-only and readonly, so callers add to this list rather than replace it. On read,
        /// protobuf-net appends each element it finds, and an empty list writes nothing.
        /// </summary>
        private readonly List<uint> _uRunesEvents = new List<uint>();
        [ProtoMember(2, Name = @"uRunesEvents", DataFormat = DataFormat.TwosComplement)]
        public List<uint> uRunesEvents
        {
            get { return _uRunesEvents; }
        }

        private readonly List<DeadPassiveSkill> _skills = new List<DeadPassiveSkill>();
        /// <summary>
        /// Each DeadPassiveSkill is written whole under tag 3, with its targets nested inside it.
        /// </summary>
        [ProtoMember(3, Name = @"skills", DataFormat = DataFormat.Default)]
        public List<DeadPassiveSkill> skills
        {
            get { return _skills; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
