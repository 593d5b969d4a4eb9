/*
 * Defines the abstract expression node with an interval value, variable queries and a role, plus
 * two leaves: a constant interval and a named variable. Constants mention no variable and evaluate
 * to their stored interval. Variables compare and hash by name and cannot be evaluated, so
 * evaluating a tree that reaches one throws.
 */
using System;

namespace HybridAutomaton
{
	/// <summary>
	/// Baseclass for all Expression-objects like "+"-Function, "-"-Function, Variable-Klass, IntervalExpression-Klass
	/// </summary>
    [Serializable]
	public abstract class Expression 
	{
        private Constraint.RoleType role;
		public abstract Interval Value {get;}
		public abstract bool ContainsVariable(string var);        
        public abstract bool ChangesVariable(string var);

		public virtual Constraint.RoleType Role
		{
			get
			{
				return this.role;
			}
			set
			{
				this.role = value;
			}
		}
	}

    [Serializable]
	public class IntervalExpression : Expression
	{
		private Interval  value;
        public override bool ContainsVariable(string s) 
        {
            return false;
        }
        public override bool ChangesVariable(string s) 
        {
            return false;
        }
		
        /// <summary>
        /// Compares by interval, and also against a bare Interval, because the fallback passes obj
        /// straight to Interval.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IntervalExpression)
                return this.value.Equals((obj as IntervalExpression).value);
            return this.value.Equals(obj);
        }
        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }
        
		public IntervalExpression( Interval _value )
		{
			this.value = _value;
		}
		public override Interval Value
		{
			get
			{
				return this.value;
			}
		}
        public override string ToString()
        {
            return this.value.ToString();
        }
	}



    [Serializable]
	public class Variable : Expression
	{
		string name;
		#region implemented abstract members of Expression
        public override bool ContainsVariable (string s)
        {
            return this.name == s;
        }
        /// <summary>
        /// Primed names mark the changed value: asked about x, a variable named x' counts as a
        /// change; a variable x' also matches when asked about x' itself.
        /// </summary>
        public override bool ChangesVariable(string s) 
        {
            return this.name == s + "'" || (this.name == s && s.Contains("'"));
        }
        public override bool Equals(object obj)
        {
            return obj is Variable && this.name==(obj as Variable).name;
        }
        public override int GetHashCode()
        {
            return this.name.GetHashCode();
        }
        
		public Variable( string _name )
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
			// Variables have no value here, so evaluation throws NotSupportedException.
			get { throw new System.NotSupportedException(); }
		}
		#endregion
	}
}
