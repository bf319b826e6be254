/*
 * Protobuf-net message for one entry in DebutMatchReport.debutRunes: a uEventID and the
 * DebutAffectTarget list it reaches. It has the same shape as DebutSkillInfo, but the id is
 * spelled uEventID, and the ProtoMember Name follows that spelling.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DebutRuneInfo")]
    public class DebutRuneInfo : IExtensible
    {
        private uint _uEventID = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventID", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventID
        {
            get { return _uEventID; }
            set { _uEventID = value; }
        }

        /// <summary>
        /// Readonly list, filled in place. An empty list writes nothing.
        /// </summary>
        private readonly List<DebutAffectTarget> _targets = new List<DebutAffectTarget>();
        [ProtoMember(2, Name = @"targets", DataFormat = DataFormat.Default)]
        public List<DebutAffectTarget> targets
        {
            get { return _targets; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
