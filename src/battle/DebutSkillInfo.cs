/*
 * Protobuf-net message for one entry in DebutMatchReport.debutSkills: a uEventId and the
 * DebutAffectTarget list it reaches. Each target carries its optional counter skill and its
 * affects.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DebutSkillInfo")]
    public class DebutSkillInfo : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Entries go out under tag 2 in list order and are appended in that order on read.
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
