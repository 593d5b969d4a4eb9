/*
 * Mirrors a location hierarchy as a tree of nodes, each with a checked flag and a reachable flag,
 * and renders the checked part as Prolog goal text. The constructor builds one node per child
 * location, recursively. checkByName checks a node together with all its ancestors, or unchecks it
 * together with all its descendants. ToCLPFlat and toCLPHier are called on the root and recurse
 * into the children, leaving out unchecked ones. synchronize rebinds the whole tree to a new
 * location tree of the same shape.
 */
using System;
using System.Collections.Generic;
using HybridAutomaton.StringExtentions;
using System.Linq;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
   [Serializable]
   public class RequirementNode
   {
      /// <summary>
      /// Excluded from serialization, so a deserialized node has no location until synchronize
      /// supplies one; Name, Loc and the CLP output all read it.
      /// </summary>
      [NonSerialized]
      private Location m_location;
      private List<RequirementNode> m_children;
      private RequirementNode m_father;
      private bool m_checked;
      /// <summary>
      /// Set to true by the constructor; when false, the root's CLP text is negated as \+ (...).
      /// </summary>
      private bool m_reachable;
		


      public string Name { get { return m_location.name; } }
      /// <summary>
      /// A read-only view, so callers cannot add or remove children.
      /// </summary>
      public IList<RequirementNode> Children { get { return (m_children.AsReadOnly()); } }
      public bool Checked { get { return isChecked(); } }
      public Location Loc { get { return m_location; } }
      public RequirementNode Father { get { return m_father; } }

      public bool isChecked()
      {
         return m_checked;
      }

      private bool noChildrenChecked()
      {
         return !m_children.Any(c=>c.m_checked);
      }

      private bool childChecked(Location child)
      {
         return m_children.Exists(node => node.m_location == child && node.isChecked());
      }

      /// <summary>
      /// True only when this node and every descendant are checked; a checked leaf gives true, and
      /// an unchecked node stops the descent.
      /// </summary>
      private bool allChildrenCheckedRecursively()
      {
         if (isChecked())
            return m_children.All(node => node.allChildrenCheckedRecursively());
         return false;
      }

      private bool hasCheckedChildren()
      {
         return m_children.Any(childNode => childNode.isChecked());
      }

      /* Generates a string containing the checked and unchecked states of the current node, as a comma-separated
       list.
       */
      private string stateList(string postfix)
      {
         List<string> stateList = new List<string>();
         List<Location> alreadyConsidered = new List<Location>();
			
         // Only the first child of each group of alternatives gets a slot, and that slot follows
         // that child's own checked state. E.g. if idle.alternatives() lists busy, with idle
         // checked, an unchecked fault child and postfix 1, the result is "Idle_loc1,_".
         foreach (RequirementNode node in m_children) {
            if (!alreadyConsidered.Contains(node.m_location)) {
               alreadyConsidered.AddRange(node.m_location.alternatives());
               if (node.isChecked())
                  stateList.Add(string.Format("{0}_loc{1}", StringHelper.makeFirstCapital(node.m_location.name), postfix));
               else
                  stateList.Add("_");
            }
         }
         return stateList.ToCommaList();
      }

      public string ToCLPFlat(string postfix)
      {
         // For the root, runmodel receives the Param-prefixed variables. When the root is checked,
         // Q must end in loop, one member of Q binds System_Loc, and each child's goal is added;
         // unchecked children give "", which ToCommaList drops.
         if (m_father == null) {
            List<string> resultList = new List<string>();
            resultList.Add(string.Format("runmodel(Q{0},Combination,{1})", postfix, 
               string.Format("[{0}]", m_location.ownVariables.FindAll(s => s.StartsWith("Param")).ToCommaList())));
            if (isChecked()) {
               resultList.Add(string.Format("append(_,[loop],Q{0}),member(System_Loc{0},Q{0}),System_Loc{0}=([{1}],Var_State{0},Var_jump{0},Time{0},Event{0})", postfix, stateList(postfix)));
               m_children.ForEach(c => resultList.Add(c.ToCLPFlat(postfix)));
            }
            return string.Format(m_reachable ? "{0}" : "\\+ ({0})", resultList.ToCommaList());
         
         } else if (m_location is ComposedLocation && this.isChecked ()) {
            // Children of a checked composed location are alternatives joined with ';'. Unchecked
            // children give "" and are skipped; if none are left, the format string is empty and
            // the goal is "".
            List<string> resultList = new List<string>();
            m_children.ForEach(c => resultList.Add(c.ToCLPFlat(postfix)));
            string intermediateresult = resultList.ToSepList(";");
            return string.Format(intermediateresult.Length>0 ? "({0})" : "", intermediateresult);
         
         } else if (this.m_location is SimpleLocation && this.isChecked()) {
            // E.g. a checked location on under heater with postfix 2 gives "Heater_loc2=on".
            return string.Format("{0}_loc{2}={1}", StringHelper.makeFirstCapital(m_location.Father.name), m_location.name, postfix);
         }
         // Unchecked nodes, and checked ones that match no branch above, contribute nothing.
         return "";
      }

      public string printParameters(bool ignore)
      {
         if (ignore)
            return "true";
         // The prefix is cut by its five letters and the rest is lowercased, e.g. ParamSpeed
         // becomes speed; with ignore the goal is just true.
         return string.Format("dumper(Parameters,[{0}],_Cons),writeln(_Cons)", 
            m_location.ownVariables.FindAll(s => s.StartsWith("Param")).CopyModified(s=>s.Substring(5).ToLowerInvariant()).ToCommaList());
      }

      /// <summary>
      /// Hierarchical form: each checked container binds Name=(name,[child states]), and unchecked
      /// children become "_". The root binds S instead; each requirement asserts a test/2
      /// clause that answers only while its own runmodel runs, also after backtracking into an
      /// earlier one (a backtrackable global variable names the requirement), and has its own Q
      /// and Combination; the whole text is wrapped in \+ (...) when the requirement is
      /// unreachable.
      /// </summary>
      public string toCLPHier(string postfix)
      {
         if (m_father == null) {
            List<string> result = new List<string>();
            result.Add(string.Format("b_setval(requirement,{1}),assert(test(S,V):-(b_getval(requirement,{1}),{0}))", toCLPHier(postfix, "S"), postfix));
            result.Add(string.Format("Parameters=[{0}],runmodel(Q{1},Parameters,Combination{1}),assert(found(run))",
               m_location.ownVariables.FindAll(s => s.StartsWith("Param")).ToCommaList(), postfix));
            return string.Format(m_reachable ? "{0}" : "\\+ ({0})", result.ToCommaList());
         }
         // A non-root node uses its capitalized name as the state variable, e.g. heater binds
         // Heater.
         return isChecked() ? toCLPHier(postfix, m_location.name.makeFirstCapital()) : "";
      }

      private string toCLPHier(string postfix, string state)
      {
         List<string> result = new List<string>();
         // Concurrent is tested before composed, so a location that is both takes this branch.
         if (m_location is ConcurrentLocation) {
            // as in stateList, a group of alternatives has one slot: the checked one's, else "_"
            List<String> stateList = new List<String>();
            List<Location> alreadyConsidered = new List<Location>();
            foreach (RequirementNode childnode in this.Children) {
               if (!alreadyConsidered.Contains(childnode.m_location)) {
                  alreadyConsidered.AddRange(childnode.m_location.alternatives());
                  // The slot takes the name of whichever member of the group is checked, either
                  // this child or one of its alternatives.
                  RequirementNode checkedNode = m_children.Find(c => c.isChecked() && (c == childnode || childnode.m_location.alternatives().Contains(c.m_location)));
                  stateList.Add(checkedNode == null ? "_" : checkedNode.Name.makeFirstCapital());
               }
               // Every checked child adds its own bindings after the slot list, whether or not it
               // held a slot.
               if (childnode.isChecked())
                  result.Add(childnode.toCLPHier(postfix));
            }
            // Inserted at the front so this state's binding comes before its children's goals.
            result.Insert(0, string.Format("{0}=({1},[{2}])", state, m_location.name, stateList.ToCommaList()));
         } else if (m_location is ComposedLocation) {
            List<string> intermediateresult = new List<string>();
            string childState;
            
            // With no checked child the slot stays open as _. E.g. heater in state Heater with a
            // checked simple child on gives "Heater=(heater,[Heater_Child]),Heater_Child=on".
            if (Children.TrueForAll(c => !c.isChecked()))
               childState = "_";
            else {
               childState = string.Format("{0}_Child", m_location.name.makeFirstCapital());
               foreach (RequirementNode childnode in this.Children) {
                  if (childnode.isChecked ()) {
                     if (childnode.m_location is SimpleLocation)
                        intermediateresult.Add(string.Format("{0}_Child={1}", m_location.name.makeFirstCapital(), childnode.Name));
                     else
                        intermediateresult.Add(string.Format("({0}_Child={1},{2})", m_location.name.makeFirstCapital(), childnode.Name.makeFirstCapital(), childnode.toCLPHier(postfix)));
                  }
               }
               // Several checked children become a parenthesized ';' disjunction, each branch
               // fixing Name_Child to one child.
               result.Add(string.Format(intermediateresult.Count > 1 ? "({0})" : "{0}", intermediateresult.ToSepList(";")));
            }
            result.Insert(0, string.Format("{0}=({1},[{2}])", state, m_location.name, childState));
         } else if (m_location is SimpleLocation) {
            result.Add(string.Format("{0}={1}", state, m_location.name));
         }
         return result.ToCommaList();
      }


      /* sets the checked state of the node with the given name and parent name */
      public void checkByName(string name, string parentname, bool value)
      {
         // A match needs both names, and the root is addressed with an empty parent name. A
         // matching node does not descend further, but every branch is searched, so all nodes
         // matching both names are set.
         if (m_location.name == name && (m_location.Father == null && parentname == "" || m_location.Father != null && m_location.Father.name == parentname)) {
            if (!value) {
               // Unchecking clears the whole subtree, so no checked node stays below an unchecked
               // one.
               uncheckChildren();
               return;
            }
            // Checking also checks every ancestor up to the root.
            checkAncestors();
            return;

         }
         m_children.ForEach(childnode => childnode.checkByName(name,parentname,value));
      }

      private void uncheckChildren()
      {
         this.m_checked = false;
         m_children.ForEach(childNode => childNode.uncheckChildren());
      }

      private void checkAncestors()
      {
         this.m_checked = true;
         if (m_father != null)
            m_father.checkAncestors();
      }

      public bool isCheckedByName(string name, string parentname)
      {
         // An empty parent name matches only a node with no father, and this test returns without
         // looking at descendants.
         if (parentname == "")
            return ((m_location.name == name) && (m_location.Father == null) && m_checked);
         
         if (m_location.Father != null && m_location.name == name && m_location.Father.name == parentname)
            return m_checked;
         // True when any matching node in the subtree is checked.
         return m_children.Any(node => node.isCheckedByName(name, parentname));
      }
		
      public RequirementNode(RequirementNode _father, Location _loc) {
         this.m_father = _father;
         this.m_location = _loc;
         m_children = new List<RequirementNode>();
         // New nodes start unchecked and reachable; for container locations, children are built
         // recursively in children() order.
         reachable = true;
         if (m_location is ContainerLocation) {
            foreach (Location element in (m_location as ContainerLocation).children())
               m_children.Add(new RequirementNode(this, element));
         }
      }

      public void synchronize(Location _loc)
      {
         m_location = _loc;
         List<Location> newLocations = new List<Location>();
         if (m_location is ContainerLocation) {
            foreach (Location element in (m_location as ContainerLocation).children())
               newLocations.Add(element);
         }
         if ((_loc is SimpleLocation) && (m_children.Count == 0)) {
            return;
         } 
         // Children are matched to the new locations by position. A different count throws
         // IndexOutOfRangeException after m_location has been replaced and after earlier siblings
         // have been rebound.
         if (m_children.Count != newLocations.Count)
            throw new IndexOutOfRangeException();
         for (int i = 0; i < m_children.Count; i++)
            m_children[i].synchronize(newLocations[i]);
      }
      #region Getter & Setter
      public bool reachable {
         get {
            return m_reachable;
         }
         set {
            m_reachable = value;
         }
      }
      #endregion 
   }
}
