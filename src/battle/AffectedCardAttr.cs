/*
 * Protobuf-net message pairing uAttrType with uNewAttr. Many battle messages here hold lists of
 * it, under affects or newAttrs.
 */
using System;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"AffectedCardAttr")]
    public class AffectedCardAttr : IExtensible
    {
        private uint _uAttrType = default(uint);
        /// <summary>
        /// Tag 1, varint. A zero value is not written, and an absent field reads back as zero, so
        /// the two cannot be told apart.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"uAttrType", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uAttrType
        {
            get { return _uAttrType; }
            set { _uAttrType = value; }
        }

        private uint _uNewAttr = default(uint);
        [ProtoMember(2, IsRequired = false, Name = @"uNewAttr", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uNewAttr
        {
            get { return _uNewAttr; }
            set { _uNewAttr = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Keeps fields with unknown tags, so they survive a read and a rewrite.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
