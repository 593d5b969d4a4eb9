using System;
namespace HybridAutomaton
{
	/// <summary>
	/// Base for one-argument expression nodes that passes variable lookups and role changes to its
	/// argument and compares by runtime type and argument. ChangesVariable and Value are left for
	/// subclasses to supply.
	/// </summary>
	public abstract class UnaryFunction : Expression
	{
		Expression argument;
        public override bool ContainsVariable (string s)
        {
            return this.argument.ContainsVariable(s);
        }
        public override Constraint.RoleType Role
        {
            get
            {
                return base.Role;
            }
            set
            {
                this.argument.Role = value;
                base.Role = value;
            }
        }
        public override bool Equals(object obj)
        {
            return obj.GetType() == GetType() && this.argument.Equals((obj as UnaryFunction).argument);
        }
        public override int GetHashCode()
        {
            return GetType().GetHashCode() ^ this.argument.GetHashCode();
        }
        protected UnaryFunction(Expression _argument)
        {
            this.argument = _argument;
        }
    }
}
