/*
 * Protobuf-net message for one entry of CardDeadInfo.skills: a uEventId and the DeadAffectTarget
 * list it touches. Together these give the chain CardDeadInfo, DeadPassiveSkill, DeadAffectTarget,
 * AffectedCardAttr.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DeadPassiveSkill")]
    public class DeadPassiveSkill : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Each target is written whole, with its own affects list inside, so a reader gets the
        /// tree back in the same order.
        /// </summary>
        private readonly List<DeadAffectTarget> _targets = new List<DeadAffectTarget>();
        [ProtoMember(2, Name = @"targets", DataFormat = DataFormat.Default)]
        public List<DeadAffectTarget> targets
        {
            get { return _targets; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
