namespace elbeRo.Graphs
{
    using System.Collections.Generic;

    public static class GraphUtilities
    {
        /// <summary>
        /// The next node of the first transition that validates, in list order; null when none
        /// does. Null entries are skipped.
        /// </summary>
        public static INode ValidateTransitions(IList<ITransition> transitions)
        {
            for ( int count = transitions.Count, i = 0; i < count; i++ )
            {
                ITransition transition = transitions[i];
                if ( transition != null && transition.Validate() )
                {
                    return transition.GetNextNode();
                }
            }

            return null;
        }
    }
}
