/*
 * Records a skill as links to the snapshot resource that stands for it and to its alternative
 * resources. The caller builds both from its resource map.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableSkill : SerializableBase
    {
        internal SerializableResource EquivalentResource {get; private set;}
        internal IEnumerable<SerializableAlternativeResource> Alternatives {get; private set;}

        internal SerializableSkill(ISkill source, SerializableResource equivalentResource, IEnumerable<SerializableAlternativeResource> alternatives)
            : base(source)
        {
            this.EquivalentResource = equivalentResource;
            this.Alternatives = alternatives;
        }
    }
}
