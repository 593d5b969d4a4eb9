/*
 * Mutable box around a constraint; copy adopts another box's constraint reference, so both boxes
 * then share one constraint object.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public class ConstraintRef
	{
		public Constraint constraint;
	
		public ConstraintRef(Constraint _constraint)
		{
			this.constraint = _constraint;
		}
		public void copy( ConstraintRef constraintRef )
		{
			this.constraint = constraintRef.constraint;
		}
	}
}
