/*
 * Names a parameter leaf that compares and hashes by name. ContainsVariable finds it by name, but
 * ChangesVariable is always false, even for primed names. It has no value, so evaluating it throws
 * NotSupportedException.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public class Parameter : Expression
	{
		string name;
		#region implemented abstract members of Expression
        public override bool ContainsVariable (string s)
        {
            return this.name == s;
        }
        public override bool ChangesVariable(string s) 
        {
            return false;
        }
        public override bool Equals(object obj)
        {
            return obj is Parameter && this.name==(obj as Parameter).name;
        }
        public override int GetHashCode()
        {
            return this.name.GetHashCode();
        }
        
		public Parameter( string _name )
		{
			this.name = _name;
		}
		
		public string Name
		{
		    get
		    {
		        return this.name;
		    }
		}
        public override string ToString()
        {
            return this.name;
        }
        public override Interval Value 
		{
			get { throw new System.NotSupportedException(); }
		}
		#endregion
	}
}
