/*
 * An undirected graph, kept as a map from each node to the set of its neighbours, with a lazy
 * depth-first walk over the nodes reachable from a start node.
 */
using System.Collections.Generic;
using System.Linq;

namespace Helper.Graph
{
    public class Graph<T>
    {
        private readonly Dictionary<T, HashSet<T>> m_nodes;

        public Graph()
        {
            m_nodes = new Dictionary<T, HashSet<T>>();
        }

        /// <summary>
        /// Stores the edge in both directions and adds either node if new. Repeating an edge
        /// changes nothing because the sets ignore duplicates.
        /// </summary>
        public void AddEdge(T node1, T node2)
        {
            if (!m_nodes.ContainsKey(node1))
                m_nodes.Add(node1, new HashSet<T>());

            if (!m_nodes.ContainsKey(node2))
                m_nodes.Add(node2, new HashSet<T>());

            m_nodes[node1].Add(node2);
            m_nodes[node2].Add(node1);
        }

        private IEnumerable<T> DepthFirstSearch(T current, Dictionary<T, bool> visited)
        {
            visited[current] = true;
            yield return current;

            // The visited check runs only when each neighbour is reached, so a node already
            // reached down an earlier branch is skipped. With edges A-B, B-C and A-C, starting
            // from A, each of A, B and C is yielded once.
            foreach (T neighbour in m_nodes[current].Where(n => !visited[n]))
            {
                foreach (T node in DepthFirstSearch(neighbour, visited))
                {
                    yield return node;
                }
            }
        }

        public IEnumerable<T> DepthFirstSearch(T startNode)
        {
            if (!m_nodes.Keys.Contains(startNode))
                return Enumerable.Empty<T>();

            var visited = new Dictionary<T, bool>();
            foreach (T node in m_nodes.Keys)
            {
                visited.Add(node, false);
            }

            return DepthFirstSearch(startNode, visited);
        }
    }
}
