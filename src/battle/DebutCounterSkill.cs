/*
 * Protobuf-net message held in DebutAffectTarget.counterSkill: a uEventId and its own
 * AffectedCardAttr list, kept apart from the target's affects list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DebutCounterSkill")]
    public class DebutCounterSkill : IExtensible
    {
        /// <summary>
        /// A zero uEventId is left off the wire.
        /// </summary>
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Readonly, so a reader appends to the list the constructor made. An empty list sends no
        /// bytes for tag 2.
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
