/*
 * Leaf location with its own drawer; it counts as flat only when its initial constraint is
 * constant and its father is a composed location.
 */
using System;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    [Serializable]
    public class SimpleLocation : Location
    {

        public SimpleLocation(string name, ContainerLocation father)
            : base(name, father)
        {
            drawer = new SimpleLocationDrawer(this);
        }

        internal override bool isFlat()
        {
            return (init.constraint is ConstantConstraint) &&
                // ancestor is composed
                (Father is ComposedLocation);
        }
    }
}
