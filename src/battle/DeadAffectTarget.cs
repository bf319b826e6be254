/*
 * Protobuf-net message pairing an iPos with the AffectedCardAttr list for it.
 * DeadPassiveSkill.targets holds these.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DeadAffectTarget")]
    public class DeadAffectTarget : IExtensible
    {
        /// <summary>
        /// A zero iPos is omitted on write and restored as zero on read.
        /// </summary>
        private uint _iPos = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        /// <summary>
        /// Readonly list filled in place. Each element goes out as its own length-prefixed entry
        /// under tag 2, in list order.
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
