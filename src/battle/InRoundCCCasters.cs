/*
 * Protobuf-net message for one entry of InRoundCounterSkill.casters: an iPos, a uEventId and the
 * AffectedCardAttr list tied to them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"InRoundCCCasters")]
    public class InRoundCCCasters : IExtensible
    {
        /// <summary>
        /// Tag 1. Zero is the default and is not written, so an iPos of zero and a missing iPos
        /// read back the same.
        /// </summary>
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
        /// Readonly list built in the constructor. A reader appends decoded entries to it, so
        /// reading into an instance that already holds entries adds to them.
        /// </summary>
        private readonly List<AffectedCardAttr> _affects = new List<AffectedCardAttr>();
        [ProtoMember(3, Name = @"affects", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> affects
        {
            get { return _affects; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
