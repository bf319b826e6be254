/*
 * Protobuf-net message held in InRoundSelfPassiveSkill.counterSkills. That field holds one
 * instance, not a list. The message carries a uEventId with its AffectedCardAttr list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"InRoundCounterPassiveSkill")]
    public class InRoundCounterPassiveSkill : IExtensible
    {
        /// <summary>
        /// A zero uEventId is omitted.
        /// </summary>
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Filled in place. An empty list adds no bytes, and entries keep their order.
        /// </summary>
        private readonly List<AffectedCardAttr> _affects = new List<AffectedCardAttr>();
        [ProtoMember(2, Name = @"affects", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> affects
        {
            get { return _affects; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
