/*
 * Binds a SimpleLocation to the LocationDrawer base and adds no behavior.
 */
using System;

namespace HybridAutomaton.Automaton{
   [System.Serializable()]
   class SimpleLocationDrawer : LocationDrawer {
      internal SimpleLocationDrawer(SimpleLocation _loc) : base(_loc) {
      }
   }
}
