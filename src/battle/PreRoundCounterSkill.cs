/*
 * Protobuf-net message held in PreRoundTargets.counterSkills: a uEventId and a list of
 * AffectedCardAttr, here named newAttrs rather than affects.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"PreRoundCounterSkill")]
    public class PreRoundCounterSkill : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Same element type as the affects lists elsewhere. Only the property name and its
        /// ProtoMember Name differ, and tag 2 is what goes on the binary wire.
        /// </summary>
        private readonly List<AffectedCardAttr> _newAttrs = new List<AffectedCardAttr>();
        [ProtoMember(2, Name = @"newAttrs", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> newAttrs
        {
            get { return _newAttrs; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
