using System;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    [Serializable]
    public class ConcurrentLocation : ContainerLocation
    {
        public ConcurrentLocation(string name, ContainerLocation father)
            : base(name, father)
        {
            drawer = new ConcurrentLocationDrawer(this);
        }

        // if this is null (it should be) then we are the root and can't find anything
        public override Location highestConcurrentAncestor()
        {
            // Falls back to this location, so this override never returns null.
            return base.highestConcurrentAncestor() ?? this;
        }
        
        internal override bool isFlat()
        {
            // A nested concurrent location is never flat, whatever its children.
            return 
                // if there isn't a father, it is the root
                Father == null 
                // and all children are flat
                && base.isFlat();
        }
    }
}
