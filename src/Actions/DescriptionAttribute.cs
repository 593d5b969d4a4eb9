using System;
using Automaton.Extentions;
using HybridAutomaton.Automaton;

namespace HybridAutomaton.Actions
{
    /// <summary>
    /// an attribute to give actions a description that is used in the stacks (@see action.Description())
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    class DescriptionAttribute : System.Attribute
    {
        /// <summary>
        /// The description is set once in the constructor and cannot change afterwards.
        /// </summary>
        private string m_description;

        /// <summary>
        /// get discription of description attribute
        /// </summary>
        public string Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// initializes the attribute with the given description
        /// </summary>
        /// <param name="_description">a string representation of the description to be given</param>
        public DescriptionAttribute ( string _description)
        {
            // The text is used unchanged as the undo and redo menu label, for example "adding
            // location".
            m_description = _description ;
        }
    }
}
