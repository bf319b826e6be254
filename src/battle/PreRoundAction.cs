/*
 * Protobuf-net message pairing a uEventId with a list of PreRoundTargets. Each target holds a
 * counter skill, affects and dead-card info for one iPos.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"PreRoundAction")]
    public class PreRoundAction : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Readonly list filled in place. Targets are written and read back in list order, and none
        /// are written when the list is empty.
        /// </summary>
        private readonly List<PreRoundTargets> _targets = new List<PreRoundTargets>();
        [ProtoMember(2, Name = @"targets", DataFormat = DataFormat.Default)]
        public List<PreRoundTargets> targets
        {
            get { return _targets; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
