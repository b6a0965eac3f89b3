namespace Sugar.AbstractObjects.DirectedGraphs
{
    /// <summary>
    /// Represents the result of a comparisson between two directed graph nodes
    /// </summary> 
	public enum NodeComparisson 
	{	
        // ok, has some weird positional meaning
        Infront,
        /// <summary>
        /// Infront and Behind give a usable ordering between the two nodes.
        /// </summary>
        Behind,
        // not ok, potential problem area
        Independent,
        Intersect
	}
}
